using System;
using System.IO;
using System.ComponentModel;


namespace BrivaVik.Ranges
{
	[TypeConverter(typeof(RangeLConverter))]
	public struct RangeL : IRange<long>, IRange, IComparable<RangeL>, IComparable
	{
		#region FIELDS
		/// <summary>
		/// The two-limit constructor keeps low &lt;= high by swapping. The IRange constructor and
		/// the Length setter don't reorder.
		/// </summary>
		private long low;
		private long high;
		#endregion
		
		#region OPERATORS
		
		// equality operators
		public static bool operator == (RangeL r0, RangeL r1)
		{
			if(Object.ReferenceEquals(r0, r1))	return true;
			if((Object.ReferenceEquals(r0, null))||(Object.ReferenceEquals(r1, null)))	return false;
			
			if(r0.low != r1.low)	return false;
			if(r0.high != r1.high)	return false;
			
			return true;
		}
		public static bool operator != (RangeL r0, RangeL r1)
		{
			if(Object.ReferenceEquals(r0, r1))	return false;
			if((Object.ReferenceEquals(r0, null))||(Object.ReferenceEquals(r1, null)))	return true;
			
			if(r0.low != r1.low)	return true;
			if(r0.high != r1.high)	return true;
			
			return false;
		}
		
		
		// offset operators
		public static RangeL operator + (RangeL r, long i)
		{
			return new RangeL(r.low+i, r.high+i);
		}
		public static RangeL operator + (long i, RangeL r)
		{
			return new RangeL(r.low+i, r.high+i);
		}
		public static RangeL operator - (RangeL r, long i)
		{
			return new RangeL(r.low-i, r.high-i);
		}
		
		// scaling operators
		public static RangeL operator * (RangeL r, long i)
		{
			// The result goes through the two-limit constructor, so the limits are re-sorted:
			// [2,5] * -1 gives [-5,-2].
			return new RangeL(r.low*i, r.high*i);
		}
		public static RangeL operator * (long i, RangeL r)
		{
			return new RangeL(r.low*i, r.high*i);
		}
		public static RangeL operator / (RangeL r, long i)
		{
			// Integer division truncates toward zero, so [-5,7] / 2 gives [-2,3]. A divisor of 0
			// throws DivideByZeroException.
			return new RangeL(r.low/i, r.high/i);
		}
		
		// (offset and scaling possible with doubles)
		public static RangeD operator + (RangeL r, double d)
		{
			// Mixing with a double yields a RangeD. Dividing by 0.0 gives infinities instead of
			// throwing.
			return new RangeD(r.low+d, r.high+d);
		}
		public static RangeD operator + (double d, RangeL r)
		{
			return new RangeD(r.low+d, r.high+d);
		}
		public static RangeD operator - (RangeL r, double d)
		{
			return new RangeD(r.low-d, r.high-d);
		}
		public static RangeD operator * (RangeL r, double d)
		{
			return new RangeD(r.low*d, r.high*d);
		}
		public static RangeD operator * (double d, RangeL r)
		{
			return new RangeD(r.low*d, r.high*d);
		}
		public static RangeD operator / (RangeL r, double d)
		{
			return new RangeD(r.low/d, r.high/d);
		}

		
		
		// casting operators

