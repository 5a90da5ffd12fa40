/*
 * Models a closed range of sbyte values with its ends kept in order, along with arithmetic,
 * overlap and containment tests, and conversions. Integer arithmetic goes through the
 * range-checked int constructor, and double arithmetic hands off to RangeD. Values come from the
 * constructors, from Parse of the "[low,high]" text that ToString writes, from Round of any
 * IRange, or from a binary stream. RangeSBConverter below lets designers edit a value through that
 * same text.
 */
using System;
using System.ComponentModel;
using BrivaVik.Ranges;
using System.IO;

namespace BrivaVik.Ranges {
	/// <summary>
	/// Value type holding an inclusive [low,high] pair. Both ends count as members, so a range with
	/// equal ends holds exactly one value.
	/// </summary>
	[TypeConverter(typeof(RangeSBConverter))]
	[Serializable]
	public struct RangeSB : IRange<sbyte>, IRange, IComparable<RangeSB>, IComparable {

		/// <summary>
		/// The sbyte and int constructors swap reversed arguments and the stream constructor
		/// rejects them, so these normally satisfy low &lt;= high.
		/// </summary>
		private sbyte low;
		private sbyte high;

		public static bool operator==(RangeSB r0, RangeSB r1) {
			if( ReferenceEquals(r0,r1)) return true;
			if( ReferenceEquals(r0,null)) return false;
			if( ReferenceEquals(r1,null)) return false;
			if( r0.low  != r1.low ) return false;
			if( r0.high != r1.high) return false;
			return true;
		}
		public static bool operator!=(RangeSB r0, RangeSB r1) {
			if( ReferenceEquals(r0,r1)) return false;
			if( ReferenceEquals(r0,null)) return true;
			if( ReferenceEquals(r1,null)) return true;
			if( r0.low  != r1.low ) return true;
			if( r0.high != r1.high) return true;
			return false;
		}
		
		/// <summary>
		/// Adding sbytes yields int sums, so the range-checked int constructor runs. For example,
		/// [100,120] + 10 gives 110 and 130, and 130 throws ArgumentOutOfRangeException.
		/// </summary>
		public static RangeSB operator+(RangeSB r, sbyte i) {
			return new RangeSB(r.low + i, r.high + i);
		}
		public static RangeSB operator+(sbyte i, RangeSB r) {
			return new RangeSB(r.low + i, r.high + i);
		}
		public static RangeSB operator-(RangeSB r, sbyte i) {
			return new RangeSB(r.low - i, r.high - i);
		}
		/// <summary>
		/// A negative factor flips the ends, and the constructor swaps them back: [1,3] * -2 gives
		/// -2 and -6, stored as [-6,-2].
		/// </summary>
		public static RangeSB operator*(RangeSB r, sbyte i) {
			return new RangeSB(r.low * i, r.high * i);
		}
		public static RangeSB operator*(sbyte i, RangeSB r) {
			return new RangeSB(r.low * i, r.high * i);
		}
		/// <summary>
		/// Integer division truncates toward zero, so [-7,7] / 2 gives [-3,3]. A zero divisor
		/// throws DivideByZeroException.
		/// </summary>
		public static RangeSB operator/(RangeSB r, sbyte i) {
			return new RangeSB(r.low / i, r.high / i);
		}

		public static RangeD operator+(RangeSB r, double d) {
			return new RangeD(r.low + d, r.high + d);
		}
		public static RangeD operator+(double d, RangeSB r) {
			return new RangeD(r.low + d, r.high + d);
		}
		public static RangeD operator-(RangeSB r, double d) {
			return new RangeD(r.low - d, r.high - d);
		}
		public static RangeD operator*(RangeSB r, double d) {
			return new RangeD(r.low * d, r.high * d);
		}
		public static RangeD operator*(double d, RangeSB r) {
			return new RangeD(r.low * d, r.high * d);
		}
		public static RangeD operator/(RangeSB r, double d) {
			return new RangeD(r.low / d, r.high / d);
		}

		public static explicit operator Range<sbyte>(RangeSB r) {
			return new Range<sbyte>(r.Low, r.High);
		}

