/*
 * Defines time as an SI base unit with arithmetic. Sums, differences and negation stay Time, while
 * the ratio of two times or a time multiplied by a frequency gives a plain SIUnit. The ~ operator
 * and the explicit cast both give the reciprocal Frequency. TimeBase names the unit and creates
 * Time instances.
 */
namespace BrivaVik.Units {
	using System;
	
	public class Time : SIBaseUnit {
		#region Operations
		#region Unary
		public static Time operator - ( Time t ) {
			return new Time( -t.Value );
		}
		
		/// <summary>
		/// Uses double division, so a zero time yields an infinite frequency rather than an
		/// exception; 0.5 s gives 2.
		/// </summary>
		public static Frequency operator ~ ( Time t ) {
			return new Frequency( 1 / t.Value );
		}
		#endregion // Unary
		#region Binary
		#region Time
		public static Time operator + ( Time t0, Time t1 ) {
			return new Time( t0.Value + t1.Value );
		}
		public static Time operator - ( Time t0, Time t1 ) {
			return new Time( t0.Value - t1.Value );
		}
		public static SIUnit operator / ( Time t0, Time t1 ) {
			return new SIUnit( t0.Value / t1.Value );
		}
		#endregion
		#region Frequency
		public static SIUnit operator * ( Frequency f, Time t ) {
			return new SIUnit( f.Value * t.Value );
		}
		
		public static SIUnit operator * ( Time t, Frequency f ) {
			return new SIUnit( t.Value * f.Value );
		}
		#endregion
		#endregion // Binary
		
		#region Conversion
		#region Time
		public static explicit operator Time( double d ) {
			return new Time( d );
		}
		#endregion
		#region Frequency
		public static explicit operator Frequency( Time t ) {
			return new Frequency( 1 / t.Value );
		}
		#endregion
		#endregion
		#endregion
		
		protected override UnitBase unitBase {
			get {
				return StaticUnits.Time;
			}
		}
		
		#region Constructors
		public Time( ) {}
		public Time( Time unit ) : base( unit ) { }
		public Time( double value ) : base( value ) { }
		public Time( SIUnit.PrefixTypes st ) : base( st ) { }
		public Time( SIUnit.PrefixTypes st, double value ) : base( st, value ) { }
		#endregion
		
		#region Methods
		#region Clone(s)
		/// <summary>
		/// The cast relies on clone returning a Time, which the override below does.
		/// </summary>
		public new Time Clone( ) {
			return ( Time ) clone( );
		}
		
		protected override object clone( ) {
			return new Time( this );
		}
		#endregion
		#endregion
	}
	
	
	#region UnitBase
	[Serializable]
	internal class TimeBase : SIBaseUnitBase {
		public TimeBase( ) : base( 't', "Time", "s", "second", "seconds" ) { }
		
		public override Unit Create( ) {
			return new Time( );
		}
		
		public override Unit Create( double value ) {
			return new Time( value );
		}
	}
	#endregion
}
