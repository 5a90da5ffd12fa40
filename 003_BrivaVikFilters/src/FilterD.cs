using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	/// <summary>
	/// Double filter that also exposes its delay line as Z.
	/// </summary>
	public abstract class FilterD : Filter<double>
	{
		public abstract double[] Z { get; }
		public new abstract SignalD Run(SignalD signal);
		public abstract void ClearDelayLine();
		public abstract void ClearDelayLine(double value);

		#region Public methods to obtain commonly used filters

		public static FilterD LowPass(double CornerFrequency, double SamplingFrequency)
		{
			Implementations impl = Config.Implementation;

			// Every factory here throws BrivaVikImplementationException, whatever Config.Implementation
			// holds.
			throw new BrivaVikImplementationException();
		}

		public static FilterD HighPass(double CornerFrequency, double SamplingFrequency)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}

		public static FilterD BandPass(RangeD Band, double SamplingFrequency)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}

		public static FilterD BandStop(RangeD Band, double SamplingFrequency)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}

		#endregion

		#region Create methods (arbitrary filters)

		/// <summary>
		/// Create a filter with the given filter delay line taps
		/// </summary>
		/// <param name="taps"></param>
		/// <returns></returns>
		public static FilterD Create(double[] taps)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}

		/// <summary>
		/// Create a filter with the given filter delay line taps, up and down sampling rates
		/// and phases
		/// </summary>
		/// <param name="taps"></param>
		/// <param name="upFactor"></param>
		/// <param name="upPhase"></param>
		/// <param name="downFactor"></param>
		/// <param name="downPhase"></param>
		/// <returns></returns>
		public static FilterD Create(double[] taps, int upFactor, int upPhase, int downFactor, int downPhase)
		{
			Implementations impl = Config.Implementation;

			throw new BrivaVikImplementationException();
		}

		#endregion

		#region Filter<double> implementation

		public override Signal1<double> Run(Signal1<double> signal)
		{
			// Throws InvalidCastException if the signal is not a SignalD.
			return Run((SignalD)signal);
		}

		#endregion
	}
}