		/// <summary>
		/// Each narrowing conversion casts the ends straight to sbyte and calls the sbyte
		/// constructor, so it skips the -128..127 check that the int constructor makes.
		/// </summary>
		public static explicit operator RangeSB(RangeB r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeS r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeUS r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeI r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeUI r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeL r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeUL r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		/// <summary>
		/// Casting a float or double end to sbyte drops the fraction toward zero, so [-2.7,1.9]
		/// becomes [-2,1].
		/// </summary>
		public static explicit operator RangeSB(RangeF r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}
		public static explicit operator RangeSB(RangeD r) {
			return new RangeSB((sbyte)r.Low, (sbyte)r.High);
		}

		/// <summary>
		/// After trimming, the text must start with '[', end with ']' and hold exactly one comma.
		/// Each part goes to sbyte.Parse, which allows spaces and a sign, so " [ -5, 7 ] " gives
		/// [-5,7]. Other shapes end in the Exception below.
		/// </summary>
		public static RangeSB Parse(string str) {
			str = str.Trim();
			if(str[0]=='[' && str[str.Length-1]==']') {
				string s0 = TrimBrackets(str);
				string[] s1 = s0.Split(',');
				if(s1.Length==2) {
					return new RangeSB(sbyte.Parse(s1[0]), sbyte.Parse(s1[1]));
				}
			}
			throw new Exception("Could not parse "+typeof(RangeSB).Name+" from \""+str+"\".");
		}

		public static RangeSB Load(BinaryReader br) {
			return new RangeSB(br);	
		}

		static string TrimBrackets(string str) {
			if(str.Length > 1 && str[0]=='[' && str[str.Length-1]==']') {
				return str.Substring(1, str.Length-2);
			}
			return str;
		}

		/// <summary>
		/// Math.Round rounds halves to even, so an end of 2.5 becomes 2 and 3.5 becomes 4. The
		/// constructor then orders the ends.
		/// </summary>
		public static RangeSB Round(IRange range) {
			return new RangeSB((sbyte)Math.Round(range.Low), (sbyte)Math.Round(range.High));
		}

		#region Contructors
		[Browsable(true)]
		[Description("Low limit of the range")]
		public sbyte Low {
			get {
				return low;
			}
		}

		[Browsable(true)]
		[Description("High limit of the range")]
		public sbyte High {
			get {
				return high;
			}
		}

		[Browsable(true)]
		[Description("Length of the range")]
		public sbyte Length {
			get {
				return (sbyte)(high - low);
			}
		}

		public RangeSB(RangeSB r) {
			low = r.low;
			high = r.high;
		}
		public RangeSB(IRange r) {
			if(ReferenceEquals(r, null)) throw new ArgumentNullException("r");
			low  = (sbyte)r.Low;
			high = (sbyte)r.High;
		}
		/// <summary>
		/// Swaps the arguments when high is not above low, so new RangeSB(9, 2) stores [2,9]. Equal
		/// ends give the same result either way.
		/// </summary>
		public RangeSB(sbyte low, sbyte high) {
			if(high > low) {
				this.low = low;
				this.high= high;
			} else {
				this.low= high;
				this.high = low;
			}
		}
		/// <summary>
		/// Each argument must lie within sbyte's -128..127 before the cast, so the arithmetic
		/// operators throw rather than wrap. The ends are then ordered as in the sbyte constructor.
		/// </summary>
		public RangeSB(int low, int high) {
			if(low < -128 || 127 < low)
				throw new ArgumentOutOfRangeException("low");
			if(high < -128 || 127 < high)
				throw new ArgumentOutOfRangeException("high");
			if(high > low) {
				this.low = (sbyte)low;
				this.high = (sbyte)high;
			} else {
				this.low = (sbyte)high;
				this.high = (sbyte)low;
			}
		}

		/// <summary>
		/// Reads low, then high, as two signed bytes, so a writer must use that order. Reversed
		/// ends are rejected rather than swapped; equal ends pass.
		/// </summary>
		private RangeSB(BinaryReader br) {
			sbyte l = br.ReadSByte(),
				  h = br.ReadSByte();
			if(l > h)
				throw new Exception("Could not load RangeSB from stream: low>high.");
			low = l;
			high = h;
		}
		#endregion

		#region Functions
		public RangeSB Clone() {
			return new RangeSB(this);
		}

		#region includes / excludes
		public bool Includes(sbyte i) {
			if(high < i) return false;
			if(i		< low) return false;
			return true;
		}
		public bool Excludes(sbyte i) {
			return !Includes(i);
		}

		/// <summary>
		/// True when r lies wholly inside this range. Excludes is its negation, so an r that only
		/// partly overlaps counts as excluded.
		/// </summary>
		public bool Includes(RangeSB r) {
			if(r.high	> high)	return false;
			if(r.low	< low)	return false;
			return true;
		}
		public bool Includes(IRange<sbyte> r) {
			if(r.High	> high)	return false;
			if(r.Low	< low)	return false;
			return true;
		}
		public bool Excludes(RangeSB r) {
			return !Includes(r);
		}
		public bool Excludes(IRange<sbyte> r) {
			return !Includes(r);
		}
		#endregion

		#region limit
		/// <summary>
		/// Clamps to the nearest end: for [2,5], 9 gives 5, -1 gives 2 and 3 stays 3.
		/// </summary>
		public sbyte Limit(sbyte i) {
			if(i>high)	return high;
			if(i<low)	return low;
			return i;
		}
		#endregion

		#region intersects
		/// <summary>
		/// An end of r inside this range, or r enclosing this range, means overlap. [2,3] against
		/// [1,9] passes only the last test. Touching ends count.
		/// </summary>
		public bool Intersects(RangeSB r) {
			return Includes(r.low) || Includes(r.high) || r.Includes(this);
		}
		public bool Intersects(IRange<sbyte> r) {
			return Includes(r.Low) || Includes(r.High) || r.Includes(this);
		}
		#endregion

		#region union
		public RangeSB Union(RangeSB r) {
			return Union(r, true);
		}
		public IRange<sbyte> Union(IRange<sbyte> r) {
			return Union(r, true);
		}

		/// <summary>
		/// Strict mode requires overlap and throws NoIntersectionException otherwise. Non-strict
		/// mode spans any gap, so [1,2] and [5,6] give [1,6]. The one-argument overloads use strict
		/// mode.
		/// </summary>
		public RangeSB Union(RangeSB r, bool strict) {
			if(strict==false || Intersects(r))
				return new RangeSB(Math.Min(low,r.low), Math.Max(high,r.high));
			throw new NoIntersectionException();
		}
		public IRange<sbyte> Union(IRange<sbyte> r, bool strict) {
			if(strict==false || Intersects(r))
				return new RangeSB(Math.Min(low,r.Low), Math.Max(high,r.High));
			throw new NoIntersectionException();
		}
		#endregion

		#region intersection
		/// <summary>
		/// Keeps the larger low and the smaller high: [1,5] and [3,9] give [3,5], and touching
		/// [1,3] and [3,6] give [3,3].
		/// </summary>
		public RangeSB Intersection(RangeSB r) {
			if(Intersects(r))
				return new RangeSB(Math.Max(low,r.low), Math.Min(high,r.high));
			throw new NoIntersectionException();
		}
		public IRange<sbyte> Intersection(IRange<sbyte> r) {
			if(Intersects(r))
				return new RangeSB(Math.Max(low,r.Low), Math.Min(high,r.High));
			throw new NoIntersectionException();
		}
		#endregion
		
		#endregion

		#region IComparable<RangeSB> Members
		/// <summary>
		/// Ranges that are nested or share exactly one end, as with [1,5] against [2,4], are
		/// ordered by low, then by high.
		/// </summary>
		public int CompareTo(RangeSB other) {
			if(high==other.high && low==other.low)		return 0;
			// Ranges shifted the same way at both ends are ordered by that shift, so [2,6] against
			// [1,5] gives 1.
			if(high>other.high && low>other.low)		return 1;
			if(high<other.high && low<other.low)		return -1;
			return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
		}
		#endregion

		public override bool Equals(object obj) {
			if(obj is RangeSB) {
				RangeSB r = (RangeSB)obj;
				return (r.low == low && r.high == high);
			}
			return false;
		}
		public override int GetHashCode() {
			return low*high;
		}
		public override string ToString() {
			return '['+low.ToString()+','+high.ToString()+']';
		}
		public string ToString(string format) {
			return '['+low.ToString(format)+','+high.ToString(format)+']';
		}

		#region IRange Members
		double IRange.Low {
			get {
				return low;
			}
		}
		double IRange.High {
			get {
				return high;
			}
		}
		double IRange.Length {
			get {
				return high - low;
			}
		}

		IRange IRange.Clone() {
			return new RangeSB(this);
		}

		bool IRange.Includes(double d) {
			if(d<low)		return false;
			if(d>high)	return false;
			return true;
		}
		bool IRange.Includes(IRange r) {
			if(r.Low < low) return false;
			if(r.Low > high) return false;
			if(r.High < low) return false;
			if(r.High > high) return false;
			return true;
		}
		bool IRange.Excludes(double d) {
			if(d<low)	return true;
			if(d>high)	return true;
			return false;
		}
		/// <summary>
		/// Unlike the public Excludes overloads, which negate containment, this one is true only
		/// for disjoint ranges. With this range at [1,5], r [4,9] is not excluded here, but
		/// Excludes(RangeSB) does exclude it.
		/// </summary>
		bool IRange.Excludes(IRange r) {
			if(r.Low > high) return true;
			if(r.High < low) return true;
			return false;
		}
		double IRange.Limit(double d) {
			if(d>high)	return high;
			if(d<low)	return low;
			return d;
		}

		bool IRange.Intersects(IRange r) {
			if(r.Low > high)	return false;
			if(r.High < low)	return false;
			return true;
		}
		/// <summary>
		/// Takes the overlap in doubles and casts it back, truncating fractions, so [1,5] with
		/// [2.7,9] gives [2,5]. No overlap throws ArgumentOutOfRangeException, not
		/// NoIntersectionException.
		/// </summary>
		IRange IRange.Intersection(IRange r) {
			if(r.Low <= high && r.High >= low) {
				return new RangeSB((sbyte)Math.Max(low,r.Low), (sbyte)Math.Min(high,r.High));
			}
			throw new ArgumentOutOfRangeException(@"Range does not intersect.", "r");
		}
		IRange IRange.Union(IRange r) {
			// Strictness comes from the shared Range.UseStrictUnion setting, so the result for
			// disjoint ranges depends on that global state.
			if(Range.UseStrictUnion==false || (r.Low <= high && r.High >= low)) {
				return new RangeSB((sbyte)Math.Min(low,r.Low), (sbyte)Math.Max(high,r.High));
			}
			throw new ArgumentOutOfRangeException(@"Range does not intersect.", "r");
		}
		IRange IRange.Union(IRange r, bool strict) {
			if(strict==false || (r.Low <= high && r.High >= low)) {
				return new RangeSB((sbyte)Math.Min(low,r.Low), (sbyte)Math.Max(high,r.High));
			}
			throw new ArgumentOutOfRangeException(@"Range does not intersect.", "r");
		}

		int IComparable.CompareTo(object obj) {
			if(obj is RangeSB) { return CompareTo((RangeSB)obj); }
			throw new ArgumentException(@"obj is not of type "+GetType(),"obj");
		}
		#endregion
	}
}





namespace BrivaVik.Ranges {
	/// <summary>
	/// Lets property grids show and edit a RangeSB as its "[low,high]" text. Conversion to string
	/// calls ToString, conversion from string calls RangeSB.Parse, and other types go to the base
	/// converter.
	/// </summary>
	class RangeSBConverter : ExpandableObjectConverter {
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if(destinationType == typeof(string)) {
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string) && value is RangeSB) {
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if(sourceType == typeof(string)) {
				return true;
			}
			return base.CanConvertFrom (context, sourceType);
		}
	
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			if(value is string) {
				return RangeSB.Parse((string)value);
			}
			return base.ConvertFrom (context, culture, value);
		}
	}
}
