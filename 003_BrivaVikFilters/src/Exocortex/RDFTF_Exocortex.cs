/*
 * Single-precision real transform on the Exocortex FFT, fixed to one power-of-two length set at
 * construction, which Run and Forward check their input against. Run returns magnitudes of the
 * lower half of the bins. Forward returns the complex bins as a signal after TruncateRight.
 * Inverse(ZF[]) runs the backward FFT on a copy and keeps the real parts. Forward(float[]) and
 * Inverse(ZignalF) are not supported.
 */
using System;
using BrivaVik.Signals;
using BrivaVik.Units;

namespace BrivaVik.Filters.Exocortex
{
	public class RDFTF_Exocortex : RDFTF
	{
		protected int order;

		#region Properties

		public override int Length
		{
			get { return (int)Math.Pow(2, order); }
		}

		#endregion

		// Length Constructor

		public RDFTF_Exocortex(int numSamples)
		{
			// 1024 gives order 10; 1000 also rounds to order 10, but 1024 differs from 1000, so it
			// throws.
			order = (int)Math.Round(Math.Log(numSamples, 2), 0);

			if (Math.Pow(2, order) != numSamples)
				throw new ArgumentException("numSamples must be a power of two", "numSamples");
		}		

		public override SignalF Run(SignalF s)
		{
			if (s.Data.Length != Math.Pow(2, order))
				throw new ArgumentException("s.Data.Length");

			// The magnitudes of the lower half of the bins, as Run(float[]) gives them.
			SignalF r = new SignalF(Run(s.Data));

			// Bin spacing; for ScaleX 0.001 and 1024 samples, 512 bins are about 0.98 apart.
			r.ScaleX = 0.5 / (s.ScaleX * r.Data.Length);

			if (s.UnitX.GetType() == StaticUnits.Time.GetType())
				r.UnitX = StaticUnits.Frequency;

			return r;

		}
		public override float[] Run(float[] a)
		{
			if (a == null)
				throw new ArgumentNullException("a");

			if (a.Length != Math.Pow(2, order))
				throw new ArgumentException("a.Length");

			float[] r = new float[a.Length / 2];

			ZF[] z = new ZF[a.Length];

			// Only real parts are set; imaginary parts keep their default zero.
			for (int i = 0; i < a.Length; i++)
				z[i].Re = a[i];

			global::Exocortex.DSP.Fourier.FFT(z, global::Exocortex.DSP.FourierDirection.Forward);

			ArrayTools.Magnitude(z, r, r.Length);

			return r;
		}

		public override ZignalF Forward(SignalF s)
		{
			if (s.Data.Length != Math.Pow(2, order))
				throw new ArgumentException("s.Data.Length");

			ZignalF r = new ZignalF(s.Data.Length);

			ArrayTools.Copy(s.Data, r.Data);

			global::Exocortex.DSP.Fourier.FFT(r.Data, global::Exocortex.DSP.FourierDirection.Forward);

			r.TruncateRight(r.Data.Length / 2);

			// Same spacing formula as Run, taken on r.Data.Length after TruncateRight.
			r.ScaleX = 0.5 / (s.ScaleX * r.Data.Length);

			if (s.UnitX == StaticUnits.Time)
				r.UnitX = StaticUnits.Frequency;

			return r;
		}

		public override ZF[] Forward(float[] a)
		{
			throw new NotSupportedException();
		}

		public override SignalF Inverse(ZignalF s)
		{
			throw new NotSupportedException();
		}

		public override float[] Inverse(ZF[] a)
		{
			ZF[] f = (ZF[])a.Clone();

			global::Exocortex.DSP.Fourier.FFT(f, f.Length, global::Exocortex.DSP.FourierDirection.Backward);

			float[] vft = new float[f.Length];

			for (int i = 0; i < vft.Length; i++)
				vft[i] = f[i].Re;

			return vft;
		}

		public override string ToString()
		{
			// For example "BrivaVik.Filters.Exocortex.RDFTF_Exocortex Length: 1024".
			return GetType().ToString() + " Length: " + Length;
		}

	}
}
