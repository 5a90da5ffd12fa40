using System;
using System.Runtime.InteropServices;
using SDP=System.Drawing.Point;
using SDPF=System.Drawing.PointF;

namespace BrivaVik{
	/// <summary>
  /// Represents a 2D point.
	/// </summary>
  [System.Diagnostics.DebuggerDisplay("({X},{Y})")]
  [StructLayout(LayoutKind.Sequential)]
	public struct PointD : IEquatable<PointD>
  {
    #region OPERATORS
    
    #region cast operators to SD.PointF & SD.Point
    /// <summary>
    /// PointF and SDPF are separate types here. Both conversions narrow X and Y to float.
    /// </summary>
    public static explicit operator PointF(PointD p) {
      return new PointF((float)p.X, (float)p.Y);
    }
    public static explicit operator PointD(PointF p) {
      return new PointD(p);
    }
    public static explicit operator SDPF(PointD p) {
      return new SDPF((float)p.X, (float)p.Y);
    }
    public static explicit operator PointD(SDPF p) {
      return new PointD((PointF)p);
    }
    /// <summary>
    /// The int casts truncate toward zero, so (1.9,-1.9) becomes (1,-1).
    /// </summary>
    public static explicit operator SDP(PointD p) {
      return new SDP((int)p.X, (int)p.Y);
    }
    public static explicit operator PointD(SDP p) {
      return new PointD(p);
    }
    #endregion

    /// <summary>
    /// Compares two BrivaVik.PointD objects or structures. The two objects
    /// must have the same X- and Y-values, to return true.
    /// </summary>
    public static bool operator == (PointD p, PointD b)
    {
      // Uses double ==, so PointD.NaN == PointD.NaN is false. Equals is built on double.Equals and
      // returns true for the same pair.
      return p.X == b.X && p.Y == b.Y;
    }

    /// <summary>
    /// Compares the inequality of two BrivaVik.PointD objects or structures. The two objects
    /// must have not have the same X- and Y-values, to return true.
    /// </summary>
    public static bool operator != (PointD p, PointD b)
    {
      return p.X != b.X || p.Y != b.Y;
    }

    public static PointD operator + (PointD p)
    {
      return p;
    }

    public static PointD operator - (PointD p)
    {
      return new PointD(-p.X, -p.Y);
    }

    public static PointD operator + (PointD p0, PointD p1)
    {
      return new PointD(p0.X+p1.X, p0.Y+p1.Y);
    }

    public static PointD operator - (PointD p0, PointD p1)
    {
      return new PointD(p0.X-p1.X, p0.Y-p1.Y);
    }

    public static PointD operator * (PointD p, double n)
    {
      return new PointD(p.X*n, p.Y*n);
    }

    public static PointD operator * (double n, PointD p)
    {
      return new PointD(p.X*n, p.Y*n);
    }

		/// <summary>
		/// Treats each point as a complex number, with X as the real part and Y as the imaginary
		/// part: (1,2) * (3,4) = (-5,10).
		/// </summary>
		public static PointD operator * (PointD p0, PointD p1)
		{
			double a0 = p0.X, b0 = p0.Y, a1 = p1.X, b1 = p1.Y;

			return new PointD(
				a0*a1 - b0*b1,
				a0*b1 + b0*a1);
		}

    public static PointD operator / (PointD p, double n)
    {
      return new PointD(p.X/n, p.Y/n);
    }

    /// <summary>
    /// Divides n by each coordinate on its own, not by the complex value: 2 / (4,0.5) = (0.5,4). A
    /// zero coordinate gives an infinite or NaN result.
    /// </summary>
    public static PointD operator / (double n, PointD p)
    {
      return new PointD(n/p.X, n/p.Y);
    }
		#endregion OPERATORS;

    /// <summary>
    /// Sequential layout keeps X before Y as two consecutive doubles.
    /// </summary>
    public double X;
    public double Y;

    #region STATIC
		public static PointD NaN
    {
      get { return new PointD(Double.NaN, Double.NaN); }
    }

    /// <summary>
    /// Used when sorting PointD
    /// </summary>
    public static class Comparisons
    {
      /// <summary>
      /// Used when sorting PointD
      /// </summary>
      /// <param name="p0"></param>
      /// <param name="p1"></param>
      /// <returns></returns>
      public static int ByXAscending(PointD p0, PointD p1){
        // double.CompareTo orders NaN before every number, so sorting stays consistent when
        // coordinates are NaN.
        return p0.X.CompareTo(p1.X);
      }
      /// <summary>
      /// Used when sorting PointD
      /// </summary>
      /// <param name="p0"></param>
      /// <param name="p1"></param>
      /// <returns></returns>
      public static int ByXDescending(PointD p0, PointD p1){
        return p1.X.CompareTo(p0.X);
      }
      /// <summary>
      /// Used when sorting PointD
      /// </summary>
      /// <param name="p0"></param>
      /// <param name="p1"></param>
      /// <returns></returns>
      public static int ByYAscending(PointD p0, PointD p1){
        return p0.Y.CompareTo(p1.Y);
      }
      /// <summary>
      /// Used when sorting PointD
      /// </summary>
      /// <param name="p0"></param>
      /// <param name="p1"></param>
      /// <returns></returns>
      public static int ByYDescending(PointD p0, PointD p1){
        return p1.Y.CompareTo(p0.Y);
      }
    }
    #endregion STATIC

		#region CTORS
    /// <summary>
		/// Initializes a new instance of the BrivaVik.PointD class with the specified coordinates.
		/// </summary>
		/// <param name="x">The horizontal position of the point.</param>
		/// <param name="y">The vertical position of the point.</param>
		public PointD (double x, double y)
		{
			X=x;
			Y=y;
		}

		public PointD (PointD p)
		{
      this.X=p.X;
      this.Y=p.Y;
		}

		public PointD (SDP p)
		{
      this.X=p.X;
      this.Y=p.Y;
		}

		public PointD (PointF p)
		{
      this.X=p.X;
      this.Y=p.Y;
		}
    #endregion CTORS

    public bool Equals(PointD other) {
      return X.Equals(other.X) && Y.Equals(other.Y);
    }

    public override bool Equals(object obj) {
      if(obj is PointD)
        return Equals((PointD)obj);
      // Any other object, null included, gives false through ValueType.Equals.
      return base.Equals(obj);
    }

    public override int GetHashCode() {
      // The hash is the truncated sum, so (1,2) and (2,1) share a hash. Equal points still hash
      // alike.
      return (int)(X+Y);
    }

    /// <summary>
    /// Returns a String that represents the current Object.
    /// </summary>
    /// <returns>A String instance containing the value of the current Object.</returns>
    public override String ToString() {
      return '[' + X.ToString() + ',' + Y.ToString() + ']';
    }
    /// <summary>
    /// Returns a String that represents the current Object.
    /// </summary>
    /// <returns>A String instance containing the value of the current Object.</returns>
    public String ToString(String format) {
      return '[' + X.ToString(format) + ',' + Y.ToString(format) + ']';
    }

	}
}
