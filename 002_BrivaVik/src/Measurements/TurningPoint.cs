/*
 * Stores a turning point as X and Y with its type, and converts it to PointD or, narrowed to
 * float, to PointF.
 */
using System;
using System.Drawing;

namespace BrivaVik.Measurements
{
	public struct TurningPoint
	{
		public double X;
		public double Y;
		
		public TurningPointType Type;
		
		public static explicit operator PointD(TurningPoint tp)
		{
			return new PointD(tp.X, tp.Y);
		}
		public static explicit operator PointF(TurningPoint tp)
		{
			return new PointF((float)tp.X, (float)tp.Y);
		}
		
		
		/// <summary>
		/// These four comparers fit Comparison&lt;TurningPoint&gt; for sorting. The Desc versions
		/// swap the arguments, and double.CompareTo puts NaN before every number.
		/// </summary>
		public static int ByTimeAsc(TurningPoint tp0, TurningPoint tp1)
		{
			return tp0.X.CompareTo(tp1.X);
		}
		public static int ByTimeDesc(TurningPoint tp0, TurningPoint tp1)
		{
			return tp1.X.CompareTo(tp0.X);
		}
		public static int ByValueAsc(TurningPoint tp0, TurningPoint tp1)
		{
			return tp0.Y.CompareTo(tp1.Y);
		}
		public static int ByValueDesc(TurningPoint tp0, TurningPoint tp1)
		{
			return tp1.Y.CompareTo(tp0.Y);
		}
		
		public TurningPoint(double x, double y, TurningPointType type)
		{
			X = x;
			Y = y;
			Type = type;
		}
		public override string ToString()
		{
			return Type + ": [" + X + "," + Y + "]";
		}
	}
}
