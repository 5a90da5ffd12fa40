/*
 * Shared enumerations: the direction sign handed to Fourier.FFT, the selectable backend
 * implementations, and the window shape names.
 */
namespace Exocortex.DSP
{
	// Source - Exocortex
	/// <summary>Defines FourierDirection.</summary>
	public enum FourierDirection
	{
		Forward = 1,
		Backward = -1,
	}
}
namespace BrivaVik.Filters
{
	public enum Implementations
	{
		BuiltIn,
		Gsl,
		Ipp,
		MathNet,
		Exocortex,
		OpenCL
	}

	public enum WindowTypes { Bartlett, Blackman, BlackmanHarris, Cosine, Gauss, Hamming, Hann, Kaiser, Lanczos, Rectangular, Sin, SinSquare, Triangular };
}
