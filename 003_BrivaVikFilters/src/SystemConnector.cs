/*
 * Chains systems in list order, feeding each one's output into the next, starting from a clone of
 * the input; with no systems the clone comes back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public class SystemConnector : SystemBase, ISystem
	{
		#region Constructors

		public SystemConnector() {}

		public SystemConnector(ISystem[] l)
		{
			this.l.AddRange(l);
		}

		public SystemConnector(List<ISystem> l)
		{
			this.l.AddRange(l);
		}

		#endregion

		private List<ISystem> l = new List<ISystem>();

		private List<ISystem> Systems
		{
			get { return l; }
		}

		#region ISystem Members

		public override Signal Run(Signal s)
		{
			Signal rv = s.Clone();

			for (int i = 0; i < l.Count; i++)
				rv = l[i].Run(rv);

			return rv;
		}

		public override SignalD Run(SignalD s)
		{
			SignalD rv = s.Clone();

			// Converting after every stage keeps rv a SignalD whatever signal type a system
			// returns.
			for (int i = 0; i < l.Count; i++)
				rv = SignalD.Convert(l[i].Run(rv));

			return rv;
		}

		#endregion
	}
}
