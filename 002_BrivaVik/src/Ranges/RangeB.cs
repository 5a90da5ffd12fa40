/*
 * A closed interval of bytes stored as a value type, whose byte and int constructors keep low at
 * or below high by swapping the arguments. It acts both as IRange<byte> and, through explicit
 * members, as the double-based IRange, so it mixes with Range subclasses and RangeD. Arithmetic
 * with a byte builds a new RangeB through the range-checked int constructor, while arithmetic with
 * a double yields a RangeD. Text round-trips as "[low,high]" through ToString and Parse, which
 * RangeBConverter uses, and Load reads the two-byte binary form.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ICSharpCode.SharpZipLib;
using System.IO;
using System.Xml.Serialization;


namespace BrivaVik.Ranges {
	[TypeConverter(typeof(BrivaVik.Ranges.RangeBConverter))]
	public struct RangeB:
			IRange<byte>,
			IRange,
			IComparable<RangeB>,
			IComparable {

        #region Static Util
        public static bool operator ==(RangeB r0, RangeB r1) {
			if(object.ReferenceEquals(r0, r1)) return true;
			if(object.ReferenceEquals(r0, null)) return false;
			if(object.ReferenceEquals(r1, null)) return false;
			if(r0.low!=r1.low) return false;
			if(r0.high!=r1.high) return false;
			return true;
		}
		public static bool operator !=(RangeB r0, RangeB r1) {
			if(object.ReferenceEquals(r0, r1)) return false;
			if(object.ReferenceEquals(r0, null)) return true;
			if(object.ReferenceEquals(r1, null)) return true;

			if(r0.low!=r1.low) return true;
			if(r0.high!=r1.high) return true;

			return false;
		}
		/// <summary>
		/// Byte sums widen to int and go through the int constructor, so a result outside 0–255
		/// throws ArgumentOutOfRangeException. For example, [200,250] + 10 needs 260 and fails, and
		/// [5,9] - 6 fails on -1.
		/// </summary>
		public static RangeB operator +(RangeB r, byte i) { return new RangeB(r.low+i, r.high+i); }
		public static RangeB operator +(byte i, RangeB r) { return new RangeB(r.low+i, r.high+i); }
		public static RangeB operator -(RangeB r, byte i) { return new RangeB(r.low-i, r.high-i); }
		public static RangeB operator *(RangeB r, byte i) { return new RangeB(r.low*i, r.high*i); }
		public static RangeB operator *(byte i, RangeB r) { return new RangeB(r.low*i, r.high*i); }
		/// <summary>
		/// Integer division truncates, so [7,9] / 2 is [3,4]; a zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		public static RangeB operator /(RangeB r, byte i) { return new RangeB(r.low/i, r.high/i); }
		/// <summary>
		/// Mixing in a double returns a RangeD, so fractional or negative bounds are allowed here.
		/// </summary>
		public static RangeD operator +(RangeB r, double d) { return new RangeD(r.low+d, r.high+d); }
		public static RangeD operator +(double d, RangeB r) { return new RangeD(r.low+d, r.high+d); }
		public static RangeD operator -(RangeB r, double d) { return new RangeD(r.low-d, r.high-d); }
		public static RangeD operator *(RangeB r, double d) { return new RangeD(r.low*d, r.high*d); }
		public static RangeD operator *(double d, RangeB r) { return new RangeD(r.low*d, r.high*d); }
		public static RangeD operator /(RangeB r, double d) { return new RangeD(r.low/d, r.high/d); }

		public static explicit operator Range<byte>(RangeB r) { return new Range<byte>(r.Low, r.High); }

		/// <summary>
		/// Each bound is narrowed with a cast, and the byte constructor then reorders the pair if
		/// needed.
		/// </summary>
		public static explicit operator RangeB(RangeSB r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeS r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeUS r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeI r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeUI r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeL r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeUL r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeF r) { return new RangeB((byte)r.Low, (byte)r.High); }
		public static explicit operator RangeB(RangeD r) { return new RangeB((byte)r.Low, (byte)r.High); }

		/// <summary>
		/// Trims the text, then requires a leading '[' and a trailing ']' with exactly one comma
		/// between them. Each part goes to byte.Parse, which tolerates surrounding spaces and
		/// throws OverflowException above 255. An empty string fails on str[0], and any other shape
		/// ends in the generic Exception below. The two numbers may come in either order: "[9,2]"
		/// gives [2,9].
		/// </summary>
		public static RangeB Parse(string str) {
			string[] s;
			string s2;

			str=str.Trim();

			if((str[0]=='[')&&(str[str.Length-1]==']')) {
				// The enclosing check already confirmed the brackets, so this strips exactly one
				// character from each end.
				s2=TrimBrackets(str);
				s=s2.Split(new char[]{ ',' });
				if(s.Length==2) {
					return new RangeB(byte.Parse(s[0]), byte.Parse(s[1]));
				}
			}

			throw new Exception("Could not parse "+typeof(RangeB).Name+" from \""+str+"\".");
		}
		public static RangeB Load(BinaryReader br) {
			return new RangeB(br);
		}

		private static string TrimBrackets(string str) {
			if((str.Length>1&&str[0]=='[')&&(str[str.Length-1]==']')) {
				return str.Substring(1, str.Length-2);
			} else {
				return str;
			}
		}
		/// <summary>
		/// Math.Round uses banker's rounding, so 2.5 becomes 2. The rounded values then pass
		/// through the int constructor, which orders them and throws if either falls outside 0–255.
		/// </summary>
		public static RangeB Round(IRange range) {
			return new RangeB((int)Math.Round(range.Low), (int)Math.Round(range.High));
		}
		#endregion

		#region Members

		#region Members - Data
		private byte low;
		private byte high;
		#endregion

		#region Members - Properties
		[Browsable(true), Description("Low limit of the range")]
		public byte Low { get { return low; } }
		[Description("High limit of the range"), Browsable(true)]
		public byte High { get { return high; } }
		[Browsable(true), Description("Length of the range")]
		public byte Length { get { return (byte)(high-low); } }
		#endregion

		#endregion

		#region Constructors
		public RangeB(RangeB r) {
			low=r.low;
			high=r.high;
		}
		/// <summary>
		/// Casts each double bound to byte, dropping any fraction (3.7 becomes 3). The values are
		/// kept in the given order; unlike the other constructors, this one does not swap them.
		/// </summary>
		public RangeB(IRange r) {
            if (object.ReferenceEquals(r, null))
                throw new ArgumentNullException("r");
            low = (byte)r.Low;
            high = (byte)r.High;
		}

		/// <summary>
		/// Swaps the arguments when high is not above low, so (9,2) yields [2,9]; equal values give
		/// a single-point range.
		/// </summary>
		public RangeB(byte low, byte high) {
			if(high>low) {
				this.low=low;
				this.high=high;
			} else {
				this.low=high;
				this.high=low;
			}
		}
		/// <summary>
		/// Both values must lie in 0–255, or ArgumentOutOfRangeException names the offending
		/// argument. After that check they are ordered the same way as in the byte overload.
		/// </summary>
		public RangeB(int low, int high) {

            if (low < 0 || byte.MaxValue < low)
                throw new ArgumentOutOfRangeException("low");

            if (high < 0 || byte.MaxValue < high)
                throw new ArgumentOutOfRangeException("high");


			if(high>low) {
				this.low=(byte)low;
				this.high=(byte)high;
			} else {
				this.low=(byte)high;
				this.high=(byte)low;
			}
		}
        /// <summary>
        /// Reads low, then high, one byte each, and rejects an inverted pair instead of swapping
        /// it. A stream that ends early raises the reader's EndOfStreamException.
        /// </summary>
        private RangeB(BinaryReader br) {
			byte low, high;

			low=br.ReadByte();
			high=br.ReadByte();
			if(low>high) {
				throw new Exception("Could not load RangeB from stream: low>high.");
			} else {
				this.low=low;
				this.high=high;
			}
		}
		public RangeB Clone() {
			return new RangeB(this);
		}

		#endregion

		#region Logic - Queries
		public bool Includes(byte i) {
            if (high < i)
                return false;
            if (i < low)
                return false;
            return true;
		}
		public bool Excludes(byte i) { return !Includes(i); }
        
        public bool Includes(RangeB r) {
			if(r.high>high) return false;
			if(r.low<low) return false;
			return true;
		}
		public bool Includes(IRange<byte> r) {
			if(r.High>high) return false;
			if(r.Low<low) return false;
			return true;
		}
		public bool Excludes(RangeB r) {
			return !Includes(r);
		}
		public bool Excludes(IRange<byte> r) {
			return !Includes(r);
		}
		public byte Limit(byte i) {
			if(i>high) {
				return high;
			} else {
				if(i<low) {
					return low;
				} else {
					return i;
				}
			}
		}
		/// <summary>
		/// The third test covers r enclosing this range, where neither end of r falls inside: [3,4]
		/// checked against [0,10] still intersects.
		/// </summary>
		public bool Intersects(RangeB r) {
			return Includes(r.low)||Includes(r.high)||r.Includes(this);
		}
		public bool Intersects(IRange<byte> r) {
			return Includes(r.Low)||Includes(r.High)||r.Includes(this);
		}

		/// <summary>
		/// Unlike Range.Union(r), these overloads are strict by default, so disjoint ranges throw
		/// NoIntersectionException whatever Range.UseStrictUnion says.
		/// </summary>
		public RangeB Union(RangeB r) {
			return Union(r, true);
		}
		public IRange<byte> Union(IRange<byte> r) {
			return Union(r, true);
		}
		public RangeB Union(RangeB r, bool strict) {
			if(strict && !Intersects(r)) throw new NoIntersectionException();
			return new RangeB(Math.Min(low, r.low), Math.Max(high, r.high));
		}
		public IRange<byte> Union(IRange<byte> r, bool strict) {
			if(strict && !Intersects(r)) throw new NoIntersectionException();
			return new RangeB(Math.Min(low, r.Low), Math.Max(high, r.High));
		}
		/// <summary>
		/// Touching ranges count as intersecting: [1,5] and [5,9] give the single-point range
		/// [5,5].
		/// </summary>
		public RangeB Intersection(RangeB r) {
			if(Intersects(r)) {
				return new RangeB(Math.Max(low, r.low), Math.Min(high, r.high));
			} else {
				throw new NoIntersectionException();
			}
		}
		public IRange<byte> Intersection(IRange<byte> r) {
			if(Intersects(r)) {
				return new RangeB(Math.Max(low, r.Low), Math.Min(high, r.High));
			} else {
				throw new NoIntersectionException();
			}
		}
		#endregion

		#region Methods - Support
		/// <summary>
		/// When one range lies wholly above the other, both bounds agree and decide the result;
		/// otherwise it falls back to comparing low, then high. For example, [2,5] against [1,8]
		/// returns 1 because 2 &gt; 1, and [2,5] against [2,8] returns -1 because the lows tie and
		/// 5 &lt; 8.
		/// </summary>
		public int CompareTo(RangeB other) {
			if (high == other.high && low == other.low) {
				return 0;
			} else if (high > other.high && low > other.low) {
				return 1;
			} else if (high < other.high && low < other.low) {
				return -1;
			} else {
				int c = low.CompareTo(other.low);
				return c != 0 ? c : high.CompareTo(other.high);
			}
		}
		public override bool Equals(object obj) {
			if(obj is RangeB) {
				RangeB lhs=(RangeB)obj;
				return (lhs.low==low)&&(lhs.high==high);
			} else {
				return false;
			}
		}
        /// <summary>
        /// Product of the bounds, so [2,6] and [3,4] both give 12; Equals separates them.
        /// </summary>
        public override int GetHashCode() {
            return ((int)low) * ((int)high);
        }
		public override string ToString() {
			return '['+low.ToString()+','+high.ToString()+']';
		}
		public string ToString(string format) {
			return '['+low.ToString(format)+','+high.ToString(format)+']';
		}
		#endregion

		#region Explicit Interface Members
		double IRange.Low { get { return low; } }
		double IRange.High { get { return high; } }
		double IRange.Length { get { return Length; } }
        IRange IRange.Clone() {
			return new RangeB(this);
		}
		bool IRange.Includes(double d) {
            if (d < low)
                return false;
            if (d > high)
                return false;
            return true;
		}
		/// <summary>
		/// r counts as included only if both of its ends lie within [low,high].
		/// </summary>
		bool IRange.Includes(IRange r) {
            if (r.Low < low)
                return false;
            if (r.Low  > high)
                return false;
            if (r.High < low)
                return false;
            if (r.High > high)
                return false;
            return true;
		}
		bool IRange.Excludes(double d) {
            if (d < low)
                return true;
            if (d > high)
                return true;
            return false;
		}
		/// <summary>
		/// True only when r lies wholly outside, so a partial overlap is neither included nor
		/// excluded. For this [3,4] and r [0,10], both IRange.Includes and this method return
		/// false.
		/// </summary>
		bool IRange.Excludes(IRange r) {
            if (r.Low > high)
                return true;
            if (r.High < low)
                return true;
			return false;
		}
		double IRange.Limit(double d) {
            if (d > high)
                return high;
            if (d < low)
                return low;
            return d;
		}
		/// <summary>
		/// Tests for overlap by comparing opposite ends; bounds that merely touch count as
		/// intersecting.
		/// </summary>
		bool IRange.Intersects(IRange r) {
            if (r.Low > high)
                return false;
            if (r.High < low)
                return false;
            return true;
		}
		/// <summary>
		/// Disjoint input throws ArgumentOutOfRangeException here, not the NoIntersectionException
		/// used by the typed overloads. The overlap bounds are cast back to byte.
		/// </summary>
		IRange IRange.Intersection(IRange r) {
			if(r.Low>high || r.High<low) throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
			return new RangeB((byte)Math.Max(low, r.Low), (byte)Math.Min(high, r.High));
		}
		/// <summary>
		/// Strictness follows the shared Range.UseStrictUnion flag, whereas Union(RangeB) is always
		/// strict.
		/// </summary>
		IRange IRange.Union(IRange r) {
			if(Range.UseStrictUnion && (r.Low>high || r.High<low)) throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
			return new RangeB((byte)Math.Min(low, r.Low), (byte)Math.Max(high, r.High));
		}
		IRange IRange.Union(IRange r, bool strict) {
			if(strict && (r.Low>high || r.High<low)) throw new ArgumentOutOfRangeException("Range does not intersect.", "r");
			return new RangeB((byte)Math.Min(low, r.Low), (byte)Math.Max(high, r.High));
		}

		/// <summary>
		/// Only a boxed RangeB can be compared; anything else, including null, throws
		/// ArgumentException.
		/// </summary>
		int IComparable.CompareTo(object obj) {
			if(obj is RangeB) {
				return CompareTo((RangeB)obj);
			} else {
				throw new ArgumentException("obj is not of type "+GetType(), "obj");
			}
		}
		#endregion
    }
	/// <summary>
	/// Lets TypeDescriptor-based tools show a RangeB as "[low,high]" text and turn edited text back
	/// into a range through RangeB.Parse. All other types are left to ExpandableObjectConverter.
	/// </summary>
	internal class RangeBConverter: ExpandableObjectConverter {
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if(destinationType == typeof(string)) return true;
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string) && value is RangeB) return value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if(sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if(value is string) return RangeB.Parse((string)value);
			return base.ConvertFrom(context, culture, value);
		}
	}
}
