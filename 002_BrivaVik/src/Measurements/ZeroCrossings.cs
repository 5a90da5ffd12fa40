using BrivaVik;
using BrivaVik.Signals;
using BrivaVik.Ranges;

namespace BrivaVik.Measurements
{
	/// <summary>
	/// Enumerates the types of crossings to report.
	/// </summary>
	public enum CrossingTypes
	{
		/// <summary>
		/// Only report positive crossings.
		/// </summary>
		Positive,
		/// <summary>
		/// Only report negative crossings.
		/// </summary>
		Negative,
		/// <summary>
		/// Report both types of crossings.
		/// </summary>
		Both
	}
	/// <summary>
	/// Enumerates the states of a signal level relative to a threshold.
	/// </summary>
	internal enum States
	{
		/// <summary>
		/// Below the threshold.
		/// </summary>
		Low,
		/// <summary>
		/// Above the threshold.
		/// </summary>
		High,
		/// <summary>
		/// Inside the threshold.
		/// </summary>
		InThreshold
	}
}
