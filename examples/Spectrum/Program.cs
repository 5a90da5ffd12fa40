using System;
using System.IO;
using BrivaVik.Filters;
using BrivaVik.Signals;

// Reads the first signal of a .Signal or .csv file, applies a Hann window to its longest
// power-of-two start and writes the magnitude spectrum in dB as CSV.
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: Spectrum INPUT.Signal|INPUT.csv OUTPUT.csv");
			return 2;
		}
		Signal signal = Path.GetExtension(args[0]).ToLower() == ".csv"
			? SignalImport.FromCSV(args[0])[0]
			: Signal.LoadOne(args[0]);
		SignalD samples = SignalD.Convert(signal).Clone();
		int n = FFT.GetNearestPow2(samples.Data.Length);
		if (n > samples.Data.Length)
			n /= 2;
		samples.TruncateRight(samples.Data.Length - n);
		Window.Apply(WindowTypes.Hann, samples.Data);
		SignalD spectrum = FFT.RDFTD(n).Run(samples);
		FFT.ToDecibelI(spectrum, 1.0);
		SignalExport.ToCSV(args[1], spectrum);
		return 0;
	}
}
