using System;
using BrivaVik.Ranges;
using BrivaVik.Units;

namespace BrivaVik.Signals {
	/// <summary>
	/// Base of the signals sampled over a grid of X and Y, whose sample values lie on a third
	/// axis, Z.
	/// </summary>
	[Serializable]
	public abstract class Signal2 : Signal {
		protected SignalAxis z = new SignalAxis();

		protected Signal2() : base() {
		}

		protected Signal2(Signal2 s) : base(s) {
			z = s.z.Clone();
		}

		public abstract double ScaleZ { get; set; }

		public abstract RangeD RangeZ { get; }

		public abstract UnitBase UnitZ { get; set; }

		/// <summary>
		/// Y value of row y of the grid: Offset + y * Scale.
		/// </summary>
		public virtual double ConvertY(int y) {
			return this.y.Offset + y * this.y.Scale;
		}
	}
}
