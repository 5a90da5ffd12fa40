/*
 * Untyped filter root holding the band types the factories take.
 */
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public class Filter
	{
		public enum Types { LowPass, HighPass, BandPass, BandStop }
	}
}
