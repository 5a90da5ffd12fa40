/*
 * A single-precision complex number with public real and imaginary fields, laid out as two
 * consecutive floats, Re then Im, with no padding. Operators cover complex arithmetic and mixed
 * arithmetic with real operands, and ordering compares moduli only. Equality uses float.Equals, so
 * NaN parts compare equal to NaN here; IsEqual offers a tolerance-based check instead.
 */
using System;
using System.Runtime.InteropServices;

namespace BrivaVik {
	[StructLayout(LayoutKind.Sequential,Pack=1)]
	public struct ZF: IComplex<float>, IComplex, IComparable,ICloneable {
		public float Re;
		public float Im;

		public static explicit operator ZF(float n) { return new ZF(n,0); }
		public static explicit operator ZF(ZD z) { return new ZF((float)z.Re,(float)z.Im); }

		public static bool operator ==(ZF a,ZF b) { return a.Re.Equals(b.Re) && a.Im.Equals(b.Im); }
		public static bool operator !=(ZF a,ZF b) { return !a.Re.Equals(b.Re) || !a.Im.Equals(b.Im); }

		public static ZF operator +(ZF a) { return a; }
		public static ZF operator -(ZF a) { return new ZF(-a.Re,-a.Im); }
		/// <summary>
		/// The parameter a is a copy of the caller's struct, so changing its Re and returning it
		/// leaves the caller's value untouched.
		/// </summary>
		public static ZF operator +(ZF a,float f) { a.Re=a.Re+f; return a; }
		public static ZF operator +(float f,ZF a) { a.Re=a.Re+f; return a; }
		public static ZF operator +(ZF a,ZF b) { return new ZF(a.Re+b.Re,a.Im+b.Im); }
		public static ZF operator -(ZF a,float f) { a.Re=a.Re-f; return a; }
		/// <summary>
		/// Subtracting from a real negates the imaginary part: 5 - (2+3i) gives 3-3i.
		/// </summary>
		public static ZF operator -(float f,ZF a) { return new ZF(f-a.Re,0-a.Im); }
		public static ZF operator -(ZF a,ZF b) { return new ZF(a.Re-b.Re,a.Im-b.Im); }
		public static ZF operator *(ZF a,float f) { return new ZF(a.Re*f,a.Im*f); }
		public static ZF operator *(float f,ZF a) { return new ZF(a.Re*f,a.Im*f); }
		public static ZF operator *(ZF a,ZF b) {
			float vax=a.Re,vay=a.Im,vbx=b.Re,vby=b.Im;
			return new ZF(vax*vbx-vay*vby,vax*vby+vay*vbx);
		}
		public static ZF operator /(ZF a,float f) { return new ZF(a.Re/f,a.Im/f); }
		/// <summary>
		/// Multiplies f by the conjugate and divides by the squared modulus: 2/(1+1i) gives (2*1/2,
		/// -2*1/2) = 1-1i; a zero divisor gives NaN parts.
		/// </summary>
		public static ZF operator /(float f,ZF b) {
			float va=f,vbx=b.Re,vby=b.Im;
			float va2=vbx*vbx+vby*vby;
			return new ZF(va*vbx/va2,-va*vby/va2);
		}
		/// <summary>
		/// For (1+2i)/(3+4i), vb2 is 25 and the result is ((3+8)/25, (6-4)/25) = 0.44+0.08i.
		/// </summary>
		public static ZF operator /(ZF a,ZF b) {
			float vax=a.Re,vay=a.Im,vbx=b.Re,vby=b.Im;
			float vb2=vbx*vbx+vby*vby;
			return new ZF((vax*vbx+vay*vby)/vb2,(vay*vbx-vax*vby)/vb2);
		}

		public static ZF Zero { get { return new ZF(0,0); } }
		public static ZF NaN { get { return new ZF(float.NaN,float.NaN); } }

		public ZF(float re,float im) {
			Re=re;
			Im=im;
		}
		public static ZF FromPolar(float modulus,float argument) {
			return new ZF((float)(modulus*Math.Cos((double)argument)),(float)(modulus*Math.Sin((double)argument)));
		}
		/// <summary>
		/// Both parts must differ by strictly less than tolerance, so a tolerance of 0 never
		/// matches.
		/// </summary>
		public static bool IsEqual(ZF a,ZF b,float tolerance) {
			return Math.Abs(a.Re-b.Re)<tolerance && Math.Abs(a.Im-b.Im)<tolerance;
		}
		public float GetModulus() {
			float va=Re,vi=Im;
			return (float)Math.Sqrt((double)(va*va+vi*vi));
		}
		public float GetModulusSquared() {
			float va=Re,vi=Im;
			return (va*va+vi*vi);
		}
		public float GetArgument() { return (float)Math.Atan2(Im,Re); }
		public ZF GetConjugate() { return new ZF(Re,-Im); }
		/// <summary>
		/// Scales to modulus 1 in place; zero has modulus 0 and becomes NaN in both parts.
		/// </summary>
		public void Normalize() {
			float mod=GetModulus();
			Re/=mod;
			Im/=mod;
		}

		public ZF Clone() { return new ZF(Re,Im); }

		public override int GetHashCode() { return Re.GetHashCode()^Im.GetHashCode(); }
		public override bool Equals(object o) {
			if(o is ZF) {
				ZF z=(ZF)o;
				return this==z;
			}
			return false;
		}
		/// <summary>
		/// Orders by modulus alone, so 3+4i and 5 compare equal and both exceed 4i; null sorts
		/// first, and types other than ZF, float, ZD or double throw.
		/// </summary>
		public int CompareTo(object o) {
			if(o==null) return 1;
			if(o is ZF) return GetModulus().CompareTo(((ZF)o).GetModulus());
			else if(o is float) return GetModulus().CompareTo((float)o);
			else if(o is ZD) return ((double)GetModulus()).CompareTo(((ZD)o).GetModulus());
			else if(o is double) return ((double)GetModulus()).CompareTo((double)o);
			throw new ArgumentException();
		}
		/// <summary>
		/// Writes the sign separately from the absolute imaginary part, so the number prints as
		/// 1-2i rather than 1+-2i.
		/// </summary>
		public override string ToString() { return string.Format("{0}{1}{2}i",Re,Im<0 ? "-" : "+",Math.Abs(Im)); }

		float IComplex<float>.Re { get { return Re; } set { Re=value; } }
		float IComplex<float>.Im { get { return Im; } set { Im=value; } }
		/// <summary>
		/// The object setters unbox with a float cast, so assigning a boxed double throws
		/// InvalidCastException.
		/// </summary>
		object IComplex.Re { get { return (object)Re; } set { Re=(float)value; } }
		object IComplex.Im { get { return (object)Im; } set { Im=(float)value; } }
		int IComparable.CompareTo(object obj) { return CompareTo(obj); }
		object ICloneable.Clone() { return Clone(); }
	}
}
