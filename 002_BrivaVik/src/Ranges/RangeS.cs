using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace BrivaVik.Ranges {
	/// <summary>
	/// Immutable pair of shorts. The constructors taking two ends swap them so low never exceeds
	/// high. default(RangeS) is [0,0].
	/// </summary>
	[TypeConverter(typeof(RangeSConverter))]
	[Serializable]
	public struct RangeS : IRange<short>, IRange, IComparable<RangeS>, IComparable {
        short low;
        short high;

		public static bool operator ==(RangeS r0, RangeS r1) {
			if(object.ReferenceEquals(r0, r1)) {
				return true;
			}
			else if(object.ReferenceEquals(r0, null)) {
				return false;
			}
			else if(object.ReferenceEquals(r1, null)) {
				return false;
			}

			// Equality is decided by low and high alone.
			if(r0.low != r1.low) {
				return false;
			}
			if(r0.high != r1.high) {
				return false;
			}

			return true;
		}
		public static bool operator !=(RangeS r0, RangeS r1) {
			if(object.ReferenceEquals(r0, r1)) {
				return false;
			}
			else if(object.ReferenceEquals(r0, null)) {
				return true;
			}
			else if(object.ReferenceEquals(r1, null)) {
				return true;
			}

			if(r0.low != r1.low) {
				return true;
			}
			if(r0.high != r1.high) {
				return true;
			}

			return false;
		}

		public static RangeS operator +(RangeS r, short i) {
			// short plus short is computed as int, so the int constructor range-checks the result.
			// [32000,32700] + 100 throws ArgumentOutOfRangeException instead of wrapping.
			return new RangeS(r.low + i, r.high + i);
		}
		public static RangeS operator +(short i, RangeS r) {
			return new RangeS(r.low + i, r.high + i);
		}
		public static RangeS operator -(RangeS r, short i) {
			return new RangeS(r.low - i, r.high - i);
		}
		public static RangeS operator *(RangeS r, short i) {
			// The int constructor swaps inverted ends, so a negative factor still gives an ordered
			// range: [1,3] * -2 is [-6,-2].
			return new RangeS(r.low * i, r.high * i);
		}
		public static RangeS operator *(short i, RangeS r) {
			return new RangeS(r.low * i, r.high * i);
		}
		public static RangeS operator /(RangeS r, short i) {
			// Integer division truncates toward zero, so [-3,3] / 2 is [-1,1]. A zero divisor
			// throws DivideByZeroException.
			return new RangeS(r.low/i, r.high/i);
		}

		public static RangeD operator +(RangeS r, double d) {
			return new RangeD(r.low + d, r.high + d);
		}
		public static RangeD operator +(double d, RangeS r) {
			return new RangeD(r.low + d, r.high + d);
		}
		public static RangeD operator -(RangeS r, double d) {
			return new RangeD(r.low - d, r.high - d);
		}
		public static RangeD operator *(RangeS r, double d) {
			return new RangeD(r.low * d, r.high * d);
		}
		public static RangeD operator *(double d, RangeS r) {
			return new RangeD(r.low * d, r.high * d);
		}
		public static RangeD operator /(RangeS r, double d) {
			return new RangeD(r.low / d, r.high / d);
		}

		public static explicit operator Range<short>(RangeS r) {
			return new Range<short>(r.Low, r.High);
		}
		public static explicit operator RangeS(RangeSB r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeB r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeUS r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeI r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeUI r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeL r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeUL r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeF r) {
			return new RangeS((short)r.Low, (short)r.High);
		}
		public static explicit operator RangeS(RangeD r) {
			return new RangeS((short)r.Low, (short)r.High);
		}

		/// <summary>
		/// Creates a new instance of RangeS from a string.
		/// </summary>
		/// <param name="str">The string from which to take the information.</param>
		/// <returns>A new instance of RangeS.</returns>
		public static RangeS Parse(string str) {
			// A null string throws NullReferenceException here, and an empty or all-space string
			// makes str[0] throw IndexOutOfRangeException.
			str = str.Trim();
			if(str[0]=='[' && str[str.Length-1]==']') {
				string s = TrimBrackets(str);
				string[] elements = s.Split(',');
				if(elements.Length == 2) {
					// short.Parse uses the current culture and accepts surrounding whitespace, so
					// "[ 1 , 2 ]" parses. Values outside short throw OverflowException, and
					// "[5,2]" becomes [2,5].
					return new RangeS(short.Parse(elements[0]), short.Parse(elements[1]));
				}
			}

			throw new Exception("Could not parse "+typeof(RangeS).Name+" from \""+str+"\".");
		}
		/// <summary>
		/// Creates a new instance of RangeS from a BinaryReader.
		/// </summary>
		/// <param name="br">The BinaryReader to load from.</param>
		/// <returns>A new instance of RangeS.</returns>
		public static RangeS Load(System.IO.BinaryReader br) {
			return new RangeS(br);
		}

        static string TrimBrackets(string str) {
            if(str.Length > 1) {
                if(str[0] == '[' && str[str.Length - 1] == ']') {
                    return str.Substring(1, str.Length - 2);
                }
            }
            return str;
        }
		public static RangeS Round(IRange range) {
			// Math.Round rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
			return new RangeS((short)Math.Round(range.Low), (short)Math.Round(range.High));
		}

		#region Properties

        /// <summary>
		/// The lower limit of this <code>RangeS</code> instance.
		/// </summary>
		[Browsable(true),Description("Low limit of the range")]
		public short Low {
            get {
                return low;
            }
        }
        /// <summary>
		/// The upper limit of this <code>RangeS</code> instance.
		/// </summary>
		[Browsable(true),Description("High limit of the range")]
		public short High {
            get {
                return high;
            }
        }

		/// <summary>
		/// The length of this <code>RangeS</code> instance.
		/// </summary>
		[Browsable(true),Description("Length of the range")]
		public int Length {
			get {
				// Computed as int, so the widest range [-32768,32767] gives 65535 without
				// overflow. A single-value range has Length 0 although it holds one value.
				return high-low;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of RangeS from another RangeS.
		/// </summary>
		/// <param name="r">The RangeS to clone.</param>
		public RangeS(RangeS r) {
			low = r.low;
			high = r.high;
		}
		/// <summary>
		/// Creates a new instance of RangeS from another IRange.
		/// </summary>
		/// <param name="r">The IRange to clone.</param>
		public RangeS(IRange r) {
			if(object.ReferenceEquals(r, null)) {
				throw new ArgumentNullException("r");
			}

			// Casting double to short truncates toward zero, so an IRange of [1.9,4.9] becomes
			// [1,4]. The ends are not reordered here.
			low = (short)r.Low;
			high = (short)r.High;
		}
		/// <summary>
		/// Creates a new instance of RangeS.
		/// </summary>
		/// <param name="low">The low value of the dataset.</param>
		/// <param name="high">The high value of the dataset.</param>

		public RangeS(short low, short high) {
			if(low<high) {
				this.low = low;
				this.high = high;
			}
			else {
				this.low = high;
				this.high = low;
			}
		}
		/// <summary>
		/// Creates a new instance of RangeS.
		/// </summary>
		/// <param name="low">The low limit of the range.</param>
		/// <param name="high">The high limit of the range.</param>

		public RangeS(int low, int high) {
			// Checks run before the casts so out-of-range ints throw instead of wrapping.
			if(low<short.MinValue || low>short.MaxValue)
				throw new ArgumentOutOfRangeException("low");
			if(high<short.MinValue || high>short.MaxValue)
				throw new ArgumentOutOfRangeException("high");

			if(high>low) {
				this.low = (short)low;
				this.high = (short)high;
			}
			else {
				this.low = (short)high;
				this.high = (short)low;
			}
		}
		private RangeS(BinaryReader br) {
			short low = br.ReadInt16();
			short high = br.ReadInt16();
            // Unlike the other constructors, this one rejects inverted ends instead of swapping
            // them. BinaryReader reads both values little-endian, low first.
            if (low > high) { throw new Exception("Could not load " + typeof(RangeS).Name + " from stream: low>high."); }
			this.low = low;
			this.high = high;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a new instance with the same low and high properties
		/// </summary>
		public RangeS Clone() {
			return new RangeS(this);
		}

		#region Contexual stuff

		/// <summary>
		/// Returns <code>true</code> if the integer is within this Range.
		/// </summary>
		public bool Includes(short i) {
			// Both ends are inclusive: [2,5] includes 2 and 5.
			if(high<i) {
				return false;
			}
			if(i<low) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Returns <code>true</code> if the integer is outside of this Range.
		/// </summary>
		public bool Excludes(short i) {
			return !Includes(i);
		}

		/// <summary>
		/// Returns <code>true</code> if the RangeS is within this Range.
		/// </summary>
		public bool Includes(RangeS r) {
			if(r.high > high) {
				return false;
			}
			if(r.low < low) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Returns <code>true</code> if the RangeS is within this Range.
		/// </summary>
		public bool Includes(IRange<short> r) {
			if(r.High > high) {
				return false;
			}
			if(r.Low < low) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Returns <code>true</code> if the RangeS is outside of this Range.
		/// </summary>
		public bool Excludes(RangeS r) {
			return !Includes(r);
		}
		/// <summary>
		/// Returns <code>true</code> if any of the RangeS is outside of this Range.
		/// </summary>
		public bool Excludes(IRange<short> r) {
			return !Includes(r);
		}

		/// <summary>
		/// Returns the value if it is within the Range, else High or Low.
		/// </summary>
		/// <param name="i">The value to limit.</param>
		/// <returns>The limited value.</returns>
		public short Limit(short i) {
			if(i>high) {
				return high;
			}
			if(i<low) {
				return low;
			}

			return i;
		}

		#endregion

		#region RangeS methods

		/// <summary>
		/// Returns <code>true</code> if the RangeS intersects with this Range.
		/// </summary>
		public bool Intersects(RangeS r) {
			// These three checks cover every overlap: an end of r inside this range, or r
			// containing this range. Touching ends count, so [1,3] and [3,5] intersect.
			return Includes(r.low) ||
				   Includes(r.high) ||
				   r.Includes(this);

		}
		/// <summary>
		/// Returns <code>true</code> if the RangeS intersects with this Range.
		/// </summary>
		public bool Intersects(IRange<short> r) {
			return Includes(r.Low) ||
				   Includes(r.High) ||
				   r.Includes(this);

		}

		/// <summary>
		/// Returns a new RangeS which is the union of both RangeS. Throws NoIntersectionException if ranges do not Intersect().
		/// </summary>
		public RangeS Union(RangeS r) {
            return Union(r, true);
        }
		/// <summary>
		/// Returns a new IRange which is the union of both IRange. Throws NoIntersectionException if ranges do not Intersect().
		/// </summary>
		public IRange<short> Union(IRange<short> r) {
            return Union(r, true);
        }
		/// <summary>
		/// Returns a new RangeS which is the union of both RangeS.
		/// </summary>
		/// <param name="r">The RangeS to add.</param>
		/// <param name="strict">Whether or not to throw an exception, if the Ranges do not intersect.</param>
		public RangeS Union(RangeS r, bool strict) {
            if (!strict || Intersects(r)) {
                // Without strict, the result spans any gap as well: [1,2] and [5,6] give [1,6].
                return new RangeS(Math.Min(low, r.low), Math.Max(high, r.high));
            }
            throw new NoIntersectionException();
        }
		/// <summary>
		/// Returns a new IRange which is the union of both IRange.
		/// </summary>
		/// <param name="r">The IRange to add.</param>
		/// <param name="strict">Whether or not to throw an exception, if the Ranges do not intersect.</param>
		public IRange<short> Union(IRange<short> r, bool strict) {
            if (!strict || Intersects(r)) {
                return new RangeS(Math.Min(low, r.Low), Math.Max(high, r.High));
            }
            throw new NoIntersectionException();
        }

		/// <summary>
		/// Returns a new RangeS which is intersection of both RangeS. Throws NoIntersectionException if ranges do not Intersect().
		/// </summary>
		public RangeS Intersection(RangeS r) {
            if (Intersects(r)) {
				// Ranges that only touch give a single-value result: [1,3] and [3,5] give [3,3].
				return new RangeS(Math.Max(low, r.low), Math.Min(high, r.high));
            }
            throw new NoIntersectionException();
        }
		/// <summary>
		/// Returns a new IRange which is intersection of both IRange. Throws NoIntersectionException if ranges do not Intersect().
		/// </summary>
		public IRange<short> Intersection(IRange<short> r) {
            if (Intersects(r)) {
				return new RangeS(Math.Max(low, r.Low), Math.Min(high, r.High));
            }
            throw new NoIntersectionException();
        }

        /// <summary>
		/// Comparer method.
		/// </summary>
		public int CompareTo(RangeS other) {
			// Ranges are ordered by low, then by high. [1,3] against [2,5] gives -1, and nested
			// pairs such as [1,5] against [2,4], or pairs sharing one end, order the same way.
			if(high == other.high && low == other.low) {
				return 0;
			}
			if(high > other.high && low > other.low) {
				return 1;
			}
			if(high < other.high && low < other.low) {
				return -1;
			}
			return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
        }

		#endregion

		#region Overrides

		public override bool Equals(object obj) {
			if(obj is RangeS) {
				RangeS r = (RangeS)obj;
				return (r.low==low &&
						r.high==high);
			}
			else {
				return false;
			}
		}
		public override int GetHashCode() {
			// Equal ranges give equal hashes because Equals compares the same two fields. [2,3]
			// gives 6.
			return (low*high);
		}

		/// <summary>
		/// Creates a string of the format '[low,high]'
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string ToString() {
            // Gives "[low,high]" with no spaces, which Parse reads back.
            return '[' + low.ToString() + ',' + high.ToString() + ']';
        }
		/// <summary>
		/// Creates a string which is formatted with the argument.
		/// </summary>
		/// <param name="format">The string to format this object with.</param>
		/// <returns>The formatted string.</returns>
		public string ToString(string format) {
            // A format that inserts group separators, such as "N0" giving "1,000", adds commas
            // that Parse then splits on, so such output does not parse back.
            return '[' + low.ToString(format) + ',' + high.ToString(format) + ']';
        }

		#endregion

		#endregion

		#region IRange<short> Members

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
				return Length;
			}
		}

        IRange IRange.Clone() {
            return new RangeS(this);
        }

        bool IRange.Includes(double d) {
            if (d < low) { return false; }
            else if (d > high) { return false; }
            else { return true; }
        }
        bool IRange.Includes(IRange r) {
            if (r.Low < low) { return false; }
            if (r.Low > high) { return false; }
            if (r.High < low) { return false; }
            if (r.High > high) { return false; }
            return true;
        }

        bool IRange.Excludes(double d) {
            if (d < low) { return true; }
            else if (d > high) { return true; }
            else { return false; }
        }
        /// <summary>
        /// This is true only when r lies wholly beyond one end. Excludes(RangeS) returns !Includes,
        /// so for this [1,5] and r [4,8] this gives false but Excludes(RangeS) gives true.
        /// </summary>
        bool IRange.Excludes(IRange r) {
            if (r.Low > high) { return true; }
            if (r.High < low) { return true; }
            return false;
        }

        double IRange.Limit(double d) {
            if (d > high) { return high; }
            else if (d < low) { return low; }
            else { return d; }
        }

        bool IRange.Intersects(IRange r) {
            if (r.Low > high) { return false; }
            if (r.High < low) { return false; }
            return true;
        }

        IRange IRange.Intersection(IRange r) {
            if(r.Low > high || r.High < low) { throw new ArgumentOutOfRangeException("Range does not intersect.", "r"); }
            else { return new RangeS((short)Math.Max(low, r.Low), (short)Math.Min(high, r.High)); }
        }
        IRange IRange.Union(IRange r) {
            // The global Range.UseStrictUnion flag decides whether disjoint ranges throw. This
            // path throws ArgumentOutOfRangeException rather than NoIntersectionException.
            if(Range.UseStrictUnion) {
                if(r.Low > high || r.High < low) { throw new ArgumentOutOfRangeException("Range does not intersect.", "r"); }
            }
            return new RangeS((short)Math.Min(low, r.Low), (short)Math.Max(high, r.High));
        }
        IRange IRange.Union(IRange r, bool strict) {
            if(strict) {
                if(r.Low > high || r.High < low) { throw new ArgumentOutOfRangeException("Range does not intersect.", "r"); }
            }
            return new RangeS((short)Math.Min(low, r.Low), (short)Math.Max(high, r.High));
        }

        int IComparable.CompareTo(object obj) {
            if(obj is RangeS) {
                return CompareTo((RangeS)obj);
            }
            else {
                // Null also lands here, since null is not a RangeS.
                throw new ArgumentException("obj is not of type "+this.GetType(),"obj");
            }
        }

        #endregion
    }

    /// <summary>
    /// Lets a property grid show a RangeS as "[low,high]" text, accept edits through Parse, and
    /// expand it into its browsable properties.
    /// </summary>
    class RangeSConverter : ExpandableObjectConverter {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(string)) {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if ((destinationType == typeof(string)) && (value is RangeS)) {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string)) {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                // Parse ignores the culture argument and uses the current culture for the numbers.
                return RangeS.Parse((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

}
