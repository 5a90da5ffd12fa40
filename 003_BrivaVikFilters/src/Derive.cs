/*
 * Smooths a span of samples with a moving average, then takes a central difference of the smoothed
 * values to give a slope per sample. Both passes write into fresh arrays the size of the input, so
 * entries outside the span stay zero.
 */
using System;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public static class Derive
	{
		public enum Mode
		{
			Average
		}

		public static float[] Run(float[] a, int start, int end, Mode mode, int count)
		{
			if (a == null)
				throw new ArgumentNullException("a");
			if (!Enum.IsDefined(mode.GetType(), mode))
				throw new ArgumentException("mode");
			if (start < 0)
				throw new ArgumentOutOfRangeException("start");
			if (end >= a.Length)
				throw new ArgumentOutOfRangeException("end");
			if (end < start)
				throw new ArgumentException("end<start");
			if (count < 2)
				throw new ArgumentOutOfRangeException("count");
			if (count % 2 != 0)
				throw new ArgumentOutOfRangeException("count", "count must be even.");

			// Half window; count 4 gives hR 2.
			int hR = count / 2;

			float[] r = new float[a.Length];

			float rSum = 0;

			//left
			int i;
			for (i = start; i < start + hR; i++)
				rSum += a[i];

			//left
			for (i = start; i < start + hR; i++)
			{
				rSum += a[i + hR];
				// Edge windows shrink: at i = start the sum holds a[start..start+hR], which is hR
				// + 1 values.
				r[i] = rSum / (i - start + hR + 1);
			}

			//mid
			int iMax = end - hR + 1;
			for (i = start + hR; i < iMax; i++)
			{
				// Full window a[i-hR+1..i+hR], exactly count values, with one more on the right
				// than on the left.
				rSum -= a[i - hR];
				rSum += a[i + hR];
				r[i] = rSum / count;
			}

			//right
			for (i = iMax; i <= end; i++)
			{
				rSum -= a[i - hR];
				r[i] = rSum / (end - i + hR);
			}

			//derive

			float[] d = new float[a.Length];

			// Keeps i - hR and i + hR within start..end, so only points with a full half-window on
			// both sides get a slope; the rest stay zero.
			iMax = end - hR;
			for (i = start + hR; i <= iMax; i++)
				try
				{
					d[i] = (r[i + hR] - r[i - hR]) / count;
				}
				catch (Exception) { }

			return d;
		}
	}
}
