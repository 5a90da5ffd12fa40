/*
 * Describes the ohm and builds Resistance objects. Its lists give m²·kg over s³·A², with one entry
 * per power.
 */
using System;

namespace BrivaVik.Units {
	[Serializable]
	internal class ResistanceBase : SIDerivedUnitBase {
		public ResistanceBase() : base('R', "Resistance", "Ω", "ohm") {
			mulBaseUnit = new SIBaseUnitBase[]{
				StaticUnits.Length, StaticUnits.Length, StaticUnits.Mass
			};
			divBaseUnit = new SIBaseUnitBase[]{
				StaticUnits.Time, StaticUnits.Time, StaticUnits.Time, StaticUnits.Current, StaticUnits.Current
			};
			// The prefix lists share the same array objects as the base lists rather than copies.
			mulPrefUnit = mulBaseUnit;
			divPrefUnit = divBaseUnit;
		}

		public override Unit Create() {
			return new Resistance();
		}
		public override Unit Create(double value) {
			return new Resistance(value);
		}
	}
}
