using System;
using System.ComponentModel;
using System.IO;

namespace BrivaVik.Ranges {
	/// <summary>
	/// Value type holding an inclusive span [low, high] of UInt32. Constructors that take two
	/// bounds keep low &lt;= high, but the Low and High setters do not, so a grid edit can leave
	/// low above high.
	/// </summary>
	[TypeConverter(typeof(RangeUIConverter))]
	public struct RangeUI : IRange<UInt32>, IRange, IComparable<RangeUI>, IComparable {
		UInt32 low;
		UInt32 high;

		#region Operators

		public static bool operator == (RangeUI r0, RangeUI r1) {
			// ReferenceEquals boxes each struct separately, so the first three checks never decide
			// the result; equality comes down to comparing low and high.
			if (object.ReferenceEquals(r0, r1)) return true;
			if (object.ReferenceEquals(r0, null)) return false;
			if (object.ReferenceEquals(r1, null)) return false;
			if (r0.low != r1.low) return false;
			if (r0.high != r1.high) return false;
			return true;
		}

		public static bool operator != (RangeUI r0, RangeUI r1) {
			if (object.ReferenceEquals(r0, r1)) return false;
			if (object.ReferenceEquals(r0, null)) return true;
			if (object.ReferenceEquals(r1, null)) return true;
			if (r0.low != r1.low) return true;
			if (r0.high != r1.high) return true;
			return false;
		}

		public static RangeUI operator + (RangeUI r, UInt32 i) {
			// UInt32 addition wraps silently in an unchecked context, so [1,4] + 4294967295 gives
			// [0,3]; the constructor then keeps the wrapped values in order.
			return new RangeUI(r.low + i, r.high + i);
		}

		public static RangeUI operator +(UInt32 i, RangeUI r) {
			return new RangeUI(r.low + i, r.high + i);
		}

		public static RangeUI operator - (RangeUI r, UInt32 i) {
			// Subtracting more than low wraps to a large value, after which the constructor may
			// swap the bounds, e.g. [1,5] - 2 gives low 4294967295 and high 3, stored as
			// [3,4294967295].
			return new RangeUI(r.low - i, r.high - i);
		}

		public static RangeUI operator * (RangeUI r, UInt32 i) {
			return new RangeUI(r.low * i, r.high * i);
		}

		public static RangeUI operator *(UInt32 i, RangeUI r) {
			return new RangeUI(r.low * i, r.high * i);
		}

		public static RangeUI operator / (RangeUI r, UInt32 i) {
			// Integer division truncates toward zero, so [5,9] / 2 gives [2,4]; a zero divisor
			// throws DivideByZeroException.
			return new RangeUI(r.low / i, r.high / i);
		}

		/// <summary>
		/// Mixing in a Double promotes both bounds, so the result is a RangeD rather than a
		/// RangeUI, e.g. [1,2] + 0.5 gives [1.5,2.5].
		/// </summary>
		public static RangeD operator + (RangeUI r, Double d) {
			return new RangeD(r.low + d, r.high + d);
		}

		public static RangeD operator +(Double d, RangeUI r) {
			return new RangeD(r.low + d, r.high + d);
		}

		public static RangeD operator - (RangeUI r, Double d) {
			return new RangeD(r.low - d, r.high - d);
		}

		public static RangeD operator * (RangeUI r, Double d) {
			return new RangeD(r.low * d, r.high * d);
		}

		public static RangeD operator *(Double d, RangeUI r) {
			return new RangeD(r.low * d, r.high * d);
		}

		public static RangeD operator / (RangeUI r, Double d) {
			return new RangeD(r.low / d, r.high / d);
		}
		#endregion	// Operators

		/// <summary>
		/// Converts this RangeUI to a Range&lt;uint>.
		/// </summary>
		/// <param name="r">The RangeUI to convert.</param>
		/// <returns>A Range&lt;uint> equalling this RangeUI.</returns>
		public static explicit operator Range<uint>(RangeUI r) {
			return new Range<uint>(r.Low, r.High);
		}

