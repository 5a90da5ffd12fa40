/*
 * Wraps a resistance value with typed arithmetic. Negation, sums and differences stay Resistance,
 * a ratio of two is a plain SIUnit, and the ~ operator or an explicit cast gives the reciprocal as
 * a Conductance. Its unit descriptor is the shared StaticUnits.Resistance.
 */
namespace BrivaVik.Units {
	public class Resistance : SIDerivedUnit {
		#region static operator
		public static Resistance operator-(Resistance t) {
			return new Resistance(-t.Value);
		}
		/// <summary>
		/// The reciprocal of the value: 200 gives 0.005.
		/// </summary>
		public static Conductance operator~(Resistance t) {
			return new Conductance(1/t.Value);
		}
		public static Resistance operator+(Resistance t0, Resistance t1) {
			return new Resistance(t0.Value + t1.Value);
		}
		public static Resistance operator-(Resistance t0, Resistance t1) {
			return new Resistance(t0.Value - t1.Value);
		}
		public static SIUnit operator/(Resistance t0, Resistance t1) {
			 return new SIUnit(t0.Value / t1.Value);
		}
		public static explicit operator double(Resistance u) {
			return u.Value;
		}
		public static explicit operator Resistance(double value) {
			return new Resistance(value);
		}
		public static explicit operator Conductance(Resistance u) {
			return new Conductance(1/u.Value);
		}
		#endregion

		protected override UnitBase unitBase {
			get {
				return StaticUnits.Resistance;
			}
		}

		public Resistance() : base() { }
		public Resistance(Resistance unit) : base(unit) { }
		public Resistance(double value) : base(value) { }

		public Resistance(SIUnit.PrefixTypes st) : base(st) { }
		public Resistance(SIUnit.PrefixTypes st, float value) : base(st, value) { }

		public Resistance Clone() {
			return (Resistance)clone();
		}
		protected override object clone() {
			return new Resistance(this);
		}
	}
}
