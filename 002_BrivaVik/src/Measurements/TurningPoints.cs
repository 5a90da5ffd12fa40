/*
 * Finds the single largest or smallest sample of a sampled signal within an x range, and lists its
 * local peaks and troughs, giving results in the signal's own units rather than as array indices.
 * The overloads that take the base Signal check the runtime type and either cast to a typed
 * overload or convert the signal to SignalD or SignalF first. Typed overloads turn x positions
 * into sample indices, through (x - OffsetX) / ScaleX or ConvertX. They scan the Data array and
 * map the winning index back with OffsetX + i * ScaleX, scaling the value by ScaleY. The peak and
 * trough scans are small per-sample state machines that look one sample ahead. All members are
 * static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BrivaVik.Signals;
using BrivaVik.Ranges;
using System.Linq;

namespace BrivaVik.Measurements
{
	public static partial class TurningPoints
	{
		#region Max
		/// <summary>
		/// Scans the signal's whole x range by passing its RangeX bounds on.
		/// </summary>
		public static PointD FindMaximum(Signal s)
		{
			return FindMaximum(s, s.RangeX);
		}

		public static PointD FindMaximum(Signal s, RangeD rangeX)
		{
			return FindMaximum(s, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// SignalS, SignalI, SignalF and SignalD go to their typed scans. SignalSB, SignalB,
		/// SignalUS and any other type are converted to SignalD first.
		/// </summary>
		public static PointD FindMaximum(Signal s, double start, double end)
		{
			if (s is SignalSB)
				return FindMaximum(SignalD.Convert(s), start, end);
			else if (s is SignalB)
				return FindMaximum(SignalD.Convert(s), start, end);
			else if (s is SignalS)
				return FindMaximum((SignalS)s, start, end);
			else if (s is SignalUS)
				return FindMaximum(SignalD.Convert(s), start, end);
			else if (s is SignalI)
				return FindMaximum((SignalI)s, start, end);
			else if (s is SignalF)
				return FindMaximum((SignalF)s, start, end);
			else if (s is SignalD)
				return FindMaximum((SignalD)s, start, end);
			else
				return FindMaximum(SignalD.Convert(s), start, end);
		}

		public static PointD FindMaximum(SignalS signal)
		{
			// Only this whole-range overload checks for null; it throws before RangeX is read.
			if (signal == null)
				throw new ArgumentNullException("signal");

			RangeD rangeX = signal.RangeX;

			return FindMaximum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// A position becomes an index by truncating (x - OffsetX) / ScaleX. For example, OffsetX
		/// 10, ScaleX 0.5 and start 12.3 give (2.3 / 0.5) = 4.6, which becomes index 4. Nothing is
		/// clamped, so both bounds must map inside Data. The returned x is snapped to the sample
		/// (10 + 4 * 0.5 = 12), and y is OffsetY + value * ScaleY.
		/// </summary>
		public static PointD FindMaximum(SignalS signal, double start, double end)
		{
			short maxValue;
			int i;

			TurningPoints.FindMaximum<short>(
				signal.Data,
				(int)((start - signal.OffsetX) / signal.ScaleX),
				(int)((end - signal.OffsetX) / signal.ScaleX),
				out maxValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, signal.OffsetY + maxValue * signal.ScaleY);
		}

		public static PointD FindMaximum(SignalI signal)
		{
			if (signal == null)
				throw new ArgumentNullException("signal");

			RangeD rangeX = signal.RangeX;

			return FindMaximum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Same index mapping and result as the short version, over int samples.
		/// </summary>
		public static PointD FindMaximum(SignalI signal, double start, double end)
		{
			int maxValue;
			int i;

			TurningPoints.FindMaximum<int>(
				signal.Data,
				(int)((start - signal.OffsetX) / signal.ScaleX),
				(int)((end - signal.OffsetX) / signal.ScaleX),
				out maxValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, signal.OffsetY + maxValue * signal.ScaleY);
		}

		public static PointD FindMaximum(SignalF signal)
		{
			if (signal == null)
				throw new ArgumentNullException("signal");

			RangeD rangeX = signal.RangeX;

			return FindMaximum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Unlike the short and int versions, both indices are clamped to 0..Length-1 before
		/// truncation, so a range reaching past the data is cut to it. The y value is value *
		/// ScaleY, with no OffsetY added.
		/// </summary>
		public static PointD FindMaximum(SignalF signal, double start, double end)
		{
			float maxValue;
			int i;

			TurningPoints.FindMaximum<float>(
				signal.Data,
				(int)Math.Max((start - signal.OffsetX) / signal.ScaleX, 0),
				(int)Math.Min((end - signal.OffsetX) / signal.ScaleX, signal.Data.Length - 1),
				out maxValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, maxValue * signal.ScaleY);
		}

		public static PointD FindMaximum(SignalD signal)
		{
			if (signal == null)
				throw new ArgumentNullException("signal");

			RangeD rangeX = signal.RangeX;

			return FindMaximum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Start must not exceed end, and both must map through ConvertX to indices inside Data, or
		/// an argument exception is thrown before the scan. The y value is value * ScaleY, with no
		/// OffsetY added.
		/// </summary>
		public static PointD FindMaximum(SignalD signal, double start, double end)
		{
			if (start > end) throw new ArgumentException("start>end");
			double maxValue;
			int i;
			
			int i0;
			// An index below 0 for start, or at or past Length for end, throws
			// ArgumentOutOfRangeException naming the parameter.
			if ((i0 = signal.ConvertX(start)) < 0) throw new ArgumentOutOfRangeException("start");
			int i1;
			if ((i1 = signal.ConvertX(end)) >= signal.Data.Length) throw new ArgumentOutOfRangeException("end");
			
			TurningPoints.FindMaximum<double>(
				signal.Data,
				signal.ConvertX(start),
				signal.ConvertX(end),
				out maxValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, maxValue * signal.ScaleY);
		}

		/// <summary>
		/// Scans the whole list by comparing the High bound of each range; the index-range overload
		/// does the work.
		/// </summary>
		public static void FindMaximum<T>(IList<IRange<T>> a, out T min, out int i) where T : IComparable, IComparable<T>, IEquatable<T>
		{
			TurningPoints.FindMaximum(a, 0, a.Count - 1, out min, out i);
		}

		/// <summary>
		/// Whole-array scan, from 0 to Length-1. An empty array throws when the first element is
		/// read.
		/// </summary>
		public static void FindMaximum<T>(T[] a, out T max, out int i) where T : IComparable
		{
			TurningPoints.FindMaximum<T>(a, 0, a.Length - 1, out max, out i);
		}

		/// <summary>
		/// Seeds with a[start] and walks start..end inclusive. The strict &lt; keeps the first of
		/// equal values: {3, 7, 7, 2} over 0..3 gives max 7 at i = 1. If end &lt; start the loop
		/// does nothing and a[start], start is returned. Values are compared through the
		/// non-generic IComparable, so value types are boxed on each compare.
		/// </summary>
		public static void FindMaximum<T>(T[] a, int start, int end, out T max, out int i) where T : IComparable
		{
			max = a[start];
			i = start;

			for (int j = start; j <= end; j++)
			{
				if (max.CompareTo(a[j]) < 0)
				{
					max = a[j];
					i = j;
				}
			}
		}

		/// <summary>
		/// Only the High bound of each range is compared; ties keep the earliest index.
		/// </summary>
		public static void FindMaximum<T>(IList<IRange<T>> a, int start, int end, out T max, out int i) where T : IComparable, IComparable<T>, IEquatable<T>
		{
			max = a[start].High;
			i = start;

			for (int j = start; j <= end; j++)
			{
				if (max.CompareTo(a[j].High) < 0)
				{
					max = a[j].High;
					i = j;
				}
			}
		}
		#endregion

		#region Min
		/// <summary>
		/// Mirrors FindMaximum: the whole RangeX is scanned.
		/// </summary>
		public static PointD FindMinimum(Signal s)
		{
			return FindMinimum(s, s.RangeX);
		}

		public static PointD FindMinimum(Signal s, RangeD rangeX)
		{
			return FindMinimum(s, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Same type dispatch as FindMaximum. SignalS, SignalI, SignalF and SignalD have typed
		/// scans, and the rest are converted to SignalD.
		/// </summary>
		public static PointD FindMinimum(Signal s, double start, double end)
		{
			if (s is SignalSB)
				return FindMinimum(SignalD.Convert(s), start, end);
			else if (s is SignalB)
				return FindMinimum(SignalD.Convert(s), start, end);
			else if (s is SignalS)
				return FindMinimum((SignalS)s, start, end);
			else if (s is SignalUS)
				return FindMinimum(SignalD.Convert(s), start, end);
			else if (s is SignalI)
				return FindMinimum((SignalI)s, start, end);
			else if (s is SignalF)
				return FindMinimum((SignalF)s, start, end);
			else if (s is SignalD)
				return FindMinimum((SignalD)s, start, end);
			else
				return FindMinimum(SignalD.Convert(s), start, end);
		}

		public static PointD FindMinimum(SignalS signal, RangeD rangeX)
		{
			return FindMinimum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Index mapping by truncation with no clamping, as in the short maximum scan; y is OffsetY
		/// + value * ScaleY.
		/// </summary>
		public static PointD FindMinimum(SignalS signal, double start, double end)
		{
			short minValue;
			int i;

			TurningPoints.FindMinimum<short>(
				signal.Data,
				(int)((start - signal.OffsetX) / signal.ScaleX),
				(int)((end - signal.OffsetX) / signal.ScaleX),
				out minValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, signal.OffsetY + minValue * signal.ScaleY);
		}

		public static PointD FindMinimum(SignalRS signal, RangeD rangeX)
		{
			return FindMinimum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// No type argument is given, so the scan is picked by the type of signal.Data. The x and y
		/// mapping are the same as for SignalS.
		/// </summary>
		public static PointD FindMinimum(SignalRS signal, double start, double end)
		{
			short minValue;
			int i;

			TurningPoints.FindMinimum(
				signal.Data,
				(int)((start - signal.OffsetX) / signal.ScaleX),
				(int)((end - signal.OffsetX) / signal.ScaleX),
				out minValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, signal.OffsetY + minValue * signal.ScaleY);
		}

		public static PointD FindMinimum(SignalI signal, RangeD rangeX)
		{
			return FindMinimum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Same mapping as the short version, over int samples.
		/// </summary>
		public static PointD FindMinimum(SignalI signal, double start, double end)
		{
			int minValue;
			int i;

			TurningPoints.FindMinimum<int>(
				signal.Data,
				(int)((start - signal.OffsetX) / signal.ScaleX),
				(int)((end - signal.OffsetX) / signal.ScaleX),
				out minValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, signal.OffsetY + minValue * signal.ScaleY);
		}

		public static PointD FindMinimum(SignalF signal, RangeD rangeX)
		{
			return FindMinimum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Indices are clamped to the data as in the SignalF maximum; y is value * ScaleY, with no
		/// OffsetY.
		/// </summary>
		public static PointD FindMinimum(SignalF signal, double start, double end)
		{
			float minValue;
			int i;

			TurningPoints.FindMinimum<float>(
				signal.Data,
				(int)Math.Max((start - signal.OffsetX) / signal.ScaleX, 0),
				(int)Math.Min((end - signal.OffsetX) / signal.ScaleX, signal.Data.Length - 1),
				out minValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, minValue * signal.ScaleY);
		}

		public static PointD FindMinimum(SignalD signal, RangeD rangeX)
		{
			return FindMinimum(signal, rangeX.Low, rangeX.High);
		}

		/// <summary>
		/// Unlike the SignalD maximum, this does no start/end or bounds checks, and it maps indices
		/// by truncation rather than ConvertX; y is value * ScaleY.
		/// </summary>
		public static PointD FindMinimum(SignalD signal, double start, double end)
		{
			double minValue;
			int i;

			TurningPoints.FindMinimum<double>(
				signal.Data,
				(int)((start - signal.OffsetX) / signal.ScaleX),
				(int)((end - signal.OffsetX) / signal.ScaleX),
				out minValue,
				out i);

			return new PointD(signal.OffsetX + i * signal.ScaleX, minValue * signal.ScaleY);
		}

		/// <summary>
		/// Scans every range in the array by its Low bound.
		/// </summary>
		public static void FindMinimum(RangeS[] a, out short min, out int i)
		{
			TurningPoints.FindMinimum(a, 0, a.Length - 1, out min, out i);
		}
		/// <summary>
		/// Compares only the Low bound of each range. The strict &gt; keeps the earliest index on
		/// ties: Lows {5, 2, 2} give min 2 at i = 1. If end &lt; start, a[start].Low and start are
		/// returned.
		/// </summary>
		public static void FindMinimum(RangeS[] a, int start, int end, out short min, out int i)
		{
			min = a[start].Low;
			i = start;

			for (int j = start; j <= end; j++)
			{
				if (min.CompareTo(a[j].Low) > 0)
				{
					min = a[j].Low;
					i = j;
				}
			}
		}

		public static void FindMinimum<T>(IList<IRange<T>> a, out T min, out int i) where T : IComparable, IComparable<T>, IEquatable<T>
		{
			TurningPoints.FindMinimum<T>(a, 0, a.Count - 1, out min, out i);
		}

		/// <summary>
		/// Whole-array scan, from 0 to Length-1; an empty array throws on the first read.
		/// </summary>
		public static void FindMinimum<T>(T[] a, out T min, out int i) where T : IComparable
		{
			TurningPoints.FindMinimum<T>(a, 0, a.Length - 1, out min, out i);
		}

		/// <summary>
		/// Same walk as the generic maximum, but keeps the smallest value. {4, 1, 1, 3} gives min 1
		/// at i = 1.
		/// </summary>
		public static void FindMinimum<T>(T[] a, int start, int end, out T min, out int i) where T : IComparable
		{
			min = a[start];
			i = start;

			for (int j = start; j <= end; j++)
			{
				if (min.CompareTo(a[j]) > 0)
				{
					min = a[j];
					i = j;
				}
			}
		}

		/// <summary>
		/// Only the Low bound of each range is compared, as for RangeS[]; ties keep the earliest
		/// index.
		/// </summary>
		public static void FindMinimum<T>(IList<IRange<T>> a, int start, int end, out T min, out int i) where T : IComparable, IComparable<T>, IEquatable<T>
		{
			min = a[start].Low;
			i = start;

			for (int j = start; j <= end; j++)
			{
				if (min.CompareTo(a[j].Low) > 0)
				{
					min = a[j].Low;
					i = j;
				}
			}
		}
		#endregion

		#region Maxima
		public static PointD[] FindMaxima(Signal s)
		{
			// With negative infinity as minValue, every finite peak passes the strict
			// above-threshold test.
			return FindMaxima(s, Double.NegativeInfinity);
		}

		/// <summary>
		/// Passes negative infinity as the threshold, so no peak is filtered out.
		/// </summary>
		public static PointD[] FindMaxima(Signal s, RangeD rangeX)
		{
			return FindMaxima(s, rangeX, Double.NegativeInfinity);
		}

		public static PointD[] FindMaxima(Signal s, double start, double end)
		{
			return FindMaxima(s, start, end, Double.NegativeInfinity);
		}

		/// <summary>
		/// minValue is a strict lower bound, so a peak equal to it is left out.
		/// </summary>
		public static PointD[] FindMaxima(Signal s, double minValue)
		{
			return FindMaxima(s, s.RangeX, minValue);
		}

		public static PointD[] FindMaxima(Signal s, RangeD rangeX, double minValue)
		{
			return FindMaxima(s, rangeX.Low, rangeX.High, minValue);
		}

		public static PointD[] FindMaxima(Signal s, double start, double end, double minValue)
		{
			// Only SignalF and SignalD have a scan that gives PointD; the other types are
			// converted to SignalD first.
			if (s is SignalSB)
				return FindMaxima(SignalD.Convert(s), new RangeD(start, end), minValue);
			else if (s is SignalB)
				return FindMaxima(SignalD.Convert(s), new RangeD(start, end), minValue);
			else if (s is SignalS)
				return FindMaxima(SignalD.Convert(s), new RangeD(start, end), minValue);
			else if (s is SignalUS)
				return FindMaxima(SignalD.Convert(s), new RangeD(start, end), minValue);
			else if (s is SignalI)
				return FindMaxima(SignalD.Convert(s), new RangeD(start, end), minValue);
			else if (s is SignalF)
				return FindMaxima((SignalF)s, new RangeD(start, end), minValue);
			else if (s is SignalD)
				return FindMaxima((SignalD)s, new RangeD(start, end), minValue);
			else
				return FindMaxima(SignalD.Convert(s), new RangeD(start, end), minValue);
		}

		/// <summary>
		/// Returns PointF. The Signal dispatcher does not reach this overload; it converts SignalS
		/// to SignalD instead.
		/// </summary>
		public static PointF[] FindMaxima(SignalS s, double minValue)
		{
			return FindMaxima(s, s.RangeX, minValue);
		}

		/// <summary>
		/// Three-state scan over sample indices x0..x1: 0 is rising, 1 means a drop was seen on the
		/// previous pass, 2 is falling or flat after a peak. Peaks are compared with minValue in
		/// real units. ConvertX maps a position to an index,
		/// and an index back to a position.
		/// </summary>
		public static PointF[] FindMaxima(SignalS s, RangeD rangeX, double minValue)
		{
			List<PointF> l = new List<PointF>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			int state = 0;
			// If the first step falls, the scan starts in the falling state so that sample x0 is
			// not reported as a peak. This reads Data[x0 + 1], so x0 must be before the last
			// sample.
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						// A non-negative step (a flat one counts) keeps the rising state. The last
						// sample of Data also stays here, because there is no next sample to fall
						// to.
						if (x + 1 >= s.Data.Length || s.Data[x + 1] - s.Data[x] >= 0)
							continue;
						// continue skips the rise test at the bottom, so the next pass runs case 1
						// with x - 1 as the last sample before the drop.
						state = 1; continue;
					case 1: // falling
						// For data 1, 3, 5, 4 the drop is seen at x = 2, and this pass at x = 3
						// reports index 2, value 5. On a plateau such as 1, 5, 5, 4 the last
						// sample of the plateau is reported. The threshold is tested after
						// ConvertY, in real units.
						if (s.ConvertY(s.Data[x - 1]) > minValue)
							l.Add(new PointF((float)s.ConvertX(x - 1), (float)(s.OffsetY + s.Data[x - 1] * s.ScaleY)));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				// States 1 and 2 reach here, so the step out of a one-sample trough is tested too.
				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static PointD[] FindMaxima(SignalF s)
		{
			return FindMaxima(s, s.RangeX);
		}

		/// <summary>
		/// Without a threshold every peak is added. Its y is the raw Data value, with no ScaleY or
		/// OffsetY.
		/// </summary>
		public static PointD[] FindMaxima(SignalF s, RangeD rangeX)
		{
			List<PointD> l = new List<PointD>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			// Reads Data[x0 + 1], so the range must start before the last sample.
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						// x - 1 is the last sample before the drop found on the previous pass.
						l.Add(new PointD(s.ConvertX(x - 1), s.Data[x - 1]));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static PointD[] FindMaxima(SignalF s, double minValue)
		{
			return FindMaxima(s, s.RangeX, minValue);
		}

		/// <summary>
		/// Same scan as the unthresholded SignalF version, with a filter on each peak.
		/// </summary>
		public static PointD[] FindMaxima(SignalF s, RangeD rangeX, double minValue)
		{
			List<PointD> l = new List<PointD>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						// The threshold and the stored y are both raw Data values, unlike the
						// SignalS scan, which compares in real units.
						if (s.Data[x - 1] > minValue)
							l.Add(new PointD(s.ConvertX(x - 1), s.Data[x - 1]));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static PointD[] FindMaxima(SignalD s, double minValue)
		{
			return FindMaxima(s, s.RangeX, minValue);
		}

		/// <summary>
		/// Same state machine as the SignalF scans.
		/// </summary>
		public static PointD[] FindMaxima(SignalD s, RangeD rangeX, double minValue)
		{
			List<PointD> l = new List<PointD>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						// The test uses the raw sample against minValue, but the stored y is
						// scaled as OffsetY + Data * ScaleY.
						if (s.Data[x - 1] > minValue)
							l.Add(new PointD(s.ConvertX(x - 1), s.OffsetY + s.Data[x - 1] * s.ScaleY));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static int[] FindMaximaX(float[] a)
		{
			return FindMaximaX(a, 0, a.Length - 1);
		}

		/// <summary>
		/// Returns array indices of peaks within start..end. Data 0, 2, 1, 3, 0 gives indices 1 and
		/// 3.
		/// </summary>
		public static int[] FindMaximaX(float[] a, int start, int end)
		{
			List<int> l = new List<int>();

			// Fixed threshold of 0, so only peaks above zero are returned.
			float max = 0;
			int state = 0;
			// Reads a[start + 1], so start must be before the last element.
			if (a[start + 1] - a[start] < 0)
				state = 2;

			for (int x = start; x <= end; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= a.Length || !(a[x + 1] - a[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						// x - 1 is the last element before the drop.
						if (a[x - 1] > max)
							l.Add(x - 1);
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < a.Length && a[x + 1] - a[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static double[] FindMaximaX(Signal s)
		{
			return FindMaximaX(s, s.RangeX);
		}

		/// <summary>
		/// SignalS, SignalF and SignalD have typed scans. Every other type is converted to SignalF
		/// here, not to SignalD as in FindMaxima.
		/// </summary>
		public static double[] FindMaximaX(Signal s, RangeD rangeX)
		{
			if (s is SignalS)
				return FindMaximaX((SignalS)s, rangeX);
			else if (s is SignalF)
				return FindMaximaX((SignalF)s, rangeX);
			else if (s is SignalD)
				return FindMaximaX((SignalD)s, rangeX);
			else
				return FindMaximaX(SignalF.Convert(s), rangeX);
		}

		public static double[] FindMaximaX(Signal s, double minValue)
		{
			return FindMaximaX(s, s.RangeX, minValue);
		}

		/// <summary>
		/// Same dispatch, with the threshold passed on.
		/// </summary>
		public static double[] FindMaximaX(Signal s, RangeD rangeX, double minValue)
		{
			if (s is SignalS)
				return FindMaximaX((SignalS)s, rangeX, minValue);
			else if (s is SignalF)
				return FindMaximaX((SignalF)s, rangeX, minValue);
			else if (s is SignalD)
				return FindMaximaX((SignalD)s, rangeX, minValue);
			else
				return FindMaximaX(SignalF.Convert(s), rangeX, minValue);
		}

		public static double[] FindMaximaX(SignalS s)
		{
			return FindMaximaX(s, s.RangeX);
		}

		/// <summary>
		/// Returns only peak positions in x units, through ConvertX of the index, with no
		/// threshold.
		/// </summary>
		public static double[] FindMaximaX(SignalS s, RangeD rangeX)
		{
			List<double> l = new List<double>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						l.Add(s.ConvertX(x - 1));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static double[] FindMaximaX(SignalS s, double minValue)
		{
			return FindMaximaX(s, s.RangeX, minValue);
		}

		/// <summary>
		/// The threshold is compared after ConvertY, in real units, as in the PointF SignalS scan.
		/// </summary>
		public static double[] FindMaximaX(SignalS s, RangeD rangeX, double minValue)
		{
			List<double> l = new List<double>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						if (s.ConvertY(s.Data[x - 1]) > minValue)
							l.Add(s.ConvertX(x - 1));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static double[] FindMaximaX(SignalF s)
		{
			return FindMaximaX(s, s.RangeX);
		}

		/// <summary>
		/// Positions of every peak; no threshold.
		/// </summary>
		public static double[] FindMaximaX(SignalF s, RangeD rangeX)
		{
			List<double> l = new List<double>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						l.Add(s.ConvertX(x - 1));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static double[] FindMaximaX(SignalF s, double minValue)
		{
			return FindMaximaX(s, s.RangeX, minValue);
		}

		/// <summary>
		/// The threshold is compared with the raw float sample.
		/// </summary>
		public static double[] FindMaximaX(SignalF s, RangeD rangeX, double minValue)
		{
			List<double> l = new List<double>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						if (s.Data[x - 1] > minValue)
							l.Add(s.ConvertX(x - 1));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static double[] FindMaximaX(SignalD s)
		{
			return FindMaximaX(s, s.RangeX);
		}

		/// <summary>
		/// Positions of every peak; no threshold.
		/// </summary>
		public static double[] FindMaximaX(SignalD s, RangeD rangeX)
		{
			List<double> l = new List<double>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						l.Add(s.ConvertX(x - 1));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		public static double[] FindMaximaX(SignalD s, double minValue)
		{
			return FindMaximaX(s, s.RangeX, minValue);
		}

		/// <summary>
		/// The threshold is compared with the raw double sample, not the scaled value.
		/// </summary>
		public static double[] FindMaximaX(SignalD s, RangeD rangeX, double minValue)
		{
			List<double> l = new List<double>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						if (s.Data[x - 1] > minValue)
							l.Add(s.ConvertX(x - 1));
						state = 2; break;
					case 2:
						break;
					default:
						continue;
				}

				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] > 0)
					state = 0;
			}

			return l.ToArray();
		}

		/// <summary>
		/// The cast sends the call through the Signal dispatcher, which converts to SignalD and
		/// passes a negative-infinity threshold.
		/// </summary>
		public static double[] FindMaximaY(SignalS s)
		{
			PointD[] m = FindMaxima((Signal)s);
			double[] ret = new double[m.Length];
			for (int i = 0; i < m.Length; i++)
				ret[i] = m[i].Y;

			return ret;
		}

		/// <summary>
		/// Goes through the dispatcher, which converts SignalI to SignalD.
		/// </summary>
		public static double[] FindMaximaY(SignalI s)
		{
			PointD[] m = FindMaxima((Signal)s);
			double[] ret = new double[m.Length];
			for (int i = 0; i < m.Length; i++)
				ret[i] = m[i].Y;

			return ret;
		}

		/// <summary>
		/// Calls the unthresholded SignalF scan directly, so the Y values are raw samples with no
		/// scaling.
		/// </summary>
		public static double[] FindMaximaY(SignalF s)
		{
			PointD[] m = FindMaxima(s);
			double[] ret = new double[m.Length];
			for (int i = 0; i < m.Length; i++)
				ret[i] = m[i].Y;

			return ret;
		}

		/// <summary>
		/// The Signal dispatcher sends this to the thresholded SignalD scan with negative infinity,
		/// so Y is OffsetY + Data * ScaleY.
		/// </summary>
		public static double[] FindMaximaY(SignalD s)
		{
			PointD[] m = FindMaxima((Signal)s);
			double[] ret = new double[m.Length];
			for (int i = 0; i < m.Length; i++)
				ret[i] = m[i].Y;

			return ret;
		}
		#endregion

		#region Minima
		/// <summary>
		/// Positive infinity as the threshold lets every finite trough pass the strict below test.
		/// </summary>
		public static PointD[] FindMinima(Signal s)
		{
			return FindMinima(s, Double.PositiveInfinity);
		}

		public static PointD[] FindMinima(Signal s, RangeD rangeX)
		{
			return FindMinima(s, rangeX, Double.PositiveInfinity);
		}

		public static PointD[] FindMinima(Signal s, double start, double end)
		{
			return FindMinima(s, start, end, Double.PositiveInfinity);
		}

		/// <summary>
		/// maxValue is a strict upper bound, so a trough equal to it is left out.
		/// </summary>
		public static PointD[] FindMinima(Signal s, double maxValue)
		{
			return FindMinima(s, s.RangeX, maxValue);
		}

		public static PointD[] FindMinima(Signal s, RangeD rangeX, double maxValue)
		{
			return FindMinima(s, rangeX.Low, rangeX.High, maxValue);
		}

		public static PointD[] FindMinima(Signal s, double start, double end, double maxValue)
		{
			// Only SignalF has a minima scan; the other types are converted to SignalF first.
			if (s is SignalSB)
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
			else if (s is SignalB)
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
			else if (s is SignalS)
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
			else if (s is SignalUS)
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
			else if (s is SignalI)
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
			else if (s is SignalF)
				return FindMinima((SignalF)s, start, end, maxValue);
			else if (s is SignalD)
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
			else
				return FindMinima(SignalF.Convert(s), start, end, maxValue);
		}

		/// <summary>
		/// The SignalF overloads fill in the range and threshold the same way as the Signal ones.
		/// </summary>
		public static PointD[] FindMinima(SignalF s)
		{
			return FindMinima(s, Double.PositiveInfinity);
		}

		public static PointD[] FindMinima(SignalF s, RangeD rangeX)
		{
			return FindMinima(s, rangeX, Double.PositiveInfinity);
		}

		public static PointD[] FindMinima(SignalF s, double start, double end)
		{
			return FindMinima(s, start, end, Double.PositiveInfinity);
		}

		public static PointD[] FindMinima(SignalF s, double maxValue)
		{
			return FindMinima(s, s.RangeX, maxValue);
		}

		public static PointD[] FindMinima(SignalF s, RangeD rangeX, double maxValue)
		{
			return FindMinima(s, rangeX.Low, rangeX.High, maxValue);
		}

		/// <summary>
		/// The loop runs to x1 - 1 so that Data[x + 1] stays within the range. The scan starts
		/// Rising, so a trough at x0 itself is never reported. For data 4, 2, 2, 5, the drop at x =
		/// 0 sets Falling, the flat step at x = 1 keeps it, and the rise at x = 2 reports index 2
		/// with value 2. The x is computed from RangeX.Low + x * ScaleX rather than OffsetX, and y
		/// is Data * ScaleY.
		/// </summary>
		public static PointD[] FindMinima(SignalF s, double start, double end, double maxValue)
		{
			List<PointD> l = new List<PointD>();

			int x0 = s.ConvertX(start);
			int x1 = s.ConvertX(end);

			States state = States.Rising;
			for (int x = x0; x < x1; x++)
			{
				float diff = s.Data[x + 1] - s.Data[x];

				switch (state)
				{
					case States.Rising:
						// A flat step also counts as falling, so a plateau before the trough is
						// treated as a descent.
						if (diff <= 0)
						{
							state = States.Falling;
							continue;
						}
						break;
					case States.Falling:
						if (diff > 0)
						{
							// x is the last sample before the rise, so on a flat bottom the last
							// flat sample is reported.
							if (s.Data[x] < maxValue)
								l.Add(new PointD(s.RangeX.Low + x * s.ScaleX, s.Data[x] * s.ScaleY));
							
							state = States.Rising;
						}
						break;
				}
			}

			return l.ToArray();
		}
		#endregion

		public static TurningPoint[] FindMinAndMax(SignalF s)
		{
			return FindMinAndMax(s, s.RangeX);
		}

		/// <summary>
		/// Returns peaks (Max) and troughs (Min) in sample order, each as OffsetY + Data * ScaleY
		/// at ConvertX of its index. For 1, 4, 2, 6, 3 the result is Max(1: 4), Min(2: 2), Max(3:
		/// 6). State 0 is rising, 1 means a drop was just seen, 2 is falling and 3 means a rise was
		/// just seen. If the first step falls, the scan starts in state 2 and the first result is a
		/// Min.
		/// </summary>
		public static TurningPoint[] FindMinAndMax(SignalF s, RangeD rangeX)
		{
			List<TurningPoint> l = new List<TurningPoint>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						// Records the peak at x - 1. The goto then tests the step out of x at
						// once, so a one-sample trough right after the peak (4, 2, 6) is still
						// caught.
						l.Add(new TurningPoint(s.ConvertX(x - 1), s.OffsetY + s.Data[x - 1] * s.ScaleY, TurningPointType.Max));
						state = 2; goto case 2;
					case 2:
						// A flat or falling step keeps the scan in state 2, so on a flat bottom
						// the last flat sample becomes the trough.
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] > 0))
							continue;
						state = 3; continue;
					case 3:
						break;
					default:
						continue;
				}

				// Only state 3 reaches here, one pass after the rise was found, so x-1 is the last
				// sample before the rise. The step from x is tested for a one-sample peak.
				l.Add(new TurningPoint(s.ConvertX(x - 1), s.OffsetY + s.Data[x - 1] * s.ScaleY, TurningPointType.Min));
				// A drop right after the trough moves straight to state 1, so the next pass
				// records the peak.
				state = 0;
				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] < 0)
					state = 1;
			}

			return l.ToArray();
		}

		public static TurningPoint[] FindMinAndMax(SignalD s)
		{
			return FindMinAndMax(s, s.RangeX);
		}

		/// <summary>
		/// Same scan as the SignalF version, over double samples.
		/// </summary>
		public static TurningPoint[] FindMinAndMax(SignalD s, RangeD rangeX)
		{
			List<TurningPoint> l = new List<TurningPoint>();

			int x0 = s.ConvertX(rangeX.Low);
			int x1 = s.ConvertX(rangeX.High);

			// first of all find out if we're on a rising or falling part...
			int state = 0;
			if (s.Data[x0 + 1] - s.Data[x0] < 0)
				state = 2;

			for (int x = x0; x <= x1; x++)
			{
				switch (state)
				{
					case 0: // rising
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] < 0))
							continue;
						state = 1; continue;
					case 1: // falling
						// Peak at x - 1, then the same-pass rise test through the goto.
						l.Add(new TurningPoint(s.ConvertX(x - 1), s.OffsetY + s.Data[x - 1] * s.ScaleY, TurningPointType.Max));
						state = 2; goto case 2;
					case 2:
						if (x + 1 >= s.Data.Length || !(s.Data[x + 1] - s.Data[x] > 0))
							continue;
						state = 3; continue;
					case 3:
						break;
					default:
						continue;
				}

				// Trough at the last sample before the rise found on the previous pass.
				l.Add(new TurningPoint(s.ConvertX(x - 1), s.OffsetY + s.Data[x - 1] * s.ScaleY, TurningPointType.Min));
				state = 0;
				if (x + 1 < s.Data.Length && s.Data[x + 1] - s.Data[x] < 0)
					state = 1;
			}

			return l.ToArray();
		}

		/// <summary>
		/// Used only by FindMinima(SignalF); a flat step moves Rising to Falling there.
		/// </summary>
		private enum States
		{
			Rising = 0,
			Falling = 1
		}
	}
}
