/*
 * A temperature value tied to the StaticUnits.Temperature unit base; its constructors forward to
 * SIBaseUnit.
 */
namespace BrivaVik.Units
{
	public class Temperature : SIBaseUnit
	{
		#region Overrides

		protected override UnitBase unitBase
		{
			get { return StaticUnits.Temperature; }
		}

		#endregion	// Overrides

		#region Construction

		public Temperature() : base() {}
		public Temperature(double value) : base(value) {}

		#endregion	// Construction
	}
}
