/*
 * Pairs a low/high double range from RangeD with a unit that turns each bound into text. The
 * constructors that take bounds chain through the (low, high) constructor, which sets the default
 * unit first; overloads that receive a unit then replace it. ToString writes both bounds through
 * the unit as "[low,high]".
 */
#region Using Directives


using BrivaVik.Units;

#endregion

namespace BrivaVik.Ranges {
	/// <summary>
	/// Derives from RangeD and adds Unit property.
	/// </summary>
	public class UnitRange:RangeD {
		#region Fields

		protected UnitBase unit;

		#endregion

		#region Properties
		
		public UnitBase Unit {
			get { return unit; }
			set {
				// A null assignment stores StaticUnits.Unit instead, so null never reaches the
				// field through this setter.
				if(value==null)
					unit = StaticUnits.Unit;
				else
					unit = value;
			}
		}

		#endregion

		#region Constructors

		public UnitRange() {
			unit = StaticUnits.Unit;
		}
		public UnitRange(UnitBase unit) {
			this.unit = unit;
		}
		public UnitRange(Unit unit) {
			this.unit = unit.Base;
		}
		/// <summary>
		/// The unit defaults to StaticUnits.Unit here, as ToString needs one.
		/// </summary>
		public UnitRange(double low, double high) {
			unit = StaticUnits.Unit;
			base.low = low;
			base.high = high;
		}
		public UnitRange(UnitBase unit, double low, double high)
			: this(low, high) {
			this.unit = unit;
		}
		public UnitRange(UnitBase unit, IRange r)
			: this(r.Low, r.High) {
			this.unit = unit;
		}
		public UnitRange(UnitRange r)
			: this(r.low, r.high) {
			this.unit = r.unit;
		}

		#endregion

		#region ToString Methods

		public override string ToString() {
			return '[' + unit.ToString(low) + ',' + unit.ToString(high) + ']';
		}
		public string ToString(string format) {
			// The format string goes to the unit for each bound separately; only the brackets and
			// the comma are added here.
			return '[' + unit.ToString(low, format) + ',' + unit.ToString(high, format) + ']';
		}

		#endregion
	}
}
