/*
 * A float 2D point with vector arithmetic, value equality and conversions to System.Drawing
 * points. Conversion to and from Drawing.PointF is implicit both ways because both hold floats.
 * Conversion to and from Drawing.Point is explicit, and the cast to Point truncates each
 * coordinate toward zero. The nested comparisons and NaN work with PointD values rather than
 * PointF.
 */
using System;
using System.Diagnostics;
using Drawing=System.Drawing;

namespace BrivaVik {
	[DebuggerDisplay("({X},{Y})")]
	public struct PointF: IEquatable<PointF> {
		public static implicit operator Drawing.PointF(PointF p) { return new Drawing.PointF(p.X,p.Y); }
		public static implicit operator PointF(Drawing.PointF p) { return new PointF(p); }
		public static explicit operator PointF(Drawing.Point p) { return new PointF(p); }
		public static explicit operator Drawing.Point(PointF p) { return new Drawing.Point((int)p.X,(int)p.Y); }

		public static bool operator ==(PointF p,PointF p1) { return p.X==p1.X && p.Y==p1.Y; }
		public static bool operator !=(PointF p,PointF p1) { return p.X!=p1.X || p.Y!=p1.Y; }
		public static PointF operator +(PointF p) { return p; }
		public static PointF operator -(PointF p) { return new PointF(-p.X,-p.Y); }
		public static PointF operator +(PointF p0,PointF p1) { return new PointF(p0.X+p1.X,p0.Y+p1.Y); }
		public static PointF operator -(PointF p0,PointF p1) { return new PointF(p0.X-p1.X,p0.Y-p1.Y); }
		public static PointF operator *(PointF p,float n) { return new PointF(p.X*n,p.Y*n); }
		public static PointF operator *(float n,PointF p) { return new PointF(p.X*n,p.Y*n); }
		/// <summary>
		/// Multiplies the points as complex numbers, with X as the real part and Y as the imaginary
		/// part: (1,2)*(3,4) gives (1*3-2*4, 1*4+2*3) = (-5,10).
		/// </summary>
		public static PointF operator *(PointF p0,PointF p1) {
			float va=p0.X;
			float vb=p0.Y;
			float vc=p1.X;
			float vd=p1.Y;
			return new PointF(
				va*vc-vb*vd,
				va*vd+vb*vc
			);
		}
		public static PointF operator /(PointF p,float n) { return new PointF(p.X/n,p.Y/n); }
		/// <summary>
		/// Divides n by each coordinate separately, so 8 over (2,4) gives (4,2); a zero coordinate
		/// gives an infinity or NaN under float rules.
		/// </summary>
		public static PointF operator /(float n,PointF p) { return new PointF(n/p.X,n/p.Y); }

		public static PointD NaN { get { return new PointD(double.NaN,double.NaN); } }
		public static class Comparisons {
			public static int ByXAscending(PointD p0,PointD p1) { return p0.X.CompareTo(p1.X); }
			public static int ByXDescending(PointD p0,PointD p1) { return p1.X.CompareTo(p0.X); }
			public static int ByYAscending(PointD p0,PointD p1) { return p0.Y.CompareTo(p1.Y); }
			public static int ByYDescending(PointD p0,PointD p1) { return p1.Y.CompareTo(p0.Y); }
		}

		public float X;
		public float Y;

		public PointF(float x,float y) {
			X=x;
			Y=y;
		}
		public PointF(PointF p) {
			X=p.X;
			Y=p.Y;
		}
		public PointF(PointD p) {
			X=(float)p.X;
			Y=(float)p.Y;
		}
		public PointF(Drawing.Point p) {
			X=p.X;
			Y=p.Y;
		}
		public PointF(Drawing.PointF p) {
			X=p.X;
			Y=p.Y;
		}

		public bool Equals(PointF other) { return X.Equals(other.X) && Y.Equals(other.Y); }
		public override bool Equals(object obj) {
			if(obj is PointF) return Equals((PointF)obj);
			return base.Equals(obj);
		}
		/// <summary>
		/// Points with the same coordinate sum, such as (1,2) and (2,1), share a hash; equal points
		/// still always get equal hashes.
		/// </summary>
		public override int GetHashCode() { return (int)(X+Y); }
		public override string ToString() { return '['+X.ToString()+','+Y.ToString()+']'; }
		public string ToString(string format) { return '['+X.ToString(format)+','+Y.ToString(format)+']'; }
	}
}
