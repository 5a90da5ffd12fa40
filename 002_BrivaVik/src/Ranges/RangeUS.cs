using System;
using System.IO;

namespace BrivaVik.Ranges
{
    /// <summary>
    /// Implements a range of unsigned shorts while preventing from boxing/unboxing issues in 
    /// referencing it via an <see cref="IRange"/>.
    /// </summary>
    public struct RangeUS : IRange<ushort>, IRange, IComparable<RangeUS>, IComparable
    {

        #region fields
        // --------------------------------------------------------------------
        ushort low;
        /// <summary>
        /// The constructors keep low &lt;= high. The Low, High and Length setters assign without
        /// reordering, so callers of those setters must keep the ordering themselves.
        /// default(RangeUS) is [0,0].
        /// </summary>
        ushort high;
        // --------------------------------------------------------------------
        #endregion


        #region operators
        //----------------------------------------------------------------------
        // `==´-operator, `!=´-operator """"""""""""""""""""""""""""""""""""""
        // --------------------------------------------------------------------
        /// <summary>
        /// Comparison of two <see cref="RangeUS"/> checks whether the borders of both ranges are
        /// equal.
        /// </summary>
        /// <param name="r0"></param>
        /// <param name="r1"></param>
        /// <returns></returns>
        public static bool operator ==(RangeUS r0, RangeUS r1)
        {
            // The result depends only on the two bounds, the same rule Equals(object) uses.
            if (Object.ReferenceEquals(r0, r1))
                return true;
            if (Object.ReferenceEquals(r0, null))
                return false;
            if (Object.ReferenceEquals(r1, null))
                return false;
            if (r0.low != r1.low)
                return false;
            if (r0.high != r1.high)
                return false;
            return true;
        }
        /// <summary>
        /// Comparison of two <see cref="RangeUS"/> checks whether the borders of both ranges are
        /// different.
        /// </summary>
        /// <param name="r0"></param>
        /// <param name="r1"></param>
        /// <returns></returns>
        public static bool operator !=(RangeUS r0, RangeUS r1)
        {
            // This is the exact negation of operator ==.
            if (Object.ReferenceEquals(r0, r1))
                return false;
            if (Object.ReferenceEquals(r0, null))
                return true;
            if (Object.ReferenceEquals(r1, null))
                return true;
            if (r0.low != r1.low)
                return true;
            if (r0.high != r1.high)
                return true;
            return false;
        }
        // `+´-operator """""""""""""""""""""""""""""""""""""""""""""""""""""""
        // --------------------------------------------------------------------
        /// <summary>
        /// Arithmetic operator <c>+</c> for unsigned shorts <c>r</c><c>+</c><c>i</c> creates a new 
        /// <see cref="RangeUS"/> by adding the unsigned short <c>i</c> to every parameter of the
        /// given <c>RangeUS</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public static RangeUS operator +(RangeUS r, ushort i) { return new RangeUS(r.low + i, r.high + i); }
        /// <summary>
        /// Arithmetic operator <c>+</c> for unsigned shorts <c>i</c><c>+</c><c>r</c> creates a new 
        /// <see cref="RangeUS"/> by adding the unsigned short <c>i</c> to every parameter of the
        /// given <c>RangeUS</c>.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static RangeUS operator +(ushort i, RangeUS r) { return new RangeUS(r.low + i, r.high + i); }
        // `-´-operator `*´-operator `/´-operator """""""""""""""""""""""""""""
        // --------------------------------------------------------------------
        /// <summary>
        /// Arithmetic operator  <c>-</c> for unsigned shorts <c>r</c><c>+</c><c>i</c> creates a new
        /// <see cref="RangeUS"/> by subtracting the unsigned short <c>i</c> from every parameter
        /// of the given <c>RangeUS</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public static RangeUS operator -(RangeUS r, ushort i) { return new RangeUS(r.low - i, r.high - i); }
        /// <summary>
        /// Arithmetic operator <c>*</c> for unsigned shorts <c>r</c><c>*</c><c>i</c> creates a new
        /// <see cref="RangeUS"/> by multiplying the unsigned short <c>i</c> with every parameter
        /// of the given <c>RangeUS</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public static RangeUS operator *(RangeUS r, ushort i) { return new RangeUS(r.low * i, r.high * i); }
        /// <summary>
        /// Arithmetic operator <c>*</c> for unsigned shorts <c>i</c><c>*</c><c>r</c> creates a new
        /// <see cref="RangeUS"/> by multiplying the unsigned short <c>i</c> with every parameter
        /// of the given <c>RangeUS</c>.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static RangeUS operator *(ushort i, RangeUS r) { return new RangeUS(r.low * i, r.high * i); }
        /// <summary>
        /// Arithmetic operator <c>/</c> for unsigned shorts <c>r</c><c>/</c><c>i</c> creates a new
        /// <see cref="RangeUS"/> by dividing every parameter of the given <c>RangeUS</c> by the 
        /// unsigned short <c>i</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public static RangeUS operator /(RangeUS r, ushort i) { return new RangeUS(r.low / i, r.high / i); }
        // `+´-operator """""""""""""""""""""""""""""""""""""""""""""""""""""""
        // --------------------------------------------------------------------
        /// <summary>
        /// Arithmetic operator <c>+</c> for unsigned shorts <c>r</c><c>+</c><c>d</c> creates a new 
        /// <see cref="RangeUS"/> by adding the unsigned short <c>d</c> to every parameter of the
        /// given <c>RangeUS</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static RangeD operator +(RangeUS r, double d) { return new RangeD((r.low + d), (r.high + d)); }
        /// <summary>
        /// Arithmetic operator <c>+</c> for unsigned shorts <c>d</c><c>+</c><c>r</c> creates a new 
        /// <see cref="RangeUS"/> by adding the unsigned short <c>i</c> to every parameter of the
        /// given <c>RangeUS</c>.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static RangeD operator +(double d, RangeUS r) { return new RangeD((r.low + d), (r.high + d)); }
        // `-´-operator `*´-operator `/´-operator """""""""""""""""""""""""""""
        // --------------------------------------------------------------------
        /// <summary>
        /// Arithmetic operator  <c>-</c> for unsigned shorts <c>r</c><c>+</c><c>d</c> creates a new
        /// <see cref="RangeUS"/> by subtracting the unsigned short <c>d</c> from every parameter
        /// of the given <c>RangeUS</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static RangeD operator -(RangeUS r, double d) { return new RangeD((r.low - d), (r.high - d)); }
        /// <summary>
        /// Arithmetic operator <c>*</c> for unsigned shorts <c>r</c><c>*</c><c>d</c> creates a new
        /// <see cref="RangeUS"/> by multiplying the unsigned short <c>d</c> with every parameter
        /// of the given <c>RangeUS</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static RangeD operator *(RangeUS r, double d) { return new RangeD((r.low * d), (r.high * d)); }
        /// <summary>
        /// Arithmetic operator <c>*</c> for unsigned shorts <c>d</c><c>*</c><c>r</c> creates a new
        /// <see cref="RangeUS"/> by multiplying the unsigned short <c>d</c> with every parameter
        /// of the given <c>RangeUS</c>.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static RangeD operator *(double d, RangeUS r) { return new RangeD((r.low * d), (r.high * d)); }
        /// <summary>
        /// Arithmetic operator <c>/</c> for unsigned shorts <c>r</c><c>/</c><c>d</c> creates a new
        /// <see cref="RangeUS"/> by dividing every parameter of the given <c>RangeUS</c> by the 
        /// unsigned short <c>d</c>.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static RangeD operator /(RangeUS r, double d) { return new RangeD((r.low / d), (r.high / d)); }
        // casts """"""""""""""""""""""""""""""""""""""""""""""""""""""""""""""""
        // --------------------------------------------------------------------
        /// <summary>
        /// Cast of <see cref="RangeUS"/> to <see cref="Range"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator Range<ushort>(RangeUS r) { return new Range<ushort>(r.Low, r.High); }
        // --------------------------------------------------------------------
        /// <summary>
        /// Cast of <see cref="RangeSB"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeSB r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeB"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeB r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeS"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeS r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeI"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeI r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeUI"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeUI r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeL"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeL r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeUL"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeUL r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeF"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeF r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        /// <summary>
        /// Cast of <see cref="RangeD"/> to <see cref="RangeUS"/> via the `( )´-casting syntax.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static explicit operator RangeUS(RangeD r) { return new RangeUS((ushort)r.Low, (ushort)r.High); }
        #endregion
        // ====================================================================

