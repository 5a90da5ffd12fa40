using System;
using System.ComponentModel;
using System.IO;
using System.Globalization;

namespace BrivaVik.Ranges
{
	/// <summary>
	/// Range
	/// </summary>
	[TypeConverter(typeof(RangeULConverter))]
	public struct RangeUL : IRange< ulong >, IRange, IComparable< RangeUL >, IComparable
	{
		#region ValueType implementation
		public static bool operator==( RangeUL r0, RangeUL r1 )
		{
			// The operands are boxed separately, so ReferenceEquals is never true here and a
			// struct is never null; the result rests only on the low and high comparisons below.
			if( object.ReferenceEquals( r0, r1 ) ) return true;
			if( object.ReferenceEquals( r0, null ) ) return false;
			if( object.ReferenceEquals( r1, null ) ) return false;

			if( r0.low != r1.low ) return false;
			if( r0.high != r1.high ) return false;

			return true;
		}

		public static bool operator!=( RangeUL r0, RangeUL r1 )
		{
			// As in operator==, these reference checks never fire for boxed structs; only the
			// field comparisons decide the result.
			if( object.ReferenceEquals( r0, r1 ) ) return false;
			if( object.ReferenceEquals( r0, null ) ) return true;
			if( object.ReferenceEquals( r1, null ) ) return true;

			if( r0.low != r1.low ) return true;
			if( r0.high != r1.high ) return true;

			return false;
		}

		public static RangeUL operator+( RangeUL r, ulong i )
		{
			// Unchecked ulong arithmetic wraps on overflow. The constructor then swaps the ends if
			// only one of them wrapped, so the result can be a wide range rather than a shifted
			// one.
			return new RangeUL( r.low + i, r.high + i );
		}

		public static RangeUL operator+( ulong i, RangeUL r )
		{
			return new RangeUL( r.low + i, r.high + i );
		}

		public static RangeUL operator-( RangeUL r, ulong i )
		{
			// Subtracting more than low wraps that end past ulong.MaxValue. With [3,10] - 5, low
			// becomes 2^64-2 and high 5, and the constructor stores them as [5, 2^64-2].
			return new RangeUL( r.low - i, r.high - i );
		}

		public static RangeUL operator*( RangeUL r, ulong i )
		{
			return new RangeUL( r.low * i, r.high * i );
		}

		public static RangeUL operator*( ulong i, RangeUL r )
		{
			return new RangeUL( r.low * i, r.high * i );
		}

		public static RangeUL operator/( RangeUL r, ulong i )
		{
			// Dividing by zero throws DivideByZeroException.
			return new RangeUL( r.low / i, r.high / i );
		}

		public static RangeD operator+( RangeUL r, double d )
		{
			// The ends are widened to double, and above 2^53 they lose precision.
			return new RangeD( r.low + d, r.high + d );
		}

		public static RangeD operator+( double d, RangeUL r )
		{
			return new RangeD( r.low + d, r.high + d );
		}

		public static RangeD operator-( RangeUL r, double d )
		{
			return new RangeD( r.low - d, r.high - d );
		}

		public static RangeD operator*( RangeUL r, double d )
		{
			return new RangeD( r.low * d, r.high * d );
		}

		public static RangeD operator*( double d, RangeUL r )
		{
			return new RangeD( r.low * d, r.high * d );
		}

		public static RangeD operator/( RangeUL r, double d )
		{
			return new RangeD( r.low / d, r.high / d );
		}

		public static explicit operator Range< ulong >( RangeUL r )
		{
			return new Range< ulong >( r.Low, r.High );
		}

