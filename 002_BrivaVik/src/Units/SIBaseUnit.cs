/*
 * Combines SI base units into a derived SI unit: each operator asks SIDerivedUnits.Create for the
 * unit base matching the operands' bases, then has that base create an instance holding the
 * combined value.
 */
namespace BrivaVik.Units
{
	public abstract class SIBaseUnit : SIUnit
	{
		public static SIUnit operator* (SIBaseUnit u0, SIBaseUnit u1)
		{
			// In a product both bases go in the first array and the second stays empty; in a
			// quotient the divisor's base moves to the second array.
			SIUnitBase sub = SIDerivedUnits.Create(
				new SIBaseUnitBase[] { (SIBaseUnitBase)u0.Base, (SIBaseUnitBase)u1.Base },
				new SIBaseUnitBase[] {});

			return (SIUnit)sub.Create(u0.Value * u1.Value);
		}

		public static SIUnit operator /(SIBaseUnit u0, SIBaseUnit u1)
		{
			SIUnitBase sub = SIDerivedUnits.Create(
				new SIBaseUnitBase[] { (SIBaseUnitBase)u0.Base },
				new SIBaseUnitBase[] { (SIBaseUnitBase)u1.Base });

			return (SIUnit)sub.Create(u0.Value / u1.Value);
		}

		#region Construction

		public SIBaseUnit() : base() {}
		public SIBaseUnit(SIBaseUnit u) : base((SIUnit)u) {}
		public SIBaseUnit(double value) : base(value) {}
		public SIBaseUnit(PrefixTypes st) : base(st) {}
		public SIBaseUnit(PrefixTypes st, double value) : base(st, value) {}

		#endregion	// Construction
	}
}
