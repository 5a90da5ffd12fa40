/*
 * Defines the conductance value type, whose ~ yields a Resistance, and its serializable unit
 * description, which builds siemens out of SI base units and creates Conductance values.
 */
using System;

namespace BrivaVik.Units {
	public class Conductance: SIDerivedUnit {
		/// <summary>
		/// ~ is the reciprocal, as on Resistance: 0.25 S gives 4 Ω.
		/// </summary>
		public static Resistance operator ~(Conductance t) { return new Resistance(1/t.Value); }

		protected override UnitBase unitBase { get { return StaticUnits.Conductance; } }

		public Conductance() { }
		public Conductance(Conductance unit): base(unit) { }
		public Conductance(double value): base(value) { }

		protected override object clone() { return new Conductance(this); }
	}

	[Serializable]
	class ConductanceBase: SIDerivedUnitBase {
		/// <summary>
		/// S = s³·A²/(kg·m²), the reciprocal of the ohm.
		/// </summary>
		public ConductanceBase(): base('G',"Conductance","S","siemens") {
			// Each base unit appears once per power, so three Time entries give s³; the prefixed
			// and base lists share one array.
			mulPrefUnit=mulBaseUnit=new SIBaseUnitBase[] { StaticUnits.Time,StaticUnits.Time,StaticUnits.Time,StaticUnits.Current,StaticUnits.Current};
			divPrefUnit=divBaseUnit=new SIBaseUnitBase[] { StaticUnits.Mass,StaticUnits.Length,StaticUnits.Length};
		}

		public override Unit Create() { return new Conductance(); }
		public override Unit Create(double value) { return new Conductance(value); }
	}
}
