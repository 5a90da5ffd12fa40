/*
 * Double-precision real transform built on the Exocortex FFT. Forward packs reals into a complex
 * array and transforms it in place. Run keeps the lower half of those bins as magnitudes. Inverse
 * runs the backward FFT on a copy and keeps the real parts. The signal overload of Forward is not
 * supported.
 */
using System;
using BrivaVik.Signals;
using BrivaVik.Units;

namespace BrivaVik.Filters.Exocortex
{
	public class RDFTD_Exocortex : RDFTD
	{
		public override int Length
		{
			// No fixed length: the constructor ignores numSamples and Forward accepts any power of
			// two.
			get { return -1; }
		}

		// Length Constructor

		public RDFTD_Exocortex(int numSamples)
		{
			// do nothing
		}

		public override SignalD Run(SignalD s)
		{
			SignalD r = new BrivaVik.Signals.SignalD();

			ZD[] f = Forward(s.Data);

			Array.Resize(ref f, f.Length / 2);

			r.Data = ArrayTools.Magnitude(f);

			// Bin spacing; ScaleX 0.001 with 512 kept bins gives about 0.98.
			r.ScaleX = 0.5 / (s.ScaleX * r.Data.Length);

			if (s.UnitX.GetType() == StaticUnits.Time.GetType())
				r.UnitX = StaticUnits.Frequency;

			return r;
		}

		public override double[] Run(double[] a)
		{
			ZD[] f = Forward(a);

			Array.Resize(ref f, f.Length / 2);

			return ArrayTools.Magnitude(f);
		}

		public override ZignalD Forward(SignalD s)
		{
			throw new NotSupportedException();
		}

		public override ZD[] Forward(double[] a)
		{
			if (a == null)
				throw new ArgumentNullException("a");

			// Length 1000 gives floor(log2) 9, and 512 differs, so it throws; 1024 passes.
			if (a.Length != Math.Pow(2, Math.Floor(Math.Log(a.Length, 2))))
				throw new ArgumentException("a.Length must be a power of two.");

			ZD[] f = ArrayTools.ToComplexArray(a);

			global::Exocortex.DSP.Fourier.FFT(f, f.Length, global::Exocortex.DSP.FourierDirection.Forward);

			return f;
		}

		public override SignalD Inverse(ZignalD s)
		{
			if (s == null)
				throw new ArgumentNullException("s");

			ZignalD f = (ZignalD)s.Clone();

			global::Exocortex.DSP.Fourier.FFT(f.Data, f.Length, global::Exocortex.DSP.FourierDirection.Backward);

			// The real part, as Inverse(ZD[]) gives it.
			SignalD v = ZignalD.Real(f);

			if (s.UnitX == StaticUnits.Frequency)
				v.UnitX = StaticUnits.Time;

			return v;
		}

		public override double[] Inverse(ZD[] a)
		{
			ZD[] f = (ZD[])a.Clone();

			global::Exocortex.DSP.Fourier.FFT(f, f.Length, global::Exocortex.DSP.FourierDirection.Backward);

			double[] vft = new double[f.Length];

			for (int i = 0; i < vft.Length; i++)
				vft[i] = f[i].Re;

			return vft;
		}
	}
}
