using BrivaVik;
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Measurements
{
	/// <summary>
	/// Enumerates the types of turning points.
	/// </summary>
	public enum TurningPointType
	{
		/// <summary>
		/// A minimum.
		/// </summary>
		Min,
		/// <summary>
		/// A maximum.
		/// </summary>
		Max
	}
}
