/*
 * Describes hertz as a derived unit with no multiplied base units and one divided Time, that is
 * 1/s, and creates Frequency instances.
 */
namespace BrivaVik.Units
{
    [System.Serializable]
    class FrequencyBase : SIDerivedUnitBase
	{
		public FrequencyBase(): base('f', "Frequency", "Hz", "hertz")
		{
			mulPrefUnit = mulBaseUnit = new SIBaseUnitBase[0];
			divPrefUnit = divBaseUnit = new SIBaseUnitBase[]{StaticUnits.Time};
		}

		public override Unit Create()
		{
			return new Frequency();
		}

		public override Unit Create(double value)
		{
			return new Frequency(value);
		}
	}
}
