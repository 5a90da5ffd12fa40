/*
 * Luminous intensity as an SI base unit in candela (cd), taking its metadata from
 * StaticUnits.Intensity, with a base class that creates instances.
 */
using System;

namespace BrivaVik.Units {
	class Intensity: SIBaseUnit {
		protected override UnitBase unitBase { get { return StaticUnits.Intensity; } }

		public Intensity() { }
		public Intensity(double value): base(value) { }
	}

	[Serializable]
	class IntensityBase: SIBaseUnitBase {
		public IntensityBase(): base('i',"Intensity","cd","candela") { }
		public override Unit Create() { return new Intensity(); }
		public override Unit Create(double value) { return new Intensity(value); }
	}
}