        #region static methods
        /// <summary>
        /// Parses a <see cref="RangeUS"/> from standard output formatting <c>"[low,high]"</c>.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static RangeUS Parse(string str)
        {
            // The expected input is exactly what ToString writes, for example "[3,10]". Empty
            // input fails at str[0] with IndexOutOfRangeException. Bounds are reordered by the
            // constructor, so "[10,3]" yields [3,10]. ushort.Parse allows whitespace around each
            // number and throws OverflowException above 65535.
            str = str.Trim();
            if (str[0] == '[' && str[str.Length - 1] == ']')
            {
                string s = TrimBrackets(str);
                var ns = s.Split(new char[] { ',' });
                if (ns.Length == 2) return new RangeUS(ushort.Parse(ns[0]), ushort.Parse(ns[1]));
            }

            throw new Exception("Could not parse RangeUS from \"" + str + "\".");
        }

        private static string TrimBrackets(string str)
        {
            // The length guard keeps the index access from failing on empty input.
            if (str.Length > 1 && str[0] == '[' && str[str.Length - 1] == ']')
                return str.Substring(1, str.Length - 2);
            return str;
        }

        /// <summary>
        /// Rounds an <see cref="IRange"/> to a <see cref="RangeUS"/>.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static RangeUS Round(IRange range)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. Values outside 0
            // to 65535 are not checked before the cast to ushort. The ushort constructor reorders
            // the bounds if needed.
            return new RangeUS((ushort)Math.Round(range.Low), (ushort)Math.Round(range.High));
        }
        #endregion


