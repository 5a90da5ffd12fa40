/*
 * Describes the farad and builds new Capacitance objects. Each base unit is listed once per power,
 * giving s⁴·A² over m²·kg, which equals electric charge over voltage.
 */
using System;

namespace BrivaVik.Units {
	[Serializable]
	internal class CapacitanceBase : SIDerivedUnitBase {
		public CapacitanceBase() : base('C', "Capacitance", "F", "farad") {
			mulBaseUnit	= new SIBaseUnitBase[]{StaticUnits.Time, StaticUnits.Time, StaticUnits.Time, StaticUnits.Time, StaticUnits.Current, StaticUnits.Current,};
			divBaseUnit	= new SIBaseUnitBase[]{StaticUnits.Length, StaticUnits.Length, StaticUnits.Mass};
			mulPrefUnit	= new SIUnitBase[]{StaticUnits.ElectricCharge};
			divPrefUnit	= new SIUnitBase[]{StaticUnits.Voltage};
		}

		public override Unit Create() {
			return new Capacitance();
		}
		public override Unit Create(double value) {
			return new Capacitance(value);
		}
	}
}
