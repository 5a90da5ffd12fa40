/*
 * An integer range with inclusive ends that RangeIConverter exposes to property grids as the
 * bracketed text that ToString writes and Parse reads. Arithmetic shifts or scales both ends, and
 * a double operand gives a RangeD. Explicit conversions from the other range types cast each end.
 * Set operations come in two forms: typed forms that throw NoIntersectionException, and explicit
 * IRange forms on doubles that throw ArgumentOutOfRangeException. A range can be read from a
 * BinaryReader as two Int32 values, low first.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace BrivaVik.Ranges {
	[TypeConverter(typeof(RangeIConverter))]
	public struct RangeI: IRange<int>, IRange, IComparable<RangeI>, IComparable {
		private int low;
		private int high;

		public static bool operator ==(RangeI r0,RangeI r1) {
			if(ReferenceEquals(r0,r1)) return true;
			if(ReferenceEquals(r0,null)) return false;
			if(ReferenceEquals(r1,null)) return false;
			if(r0.low!=r1.low) return false;
			if(r0.high!=r1.high) return false;
			return true;
		}
		public static bool operator !=(RangeI r0,RangeI r1) {
			if(ReferenceEquals(r0,r1)) return false;
			if(ReferenceEquals(r0,null)) return true;
			if(ReferenceEquals(r1,null)) return true;
			if(r0.low!=r1.low) return true;
			if(r0.high!=r1.high) return true;
			return false;
		}
		public static RangeI operator +(RangeI r,int i) {
			return new RangeI(r.low+i,r.high+i);
		}
		public static RangeI operator +(int i,RangeI r) {
			return new RangeI(r.low+i,r.high+i);
		}
		public static RangeI operator -(RangeI r,int i) {
			return new RangeI(r.low-i,r.high-i);
		}
		/// <summary>
		/// Goes through the swapping constructor, so a negative factor still leaves low below high:
		/// [1,3]*-2 gives (-2,-6), stored as [-6,-2].
		/// </summary>
		public static RangeI operator *(RangeI r,int i) {
			return new RangeI(r.low*i,r.high*i);
		}
		public static RangeI operator *(int i,RangeI r) {
			return new RangeI(r.low*i,r.high*i);
		}
		/// <summary>
		/// Integer division truncates toward zero, so [-3,5]/2 gives [-1,2]; a divisor of zero
		/// throws DivideByZeroException.
		/// </summary>
		public static RangeI operator /(RangeI r,int i) {
			return new RangeI(r.low/i,r.high/i);
		}
		public static RangeD operator +(RangeI r,double d) {
			return new RangeD(r.low+d,r.high+d);
		}
		public static RangeD operator +(double d,RangeI r) {
			return new RangeD(r.low+d,r.high+d);
		}
		public static RangeD operator -(RangeI r,double d) {
			return new RangeD(r.low-d,r.high-d);
		}
		public static RangeD operator *(RangeI r,double d) {
			return new RangeD(r.low*d,r.high*d);
		}
		public static RangeD operator *(double d,RangeI r) {
			return new RangeD(r.low*d,r.high*d);
		}
		public static RangeD operator /(RangeI r,double d) {
			return new RangeD(r.low/d,r.high/d);
		}
		public static explicit operator Range<int>(RangeI r) {
			return new Range<int>(r.Low,r.High);
		}
		public static explicit operator RangeI(RangeSB r) {
			return new RangeI(r.Low,r.High);
		}
		public static explicit operator RangeI(RangeB r) {
			return new RangeI(r.Low,r.High);
		}
		public static explicit operator RangeI(RangeS r) {
			return new RangeI(r.Low,r.High);
		}
		public static explicit operator RangeI(RangeUS r) {
			return new RangeI(r.Low,r.High);
		}
		public static explicit operator RangeI(RangeUI r) {
			return new RangeI((int)r.Low,(int)r.High);
		}
		public static explicit operator RangeI(RangeL r) {
			return new RangeI((int)r.Low,(int)r.High);
		}
		public static explicit operator RangeI(RangeUL r) {
			return new RangeI((int)r.Low,(int)r.High);
		}
		/// <summary>
		/// Each end is cast to int, which truncates toward zero, so [1.7,3.9] becomes [1,3].
		/// </summary>
		public static explicit operator RangeI(RangeF r) {
			return new RangeI((int)r.Low,(int)r.High);
		}
		public static explicit operator RangeI(RangeD r) {
			return new RangeI((int)r.Low,(int)r.High);
		}

		/// <summary>
		/// Accepts only trimmed text in brackets with exactly two comma-separated integers, such as
		/// "[2, 5]"; int.Parse tolerates spaces around each number, and reversed ends such as
		/// "[5,2]" are swapped to [2,5]. Anything else throws a plain Exception, except an empty
		/// string, which fails at str[0] with IndexOutOfRangeException.
		/// </summary>
		public static RangeI Parse(string str) {
			str=str.Trim();
			if(str[0]=='['&&str[str.Length-1]==']') {
				string scopescol=TrimBrackets(str);
				string[] limits=scopescol.Split(',');
				if(limits.Length==2) return new RangeI(
					int.Parse(limits[0]),
					int.Parse(limits[1]));
			}
			throw new Exception("Could not parse "+typeof(RangeI).Name+" from \""+str+"\".");
		}
		public static RangeI Load(BinaryReader br) {
			return new RangeI(br);
		}
		private static string TrimBrackets(string str) {
			if(str.Length>1&&str[0]=='['&&str[str.Length-1]==']') {
				return str.Substring(1,str.Length-2);
			}
			return str;
		}
		/// <summary>
		/// Math.Round rounds halves to even by default, so a range of [0.5,2.5] becomes [0,2].
		/// </summary>
		public static RangeI Round(IRange range) {
			return new RangeI((int)Math.Round(range.Low),(int)Math.Round(range.High));
		}
		
		public static RangeI MaxRange {
			get { return new RangeI(int.MinValue,int.MaxValue); }
		}

		[Browsable(true)]
		[Description("Low limit of the range")]
		public int Low {
			get { return low; }
			// Moving low above high pushes high up to keep the old length: for [2,5], setting Low
			// to 8 gives [8,11], while setting Low to 0 simply widens it to [0,5].
			set {
				if(low==value) return;
				uint length=(uint)(high-low);
				low=value;
				if(high<low) high=low+(int)length;
			}
		}
		[Description("High limit of the range")]
		[Browsable(true)]
		public int High {
			get { return high; }
			// Setting High below low moves low down by the old length: [2,5] with High set to 1
			// becomes [-2,1].
			set {
				if(high==value) return;
				uint length=(uint)(high-low);
				high=value;
				if(high<low) low=high-(int)length;
			}
		}
		[Browsable(true)]
		[Description("Length of the range")]
		public uint Length {
			get {
				// The difference is cast to uint, so in an unchecked context spans wider than
				// int.MaxValue, such as MaxRange, still come out right.
				return (uint)(high-low);
			}
			// Keeps low and moves high, so [2,5] with Length set to 10 becomes [2,12].
			set {
				if(value<0) throw new ArgumentOutOfRangeException("Length","Length must be more than zero.");
				high=low+(int)value;
			}
		}

		#region Constructor
		public RangeI(RangeI r) {
			this.low=r.low;
			this.high=r.high;
		}
		/// <summary>
		/// Reversed ends are swapped, so new RangeI(5,2) is [2,5].
		/// </summary>
		public RangeI(int low,int high) {
			if(high > low) {
				this.low=low;
				this.high=high;
			} else {
				this.low=high;
				this.high=low;
			}
		}
		/// <summary>
		/// Truncates each end toward zero and, unlike the two-int constructor, does not reorder
		/// them.
		/// </summary>
		public RangeI(IRange r) {
			if(ReferenceEquals(r,null))
				throw new ArgumentNullException("r");
			this.low=(int)r.Low;
			this.high=(int)r.High;
		}
		/// <summary>
		/// Reads low, then high; a reversed pair throws instead of being swapped.
		/// </summary>
		private RangeI(BinaryReader br) {
			int low=br.ReadInt32();
			int high=br.ReadInt32();
			if(low>high) throw new Exception("Could not load RangeI from stream: low>high.");
			this.low=low;
			this.high=high;
		}
		#endregion

		#region Methods
		public RangeI Clone() {
			return new RangeI(this);
		}
		/// <summary>
		/// Both ends count as inside, so [2,5] includes both 2 and 5.
		/// </summary>
		public bool Includes(int i) {
			if(high<i) return false;
			if(i<low) return false;
			return true;
		}
		public bool Excludes(int i) {
			return !Includes(i);
		}
		public bool Includes(RangeI r) {
			if(r.high>high) return false;
			if(r.low<low) return false;
			return true;
		}
		public bool Includes(IRange<int> r) {
			if(r.High>high) return false;
			if(r.Low<low) return false;
			return true;
		}
		public bool Excludes(RangeI r) {
			return !Includes(r);
		}
		public bool Excludes(IRange<int> r) {
			return !Includes(r);
		}
		/// <summary>
		/// Clamps i into the range: with [2,5], 7 becomes 5 and 0 becomes 2.
		/// </summary>
		public int Limit(int i) {
			if(i>high) return high;
			if(i<low) return low;
			return i;
		}
		/// <summary>
		/// True when either end of r lies inside this range or r contains this range; touching
		/// ranges such as [1,3] and [3,6] count as intersecting.
		/// </summary>
		public bool Intersects(RangeI r) {
			return Includes(r.low) || Includes(r.high) || r.Includes(this);
		}
		public bool Intersects(IRange<int> r) {
			return Includes(r.Low) || Includes(r.High) || r.Includes((IRange<int>)this);
		}
		public RangeI Union(RangeI r) {
			return Union(r,true);
		}
		public IRange<int> Union(IRange<int> r) {
			return Union(r,true);
		}
		/// <summary>
		/// With strict false the result spans both ranges even across a gap, so [1,2] and [5,6]
		/// give [1,6]; with strict true that case throws NoIntersectionException.
		/// </summary>
		public RangeI Union(RangeI r,bool strict) {
			if(!strict || Intersects(r))
				return new RangeI(Math.Min(low,r.low),Math.Max(high,r.high));
			throw new NoIntersectionException();
		}
		public IRange<int> Union(IRange<int> r,bool strict) {
			if(!strict || Intersects(r))
				return new RangeI(Math.Min(low,r.Low),Math.Max(high,r.High));
			throw new NoIntersectionException();
		}
		/// <summary>
		/// Keeps the larger low and the smaller high: [1,5] and [3,8] give [3,5].
		/// </summary>
		public RangeI Intersection(RangeI r) {
			if(Intersects(r))
				return new RangeI(Math.Max(low,r.low),Math.Min(high,r.high));
			throw new NoIntersectionException();
		}
		public IRange<int> Intersection(IRange<int> r) {
			if(Intersects(r))
				return new RangeI(Math.Max(low,r.Low),Math.Min(high,r.High));
			throw new NoIntersectionException();
		}
		/// <summary>
		/// Nested ranges and ranges sharing one end, such as [1,5] against [2,4], are ordered by
		/// low, then by high.
		/// </summary>
		public int CompareTo(RangeI other) {
			if(high==other.high && low==other.low) return 0;
			// A range higher at both ends sorts after, so [3,6] against [1,4] returns 1.
			if(high>other.high && low>other.low) return 1;
			if(high<other.high && low<other.low) return -1;
			return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
		}
		public override bool Equals(object obj) {
			if(obj is RangeI) {
				RangeI r=(RangeI)obj;
				return r.low==low && r.high==high;
			}
			return false;
		}
		/// <summary>
		/// Ranges with equal end products, such as [2,6] and [3,4], share a hash.
		/// </summary>
		public override int GetHashCode() {
			return low*high;
		}
		public override string ToString() {
			return '['+low.ToString()+','+high.ToString()+']';
		}
		public string ToString(string format) {
			return '['+low.ToString(format)+','+high.ToString(format)+']';
		}

		double IRange.Low { get { return low; } }
		double IRange.High { get { return high; } }
		double IRange.Length { get { return Length; } }
		IRange IRange.Clone() { return new RangeI(this); }
		bool IRange.Includes(double d) {
			if(d<low) return false;
			if(d>high) return false;
			return true;
		}
		/// <summary>
		/// Only both ends of r lying within this range make it included.
		/// </summary>
		bool IRange.Includes(IRange r) {
			if(r.Low<low) return false;
			if(r.Low>high) return false;
			if(r.High<low) return false;
			if(r.High>high) return false;
			return true;
		}
		bool IRange.Excludes(double d) {
			if(d<low) return true;
			if(d>high) return true;
			return false;
		}
		/// <summary>
		/// Tests for no overlap at all rather than the opposite of Includes, so [4,8] against [2,5]
		/// is neither included nor excluded.
		/// </summary>
		bool IRange.Excludes(IRange r) {
			if(r.Low>high) return true;
			if(r.High<low) return true;
			return false;
		}
		double IRange.Limit(double d) {
			if(d>high) return high;
			if(d<low) return low;
			return d;
		}
		bool IRange.Intersects(IRange r) {
			if(r.Low>high) return false;
			if(r.High<low) return false;
			return true;
		}
		IRange IRange.Intersection(IRange r) {
			if(r.Low>high || r.High<low) throw new ArgumentOutOfRangeException("Range does not intersect.","r");
			// The bounds are cast to int after Max and Min, so fractional ends truncate: [0,10]
			// with [2.7,5.9] gives [2,5].
			return new RangeI((int)Math.Max(low,r.Low),(int)Math.Min(high,r.High));
		}
		IRange IRange.Union(IRange r) {
			// Whether a gap throws here depends on the shared Range.UseStrictUnion setting rather
			// than on an argument.
			if(Range.UseStrictUnion && (r.Low>high || r.High<low)) throw new ArgumentOutOfRangeException("Range does not intersect.","r");
			return new RangeI((int)Math.Min(low,r.Low),(int)Math.Max(high,r.High));
		}
		IRange IRange.Union(IRange r,bool strict) {
			if(strict && (r.Low>high || r.High<low)) throw new ArgumentOutOfRangeException("Range does not intersect.","r");
			return new RangeI((int)Math.Min(low,r.Low),(int)Math.Max(high,r.High));
		}

		/// <summary>
		/// Only RangeI values can be compared; anything else, including null, throws
		/// ArgumentException.
		/// </summary>
		int IComparable.CompareTo(object obj) {
			if(obj is RangeI) return CompareTo((RangeI)obj);
			throw new ArgumentException("obj is not of type "+this.GetType(),"obj");
		}
		#endregion

	}

	/// <summary>
	/// Lets a property grid show a RangeI as its bracketed text and parse edits back through
	/// RangeI.Parse, whose exceptions reach the caller. Other conversions fall back to the
	/// expandable base converter.
	/// </summary>
	internal class RangeIConverter: ExpandableObjectConverter {
		public override bool CanConvertTo(ITypeDescriptorContext context,Type destinationType) {
			if(destinationType==typeof(string)) return true;
			return base.CanConvertTo(context,destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object value,Type destinationType) {
			if(destinationType==typeof(string) && value is RangeI) return (value).ToString();
			return base.ConvertTo(context,culture,value,destinationType);
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType) {
			if(sourceType==typeof(string)) return true;
			return base.CanConvertFrom(context,sourceType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value) {
			if(value is string) return RangeI.Parse((string)value);
			return base.ConvertFrom(context,culture,value);
		}
	}
}
