/*
 * Models a float interval whose two ends are each open or closed, and reads and writes it in
 * bracket notation such as "(0.5,2]". The arithmetic operators shift or scale both bounds and keep
 * the endpoint types, while the casts to RangeF and RangeD drop them. The public Includes and
 * Excludes respect open ends. The explicit IRange members treat both ends as closed and return
 * RangeF, so results taken through the interface lose the endpoint types. Constructors and setters
 * store bounds as given and never check that low is at most high.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace BrivaVik.Ranges
{
    /// <summary>
    /// represents a range of values with three comparison methods
    /// Includes, Excludes and Intersects
    /// and three ways to build a new interval
    /// limit, Intersect and Union.
    /// or in Interval form, Intersection and Union
    /// </summary>
    public struct IntervalF : IRange
    {
        /// <summary>
        /// Open leaves the bound value itself out of the interval; Closed keeps it in.
        /// </summary>
        public enum EndpointTypes { Open, Closed }

        /// <summary>
        /// Bounds as stored; nothing reorders them, so low may end up greater than high.
        /// </summary>
        private float low, high;
        private EndpointTypes lowType, highType;

        /// <summary>
        /// The result comes from comparing both bounds and both endpoint types, so [1,2] and (1,2]
        /// are unequal; a NaN bound makes an interval unequal even to itself because NaN != NaN.
        /// </summary>
        public static bool operator ==(IntervalF r0, IntervalF r1)
        {
            if (object.ReferenceEquals(r0, r1)) { return true; }
            if (object.ReferenceEquals(r0, null)) { return false; }
            if (object.ReferenceEquals(r1, null)) { return false; }
            if (r0.low != r1.low) { return false; }
            if (r0.high != r1.high) { return false; }
            if (r0.lowType != r1.lowType) { return false; }
            if (r0.highType != r1.highType) { return false; }
            return true;
        }

        /// <summary>
        /// Mirrors == case by case, so it always returns the opposite of ==.
        /// </summary>
        public static bool operator !=(IntervalF r0, IntervalF r1)
        {
            if (object.ReferenceEquals(r0, r1)) { return false; }
            if (object.ReferenceEquals(r0, null)) { return true; }
            if (object.ReferenceEquals(r1, null)) { return true; }
            if (r0.low != r1.low) { return true; }
            if (r0.high != r1.high) { return true; }
            if (r0.lowType != r1.lowType) { return true; }
            if (r0.highType != r1.highType) { return true; }
            return false;
        }

        /// <summary>
        /// Translates the interval and keeps its endpoint types, for example [1,2) + 3 gives [4,5).
        /// </summary>
        public static IntervalF operator +(IntervalF r, float v)
        {
            return new IntervalF(r.lowType, r.low + v, r.high + v, r.highType);
        }

        public static IntervalF operator +(float v, IntervalF r)
        {
            return new IntervalF(r.lowType, r.low + v, r.high + v, r.highType);
        }

        public static IntervalF operator -(IntervalF r, float v)
        {
            return new IntervalF(r.lowType, r.low - v, r.high - v, r.highType);
        }

        /// <summary>
        /// Bounds are not reordered, so [1,2] * -1 gives Low -1 and High -2.
        /// </summary>
        public static IntervalF operator *(IntervalF r, float v)
        {
            return new IntervalF(r.lowType, r.low * v, r.high * v, r.highType);
        }

        public static IntervalF operator *(float v, IntervalF r)
        {
            return new IntervalF(r.lowType, r.low * v, r.high * v, r.highType);
        }

        /// <summary>
        /// Float division by zero gives infinite bounds rather than an exception.
        /// </summary>
        public static IntervalF operator /(IntervalF r, float v)
        {
            return new IntervalF(r.lowType, r.low / v, r.high / v, r.highType);
        }

        /// <summary>
        /// Only the bounds carry over; whether each end was open or closed is lost.
        /// </summary>
        public static explicit operator RangeF(IntervalF r)
        {
            return new RangeF(r.low, r.high);
        }

        public static explicit operator RangeD(IntervalF r)
        {
            return new RangeD(r.low, r.high);
        }

        /// <summary>
        /// Goes through the char constructor with '(' and ')', so it yields Open at both ends.
        /// </summary>
        public static IntervalF OpenInterval(float low, float high)
        {
            return new IntervalF('(', low, high, ')');
        }

        public static IntervalF ClosedInterval(float low, float high)
        {
            return new IntervalF('[', low, high, ']');
        }


        /// <summary>
        /// The low value of the interval.
        /// </summary>
        public float Low
        {
            get { return low; }
            set { low = value; }
        }

        /// <summary>
        /// The high value of the iterval.
        /// </summary>
        public float High
        {
            get { return high; }
            set { high = value; }
        }

        /// <summary>
        /// The length of the interval.
        /// </summary>
        public float Length
        {
            get { return high - low; }
            // Setting the length moves only the high bound, for example low 2 with Length = 5 sets
            // high to 7.
            set { high = low + value; }
        }

        public EndpointTypes MaxType
        {
            get { return highType; }
            set { highType = value; }
        }

        public EndpointTypes MinType
        {
            get { return lowType; }
            set { lowType = value; }
        }


        #region constructors
        /// <summary>
        /// Parses the ToString format: the first and last characters give the endpoint types, and
        /// the text between them is split on commas and read with the invariant culture.
        /// </summary>
        public IntervalF(string str) : this()
        {
            try
            {
                lowType = convEndpointType(str[0]);
                highType = convEndpointType(str[(str.Length) - 1]);
                // Strips the two bracket characters so only "low,high" remains; for "(0.5,2]" this
                // leaves "0.5,2".
                str = str.Substring(1, str.Length - 2);

                // Only the first two parts are read, so a third comma-separated value is ignored.
                String[] nums = str.Split(',');
                float lowF = Single.Parse(nums[0], CultureInfo.InvariantCulture);
                float highF = Single.Parse(nums[1], CultureInfo.InvariantCulture);

                low = lowF;
                high = highF;
            }
            catch (Exception)
            {
                throw new ArgumentException("str must be on the form [0.0,0.0] where [] can be () as well");
            }
        }

        public IntervalF(IntervalF i) : this()
        {
            this.low = i.low;
            this.lowType = i.lowType;
            this.high = i.high;
            this.highType = i.highType;
        }

        /// <summary>
        /// Any of the four bracket characters is accepted at either end, because convEndpointType
        /// maps both round brackets to Open and both square brackets to Closed.
        /// </summary>
        public IntervalF(char lowEndpointType, float low, float high, char highEndpointType) : this()
        {
            try
            {
                lowType = convEndpointType(lowEndpointType);
            }
            catch (Exception)
            {
                throw new ArgumentOutOfRangeException("lowEndpointType must be ')' or ']'");
            }

            try
            {
                highType = convEndpointType(highEndpointType);
            }
            catch (Exception)
            {
                throw new ArgumentOutOfRangeException("highEndpointType must be ')' or ']'");
            }

            this.low = low;
            this.high = high;
        }

        public IntervalF(EndpointTypes lowEndpointType, float low, float high, EndpointTypes highEndpointType) : this()
        {
            // Guards against integers cast to EndpointTypes that are neither Open nor Closed.
            if (lowEndpointType == EndpointTypes.Open || lowEndpointType == EndpointTypes.Closed)
            {
                lowType = lowEndpointType;
            }
            else
            {
                throw new ArgumentOutOfRangeException("lowEndpointType must be a value in EndpointTypes");
            }

            if (highEndpointType == EndpointTypes.Open || highEndpointType == EndpointTypes.Closed)
            {
                highType = highEndpointType;
            }
            else
            {
                throw new ArgumentOutOfRangeException("highEndpointType must be a value in EndpointTypes");
            }

            this.low = low;
            this.high = high;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Maps a bracket character to its endpoint type regardless of which side it faces; any
        /// other character throws.
        /// </summary>
        private EndpointTypes convEndpointType(char ch)
        {
            switch (ch)
            {
                case '(':
                case ')':
                    return EndpointTypes.Open;
                case '[':
                case ']':
                    return EndpointTypes.Closed;
                default:
                    throw new ArgumentOutOfRangeException("ch must be one of the following ( ) [ ]");
            }
        }

        public IntervalF Clone()
        {
            return new IntervalF(this);
        }

        /// <summary>
        /// With (1,2], 1 is rejected by the open-low check and 2 is accepted because the high end
        /// is closed.
        /// </summary>
        public bool Includes(float f)
        {
            if (f < low) { return false; }
            if (f == low && lowType == EndpointTypes.Open) { return false; }
            if (high < f) { return false; }
            if (high == f && highType == EndpointTypes.Open) { return false; }
            return true;
        }

        public bool Excludes(float f)
        {
            return !Includes(f);
        }

        public override bool Equals(object obj)
        {
            if (obj is IntervalF)
            {
                IntervalF r = (IntervalF)obj;
                return (r.lowType == lowType && r.low == low && r.high == high && r.highType == highType);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses only the bounds and truncates their product, so [2,3], (2,3) and [1,6] all hash to
        /// 6; intervals equal under Equals always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)(low * high);
        }

        /// <summary>
        /// Output uses the invariant culture, so the string constructor can read it back.
        /// </summary>
        public override string ToString()
        {
            return (lowType == EndpointTypes.Open ? '(' : '[') + low.ToString(CultureInfo.InvariantCulture) + ',' + high.ToString(CultureInfo.InvariantCulture) + (highType == EndpointTypes.Open ? ')' : ']');
        }

        /// <summary>
        /// The format string is applied to each bound separately, for example "F1" turns [1,2] into
        /// [1.0,2.0].
        /// </summary>
        public string ToString(String format)
        {
            return (lowType == EndpointTypes.Open ? '(' : '[') + low.ToString(format, CultureInfo.InvariantCulture) + ',' + high.ToString(format, CultureInfo.InvariantCulture) + (highType == EndpointTypes.Open ? ')' : ']');
        }



        #region IRange Members

        #region IRange Properties

        double IRange.Low
        {
            get { return low; }
        }

        double IRange.High
        {
            get { return high; }
        }

        double IRange.Length
        {
            // Returns the float Length, high minus low, widened to double.
            get { return Length; }
        }

        #endregion

        #region IRange Methods

        IRange IRange.Clone()
        {
            return new IntervalF(this);
        }

        /// <summary>
        /// Interface checks ignore endpoint types and treat both ends as closed, so for (1,2) a
        /// value of 1.0 counts as included here but not in the public Includes.
        /// </summary>
        bool IRange.Includes(double d)
        {
            if (d < low) { return false; }
            if (d > high) { return false; }
            return true;
        }

        /// <summary>
        /// True only when both ends of r lie within [low, high], which means r is contained in this
        /// interval.
        /// </summary>
        bool IRange.Includes(IRange r)
        {
            if (r.Low < low) { return false; }
            if (r.Low > high) { return false; }
            if (r.High < low) { return false; }
            if (r.High > high) { return false; }
            return true;
        }

        bool IRange.Excludes(double d)
        {
            if (d < low) { return true; }
            if (d > high) { return true; }
            return false;
        }

        /// <summary>
        /// True only when the ranges are disjoint; ranges that just touch, such as [0,1] and [1,2],
        /// are not excluded.
        /// </summary>
        bool IRange.Excludes(IRange r)
        {
            if (r.Low > high) { return true; }
            if (r.High < low) { return true; }
            return false;
        }

        /// <summary>
        /// Clamps to the closed bounds, for example with [0,10] an input of 12 gives 10 and -3
        /// gives 0.
        /// </summary>
        double IRange.Limit(double d)
        {
            if (d > high) { return high; }
            if (d < low) { return low; }
            return d;
        }

        bool IRange.Intersects(IRange r)
        {
            if (r.Low > high) { return false; }
            if (r.High < low) { return false; }
            return true;
        }

        /// <summary>
        /// Throws NoIntersectionException when the ranges are disjoint; otherwise returns a RangeF
        /// from the larger low to the smaller high, with the values cast to float.
        /// </summary>
        IRange IRange.Intersection(IRange r)
        {
            if (r.Low > high) { throw new NoIntersectionException(); }
            if (r.High < low) { throw new NoIntersectionException(); }
            return new RangeF((float)Math.Max(low, r.Low), (float)Math.Min(high, r.High));
        }

        IRange IRange.Union(IRange r)
        {
            // The global Range.UseStrictUnion flag decides whether disjoint ranges throw
            // NoIntersectionException.
            if (Range.UseStrictUnion)
            {
                if (r.Low > high) { throw new NoIntersectionException(); }
                if (r.High < low) { throw new NoIntersectionException(); }
            }
            // Without the strict check the result is the span covering both ranges, gap included,
            // so [0,1] and [3,4] give [0,4].
            return new RangeF((float)Math.Min(low, r.Low), (float)Math.Max(high, r.High));
        }

        /// <summary>
        /// Same as the one-argument Union, except the caller's flag replaces the global setting.
        /// </summary>
        IRange IRange.Union(IRange r, bool strict)
        {
            if (strict)
            {
                if (r.Low > high) { throw new NoIntersectionException(); }
                if (r.High < low) { throw new NoIntersectionException(); }
            }
            return new RangeF((float)Math.Min(low, r.Low), (float)Math.Max(high, r.High));
        }

        #endregion
        #endregion
        #endregion
    }
}
