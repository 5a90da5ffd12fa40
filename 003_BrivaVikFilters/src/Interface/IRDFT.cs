using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters.Interface
{
	/// <summary>
	/// Real-input transform contract over sample and complex types: Run maps reals to reals,
	/// Forward maps them to complex, and Inverse maps back to reals.
	/// </summary>
	public interface IRDFT<Real, Complex> where Complex : IComplex<Real>
	{
		int Length { get; }

		Real[] Run(Real[] a);

		ISignal1<Real> Run(ISignal1<Real> s);

		Complex[] Forward(Real[] a);

		ISignal1<Complex> Forward(ISignal1<Real> s);

		Real[] Inverse(Complex[] a);

		ISignal1<Real> Inverse(ISignal1<Complex> s);
	}
}