		public static explicit operator Range<long>(RangeL r)
		{
			return new Range<long>(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeSB r)
		{
			return new RangeL(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeB r)
		{
			return new RangeL(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeS r)
		{
			return new RangeL(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeUS r)
		{
			return new RangeL(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeI r)
		{
			return new RangeL(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeUI r)
		{
			return new RangeL(r.Low, r.High);
		}
		public static explicit operator RangeL(RangeUL r)
		{
			// In an unchecked context, an unsigned limit above long.MaxValue wraps to a negative
			// number.
			return new RangeL((long)r.Low, (long)r.High);
		}
		public static explicit operator RangeL(RangeF r)
		{
			// Fractional limits truncate toward zero, so [-1.7,3.9] becomes [-1,3].
			return new RangeL((long)r.Low, (long)r.High);
		}
		public static explicit operator RangeL(RangeD r)
		{
			return new RangeL((long)r.Low, (long)r.High);
		}
		#endregion
		
		#region STATIC
		
		/// <summary>
		/// Accepts "[low,high]" after trimming outer whitespace, and the limits may be in either
		/// order. An empty string throws IndexOutOfRangeException at str[0]. Bad numbers throw
		/// long.Parse's FormatException or OverflowException, and any other shape throws the
		/// Exception below.
		/// </summary>
		public static RangeL Parse(string str)
		{
			str = str.Trim();
			if(str[0] == '[' && str[str.Length-1]==']')
			{
				//remove brackets
				string s = TrimBrackets(str);
				string[] sArr = s.Split(',');
				if(sArr.Length == 2)
				{
					return new RangeL(long.Parse(sArr[0]), long.Parse(sArr[1]));
				}
			}
			throw new Exception("Could not parse "+typeof(RangeL).Name+" from \""+str+"\".");
		}
		
		public static RangeL Load(BinaryReader br)
		{
			return new RangeL(br);
		}
		private static string TrimBrackets(string str)
		{
			if(str.Length>1 && str[0]=='[' && str[str.Length-1]==']')
			{
				return str.Substring(1,str.Length-2);
			}
			return str;
		}
	
		/// <summary>
		/// Math.Round rounds halves to even by default: 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		public static RangeL Round(IRange range)
		{
			return new RangeL((long)Math.Round(range.Low), (long)Math.Round(range.High));
		}

		#endregion
		
		#region PROPERTIES
		[global::System.ComponentModel.Description("Low limit of the range")]
		[global::System.ComponentModel.Browsable(true)]
		public long Low                                       { get{return this.low;}   set{this.low = value;} }
		
		
		[global::System.ComponentModel.Description("High limit of the range")]
		[global::System.ComponentModel.Browsable(true)]
		public long High                                      { get{return this.high;}  set{this.high = value;} }
		
		/// <summary>
		/// Setting Length keeps Low and moves High, so a negative value leaves High below Low.
		/// </summary>
		[global::System.ComponentModel.Description("Length of the range")]
		[global::System.ComponentModel.Browsable(true)]
		public long Length                                   { get{return high - low;}  set {high = low + value;} }
		#endregion
		
		#region Constructors
		
		/// <summary>Copy constructor</summary>
		public RangeL(RangeL r)
		{
			this.low = r.low;
			this.high = r.high;
		}

		/// <summary>
		/// Limits are truncated toward zero and copied without reordering.
		/// </summary>
		public RangeL(IRange r)
		{
			if (Object.ReferenceEquals(r, null))
				throw new ArgumentNullException("r");
			
			low = (long)r.Low;
			high = (long)r.High;
		}
		
		public RangeL(long low, long high)
		{	
			//Limits
			if(low < high)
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
		/// Reads two Int64 values, low first. Unlike the two-limit constructor, data with low &gt;
		/// high is rejected rather than swapped.
		/// </summary>
		private RangeL(BinaryReader br)
		{
			long l = br.ReadInt64();
			long h = br.ReadInt64();

			if(l>h)
				throw new Exception("Could not load "+typeof(RangeL).Name+" from stream: low>high.");
				
			this.low = l;
			this.high = h;
		}


		
		#endregion
		
		#region METHODS
		
		public RangeL Clone()
		{
			return new RangeL(this);
		}

		#region Includes / Excludes
		/// <summary> Return true if i is within the range</summary>
		public bool Includes(long i)
		{
			// Both limits count as inside.
			if( high < i)
				return false;
			if( i < low)
				return false;
			return true;
		}

		/// <summary> Return true if i is *not* within the range</summary>
		public bool Excludes(long i)
		{
			return !Includes(i);
		}

		/// <summary> Return true if all of the provided range is included within the range</summary>
		public bool Includes(RangeL r)
		{
			if (r.high > this.high)
				return false;
			if (r.low < this.low)
				return false;

			return true;
		}

		/// <summary> Return true if all of the provided range is included within the range</summary>
		public bool Includes(IRange<long> r)
		{
			if (r.High > this.high)
				return false;
			if (r.Low < this.low)
				return false;

			return true;
		}

		/// <summary> Return true if not all of the provided range is included within the range</summary>
		public bool Excludes(RangeL r)
		{
			return !Includes(r);
		}

		/// <summary> Return true if not all of the provided range is included within the range</summary>
		public bool Excludes(IRange<long> r)
		{
			return !Includes(r);
		}
		
		#endregion
		
		/// <summary> Return i limited by the current range</summary>
		public long Limit(long i)
		{
			if(i > this.high)
				return this.high;
			else if(i < this.low)
				return this.low;
			
			return i;
		}

		public bool Intersects(RangeL r)
		{
			// The test is inclusive, so touching ranges like [0,2] and [2,4] intersect. The third
			// test covers r enclosing this, e.g. this [3,4] inside r [0,10], where neither of r's
			// limits lies in this.
			return (Includes(r.low) || Includes(r.high) || r.Includes(this));
		}

		public bool Intersects(IRange<long> r)
		{
			return (Includes(r.Low) || Includes(r.High) || r.Includes((IRange<long>)this));
		}
		
		/// <summary> Return the largest range that covers both ranges </summary>
		public RangeL Union(RangeL r)
		{
			return this.Union(r, true);
		}

		/// <summary> Return the largest range that covers both ranges </summary>
		public IRange<long> Union(IRange<long> r)
		{
			return this.Union(r, true);
		}

		/// <summary> Return the largest range that covers both ranges </summary>
		public RangeL Union(RangeL r, bool strict)
		{
			// A non-strict union spans any gap: [0,2] with [5,7] gives [0,7]. A strict union
			// throws NoIntersectionException for disjoint ranges.
			if(!strict || this.Intersects(r))
				return new RangeL(Math.Min(this.low,r.low), Math.Max(this.high, r.high));
			else
				throw new NoIntersectionException();
		}

		/// <summary> Return the largest range that covers both ranges </summary>
		public IRange<long> Union(IRange<long> r, bool strict)
		{
			if(!strict || this.Intersects(r))
				return new RangeL(Math.Min(this.low,r.Low), Math.Max(this.high, r.High));
			else
				throw new NoIntersectionException();
		}

		/// <summary> Return the common range </summary>
		public RangeL Intersection(RangeL r)
		{
			if(Intersects(r))
			{
				return new RangeL(Math.Max(low, r.low), Math.Min(high, r.high));
			}
			else
				throw new NoIntersectionException();
		}

		/// <summary> Return the common range </summary>
		public IRange<long> Intersection(IRange<long> r)
		{
			if(Intersects(r))
			{
				return new RangeL(Math.Max(low, r.Low), Math.Min(high, r.High));
			}
			else
				throw new NoIntersectionException();
		}
		
		#region IComparable implementations
		
		public int CompareTo(RangeL other)
		{
			// Only equal ranges compare as 0. A range whose limits are both higher sorts after
			// the other, and other pairs are ordered by low, then by high.
			if(high == other.high && low == other.low)
				return 0;
			else if(high > other.high && low > other.low)
				return 1;
			else if(high < other.high && low < other.low)
				return -1;

			return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
		}
		
		#endregion

		#region Object overrides
		
		public override bool Equals(Object obj)
		{
			if(obj is RangeL)
			{
				return ((RangeL)obj).low == low && ((RangeL)obj).high == high;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return (int)(this.low * this.high);
		}

		public override string ToString()
		{
			return "["+low.ToString()+","+high.ToString()+"]";
		}

		public string ToString(string format)
		{
			return '['+low.ToString(format)+','+high.ToString(format)+']';
		}
		#endregion
		#endregion
		
		#region IRange<long> implementation
		
		double IRange.Low
		{
			get{ return low;}
		}
		double IRange.High
		{
			get{ return high;}
		}
		double IRange.Length
		{
			get{ return Length;}
		}

		IRange IRange.Clone()
		{
			return new RangeL(this);
		}

		bool IRange.Includes(double d)
		{
			if(d < low)
				return false;
			if(d > high)
				return false;

			return true;
		}
		/// <summary> Return true if all of the provided range is included within the range</summary>
		bool IRange.Includes(IRange r)
		{
			if(r.Low < low)
				return false;
			if(r.Low > high)
				return false;
			if(r.High < low)
				return false;
			if(r.High > high)
				return false;

			return true;
		}
		bool IRange.Excludes(double d)
		{
			if(d < low)
				return true;
			if(d > high)
				return true;

			return false;
		}
		/// <summary> Return true if none of the provided range is included within the range</summary>
		bool IRange.Excludes(IRange r)
		{
			// Through IRange, Excludes means no overlap at all. The public Excludes(RangeL) is
			// instead true whenever r isn't fully inside.
			if (r.Low > high)
				return true;
			if (r.High < low)
				return true;

			return false;
		}
		double IRange.Limit(double d)
		{
			if (d > high)
				return high;
			else if (d < low)
				return low;

			return d;
		}
		/// <summary> Return true if the specified range intersects with this range </summary>
		bool IRange.Intersects(IRange r)
		{
			if (r.Low > high)
				return false;
			if (r.High < low)
				return false;

			return true;
		}
		/// <summary> Return the common range </summary>
		IRange IRange.Intersection(IRange r)
		{
			if((r.Low <= high) &&(r.High >= low))
			{
				return new RangeL((long)Math.Max((double)low, r.Low), (long)Math.Min((double)high, r.High));
			}
			else
				throw new ArgumentOutOfRangeException("Range does not intersect.","r");
		}
		/// <summary> Return the largest range that covers both ranges </summary>
		IRange IRange.Union(IRange r)
		{
			// Strictness here follows the shared Range.UseStrictUnion setting.
			if(!Range.UseStrictUnion || ((r.Low <= high) && (r.High >= low)))
				return new RangeL((long)(Math.Min(low,r.Low)), (long)(Math.Max(high, r.High)));
			else
				throw new ArgumentOutOfRangeException("Range does not intersect.","r");
		}
		IRange IRange.Union(IRange r, bool strict)
		{
			if(!strict || ((r.Low <= high) && (r.High >= low)))
				return new RangeL((long)(Math.Min(low,r.Low)), (long)(Math.Max(high, r.High)));
			else
				throw new ArgumentOutOfRangeException("Range does not intersect.","r");
		}
		
		int IComparable.CompareTo(Object obj)
		{
			// Null, or any type other than RangeL, throws ArgumentException.
			if(obj is RangeL)
			{
				return CompareTo((RangeL)obj);
			}
			else
				throw new ArgumentException("obj is not of type "+this.GetType(),"obj");
		}

		#endregion
	}
}
