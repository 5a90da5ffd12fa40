/*
 * Finds the spans of a signal's X axis where its samples fall inside a Y window. The Signal
 * overload picks a typed overload by runtime type and throws NotImplementedException for any other
 * type. Each typed overload gets sample-index ranges from ArrayTools.InRange and maps both limits
 * of each one to X as OffsetX plus index times ScaleX. The integer signal types first turn the Y
 * window into raw sample units with ConvertY.
 */
using System;
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Measurements
{
	public static class RangeFinder
	{
		public static RangeD[] InRange(Signal s, RangeD rangeY)
		{
			if (s is SignalSB)
			{
				return InRange((SignalSB)s, rangeY);
			}
			else if (s is SignalB)
			{
				return InRange((SignalB)s, rangeY);
			}
			else if (s is SignalS)
			{
				return InRange((SignalS)s, rangeY);
			}
			else if (s is SignalUS)
			{
				return InRange((SignalUS)s, rangeY);
			}
			else if (s is SignalRS)
			{
				return InRange((SignalRS)s, rangeY);
			}
			else if (s is SignalF)
			{
				// The double limits are cast to RangeF so they can be compared directly with the
				// float samples.
				return InRange((SignalF)s, (RangeF)rangeY);
			}
			else if (s is SignalD)
			{
				return InRange((SignalD)s, rangeY);
			}
			else
				throw new NotImplementedException();
		}
		
		public static RangeD[] InRange(SignalSB s, RangeD rangeY)
		{
			// convert limits
			RangeSB gateY = s.ConvertY(rangeY);
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, gateY);
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		public static RangeD[] InRange(SignalB s, RangeD rangeY)
		{
			// convert limits
			RangeB gateY = s.ConvertY(rangeY);
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, gateY);
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		
		public static RangeD[] InRange(SignalS s, RangeD rangeY)
		{
			// convert limits
			RangeS gateY = s.ConvertY(rangeY);
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, gateY);
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		
		public static RangeD[] InRange(SignalRS s, RangeD rangeY)
		{
			// UnwrapC runs before Data is read. The search is also limited to the sample indices
			// covering RangeX, as converted by ConvertX.
			s.UnwrapC();
			
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, s.ConvertY(rangeY), new RangeI(s.ConvertX(s.RangeX.Low), s.ConvertX(s.RangeX.High)));
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		
		public static RangeD[] InRange(SignalUS s, RangeD rangeY)
		{
			// convert limits
			RangeUS gateY = s.ConvertY(rangeY);
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, gateY);
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		
		/// <summary>
		/// There is no ConvertY step here: the limits are compared against the stored float values
		/// as given.
		/// </summary>
		public static RangeD[] InRange(SignalF s, RangeF rangeY)
		{
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, rangeY);
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		
		public static RangeD[] InRange(SignalD s, RangeD rangeY)
		{
			// get ranges
			RangeI[] ranges = ArrayTools.InRange(s.Data, rangeY);
			// convert to time
			RangeD[] time = new RangeD[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
				time[i] = s.OffsetX + ranges[i] * s.ScaleX;
			return time;
		}
		
	}
}
