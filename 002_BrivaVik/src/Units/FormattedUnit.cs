/*
 * Attaches a fixed format string to units. FormattedUnit holds any UnitBase plus a format and
 * prints its value through that base's ToString(value, format). FormattedUnitBase wraps another
 * UnitBase so that formatting a bare value applies the stored format.
 */
namespace BrivaVik.Units {
	#region FormattedUnit
	public class FormattedUnit : Unit {
		#region fields
		protected UnitBase _unitBase;
		protected string format;
		#endregion
		
		#region Properties
		protected override UnitBase unitBase {
			get { return _unitBase; }
		}
		#endregion
		
		#region Constructor(s)
		/// <summary>
		/// Copies the value, the base reference and the format, so clone yields a separate unit
		/// that shares the same base.
		/// </summary>
		protected FormattedUnit( FormattedUnit unit ) : base( unit._value ) {
			_unitBase = unit._unitBase;
			format = unit.format;
		}
		
		public FormattedUnit( UnitBase unit, string format ) {
			_unitBase = unit;
			this.format = format;
		}
		
		public FormattedUnit( UnitBase unit, string format, double value ) : base( value ) {
			_unitBase = unit;
			this.format = format;
		}
		#endregion
		
		#region Methodss
		public override string ToString( ) {
			return _unitBase.ToString( _value, format );
		}
		
		protected override object clone( ) {
			return new FormattedUnit( this );
		}
		#endregion
	}
	#endregion
	
	#region FormattedUnitBase
	public class FormattedUnitBase : UnitBase {
		protected UnitBase baseToFormat;
		protected string format;
		
		public FormattedUnitBase( UnitBase unit, string format ) {
			baseToFormat = unit;
			this.format = format;
		}
		
		public override string ToString( ) {
			return GetType( ).Name + ": Format+\"" + format + "\"";
		}
		
		public override string ToString( double value ) {
			return baseToFormat.ToString( value, format );
		}
	}
	#endregion
}
