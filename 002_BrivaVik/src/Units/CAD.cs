/*
 * Represents an angle in crank angle degrees with a Style, a 360 or 720 degree cycle, that this
 * class uses only when printing. CAD formats through the unit base from StaticUnits.CAD, which it
 * casts to CADBase and passes its style to. CADBase also supplies the unit's names and symbol, and
 * fixed tick positions for full-cycle axis ranges.
 */
namespace BrivaVik.Units {
	using System;
	
	public class CAD : Unit {
		#region Enums
		public enum Style {
			CAD360 = 360,
			CAD720 = 720, // two crank revolutions
		}
		#endregion
		#region Members
		private Style style;
		#endregion
		#region Properties
		protected override UnitBase unitBase {
			get {
				return StaticUnits.CAD;
			}
		}
		#endregion
		#region Operations
		#region Conversions
		public static explicit operator CAD( double d ) {
			return new CAD( d );
		}
		
		public static explicit operator double( CAD u) {
			return u.Value;
		}
		#endregion Conversions
		#endregion
		#region Constructors
		/// <summary>
		/// Without an explicit style the cycle defaults to 720 degrees, as it does for the
		/// value-only constructor.
		/// </summary>
		public CAD( ) {
			style = Style.CAD720;
		}
		public CAD( Style style ) {
			this.style = style;
		}
		public CAD( double value ) : this( value, Style.CAD720 ) { }
		public CAD( double value, Style style ) : base( value ) { this.style = style; }
		public CAD( CAD unit ) : base( unit ) { style = unit.style; }
		#endregion
		#region Methods
		#region Clone(s)
		public new CAD Clone( ) {
			return new CAD( this );
		}
		
		/// <summary>
		/// The cast requires StaticUnits.CAD to be a CADBase, otherwise InvalidCastException is
		/// thrown.
		/// </summary>
		public override string ToString( ) {
			return ( ( CADBase )unitBase ).ToString( _value, style );
		}
		
		public override string ToString( string format ) {
			return ( ( CADBase )unitBase ).ToString( _value, style, format );
		}
		
		protected override object clone( ) {
			return Clone( );
		}
		#endregion
		#endregion
	}
	
	#region UnitBase
	[Serializable]
	public class CADBase : UnitBase {
		public CADBase( ) : base( 'g', "Crank Angle Degrees", "CAD", "crank angle degrees" ) { }
		
		public override Unit Create( ) {
			return new CAD( );
		}
		
		public override Unit Create( double value ) {
			return new CAD( value );
		}
		
		/// <summary>
		/// Returns evenly spaced ticks only for ranges starting at exactly 0 and ending at exactly
		/// 720 or 360, picking the densest set with no more than maxCount entries. Example: 0 to
		/// 720 with maxCount 6 gives five ticks 180 apart. Any other range, or a maxCount below 2,
		/// yields a one-element array holding 0.
		/// </summary>
		public double[] GetNumbers( BrivaVik.Ranges.RangeD range, int maxCount ) {
			if ( range.Low == 0 ) {
				if ( range.High == 720 ) {
					if ( maxCount == 2 )
						return new double[] { 0, 720 };
					else if ( maxCount == 3 )
						return new double[] { 0, 360, 720 };
					else if ( maxCount == 4 )
						return new double[] { 0, 240, 480, 720 };
					else if ( maxCount == 5 || maxCount == 6 )
						return new double[] { 0, 180, 360, 540, 720 };
					else if ( maxCount == 7 || maxCount == 8 )
						return new double[] { 0, 120, 240, 360, 480, 600, 720 };
					else if ( maxCount >= 9 )
						return new double[] { 0, 90, 180, 270, 360, 450, 540, 630, 720 };
					else
						return new double[1];
				} else if ( range.High == 360 ) {
					if ( maxCount == 2 )
						return new double[] { 0, 360 };
					else if ( maxCount == 3 )
						return new double[] { 0, 180, 360 };
					else if ( maxCount == 4 )
						return new double[] { 0, 120, 240, 360 };
					else if ( maxCount == 5 || maxCount == 6 )
						return new double[] { 0, 90, 180, 270, 360 };
					else if ( maxCount >= 7 && maxCount < 13 )
						return new double[] { 0, 60, 120, 180, 240, 300, 360 };
					else if ( maxCount >= 13 )
						return new double[] { 0, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360 };
					else
						return new double[1];
				} else {
					return new double[1];
				}
			} else {
				return new double[1];
			}
		}
		
		public override string ToString( double value ) {
			return ToString( value, CAD.Style.CAD720 );
		}
		
		public override string ToString( double value, string format ) {
			return ToString( value, CAD.Style.CAD720, format );
		}
		
		/// <summary>
		/// A value equal to the cycle length prints as is, so a full cycle reads 720 rather than 0.
		/// Other values are reduced with %, which keeps the sign: with a 720 style, 800 prints as
		/// 80 and -90 stays -90.
		/// </summary>
		public string ToString( double value, CAD.Style style ) {
			if ( value == ( int ) style )
				return value.ToString( ) + Symbol;
			return ( value % ( int ) style ).ToString( ) + Symbol;
		}
		public string ToString( double value, CAD.Style style, string format ) {
			if ( value == ( int ) style ) {
				return value.ToString( format ) + Symbol;
			}
			return ( value % ( int ) style ).ToString( format ) + Symbol;
		}
	}
	#endregion
}
