/*
 * Unit for plain counts, tied to the shared StaticUnits.Integer descriptor. Its text comes from
 * IntegerBase.ToString, which returns an empty string for a value with a fraction.
 */
namespace BrivaVik.Units {
	public class Integer : Unit {
		protected override UnitBase unitBase {
			get {
				return StaticUnits.Integer;
			}
		}
		public static explicit operator Integer(double d) {
			return new Integer(d);
		}

		public Integer() { }
		public Integer(double value) : base(value) { }

		public Integer(Integer unit) : base(unit) { }

		public Integer Clone() {
			return new Integer(this);
		}
		public override string ToString() {
			return unitBase.ToString(_value);
		}
		protected override object clone() {
			return Clone();
		}
	}
}
