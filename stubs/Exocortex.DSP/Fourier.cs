// Stand-in: a small working replacement for the Exocortex.DSP Fourier routines that
// 003_BrivaVikFilters calls (no registry serves that library). Written from its callers; the
// transforms themselves are handed on to MathNet.Numerics. All work in place; the forward
// transform uses the exponent -i, the backward one +i, and neither is normalised.
using System;
using System.Numerics;
using BrivaVik;
using MathNet.Numerics.IntegralTransforms;

namespace Exocortex.DSP
{
	public static class Fourier
	{
		/// <summary>Transforms the first length samples of data in place.</summary>
		public static void FFT(ZD[] data, int length, FourierDirection direction)
		{
			Complex[] z = new Complex[length];
			for (int i = 0; i < length; i++)
				z[i] = new Complex(data[i].Re, data[i].Im);
			Transform(z, direction);
			for (int i = 0; i < length; i++)
				data[i] = new ZD(z[i].Real, z[i].Imaginary);
		}

		public static void FFT(ZF[] data, FourierDirection direction)
		{
			FFT(data, data.Length, direction);
		}

		/// <summary>Transforms the first length samples of data in place.</summary>
		public static void FFT(ZF[] data, int length, FourierDirection direction)
		{
			Complex[] z = new Complex[length];
			for (int i = 0; i < length; i++)
				z[i] = new Complex(data[i].Re, data[i].Im);
			Transform(z, direction);
			for (int i = 0; i < length; i++)
				data[i] = new ZF((float)z[i].Real, (float)z[i].Imaginary);
		}

		private static void Transform(Complex[] z, FourierDirection direction)
		{
			if (direction == FourierDirection.Forward)
				MathNet.Numerics.IntegralTransforms.Fourier.Forward(z, FourierOptions.NoScaling);
			else
				MathNet.Numerics.IntegralTransforms.Fourier.Inverse(z, FourierOptions.NoScaling);
		}
	}
}
