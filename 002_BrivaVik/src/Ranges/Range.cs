/*
 * Defines a closed interval over doubles whose bounds come from four abstract accessors, so
 * subclasses only store the two numbers. Inclusion, clamping, intersection, union, equality and
 * formatting are written once here on top of those accessors. Intersection and both Union
 * overloads build and return a new RangeD rather than a value of the subclass type. The IRange
 * members forward to the same accessors and methods. A generic range over comparable values is
 * also declared, which keeps its two ends exactly as passed in.
 */
using System;
using System.Linq;
using System.Globalization;

namespace BrivaVik.Ranges {
	[Serializable]
	public abstract class Range: IRange {
        #region Static Util
        /// <summary>
        /// Process-wide default for Union(r) when no flag is passed; when true, a union of disjoint
        /// ranges throws NoIntersectionException instead of spanning the gap. RangeB's IRange.Union
        /// reads this flag too, so changing it affects every caller of either.
        /// </summary>
        public static bool UseStrictUnion = false;
		#endregion

		#region Methods - Support
		protected abstract object clone();
		public Range Clone() {
			return (Range)clone();
		}
        protected abstract double getLow();
        protected abstract void setLow(double v);
        protected abstract double getHigh();
        protected abstract void setHigh(double v);
		/// <summary>
		/// Both bounds are inclusive. The NaN check is needed because any comparison with NaN is
		/// false, so without it NaN would pass both tests and be reported as included.
		/// </summary>
		public virtual bool Includes(double d) {
			if(double.IsNaN(d)) return false;
            if (d > getHigh())
				return false;
            if (d < getLow())
				return false;
			return true;
		}
		public virtual bool Excludes(double d) { return !Includes(d); }
		public virtual bool Includes(IRange r) {
            if (r.High > getHigh())
				return false;
            if (r.Low < getLow())
				return false;
			return true;
		}
		public virtual bool Excludes(IRange r) { return !Includes(r); }
		public virtual double Limit(double d) {
            if (d > getHigh())
                return getHigh();
            if (d < getLow())
                return getLow();
            return d;
        }
        /// <summary>
        /// The third test catches r enclosing this range. For this [2,4] and r [0,10], neither end
        /// of r lies inside, yet r.Includes(this) makes the result true.
        /// </summary>
        public virtual bool Intersects(IRange r) {
            return Includes(r.Low) || Includes(r.High) || r.Includes(this);
		}
		public RangeD Intersection(IRange r) {
            if (Intersects(r))
                return new BrivaVik.Ranges.RangeD(Math.Max(getLow(), r.Low), Math.Min(getHigh(), r.High));
            else
                throw new BrivaVik.Ranges.NoIntersectionException();
		}
		public RangeD Union(IRange r) {
			return Union(r, UseStrictUnion);
		}
		/// <summary>
		/// Without strict, disjoint ranges are bridged: [0,1] with [5,6] gives [0,6].
		/// </summary>
		public RangeD Union(IRange r, bool strict) {
			if(strict && !Intersects(r)) throw new NoIntersectionException();
			return new BrivaVik.Ranges.RangeD(Math.Min(getLow(), r.Low), Math.Max(getHigh(), r.High));
		}
		public override bool Equals(object obj) {
			if(obj is IRange) {
				IRange lhs=(IRange)obj;
                return lhs.Low == getLow() && lhs.High == getHigh();
			} else {
				return false;
			}
		}
		/// <summary>
		/// Product of the bounds truncated to int, so [2,6] and [3,4] both hash to 12; Equals still
		/// tells them apart.
		/// </summary>
		public override int GetHashCode() {
            return (int)(getLow()*getHigh());
		}
		public override string ToString() {
            return '[' + getLow().ToString(CultureInfo.InvariantCulture) + ',' + getHigh().ToString(CultureInfo.InvariantCulture) + ']';
		}
		public virtual string ToString(string format) {
            return '[' + getLow().ToString(format, CultureInfo.InvariantCulture) + ',' + getHigh().ToString(format, CultureInfo.InvariantCulture) + ']';
		}
		#endregion

		#region Explicit Interface Methods
        double IRange.Low { get { return getLow(); } }
        double IRange.High { get { return getHigh(); } }
        double IRange.Length { get { return getHigh() - getLow(); } }
        IRange IRange.Clone() {
			return (IRange)clone();
		}
		IRange IRange.Intersection(IRange r) { return Intersection(r); }
		IRange IRange.Union(IRange r) { return Union(r); }
		IRange IRange.Union(IRange r, bool strict) { return Union(r, strict); }
		#endregion
	}
	public class Range<T>:
			IRange<T> where T: IComparable<T>, IEquatable<T>, IComparable {

		private T low;
		private T high;

		public T Low { get { return low; } }
		public T High { get { return high; } }


        /// <summary>
        /// Inclusive at both ends, using CompareTo against the stored bounds.
        /// </summary>
        public bool Includes(T d) {
			return d.CompareTo(low)>=0 && !(d.CompareTo(high)>0);
		}
		public bool Excludes(T d) {
			return d.CompareTo(low)<0 || d.CompareTo(high)>0;
		}
		public bool Includes(IRange<T> d) {
			throw new Exception("The method or operation is not implemented.");
		}
		public bool Excludes(IRange<T> d) {
			throw new Exception("The method or operation is not implemented.");
		}
		public T Limit(T d) {
			throw new Exception("The method or operation is not implemented.");
		}
		public bool Intersects(IRange<T> r) {
			throw new Exception("The method or operation is not implemented.");
		}
		public IRange<T> Intersection(IRange<T> r) {
			throw new Exception("The method or operation is not implemented.");
		}
        public IRange<T> Union(IRange<T> r) {
			throw new Exception("The method or operation is not implemented.");
		}
		public IRange<T> Union(IRange<T> r, bool strict) {
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Stores the bounds as given, without reordering them.
		/// </summary>
		public Range(T low, T high) {
			this.low=low;
			this.high=high;
		}
	}
}
