/*
 * Wraps a capacitance value so that arithmetic stays typed. Negation, sums and differences build
 * new Capacitance objects from Value, while dividing two capacitances yields a plain SIUnit ratio.
 * The unit descriptor is the shared StaticUnits.Capacitance, and Clone goes through the overridden
 * clone and the copy constructor.
 */
namespace BrivaVik.Units {
	public class Capacitance : SIDerivedUnit {
		#region static operator
		public static Capacitance operator-(Capacitance t) {
			return new Capacitance(-t.Value);
		}
		public static Capacitance operator+(Capacitance t0, Capacitance t1) {
			return new Capacitance(t0.Value + t1.Value);
		}
		public static Capacitance operator-(Capacitance t0, Capacitance t1) {
			return new Capacitance(t0.Value - t1.Value);
		}
		/// <summary>
		/// The units cancel, so 10 divided by 2 gives a unitless 5.
		/// </summary>
		public static SIUnit operator/(Capacitance t0, Capacitance t1) {
			return new SIUnit(t0.Value / t1.Value);
		}
		public static explicit operator double(Capacitance u) {
			return u.Value;
		}
		public static explicit operator Capacitance(double value) {
			return new Capacitance(value);
		}
		#endregion

		protected override UnitBase unitBase {
			get {
				return StaticUnits.Capacitance;
			}
		}

		public Capacitance() : base() { }
		public Capacitance(Capacitance unit) : base(unit) { }
		public Capacitance(double value) : base(value) { }

		public Capacitance(SIUnit.PrefixTypes st) : base(st) { }
		public Capacitance(SIUnit.PrefixTypes st, float value) : base(st, value) { }

		public Capacitance Clone() {
			return (Capacitance)clone();
		}
		protected override object clone() {
			return new Capacitance(this);
		}
	}
}
