/*
 * A double-precision complex number stored as two adjacent doubles, with arithmetic operators,
 * polar construction, modulus and argument helpers, and the generic and object-typed IComplex
 * views of its parts. Because ZD is a value type, operators that assign to a.Re change only their
 * own copy of the operand. Equality compares components exactly, IsEqual allows a tolerance, and
 * CompareTo orders values only by modulus.
 */
namespace BrivaVik
{
	/// <summary>
	/// Sequential layout with Pack=1 keeps Re followed directly by Im, 16 bytes with no padding.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct ZD : IComplex<double>, IComplex, System.IComparable, System.ICloneable
	{
		public static explicit operator ZD (double n) { return new ZD (n, 0); }
		public static explicit operator ZD (ZF z) { return new ZD (z.Re, z.Im); }

		/// <summary>
		/// double.Equals is used instead of ==, so here a NaN component counts as equal to another
		/// NaN component.
		/// </summary>
		public static bool operator == (ZD a, ZD b) { return a.Re.Equals (b.Re) && a.Im.Equals (b.Im); }
		public static bool operator != (ZD a, ZD b) { return !a.Re.Equals (b.Re) || !a.Im.Equals (b.Im); }

		public static ZD operator + (ZD a) { return a; }
		public static ZD operator - (ZD a) { return new ZD (-a.Re, -a.Im); }
		                                                                                       
		/// <summary>
		/// Parameter a is a copy, so writing a.Re leaves the caller's value unchanged.
		/// </summary>
		public static ZD operator + (ZD a, double f) { a.Re = a.Re + f; return a; }
		public static ZD operator + (double d, ZD a) { a.Re = a.Re + d; return a; }
		public static ZD operator + (ZD a, ZD b) { return new ZD (a.Re + b.Re, a.Im + b.Im); }
		                                                                             
		public static ZD operator - (ZD a, double d) { a.Re = a.Re - d; return a; }
		public static ZD operator - (double d, ZD a) { return new ZD (d - a.Re, 0 - a.Im); }
		public static ZD operator - (ZD a, ZD b) { return new ZD (a.Re - b.Re, a.Im - b.Im); }
		                                                                             
		public static ZD operator * (ZD a, double d) { return new ZD (a.Re * d, a.Im * d); }
		public static ZD operator * (double d, ZD a) { return new ZD (a.Re * d, a.Im * d); }
		public static ZD operator * (ZD a, ZD b) {

			double re1 = a.Re, im1 = a.Im, re2 = b.Re, im2 = b.Im;
			return new ZD (re1 * re2 - im1*im2, re1 * im2 + im1 * re2);
 		}
		                                                                             
		public static ZD operator / (ZD a, double d) { return new ZD (a.Re / d, a.Im / d); }
		/// <summary>
		/// Multiplies f by the conjugate of b and divides by b's squared modulus; for example, 2 /
		/// (1+1i) gives mod 2 and the result (1, -1).
		/// </summary>
		public static ZD operator / (double f, ZD b) {
			double dA = f;
			double re = b.Re, im = b.Im;
			double mod = re * re + im * im;
			return new ZD (dA * re / mod, - dA * im / mod);
		}

		/// <summary>
		/// Multiplies a by the conjugate of b over the squared modulus of b; for example,
		/// (1+2i)/(1+1i) gives denominator 2, re (1+2)/2 = 1.5 and im (2-1)/2 = 0.5.
		/// </summary>
		public static ZD operator / (ZD a, ZD b)
		{
			double re1 = a.Re, im1 = a.Im, re2 = b.Re, im2 = b.Im;
			double denominator = re2 * re2 + im2 * im2;
			return new ZD ((re1 * re2 + im1 * im2) / denominator,
			               (im1 * re2 - re1 * im2) / denominator);
			
		} 

		/// <summary>
		/// The float literals widen to 0.0 doubles.
		/// </summary>
		public static ZD Zero { get { return new ZD (0.0f, 0.0f); } }
		public static ZD NaN { get { return new ZD (double.NaN, double.NaN); } }

		public double Re, Im;
		public ZD (double re, double im) {
			Re = re;
			Im = im;
		}

		public static ZD FromModulusArgument (double modulus, double argument) {
			return FromPolar (modulus, argument);
		}
		public static ZD FromPolar (double modulus, double argument) {
			return new ZD (modulus * System.Math.Cos (argument), modulus * System.Math.Sin (argument));
		}

		/// <summary>
		/// The comparison is strict, so a tolerance of 0 never reports equality.
		/// </summary>
		public static bool IsEqual (ZD a, ZD b, double tolerance) {
			return System.Math.Abs (a.Re - b.Re) < tolerance && System.Math.Abs (a.Im - b.Im) < tolerance;
		} 

		public double GetModulus () {
			double re = Re, im = Im;
			return System.Math.Sqrt(re * re + im * im);
		}
		public double GetModulusSquared() {
			double re = Re, im = Im;
			return re * re + im * im;
		}
		/// <summary>
		/// Atan2 takes both signs into account, so the result lies in [-π, π].
		/// </summary>
		public double GetArgument () {
			return System.Math.Atan2 (Im, Re);
		}
		
		public ZD GetConjugate () {
			return new ZD (Re, -Im);
		}
		/// <summary>
		/// This changes the value in place; with a zero modulus both parts become NaN.
		/// </summary>
		public void Normalize () {
			double modulus = GetModulus ();
			Re /= modulus;
			Im /= modulus;
		}
		
		public ZD Clone () {
			return new ZD (Re, Im);
		}
		
		public override int GetHashCode ()
		{
			return Re.GetHashCode () ^ Im.GetHashCode ();
		}
		
		public override bool Equals (object o)
		{
			if (o is ZD)
			{
				var r = (ZD)o;
				return this == r;
			}
			else return false;
		}

		/// <summary>
		/// Only moduli are compared, so 1 and -1 compare as equal; a float or double argument is
		/// compared directly against this modulus, and any other type throws ArgumentException.
		/// </summary>
		public int CompareTo (object o)
		{
			if (o == null)
				return 1;
			if (o is ZF)
				return GetModulus ().CompareTo (((ZF)o).GetModulus ());
			if (o is float)
				return GetModulus ().CompareTo ((float)o);
			if (o is ZD)
				return GetModulus ().CompareTo (((ZD)o).GetModulus ());
			if (o is double)
				return GetModulus ().CompareTo ((double)o);
			throw new System.ArgumentException ();
		}
		
		/// <summary>
		/// The "+" is added only for a non-negative Im, because a negative Im already prints its
		/// minus sign: (3, -2) gives "3-2i" and (3, 2) gives "3+2i".
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("{0}{1}{2}i", Re, Im < 0 ? "" : "+", Im);
		}
		
		#region IComplex explicit implementation
		
		double IComplex<double>.Re {
			get { return Re; }
			set { Re = value; }
		}
		double IComplex<double>.Im {
			get { return Im; }
			set { Im = value; }
		}
		/// <summary>
		/// The setter unboxes to double, so assigning a boxed int or float throws
		/// InvalidCastException.
		/// </summary>
		object IComplex.Re {
			get { return Re; }
			set { Re = (double)value; }
		}
		object IComplex.Im {
			get { return Im; }
			set { Im = (double)value; }
		}
		
		int System.IComparable.CompareTo (object obj)
		{
			return CompareTo (obj);
		}
		
		object System.ICloneable.Clone ()
		{
			return Clone ();
		}
		
		#endregion
		
	}
}
