/*
 * A read-only range that is the overlap of two stored ranges. Low and High are computed again on
 * each read, as the larger low and the smaller high. Reading either bound throws
 * NoIntersectionException while the two ranges do not overlap, and every setter throws
 * NotSupportedException.
 */
namespace BrivaVik.Ranges {
	using System;

	internal class Intersection: Range {
		IRange r0;
		IRange r1;

		public double Low { get { return getLow(); } set { throw new NotSupportedException(); } }
		public double High { get { return getHigh(); } set { throw new NotSupportedException(); } }
		/// <summary>
		/// Length reads both bounds, so it also throws when the ranges do not overlap.
		/// </summary>
		public double Length { get { return High-Low; } }

		public Intersection(Intersection i) {
			r0=i.r0;
			r1=i.r1;
		}
		public Intersection(IRange r0,IRange r1) {
			this.r0=r0;
			this.r1=r1;
		}

		public Intersection Clone() { return (Intersection)clone(); }
		protected override object clone() { return new Intersection(this); }

		protected override double getLow() {
			if(r0.Intersects(r1)) return Math.Max(r0.Low,r1.Low);
			throw new NoIntersectionException("The two ranges does not intersect");
		}
		protected override void setLow(double v) { throw new NotSupportedException(); }
		protected override double getHigh() {
			if(r0.Intersects(r1)) return Math.Min(r0.High,r1.High);
			throw new NoIntersectionException("The two ranges does not intersect");
		}
		protected override void setHigh(double v) { throw new NotSupportedException(); }
	}

}
