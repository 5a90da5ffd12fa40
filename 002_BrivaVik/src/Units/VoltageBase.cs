/*
 * Describes the volt as kg·m²/(s³·A) and tells unit arithmetic which unit a product or quotient
 * with Voltage gives.
 */
namespace BrivaVik.Units
{
    [System.Serializable]
    class VoltageBase : SIDerivedUnitBase
	{
		public VoltageBase(): base('V', "Voltage", "V", "volt")
		{
			mulBaseUnit = new SIBaseUnitBase[]
			{
				StaticUnits.Length,
				StaticUnits.Length,
				StaticUnits.Mass,
            };
            divBaseUnit = new SIBaseUnitBase[]
			{
				StaticUnits.Time,
				StaticUnits.Time,
				StaticUnits.Time,
				StaticUnits.Current,
			};
			// Prefixed forms use the same factor arrays as the base form.
			mulPrefUnit = mulBaseUnit;
			divPrefUnit = divBaseUnit;
        }

		public override Unit Create()
		{
			return new Voltage();
		}

		public override Unit Create(double value)
		{
			return new Voltage(value);
		}

		/// <summary>
		/// Current is the only partner with a named result: times Current gives Power and divided
		/// by it gives Resistance, while any other partner yields the generic SIUnit.
		/// </summary>
		protected override UnitBase Multiply(UnitBase ub)
		{
			if(ub == StaticUnits.Current)
				return StaticUnits.Power;
			return StaticUnits.SIUnit;
		}

		protected override UnitBase Divide(UnitBase ub)
		{
			if(ub == StaticUnits.Current)
				return StaticUnits.Resistance;
			return StaticUnits.SIUnit;
		}
	}
}
