using System;
using System.IO;
using BrivaVik.Signals;
using BrivaVik.Visualizer;

// Plays the debugger's part: shows the signal of a .Signal or .csv file named on the command
// line, or a generated sine when none is named, in the signal visualizer.
static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		Signal signal;
		if (args.Length == 0)
			signal = SignalD.Generate(StandardSignalTypes.SineWave, 1.0, 50.0, 1000);
		else if (Path.GetExtension(args[0]).ToLower() == ".csv")
			signal = SignalImport.FromCSV(args[0])[0];
		else
			signal = Signal.LoadOne(args[0]);
		SignalVisualizer.TestShowVisualizer(signal);
	}
}
