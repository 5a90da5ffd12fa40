using System;

namespace BrivaVik.Signals {
	/// <summary>
	/// Base of the complex signals, ZignalD and ZignalF: one complex sample per point of the X axis.
	/// </summary>
	[Serializable]
	public abstract class Zignal : Signal {
		protected Zignal() : base() {
		}

		protected Zignal(Zignal s) : base(s) {
		}
	}
}