		public static explicit operator RangeUL( RangeSB r )
		{
			// An unchecked cast from a signed or floating source wraps negative values. For
			// example -1 becomes ulong.MaxValue, and the constructor then reorders the ends.
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeB r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeS r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeUS r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeI r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeUI r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeL r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeF r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static explicit operator RangeUL( RangeD r )
		{
			return new RangeUL( (ulong)r.Low, (ulong)r.High );
		}

		public static RangeUL Parse( string str )
		{
			str = str.Trim();

			// An empty string, or text that is only whitespace, throws IndexOutOfRangeException
			// here instead of the parse exception below.
			if( str[ 0 ] == '[' && str[ str.Length - 1 ] == ']' )
			{
				string s = TrimBrackets( str );

				// Exactly one comma is required. ulong.Parse uses the current culture, so a group
				// separator or a sign can make the number part fail.
				string[] ss = s.Split( new char[] { ',' } );

				if( ss.Length == 2 )
				{
					return new RangeUL( ulong.Parse( ss[ 0 ] ), ulong.Parse( ss[ 1 ] ) );
				}
			}

			throw new Exception( "Could not parse RangeUL from \"" + str + "\"." );
		}

		public static RangeUL Load( BinaryReader br )
		{
			return new RangeUL( br );
		}

		private static string TrimBrackets( string str )
		{
			if( str.Length > 1 && str[ 0 ] == '[' && str[ str.Length - 1 ] == ']' )
			{
				return str.Substring( 1, str.Length - 2 );
			}

			return str;
		}
		#endregion

		#region Basic properties
		public static RangeUL Round( IRange range )
		{
			// Math.Round uses banker's rounding, so 2.5 becomes 2; a negative value wraps when
			// cast to ulong.
			return new RangeUL( (ulong)Math.Round( range.Low ), (ulong)Math.Round( range.High ) );
		}

		private ulong low;
		private ulong high;

        [Browsable( true )]
        [Description( "Low limit of the range" )]
		public ulong Low
		{
			get { return low; }
			// The setters do not reorder, so assigning a Low above High leaves the range inverted.
			set { low = value; }
		}

        [Browsable( true )]
        [Description( "High limit of the range" )]
		public ulong High
		{
			get { return high; }
			set { high = value; }
		}

        [Browsable( true )]
        [Description( "Length of the range" )]
		public ulong Length
		{
			// Relies on low <= high; if Low or High is set directly to break that order, the
			// unsigned subtraction wraps to a huge value.
			get { return high - low; }
			// Keeps low and moves high. A low near ulong.MaxValue plus a large value wraps, for
			// example low 10 with value ulong.MaxValue gives high 9.
			set { high = low + value; }
		}

		public RangeUL( RangeUL r )
		{
			low = r.low;
			high = r.high;
		}

		public RangeUL( IRange r )
		{
			if( object.ReferenceEquals( r, null ) )
			{
				throw new ArgumentNullException( "r" );
			}

			// The values are truncated toward zero and are not reordered, so an inverted or
			// negative source range is stored as it is, after wrapping.
			low = (ulong)r.Low;
			high = (ulong)r.High;
		}

		public RangeUL( ulong low, ulong high )
		{
			// Swaps the arguments when they arrive out of order, so low <= high always holds after
			// this constructor; equal values take the else branch, which gives the same result.
			if( high > low )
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

		private RangeUL( BinaryReader br )
		{
			ulong a = br.ReadUInt64();
			ulong b = br.ReadUInt64();

			// Unlike the public constructor, stream data is not reordered: a low above high is
			// rejected so a corrupt record cannot pass as a valid range.
			if( a > b ) throw new Exception( "Could not load " + typeof( RangeUL ).Name + " from stream: low>high." );

			low = a;
			high = b;
		}

		/// <summary>
		/// Create a copy of range
		/// </summary>
		/// <returns></returns>
		public RangeUL Clone()
		{
			return new RangeUL( this );
		}

		/// <summary>
		/// Returns true if the input is included within the given range
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public bool Includes( ulong i )
		{
			if( high < i ) return false;
			if( i < low ) return false;
			return true;
		}

		/// <summary>
		/// Returns true if the input is not included within the given range.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public bool Excludes( ulong i )
		{
			return !Includes( i );
		}

		/// <summary>
		/// Returns true if the given range is contained
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public bool Includes( RangeUL r )
		{
			if( r.high > high ) return false;
			if( r.low < low ) return false;
			return true;
		}

		/// <summary>
		/// Returns true if the given range is contained
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public bool Includes( IRange< ulong > r )
		{
			if( r.High > high ) return false;
			if( r.Low < low ) return false;
			return true;
		}

		/// <summary>
		/// Returns true if the input range is not included within the given range.
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public bool Excludes( RangeUL r )
		{
			return !Includes( r );
		}

		/// <summary>
		/// Returns true if the input range is not included within the given range.
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public bool Excludes( IRange< ulong > r )
		{
			return !Includes( r );
		}

		/// <summary>
		/// Returns the input limited to the limits specified by the range
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public ulong Limit( ulong i )
		{
			if( i > high ) return high;
			if( i < low ) return low;

			return i;
		}

		/// <summary>
		/// Returns true if this range intersects the given range
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public bool Intersects( RangeUL r )
		{
			// Overlap holds if either end of r lies in this range, or if r wholly contains this
			// range. Ranges that only touch at an end, such as [1,5] and [5,9], count as
			// intersecting.
			return this.Includes( r.low ) || this.Includes( r.high ) || r.Includes( this );
		}

		/// <summary>
		/// Returns true if this range intersects the given range
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public bool Intersects( IRange< ulong > r )
		{
			return this.Includes( r.Low ) || this.Includes( r.High ) || r.Includes( this );
		}

		/// <summary>
		/// Returns the union of two ranges
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public RangeUL Union( RangeUL r )
		{
			return this.Union( r, true );
		}

		/// <summary>
		/// Returns the union of two ranges
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public IRange< ulong > Union( IRange< ulong > r )
		{
			return Union( r, true );
		}

		/// <summary>
		/// Returns the union of two ranges
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public RangeUL Union( RangeUL r, bool strict )
		{
			// With strict set to false, disjoint ranges are merged into the span that covers both,
			// including the gap between them, for example [1,2] and [5,6] give [1,6].
			if( !strict || Intersects( r ) )
			{
				return new RangeUL( System.Math.Min( low, r.low ), System.Math.Max( high, r.high ) );
			}
			throw new ArgumentOutOfRangeException( "Range does not intersect.", "r" );
		}

		/// <summary>
		/// Returns the union of two ranges
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public IRange< ulong > Union( IRange< ulong > r, bool strict )
		{
			if( !strict || Intersects( r ) )
			{
				return new RangeUL( System.Math.Min( low, r.Low ), System.Math.Max( high, r.High ) );
			}
			throw new NoIntersectionException();
		}

		/// <summary>
		/// Returns the intersection of two ranges
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public RangeUL Intersection( RangeUL r )
		{
			if( Intersects( r ) )
			{
				// The intersection of ranges that touch is a single point, for example [1,5] and
				// [5,9] give [5,5].
				return new RangeUL( System.Math.Max( low, r.low ), System.Math.Min( high, r.high ) );
			}
			throw new ArgumentOutOfRangeException( "Range does not intersect.", "r" );
		}

		/// <summary>
		/// Returns the intersection of two ranges
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public IRange< ulong > Intersection( IRange< ulong > r )
		{
			if( Intersects( r ) )
			{
				return new RangeUL( System.Math.Max( low, r.Low ), System.Math.Min( high, r.High ) );
			}
			throw new NoIntersectionException();
		}

		#region IComparable<RangeUL> Members

		/// <summary>
		/// Ranges that share exactly one end, or where one contains the other, are ordered by
		/// low, then by high.
		/// </summary>
		public int CompareTo( RangeUL other )
		{
			// This range covers the same interval
			if( this.high == other.high && this.low == other.low )
			{
				return 0;
			}

			// This range lies above the other
			if( this.high > other.high && this.low > other.low )
			{
				return 1;
			}

			// This range lies below the other
			if( this.high < other.high && this.low < other.low )
			{
				return -1;
			}

			// Ranges where one contains the other are ordered by low, then by high,
			// i.e. (0, 15) before (5, 10).
			return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
		}

		#endregion

		public override bool Equals( object obj )
		{
			if( obj is RangeUL )
			{
				RangeUL r = (RangeUL)obj;

				return r.low == low && r.high == high;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// The product of the ends is truncated to int. Equal ranges always hash the same, and
			// many different ranges collide, for example [0,x] always hashes to 0.
			return (int)( low * high );
		}

		public override string ToString()
		{
			// The output can be read back by Parse; under a culture with group separators, the
			// ToString(format) overload may not round-trip.
			return "[" + low + "," + high + "]";
		}

		public string ToString( string format )
		{
			return "[" + low.ToString( format ) + "," + high.ToString( format ) + "]";
		}
		#endregion

		#region IRange Members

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
			get { return Length; }
		}

		IRange IRange.Clone()
		{
			return new RangeUL( this );
		}

		bool IRange.Includes( double d )
		{
			if( d < low ) return false;
			if( d > high ) return false;
			return true;
		}

		bool IRange.Includes( IRange r )
		{
			if( r.Low < low ) return false;
			// The first and fourth tests already imply the middle two, so containment reduces to
			// r.Low >= low and r.High <= high.
			if( r.Low > high ) return false;
			if( r.High < low ) return false;
			if( r.High > high ) return false;
			return true;
		}

		bool IRange.Excludes( double d )
		{
			if( d < low ) return true;
			if( d > high ) return true;
			return false;
		}

		/// <summary>
		/// True only when r is wholly disjoint; a range that partly overlaps is neither included
		/// nor excluded.
		/// </summary>
		bool IRange.Excludes( IRange r )
		{
			if( r.Low > high ) return true;
			if( r.High < low ) return true;
			return false;
		}

		double IRange.Limit( double d )
		{
			if ( d > high) return high;
			if ( d < low) return low;

			return d;
		}

		bool IRange.Intersects( IRange r )
		{
			if( r.Low > high ) return false;
			if( r.High < low ) return false;
			return true;
		}

		IRange IRange.Intersection( IRange r )
		{
			if( r.Low > high || r.High < low ) throw new ArgumentOutOfRangeException( "Range does not intersect.", "r" );

			// r's ends are doubles, so Max and Min run in double and cast back, which loses
			// precision above 2^53.
			return new RangeUL( (ulong)System.Math.Max( low, r.Low ), (ulong)System.Math.Min( high, r.High ) );
		}

		IRange IRange.Union( IRange r )
		{
			// Whether disjoint ranges throw depends on the shared Range.UseStrictUnion setting
			// rather than on an argument.
			if ( Range.UseStrictUnion && ( r.Low > high || r.High < low ) ) 
				throw new ArgumentOutOfRangeException( "Range does not intersect.", "r" );
			
			return new RangeUL( (ulong)System.Math.Min( low, r.Low ), (ulong)System.Math.Max( high, r.High ) );
		}

		IRange IRange.Union( IRange r, bool strict )
		{
			if( strict && (r.Low > high || r.High < low) )
				throw new ArgumentOutOfRangeException( "Range does not intersect.", "r" );

			return new RangeUL( (ulong)System.Math.Min( low, r.Low ), (ulong)System.Math.Max( high, r.High ) );
		}

		#endregion

        #region IComparable Members

		int IComparable.CompareTo( object obj )
		{
			if( obj is RangeUL ) return CompareTo( (RangeUL)obj );

			throw new ArgumentException( "obj is not of type " + typeof( RangeUL ), "obj" );
		}

		#endregion
	}

    /// <summary>
    /// Lets a property grid show the range as "[low,high]" text and expand its Low, High and
    /// Length; text that is typed in goes through RangeUL.Parse, which throws on bad input.
    /// </summary>
    class RangeULConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
        {
            if ( destinationType == typeof( string ) ) return true;

            return base.CanConvertTo( context, destinationType );
        }

        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
        {
            if ( ( destinationType == typeof( string ) ) && ( value is RangeUL ) )
                return value.ToString();

            return base.ConvertTo( context, culture, value, destinationType );
        }

        public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
        {
            if ( sourceType == typeof( string ) ) return true;

            return base.CanConvertFrom( context, sourceType );
        }

        public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
        {
            if ( value is string ) return RangeUL.Parse( (string)value );

            return base.ConvertFrom( context, culture, value );
        }
    }
}
