/*
 * Differentiates a signal over a smoothing span given in x units, turning the span into an even
 * sample count for Derive.Run.
 */
using System;
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public class DeriveFilter : ISystem
	{
		protected double time;

		public DeriveFilter(double time)
		{
			this.time = time;
		}

		#region ISystem Member

		public Signal Run(Signal s)
		{
			return Run(SignalF.Convert(s));
		}

		public SignalF Run(SignalF s)
		{
			SignalF r = s.CloneEmpty();

			// Time 0.01 at ScaleX 0.002 gives 5, which is bumped below to 6.
			int count = (int)Math.Round(time / s.ScaleX);

			//count should be even
			if (count % 2 != 0)
				count++;

			r.Data = Derive.Run(s.Data, 0, s.Data.Length - 1, Derive.Mode.Average, count);

			r.Scale(1 / s.ScaleX);

			r.Invalidate();

			return r;
		}

		#endregion
	}
}