		/// <summary>
		/// Converts a RangeSB to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeSB to convert.</param>
		/// <returns>A RangeUI equalling the RangeSB.</returns>
		/// <remarks>Values need to be non-negative.</remarks>
		public static explicit operator RangeUI(RangeSB r) {
			// Casts to UInt32 wrap negative or oversized values in an unchecked context, so the
			// source bounds should lie within 0..4294967295.
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeB to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeB to convert.</param>
		/// <returns>A RangeUI equalling the RangeB.</returns>
		public static explicit operator RangeUI(RangeB r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeS to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeS to convert.</param>
		/// <returns>A RangeUI equalling the RangeS.</returns>
		/// <remarks>Values need to be non-negative.</remarks>
		public static explicit operator RangeUI(RangeS r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeUS to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeUS to convert.</param>
		/// <returns>A RangeUI equalling the RangeUS.</returns>
		public static explicit operator RangeUI(RangeUS r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeI to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeI to convert.</param>
		/// <returns>A RangeUI equalling the RangeI.</returns>
		/// <remarks>Values need to be non-negative.</remarks>
		public static explicit operator RangeUI(RangeI r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeL to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeL to convert.</param>
		/// <returns>A RangeUI equalling the RangeL.</returns>
		/// <remarks>Values need to be non-negative.</remarks>
		public static explicit operator RangeUI(RangeL r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeUL to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeUL to convert.</param>
		/// <returns>A RangeUI equalling the RangeUL.</returns>
		public static explicit operator RangeUI(RangeUL r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeF to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeF to convert.</param>
		/// <returns>A RangeUI equalling the RangeF.</returns>
		/// <remarks>Values need to be non-negative.</remarks>
		public static explicit operator RangeUI(RangeF r) {
			// Floating-point bounds are truncated toward zero, so [1.9,3.9] becomes [1,3].
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		/// <summary>
		/// Converts a RangeD to a RangeUI.
		/// </summary>
		/// <param name="r">The RangeD to convert.</param>
		/// <returns>A RangeUI equalling the RangeD.</returns>
		/// <remarks>Values need to be non-negative.</remarks>
		public static explicit operator RangeUI(RangeD r) {
			return new RangeUI((UInt32)r.Low, (UInt32)r.High);
		}

		#region Static Methods

		/// <summary>
		/// Deserializes a RangeUI from a string in format [i0,i1].
		/// </summary>
		/// <param name="str">The string to parse.</param>
		/// <returns>A new instance of the parsed RangeUI.</returns>
		/// <remarks>All integers are parsed with UInt32.Parse.</remarks>
		public static RangeUI Parse(string str) {
			str = str.Trim();
			// Text must start with '[' and end with ']' after trimming; an empty string throws
			// IndexOutOfRangeException here before the message below is reached.
			if (str[0] == '[' && str[str.Length - 1] == ']') {
				String[] parts = TrimBrackets(str).Split(',');
				if (parts.Length == 2) {
					// UInt32.Parse uses the current culture and throws for negative or non-numeric
					// parts; the order of the two numbers does not matter because the constructor
					// sorts them.
					return new RangeUI(UInt32.Parse(parts[0]), UInt32.Parse(parts[1]));
				}
			}
			throw new Exception("Could not parse RangeUI from \"" + str + "\".");
		}

		/// <summary>
		/// Loads a RangeUI from a stream.
		/// The stream is read in byte-order: low, high.
		/// </summary>
		/// <param name="br">The stream.</param>
		/// <returns>Returns a new instance of RangeUI.</returns>
		public static RangeUI Load(BinaryReader br) {
			return new RangeUI(br);
		}

		private static String TrimBrackets(String str) {
			if (str.Length > 1)
				if (str[0] == '[' && str[str.Length - 1] == ']')
					return str.Substring(1, str.Length - 2);
			return str;
		}

		/// <summary>
		/// Returns the nearest valid unsigned integers to the specified range.
		/// </summary>
		/// <param name="range">The range that will rounded to integers.</param>
		/// <returns>Integer-rounded range.</returns>
		public static RangeUI Round(IRange range) {
			// Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
			return new RangeUI(
				(UInt32)Math.Round(range.Low),
				(UInt32)Math.Round(range.High));
		}

		#endregion	// Static Methods

		#region Explicitly Implemented IRange

		Double IRange.Low {
			get { return low; }
		}

		Double IRange.High {
			get { return high; }
		}

		Double IRange.Length {
			get { return this.Length; }
		}

		IRange IRange.Clone() {
			return new RangeUI(this);
		}

		bool IRange.Includes(Double d) {
			if (d < low) return false;
			if (d > high) return false;
			return true;
		}

		/// <summary>
		/// The range r counts as included only when both of its ends lie within [low, high].
		/// </summary>
		bool IRange.Includes(IRange r) {
			if (r.Low < low) return false;
			if (r.Low > high) return false;
			if (r.High < low) return false;
			if (r.High > high) return false;
			return true;
		}

		bool IRange.Excludes(Double d) {
			if (d < low) return true;
			if (d > high) return true;
			return false;
		}

		bool IRange.Excludes(IRange r) {
			if (r.Low > high) return true;
			if (r.High < low) return true;
			return false;
		}

		Double IRange.Limit(Double d) {
			if (d > high) return high;
			if (d < low) return low;
			return d;
		}

		bool IRange.Intersects(IRange r) {
			if (r.Low > high) return false;
			if (r.High < low) return false;
			return true;
		}

		IRange IRange.Intersection(IRange r) {
			// Bounds from r are cast from Double to UInt32, so fractional ends are truncated, e.g.
			// [2,10] with [3.7,8.2] gives [3,8].
			if (r.Low > high || r.High < low)
				throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
			return new RangeUI(
				(UInt32)Math.Max(low, r.Low),
				(UInt32)Math.Min(high, r.High));
		}

		IRange IRange.Union(IRange r) {
			// Whether disjoint ranges are rejected here depends on the shared Range.UseStrictUnion
			// setting rather than on an argument.
			if (Range.UseStrictUnion)
				if (r.Low > high || r.High < low)
					throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
			return new RangeUI(
				(UInt32)Math.Min(low, r.Low),
				(UInt32)Math.Max(high, r.High));
		}

		IRange IRange.Union(IRange r, bool strict) {
			if (strict)
				if (r.Low > high || r.High < low)
					throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
			return new RangeUI(
				(UInt32)Math.Min(low, r.Low),
				(UInt32)Math.Max(high, r.High));
		}

		#endregion	// Explicitly Implemented IRange

		#region IComparable Members

		int IComparable.CompareTo(object obj) {
			if (obj is RangeUI)
				return this.CompareTo((RangeUI) obj);
			throw new ArgumentException("obj is not of type " + this.GetType(), "obj");
		}

		#endregion	// IComparable Members

		[Description("Low limit of the range"), Browsable(true)]
		public UInt32 Low {
			get { return low; }
			set { low = value; }
		}

		[Description("High limit of the range"), Browsable(true)]
		public UInt32 High {
			get { return high; }
			set { high = value; }
		}

		[Description("Length of the range"), Browsable(true)]
		public UInt32 Length {
			// This is the difference between the bounds, so [3,3] has length 0 even though it
			// contains one value.
			get { return high - low; }
			// Setting Length moves only high and keeps low fixed; low + value can wrap past
			// UInt32.MaxValue.
			set { high = low + value; }
		}

		/// <summary>
		/// Creates a copy of the instance r.
		/// </summary>
		/// <param name="r">The range to copy.</param>
		public RangeUI(RangeUI r) {
			this = new RangeUI();
			low = r.low;
			high = r.high;
		}

		/// <summary>
		/// Creates a copy of the supplied IRange instance r.
		/// The valid range [low, high] will have all components truncated.
		/// </summary>
		/// <param name="r">The range to copy.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when r is null.</exception>
		public RangeUI(IRange r) {
			if (object.ReferenceEquals(r, null))
				throw new ArgumentNullException("r");
			low = (UInt32)r.Low;
			high = (UInt32)r.High;
		}

		/// <summary>
		/// Creates a new range bounded by the low and high limits below.
		/// </summary>
		/// <param name="low">Low bound of the range.</param>
		/// <param name="high">High bound of the range.</param>
		/// <remarks>If the valid range is not given in increasing order, bounds are automatically swapped so low is lowest.</remarks>
		public RangeUI(UInt32 low, UInt32 high) {
			// Assigning this first is required before writing fields in a struct constructor under
			// older C# rules.
			this = new RangeUI();
			// Bounds are swapped when given out of order, so new RangeUI(7, 3) yields [3,7]; equal
			// bounds take the else branch and give the same result.
			if (high > low) {
				this.low = low;
				this.high = high;
			}
			else {
				this.low = high;
				this.high = low;
			}
		}

		/// <summary>
		/// Creates an instance based on the data in a stream of raw binary data.
		/// </summary>
		/// <param name="br">The stream to read from.</param>
		/// <exception cref="System.IO.EndOfStreamException">The end of the stream is reached. </exception>
		/// <exception cref="System.Exception">Low value is greater than high value.</exception>
		private RangeUI(BinaryReader br) {
			UInt32 tmp0, tmp1;

			// Reads two little-endian UInt32 values, low then high; unlike the public constructor,
			// this one rejects reversed bounds instead of swapping them.
			tmp0 = br.ReadUInt32();
			tmp1 = br.ReadUInt32();
			if (tmp0 > tmp1)
				throw new Exception("Could not load " + typeof(RangeUI).Name + " from stream: low>high.");
			low = tmp0;
			high = tmp1;
		}

		/// <summary>
		/// Returns a copy of the range.
		/// </summary>
		/// <returns>New instance equal to this range.</returns>
		public RangeUI Clone() {
			return new RangeUI(this);
		}

		/// <summary>
		/// Determines wether value is between low and high values.
		/// </summary>
		/// <param name="i">The value to be tested.</param>
		/// <returns>True if low &lt;= i &lt;= high, else false.</returns>
		public bool Includes(UInt32 i) {
			if (high < i) return false;
			if (i < low) return false;
			return true;
		}

		/// <summary>
		/// Determines wether value is outside low and high values.
		/// </summary>
		/// <param name="i">The value to be tested.</param>
		/// <returns>True if i &lt; low or i > high, else false.</returns>
		public bool Excludes(UInt32 i) {
			return !Includes(i);
		}

		/// <summary>
		/// Determines wether range r is fully included by this range.
		/// </summary>
		/// <param name="r">The range to test for inside boundries.</param>
		/// <returns>True if high>=r.high and low&lt;=r.low</returns>
		public bool Includes(RangeUI r) {
			if (r.high > high) return false;
			if (r.low < low) return false;
			return true;
		}

		public bool Includes(IRange<UInt32> r) {
			if (r.High > high) return false;
			if (r.Low < low) return false;
			return true;
		}

		/// <summary>
		/// Determines wether range r is fully excluded by this range.
		/// </summary>
		/// <param name="r">The range to test for outside boundries.</param>
		/// <returns>True if high &lt; r.low or low > r.high</returns>
		public bool Excludes(RangeUI r) {
			return r.low > high || r.high < low;
		}

		public bool Excludes(IRange<UInt32> r) {
			return r.Low > high || r.High < low;
		}

		/// <summary>
		/// Adjusts the supplied value to the range.
		/// </summary>
		/// <param name="i">The value to adjust.</param>
		/// <returns>Closest value which is included by the range.</returns>
		public UInt32 Limit(UInt32 i) {
			if (i > high) return high;
			if (i < low) return low;
			return i;
		}

		/// <summary>
		/// Determines wether supplied range intersects this.
		/// </summary>
		/// <param name="r">The range to test for intersection.</param>
		/// <returns>True if either low or high is between low-/highbound of r.</returns>
		public bool Intersects(RangeUI r) {
			// The third test covers the case where r fully encloses this range, in which neither
			// of r's ends lies within it.
			return
				this.Includes(r.low) ||
				this.Includes(r.high) ||
				r.Includes(this);
		}

		public bool Intersects(IRange<UInt32> r) {
			return
				this.Includes(r.Low) ||
				this.Includes(r.High) ||
				r.Includes(this);
		}

		/// <summary>
		/// Returns a new range covering this range and the specified range.
		/// Throws NoIntersectionException if this range does not intersect r.
		/// </summary>
		/// <param name="r">The range to unite.</param>
		/// <returns>A new instance of the union.</returns>
		public RangeUI Union(RangeUI r) {
			return this.Union(r, true);
		}

		/// <summary>
		/// Returns a new range covering this range and the specified range.
		/// Throws NoIntersectionException if this range does not intersect r.
		/// </summary>
		/// <param name="r">The range to unite.</param>
		/// <returns>A new instance of the union.</returns>
		public IRange<UInt32> Union(IRange<UInt32> r) {
			return this.Union(r, true);
		}

		/// <summary>
		/// Returns a new range covering this range and the specified range.
		/// Throws NoIntersectionException if strict and this range does not intersect r.
		/// </summary>
		/// <param name="r">The range to unite.</param>
		/// <param name="strict">Controls if the method should throw exception if ranges do not intersect.</param>
		/// <returns>A new instance of the union.</returns>
		public RangeUI Union(RangeUI r, bool strict) {
			// With strict false, disjoint ranges still merge into one span that covers the gap,
			// e.g. [1,2] and [5,6] give [1,6].
			if (!strict || this.Intersects(r))
				return new RangeUI(Math.Min(low, r.low), Math.Max(high, r.high));
			throw new NoIntersectionException();
		}

		/// <summary>
		/// Returns a new range covering this range and the specified range.
		/// Throws NoIntersectionException if strict and this range does not intersect r.
		/// </summary>
		/// <param name="r">The range to unite.</param>
		/// <param name="strict">Controls if the method should throw exception if ranges do not intersect.</param>
		/// <returns>A new instance of the union.</returns>
		public IRange<UInt32> Union(IRange<UInt32> r, bool strict) {
			if (!strict || this.Intersects(r))
				return new RangeUI(Math.Min(low, r.Low), Math.Max(high, r.High));
			throw new NoIntersectionException();
		}

		/// <summary>
		/// Returns an instance of what is common between this range and the range supplied.
		/// Throws NoIntersectionException if this range does not intersect r.
		/// </summary>
		/// <param name="r">The range to intersect.</param>
		/// <returns>A new instance of the intersection.</returns>
		public RangeUI Intersection(RangeUI r) {
			if (this.Intersects(r))
				return new RangeUI(Math.Max(low, r.low), Math.Min(high, r.high));
			throw new NoIntersectionException();
		}

		/// <summary>
		/// Returns an instance of what is common between this range and the range supplied.
		/// Throws NoIntersectionException if this range does not intersect r.
		/// </summary>
		/// <param name="r">The range to intersect.</param>
		/// <returns>A new instance of the intersection.</returns>
		public IRange<UInt32> Intersection(IRange<UInt32> r) {
			if (this.Intersects(r))
				return new RangeUI(Math.Max(low, r.Low), Math.Min(high, r.High));
			throw new NoIntersectionException();
		}

		#region IComparable<RangeUI> Members

		/// <summary>
		/// Nested or equal-high ranges such as [1,5] and [2,5] are ordered by low, then by high.
		/// </summary>
		public int CompareTo(RangeUI other) {
			if (this.high == other.high && this.low == other.low) return 0;
			if (this.high > other.high && this.low > other.low) return 1;
			if (this.high < other.high && this.low < other.low) return -1;
			return this.low != other.low ? this.low.CompareTo(other.low) : this.high.CompareTo(other.high);
		}

		#endregion      // IComparable<RangeUI> Members

		#region Overrides

		public override bool Equals(object obj) {
			if (obj is RangeUI) {
				RangeUI tmp = (RangeUI) obj;
				return (tmp.low == this.low && tmp.high == this.high);
			}
			return false;
		}

		public override int GetHashCode() {
			// Products collide easily, e.g. [2,6] and [3,4] share a hash; any range with a zero
			// bound hashes to 0.
			return (int) low * (int) high;
		}

		public override string ToString() {
			// Output uses the same "[low,high]" form that Parse reads, so the round trip works for
			// default formatting.
			return "[" + low.ToString() + "," + high.ToString() + "]";
		}

		public string ToString(string format) {
			// The format string applies to each bound separately; custom formats that add commas
			// or brackets will not parse back.
			return "[" + low.ToString(format) + "," + high.ToString(format) + "]";
		}

		#endregion	// Overrides
	}
}
