using System;

namespace BrivaVik
{
	/// <summary>
	/// Represents a complex number.
	/// </summary>
	public interface IComplex : IComparable, ICloneable
	{
		/// <summary>
		/// Gets or sets the real part (In-Phase).
		/// </summary>
		object Re { get; set; }
		/// <summary>
		/// Gets or sets the imaginary part (Quadrature).
		/// </summary>
		object Im { get; set; }
	}
	/// <summary>
	/// Represents a generic complex number.
	/// </summary>
	public interface IComplex<T> : IComplex
	{
		/// <summary>
		/// Gets or sets the real part (In-Phase).
		/// </summary>
		new T Re { get; set; }
		/// <summary>
		/// Gets or sets the imaginary part (Quadrature).
		/// </summary>
		new T Im { get; set; }
		/// <summary>
		/// Returns the modulus of the complex number.
		/// </summary>
		/// <returns>The modulus.</returns>
		T GetModulus();
		/// <summary>
		/// Returns the squared modulus of the number (avoiding internal use of square root).
		/// </summary>
		/// <returns>The squared modulus.</returns>
		T GetModulusSquared();
		/// <summary>
		/// Returns the argument of the complex number.
		/// </summary>
		/// <returns>The argument.</returns>
		T GetArgument();
	}
}
