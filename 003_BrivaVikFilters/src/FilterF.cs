/*
 * Single-precision filter base whose factories all funnel into the two Create overloads. Those
 * overloads read Config.Implementation but throw BrivaVikImplementationException whatever it
 * holds, so every factory here throws. The helpers only turn frequencies into ratios of the
 * sampling rate and pick tap counts.
 */
using System;
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public abstract class FilterF : Filter<float>
	{
		public new abstract SignalF Run(SignalF signal);
		public abstract void ClearDelayLine();
		public abstract void ClearDelayLine(float value);

		#region Create functions

		public static FilterF Create(Filter.Types type, double rFreq, int tapCount, WindowTypes windowType, bool normalise)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}

		public static FilterF Create(Filter.Types type, RangeD rRange,
									 int tapCount, WindowTypes windowType, bool normalise)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}
		
		#endregion

		#region Public methods to obtain commonly used filters

		public static FilterF LowPass(double CornerFrequency, double SamplingFrequency)
		{
			// Taps are half the rate over the corner, at least 5: 1000 and 50 give 10; 1000 and
			// 400 give 1, raised to 5.
			return Create(Filter.Types.LowPass, CornerFrequency / SamplingFrequency, Math.Max((int)(SamplingFrequency / CornerFrequency / 2), 5), WindowTypes.Hamming, true);
		}

		public static FilterF LowPass(double freq, int size)
		{
			// freq is passed as is, with normalise false.
			return Create(Filter.Types.LowPass, freq, size, WindowTypes.Hamming, false);
		}

		public static FilterF HighPass(double CornerFrequency, double SamplingFrequency)
		{
			return Create(Filter.Types.HighPass, CornerFrequency / SamplingFrequency, 20, WindowTypes.Hamming, true);
		}

		public static FilterF BandPass(RangeD Band, double SamplingFrequency)
		{
			// Band edges as fractions of the sampling rate; 100 to 200 at 1000 gives 0.1 to 0.2.
			RangeD rRange = new RangeD(Band.Low / SamplingFrequency, Band.High / SamplingFrequency);

			return Create(Filter.Types.BandPass, rRange, 20, WindowTypes.Hamming, true);
		}

		public static FilterF BandStop(RangeD Band, double SamplingFrequency)
		{
			RangeD rRange = new RangeD(Band.Low / SamplingFrequency, Band.High / SamplingFrequency);

			return Create(Filter.Types.BandStop, rRange, Math.Max((int)(SamplingFrequency / Band.Low / 2), 5),
						  WindowTypes.Hamming, true);
		}

		public static FilterF ArbitraryFilter(Filter.Types type, WindowTypes window, double freq, int size)
		{
			return Create(type, freq, size, window, false);
		}

		#endregion

		#region Filter<float> implementation

		public override Signal1<float> Run(Signal1<float> signal)
		{
			// Any Signal1<float> that is not a SignalF fails this cast.
			return Run((SignalF)signal);
		}

		#endregion
	}
}