        #region properties
        /// <summary>
        /// The lower border of the given <see cref="RangeUS"/>.
        /// </summary>
        public ushort Low
        {
            get { return low; }
            set { low = value; }
        }

        /// <summary>
        /// The upper border of the given <see cref="RangeUS"/>.
        /// </summary>
        public ushort High
        {
            get { return high; }
            set { high = value; }
        }

        /// <summary>
        /// The length of the given <see cref="RangeUS"/>.
        /// </summary>
        public ushort Length
        {
            // When low <= high, this fits in a ushort, for example [3,10] gives 7.
            get { return (ushort)(high - low); }
            // In an unchecked context, low 65000 with length 1000 gives 66000, which wraps to high
            // 464.
            set { high = (ushort)(low + value); }
        }
        #endregion


        #region constructors
        /// <summary>
        /// Explicit copy constructor to disable accidentally copying via boxing.
        /// </summary>
        /// <param name="r"></param>
        public RangeUS(RangeUS r) : this()
        {
            // Both bounds are copied as they are, with no reordering.
            low = r.low;
            high = r.high;
        }
        /// <summary>
        /// Constructor that takes any <see cref="IRange"/> and converts it to 
        /// <see cref="RangeUS"/>. This might decrease precision.
        /// </summary>
        /// <param name="r"></param>
        public RangeUS(IRange r)
        {
            // r is an interface, so it may be a reference or a boxed struct, and null throws an
            // ArgumentNullException.
            if (Object.ReferenceEquals(r, null))
                throw new ArgumentNullException("r");
            else
            {
                // Casting from double truncates toward zero, so 2.9 gives 2. Unlike the other
                // constructors, this one does not swap the bounds.
                low = (ushort)r.Low;
                high = (ushort)r.High;
            }
        }
        /// <summary>
        /// Defines a new <see cref="RangeUS"/> with bordes <paramref name="low"/> and
        /// <paramref name="high"/>. <paramref name="low"/> and <paramref name="high"/> will be
        /// swapped if <paramref name="low"/> &gt; <paramref name="high"/>.
        /// </summary>
        /// <param name="low"></param>
        /// <param name="high"></param>
        public RangeUS(ushort low, ushort high)
            : this()
        {
            // Equal arguments take the else branch, which stores the same values. Arguments (10,3)
            // give [3,10].
            if (high > low)
            {
                this.low = low;
                this.high = high;
            }
            else
            {
                this.low = high;
                this.high = low;
            }
        }
        /// <summary>
        /// Defines a new <see cref="RangeUS"/> with bordes <paramref name="low"/> and
        /// <paramref name="high"/>. If (<paramref name="low"/> &gt; <paramref name="high"/>)
        /// <paramref name="low"/> and <paramref name="high"/> will be swapped. An exception
        /// will be thrown if <paramref name="low"/> or <paramref name="high"/> are out of range
        /// (&lt;<c>ushort.MinValue</c>, &gt;<c>ushort.MaxValue</c>).
        /// </summary>
        /// <param name="low"></param>
        /// <param name="high"></param>
        public RangeUS(int low, int high)
        {
            // The range is checked before the cast, so out-of-range values throw instead of
            // wrapping. The ushort operators compute in int and land here. [65000,65535] + 1
            // throws for "high", a subtraction below zero throws, and division by 0 throws
            // DivideByZeroException.
            if (low < ushort.MinValue || ushort.MaxValue < low)
                throw new ArgumentOutOfRangeException("low");
            if (high < ushort.MinValue || ushort.MaxValue < high)
                throw new ArgumentOutOfRangeException("high");
            if (high > low)
            {
                this.low = (ushort)low;
                this.high = (ushort)high;
            }
            else
            {
                this.low = (ushort)high;
                this.high = (ushort)low;
            }
        }
        /// <summary>
        /// Reads a <see cref="RangeUS"/> from a <see cref="BinaryReader"/>.
        /// </summary>
        /// <param name="br"></param>
        private RangeUS(BinaryReader br)
        {
            // The range is stored as two little-endian UInt16 values, low first, taking 4 bytes.
            // Unlike the public constructors, low > high is rejected rather than swapped.
            ushort l = br.ReadUInt16();
            ushort h = br.ReadUInt16();
            if (l > h)
                throw new Exception("Could not load " + typeof(RangeUS).Name + " from stream: low>high.");
            low = l;
            high = h;
        }
        #endregion

        
        #region methods
        /// <summary>
        /// Creates a deep copy of a <see cref="RangeUS"/> object.
        /// </summary>
        /// <returns></returns>
        public RangeUS Clone()
        {
            return new RangeUS(this);
        }
        /// <summary>
        /// Checks whether the given unsigned short is within this range.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool Includes(ushort i)
        {
            // Both bounds are inclusive, so [3,10] includes both 3 and 10.
            if (high < i) return false;
            if (i < low) return false;
            return true;
        }
        /// <summary>
        /// Checks whether the given unsigned short is oinside this range.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool Excludes(ushort i)
        {
            return !Includes(i);
        }
        /// <summary>
        /// Checks whether the given <see cref="RangeUS"/> is (completely) within this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Includes(RangeUS r)
        {
            if (r.high > high) return false;
            if (r.low < low) return false;
            return true;
        }
        /// <summary>
        /// Checks whether the given <see cref="Range"/> is (completely) within this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Includes(IRange<ushort> r)
        {
            if (r.High > high) return false;
            if (r.Low < low) return false;
            return true;
        }
        /// <summary>
        /// Checks whether the given <see cref="RangeUS"/> is not within this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Excludes(RangeUS r)
        {
            return !Includes(r);
        }
        /// <summary>
        /// Checks whether the given <see cref="Range"/> is not within this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Excludes(IRange<ushort> r)
        {
            return !Includes(r);
        }
        /// <summary>
        /// Pulls a unsigned short within the bounds of this range.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public ushort Limit(ushort i)
        {
            // The value is clamped to the range. With [3,10], 12 gives 10 and 1 gives 3.
            if (i > high) return high;
            if (i < low) return low;
            return i;
        }
        /// <summary>
        /// Checks whether the given <see cref="RangeUS"/> intersects this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Intersects(RangeUS r)
        {
            // Touching ranges count as intersecting, for example [3,10] and [10,20]. The third
            // test covers the case where r strictly encloses this range, because then neither end
            // of r lies inside this one.
            return Includes(r.low) || Includes(r.high) || r.Includes(this);
        }
        /// <summary>
        /// Checks whether the given <see cref="IRange"/> intersects this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Intersects(IRange<ushort> r)
        {
            return Includes(r.Low) || Includes(r.High) || r.Includes(this);
        }
        /// <summary>
        /// Returns a <see cref="RangeUS"/> that includes the bounds of this and a given
        /// <see cref="RangeUS"/>. An exception will be thrown if both ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public RangeUS Union(RangeUS r)
        {
            // The union is strict by default, so disjoint ranges throw.
            return Union(r, true);
        }
        /// <summary>
        /// Returns a <see cref="IRange"/> that includes the bounds of this and a given
        /// <see cref="IRange"/>. An exception will be thrown if both ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public IRange<ushort> Union(IRange<ushort> r)
        {
            return Union(r, true);
        }
        /// <summary>
        /// Returns a <see cref="RangeUS"/> that includes the bounds of this and a given
        /// <see cref="RangeUS"/>. An exception will be thrown if <paramref name="strict"/> is true and both 
        /// ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="strict"></param>
        /// <returns></returns>
        public RangeUS Union(RangeUS r, bool strict)
        {
            // A non-strict union also covers the gap, so [0,2] and [5,8] give [0,8].
            if (!strict || Intersects(r))
                return new RangeUS(Math.Min(low, r.low), Math.Max(high, r.high));
            else
                throw new NoIntersectionException();
        }
        /// <summary>
        /// Returns a <see cref="IRange"/> that includes the bounds of this and a given
        /// <see cref="IRange"/>. An exception will be thrown if <paramref name="strict"/> is true and both 
        /// ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="strict"></param>
        /// <returns></returns>
        public IRange<ushort> Union(IRange<ushort> r, bool strict)
        {
            if (!strict || Intersects(r))
                return new RangeUS((ushort)Math.Min(low, r.Low), (ushort)Math.Max(high, r.High));
            else
                throw new NoIntersectionException();
        }
        /// <summary>
        /// Returns a <see cref="RangeUS"/> that includes the bounds of both intersecting ranges.
        /// An exception will be thrown if both ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public RangeUS Intersection(RangeUS r)
        {
            // Touching ranges intersect in a single point, so [3,10] and [10,20] give [10,10].
            if (Intersects(r))
                return new RangeUS(Math.Max(low, r.low), Math.Min(high, r.high));
            else
                throw new NoIntersectionException();
        }
        /// <summary>
        /// Returns a <see cref="IRange"/> that includes the bounds of both intersecting ranges.
        /// An exception will be thrown if both ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public IRange<ushort> Intersection(IRange<ushort> r)
        {
            if (Intersects(r))
                return new RangeUS(Math.Max(low, r.Low), Math.Min(high, r.High));
            else
                throw new NoIntersectionException();
        }

