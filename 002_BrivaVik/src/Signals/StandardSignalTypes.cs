using BrivaVik;

namespace BrivaVik.Signals
{
	/// <summary>
	/// Enumerates the standard types of signals.
	/// </summary>
	public enum StandardSignalTypes
	{
		/// <summary>
		/// Signal with one cycle of a sine wave.
		/// </summary>
		SineWave,
		/// <summary>
		/// Signal with one cycle of a triangular wave.
		/// </summary>
		TriangularWave,
		/// <summary>
		/// Signal with one cycle of a square wave.
		/// </summary>
		SquareWave
	}
}
