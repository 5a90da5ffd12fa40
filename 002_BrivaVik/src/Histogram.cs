using System;
using BrivaVik.Ranges;
using BrivaVik.Signals;
using BrivaVik.Units;

namespace BrivaVik
{
	/// <summary>
	/// Provides methods to obtain histograms from signals.
	/// </summary>
	public static class Histogram
	{
		/// <summary>
		/// Enumerates the methods to use in histogram calculation.
		/// </summary>
		public enum CalculationModes
		{
			/// <summary>
			/// Standard bins. Each part of the range is separated into a number of equally sized bins
			/// </summary>
			Normal,
			/// <summary>
			/// Overlapping bins. Each part of the range is separated into a number of equally spaced bins,
			/// but it overlaps between its neighbouring bins to make smooth curves.
			/// </summary>
			OverlappingBins
		}
		/// <summary>
		/// Enumerates the types of scaling to apply to a histogram.
		/// </summary>
		public enum OutputScaling
		{
			/// <summary>
			/// Real scaling, the same as that of the input signal.
			/// </summary>
			Real,
			/// <summary>
			/// Percentage of total. Useful to get distributions instead of histograms.
			/// </summary>
			PercentageOfTotal,
			/// <summary>
			/// Percentage of total range. Useful to know the percentage of time spent at every level.
			/// </summary>
			PercentageOfRange
		}

		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="scaling">How to scale the final histogram signal.</param>
		/// <returns>The histogram.</returns>
		public static Signal Calculate(Signal s, OutputScaling scaling)
		{
			Signal result = Calculate(s);
			switch (scaling)
			{
				case OutputScaling.PercentageOfTotal:
				case OutputScaling.PercentageOfRange:
					// Counts become fractions of the sample count: 250 hits in 1000 samples gives
					// 0.25. PercentageOfRange takes the same scaling here.
					result.ScaleY = 1.0 / s.Length;
					result.UnitY = StaticUnits.Percentage;
					break;
				case OutputScaling.Real:
				default:
					break;
			}
			return result;
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <returns>The histogram.</returns>
		public static Signal Calculate(SignalS s)
		{
			short[] samples = s.Data;
			// There is one counter for every possible short value, 65536 in all.
			int[] result = new int[ushort.MaxValue + 1];
			for (int i = 0; i < samples.Length; i++)
			{
				// Subtracting short.MinValue shifts the index so -32768 maps to 0, 0 to 32768 and
				// 32767 to 65535.
				result[(int)samples[i] - short.MinValue]++;
			}
			SignalI res = new SignalI(result);
			res.ScaleX = s.ScaleY;
			// Bin 0 stands at the physical level of short.MinValue, and each further bin adds one
			// raw step of ScaleY.
			res.OffsetX = s.ConvertY(short.MinValue);
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <returns>The histogram.</returns>
		public static Signal Calculate(Signal s)
		{
			// Signals of any other type are converted to SignalS first.
			if (s is SignalS)
				return Calculate((SignalS)s);
			else
				return Calculate(SignalS.Convert(s));
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <returns>the histogram.</returns>
		/// <remarks>Samples below the range are counted in the first bin, and samples upper the range are counted in the last bin.</remarks>
		public static Signal Calculate(Signal s, RangeD rangeY, int bins)
		{
			return Calculate(s, rangeY, bins, CalculationModes.Normal);
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <param name="mode">Calculation to use.</param>
		/// <param name="scaling">Scaling of the output signal.</param>
		/// <returns>The histogram.</returns>
		/// <remarks>Samples below the range are counted in the first bin, and samples upper the range are counted in the last bin.</remarks>
		public static Signal Calculate(Signal s, RangeD rangeY, int bins, CalculationModes mode, OutputScaling scaling)
		{
			Signal result = Calculate(s, rangeY, bins, mode);
			switch (scaling)
			{
				case OutputScaling.PercentageOfTotal:
					result.ScaleY = 1.0 / s.Length;
					result.UnitY = StaticUnits.Percentage;
					break;
				case OutputScaling.PercentageOfRange:
					throw new NotImplementedException();
				case OutputScaling.Real:
				default:
					break;
			}
			return result;
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <param name="mode">Calculation to use.</param>
		/// <returns>the histogram.</returns>
		/// <remarks>Samples below the range are counted in the first bin, and samples upper the range are counted in the last bin.</remarks>
		public static Signal Calculate(Signal s, RangeD rangeY, int bins, CalculationModes mode)
		{
			// Dispatch is on the runtime type. Types without their own overload are converted to
			// SignalS.
			if (s is SignalS)
				return Calculate((SignalS)s, rangeY, bins, mode);
			if (s is SignalF)
				return Calculate((SignalF)s, rangeY, bins, mode);
			if (s is SignalD)
				return Calculate((SignalD)s, rangeY, bins, mode);
			return Calculate(SignalS.Convert(s), rangeY, bins, mode);
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <returns>The histogram.</returns>
		/// <remarks>Samples below the range are counted in the first bin, and samples upper the range are counted in the last bin.</remarks>
		public static Signal Calculate(SignalS s, RangeD rangeY, int bins)
		{
			return CalculateNormal(s, rangeY, bins);
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <param name="mode">Calculation to use.</param>
		/// <returns></returns>
		public static Signal Calculate(SignalS s, RangeD rangeY, int bins, CalculationModes mode)
		{
			switch (mode)
			{
				case CalculationModes.Normal:
					return CalculateNormal(s, rangeY, bins);
				case CalculationModes.OverlappingBins:
					return CalculateOverlapped(s, rangeY, bins);
				default:
					throw new ArgumentException("mode " + mode + " is not supported", "mode");
			}
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <param name="mode">Calculation to use.</param>
		/// <returns></returns>
		public static Signal Calculate(SignalF s, RangeD rangeY, int bins, CalculationModes mode)
		{
			switch (mode)
			{
				case CalculationModes.Normal:
					return CalculateNormal(s, rangeY, bins);
				case CalculationModes.OverlappingBins:
					return CalculateOverlapped(s, rangeY, bins);
				default:
					throw new ArgumentException("mode " + mode + " is not supported", "mode");
			}
		}
		/// <summary>
		/// Calculates the histogram of a signal.
		/// </summary>
		/// <param name="s">Signal to analyze.</param>
		/// <param name="rangeY">Range to evaluate.</param>
		/// <param name="bins">Number of bins to use inside the range.</param>
		/// <param name="mode">Calculation to use.</param>
		/// <returns></returns>
		public static Signal Calculate(SignalD s, RangeD rangeY, int bins, CalculationModes mode)
		{
			switch (mode)
			{
				case CalculationModes.Normal:
					return CalculateNormal(s, rangeY, bins);
				case CalculationModes.OverlappingBins:
					return CalculateOverlapped(s, rangeY, bins);
				default:
					throw new ArgumentException("mode " + mode + " is not supported", "mode");
			}
		}

		private static Signal CalculateNormal(SignalS s, RangeD rangeY, int bins)
		{
			// The signal is normalised to a positive scale. This negates the caller's data and
			// ScaleY in place, so the input signal itself is changed.
			if (s.ScaleY < 0)
			{
				s.ScaleY = -s.ScaleY;
				ArrayTools.MultiplyI(s.Data, (short)-1);
				// Invalidate follows the in-place change to Data.
				s.Invalidate();
			}
			// After the sign flip, the physical range maps to raw short units in rising order.
			RangeS ycalc = s.ConvertY(rangeY);

			short min = ycalc.Low;
			short[] Data = s.Data;
			int[] result = new int[bins];
			for (int i = 0; i < Data.Length; i++)
			{
				// Samples outside ycalc are not counted.
				if (ycalc.Includes(Data[i]))
					result[(Data[i] - min) * bins / (ycalc.Length + 1)]++;
			}
			SignalI res = new SignalI(result);
			// Bin width in physical units. For ScaleY 0.01, Length 99 and 10 bins, this gives 0.1.
			res.ScaleX = s.ScaleY * (ycalc.Length + 1) / bins;
			res.OffsetX = s.ConvertY(min);
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}
		private static Signal CalculateNormal(SignalF s, RangeD rangeY, int bins)
		{
			// The double range is converted to float limits to match the samples.
			RangeF ycalc = (RangeF)rangeY;

			float min = ycalc.Low;
			float[] Data = s.Data;
			int[] result = new int[bins];
			int pos;
			for (int i = 0; i < Data.Length; i++)
			{
				if (ycalc.Includes(Data[i]))
				{
					// Bins are Length / bins data units wide, matching ScaleX below; the high limit
					// falls in the last bin.
					pos = Math.Min((int)((Data[i] - min) * bins / ycalc.Length), bins - 1);
					result[pos]++;
				}
			}
			SignalI res = new SignalI(result);
			res.ScaleX = s.ScaleY * ycalc.Length / bins;
			// The first bin starts at the range's low limit. No unit conversion is needed for
			// float samples.
			res.OffsetX = s.OffsetY + min;
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}
		private static Signal CalculateNormal(SignalD s, RangeD rangeY, int bins)
		{
			RangeD ycalc = rangeY;

			double min = ycalc.Low;
			double[] Data = s.Data;
			int[] result = new int[bins];
			int pos;
			for (int i = 0; i < Data.Length; i++)
			{
				if (ycalc.Includes(Data[i]))
				{
					pos = Math.Min((int)((Data[i] - min) * bins / ycalc.Length), bins - 1);
					result[pos]++;
				}
			}
			SignalI res = new SignalI(result);
			res.ScaleX = s.ScaleY * ycalc.Length / bins;
			res.OffsetX = s.OffsetY + min;
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}

		private static Signal CalculateOverlapped(SignalS s, RangeD rangeY, int bins)
		{
			if (s.ScaleY < 0)
			{
				s.ScaleY = -s.ScaleY;
				ArrayTools.MultiplyI(s.Data, (short)-1);
				s.Invalidate();
			}
			// The requested range is clipped to the signal's total range before conversion to raw
			// units.
			RangeS ycalc = s.ConvertY(s.TotalRangeY.Intersection(rangeY));

			short min = ycalc.Low;
			short[] Data = s.Data;
			// This holds 2*bins+1 slots on the half-bin grid.
			int[] result = new int[bins + bins + 1];
			float num;
			int pos1, pos2;
			for (int i = 0; i < Data.Length; i++)
			{
				if (ycalc.Includes(Data[i]))
				{
					// num is the sample's place on a grid with twice as many steps as bins. For
					// example, with a raw range of 0..99 (Length 99) and 10 bins, sample 57 gives
					// 57*20/100 = 11.4.
					num = (Data[i] - (float)min) * (bins + bins) / (ycalc.Length + 1);
					pos1 = (int)Math.Round(num);
					// pos2 is the neighbour on the side where num lies, so each sample counts in
					// two adjacent slots: 11.4 gives slots 11 and 12, and 11.6 gives slots 12 and
					// 11.
					if (num < pos1)
						pos2 = pos1 - 1;
					else
						pos2 = pos1 + 1;
					try
					{
						// An index past the end of result is dropped, so a sample at the top of
						// the range may count once instead of twice.
						if (pos1 >= 0 && pos1 < result.Length)
							result[pos1]++;
						if (pos2 >= 0 && pos2 < result.Length)
							result[pos2]++;
					}
					catch (Exception)
					{
					}
				}
			}
			SignalI res = new SignalI(result);
			// Slot spacing in physical units, one step of the grid above. For ScaleY 0.01, Length
			// 99 and 10 bins, this is 0.01*100/20 = 0.05.
			res.ScaleX = s.ScaleY * (ycalc.Length + 1) / (bins + bins);
			res.OffsetX = s.ConvertY(min);
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}
		private static Signal CalculateOverlapped(SignalF s, RangeD rangeY, int bins)
		{
			RangeF ycalc = (RangeF)rangeY;

			float min = ycalc.Low;
			float[] Data = s.Data;
			// As for SignalS, 2*bins+1 slots on the half-bin grid, here over the range in real
			// units.
			int[] result = new int[bins + bins + 1];
			float num;
			int pos1, pos2;
			for (int i = 0; i < Data.Length; i++)
			{
				if (ycalc.Includes(Data[i]))
				{
					num = (Data[i] - min) * (bins + bins) / ycalc.Length;
					pos1 = (int)Math.Round(num);
					if (num < pos1)
						pos2 = pos1 - 1;
					else
						pos2 = pos1 + 1;
					try
					{
						if (pos1 >= 0 && pos1 < result.Length)
							result[pos1]++;
						if (pos2 >= 0 && pos2 < result.Length)
							result[pos2]++;
					}
					catch (Exception)
					{
					}
				}
			}
			SignalI res = new SignalI(result);
			res.ScaleX = s.ScaleY * ycalc.Length / (bins + bins);
			res.OffsetX = s.OffsetY + min;
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}
		private static Signal CalculateOverlapped(SignalD s, RangeD rangeY, int bins)
		{
			RangeD ycalc = rangeY;

			double min = ycalc.Low;
			double[] Data = s.Data;
			int[] result = new int[bins + bins + 1];
			double num;
			int pos1, pos2;
			for (int i = 0; i < Data.Length; i++)
			{
				if (ycalc.Includes(Data[i]))
				{
					num = (Data[i] - min) * (bins + bins) / ycalc.Length;
					pos1 = (int)Math.Round(num);
					if (num < pos1)
						pos2 = pos1 - 1;
					else
						pos2 = pos1 + 1;
					try
					{
						if (pos1 >= 0 && pos1 < result.Length)
							result[pos1]++;
						if (pos2 >= 0 && pos2 < result.Length)
							result[pos2]++;
					}
					catch (Exception)
					{
					}
				}
			}
			SignalI res = new SignalI(result);
			res.ScaleX = s.ScaleY * ycalc.Length / (bins + bins);
			res.OffsetX = s.OffsetY + min;
			res.ScaleY = 1;
			res.OffsetY = 0;
			return res;
		}
	}
}
