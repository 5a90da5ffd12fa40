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

		/// <summary>
		/// Real transform of an even number of samples, in place. The spectrum is packed as
		/// [Re 0, Re n/2, Re 1, Im 1, Re 2, Im 2, ...]; Backward takes that layout back to samples.
		/// </summary>
		public static void RFFT(float[] data, FourierDirection direction)
		{
			int n = data.Length;
			Complex[] z = new Complex[n];
			if (direction == FourierDirection.Forward)
			{
				for (int i = 0; i < n; i++)
					z[i] = data[i];
				Transform(z, direction);
				data[0] = (float)z[0].Real;
				data[1] = (float)z[n / 2].Real;
				for (int k = 1; k < n / 2; k++)
				{
					data[2 * k] = (float)z[k].Real;
					data[2 * k + 1] = (float)z[k].Imaginary;
				}
			}
			else
			{
				z[0] = data[0];
				z[n / 2] = data[1];
				for (int k = 1; k < n / 2; k++)
				{
					z[k] = new Complex(data[2 * k], data[2 * k + 1]);
					z[n - k] = Complex.Conjugate(z[k]);
				}
				Transform(z, direction);
				for (int i = 0; i < n; i++)
					data[i] = (float)z[i].Real;
			}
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