        // --------------------------------------------------------------------
        #endregion


        #region `IComparable´ implementations
        // --------------------------------------------------
        /// <summary>
        /// Compares this <see cref="RangeUS"/> with a <see cref="RangeUS"/>. Ranges of equal sizes are
        /// compaired by by their relative position. Other pairs are ordered by low, then by high.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(RangeUS other)
        {
            //Equal.
            if (this.high == other.high && this.low == other.low)
                return 0;
            // A range lying further up is greater than one lying further down --> results in ordering by position.
            if (this.high > other.high && this.low > other.low)
                return 1;
            // Ordering holds only when both bounds move the same way, so [0,5] sorts before [2,8].
            if (this.high < other.high && this.low < other.low)
                return -1;
            return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
        }
        // --------------------------------------------------
        #endregion


        #region overridden methods
        /// <summary>
        /// Checks whether <paramref name="obj"/> is a <see cref="RangeUS"/> of equal borders.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only a boxed RangeUS can be equal. A Range<ushort> with the same bounds is not.
            if (obj is RangeUS)
            {
                RangeUS o = (RangeUS)obj;
                return (o.low == this.low && o.high == this.high);
            }
            else
                return false;
        }

        // More than 100 collisions for 0<=low,high<100
        /// <summary>
        /// Returns the hashcode of <c>low <c>*</c> high</c>. Not a unique key of <see cref="RangeUS"/>,
        /// but some range specific information.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The ushort product is computed in int. Unchecked, 65535 * 65535 wraps to a negative
            // value. [2,6] and [3,4] both hash to 12, and any range with low 0 hashes to 0. Equal
            // ranges always get equal hashes.
            return low * high;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> representing <c>( [low],[high] )</c>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example this gives "[3,10]", which Parse reads back.
            return '[' + low.ToString() + ',' + high.ToString() + ']';
        }
        /// <summary>
        /// Returns a <see cref="System.String"/> representing <c>( [low],[high] )</c>.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public string ToString(string format)
        {
            // A format that adds group separators, such as "N0" giving "1,000" in en-US, produces
            // text whose commas Parse splits on.
            return '[' + low.ToString(format) + ',' + high.ToString(format) + ']';
        }
        #endregion


        #region explicit implementation of `IRange´
        /// <summary>
        /// These members are reachable only through an IRange reference, which holds a boxed copy
        /// of the struct.
        /// </summary>
        double IRange.Low { get { return low; } }

        double IRange.High { get { return high; } }
        double IRange.Length { get { return Length; } }

        IRange IRange.Clone()
        {
            return new RangeUS(this);
        }
        /// <summary>
        /// Checks whether a double is within bouns of this range.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        bool IRange.Includes(double d)
        {
            if (d < low) return false;
            if (d > high) return false;
            return true;
        }
        /// <summary>
        /// Checks whether a another range is (completely) within bounds of this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        bool IRange.Includes(IRange r)
        {
            // Both ends of r must lie within [low,high], inclusive.
            if (r.Low < low) return false;
            if (r.Low > high) return false;
            if (r.High < low) return false;
            if (r.High > high) return false;
            return true;
        }
        /// <summary>
        /// Checks whether a double is out of bouns of this range.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        bool IRange.Excludes(double d)
        {
            if (d < low) return true;
            if (d > high) return true;
            return false;
        }
        /// <summary>
        /// Checks whether a another range is (completely) out of bouns of this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        bool IRange.Excludes(IRange r)
        {
            // This means fully disjoint, not the negation of Includes(IRange). A partly
            // overlapping range is neither included nor excluded. Excludes(RangeUS), by contrast,
            // is just !Includes.
            if (r.Low > high) return true;
            if (r.High < low) return true;
            return false;
        }
        /// <summary>
        /// Limits a double to the bounds of this range.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        double IRange.Limit(double d)
        {
            if (d > high) return high;
            if (d < low) return low;
            return d;
        }
        /// <summary>
        /// Checks whether a another range intersects this range.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        bool IRange.Intersects(IRange r)
        {
            // Touching ranges count as intersecting.
            if (r.Low > high) return false;
            if (r.High < low) return false;
            return true;
        }
        /// <summary>
        /// Determines the intersecton range of this range and a given one. An exception will
        /// be thrown if ranges do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        IRange IRange.Intersection(IRange r)
        {
            // This path throws ArgumentOutOfRangeException, whereas the typed Intersection throws
            // NoIntersectionException. Fractional bounds are truncated, so [0,10] with [2.7,5.9]
            // gives [2,5].
            if (!(r.Low > high || r.High < low))
                return new RangeUS((ushort)Math.Max(low, r.Low), (ushort)Math.Min(high, r.High));
            else
                throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
        }
        /// <summary>
        /// Calculates a <see cref="Range"/> that encloses two given ranges (similar to union set). 
        /// An exception will be thrown if <see cref="Range.UseStrictUnion"/> is true and both ranges 
        /// do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        IRange IRange.Union(IRange r)
        {
            // Range.UseStrictUnion is a static switch that is read on every call.
            if (!Range.UseStrictUnion || !(r.Low > high || r.High < low))
                return new RangeUS((ushort)Math.Min(low, r.Low), (ushort)Math.Max(high, r.High));
            else
                throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
        }
        /// <summary>
        /// Calculates a <see cref="RangeUS"/>  that encloses two given ranges (similar to union set). 
        /// An exception will be thrown if <paramref name="strict"/> is true and both ranges 
        /// do not intersect.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        IRange IRange.Union(IRange r, bool strict)
        {
            if (!strict || !(r.Low > high || r.High < low))
                return new RangeUS((ushort)Math.Min(low, r.Low), (ushort)Math.Max(high, r.High));
            else
                throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
        }

        /// <summary>
        /// Implementation of the <c>IComparable</c> member <c>CompareTo</c> simply
        /// pipes the input to the <c>CompareTo</c> member of the other interface.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        int IComparable.CompareTo(object obj)
        {
            // A boxed RangeUS is unboxed and compared. Any other type, including null, throws an
            // ArgumentException.
            if (obj is RangeUS)
                return this.CompareTo((RangeUS)obj);
            else
                throw new ArgumentException("obj is not of type " + this.GetType(), "obj");
        }
        #endregion
    }
}
