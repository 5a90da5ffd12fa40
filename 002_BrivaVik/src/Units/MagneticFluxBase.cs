using System;

namespace BrivaVik.Units {
	[Serializable]
	class MagneticFluxBase: SIDerivedUnitBase {
		/// <summary>
		/// Wb = kg·m²/(s²·A); its values are plain SIDerivedUnit instances.
		/// </summary>
		public MagneticFluxBase(): base('Φ',"Magnetic Flux","Wb","weber") {
			mulPrefUnit=mulBaseUnit=new SIBaseUnitBase[] { StaticUnits.Mass,StaticUnits.Length,StaticUnits.Length};
			divPrefUnit=divBaseUnit=new SIBaseUnitBase[] { StaticUnits.Time,StaticUnits.Time,StaticUnits.Current};
		}
	}
}
