/*
 * Holds a pressure in bar and converts explicitly to and from Pressure, whose value is in pascal,
 * with a factor of 100000 between them.
 */
using System;

namespace BrivaVik.Units
{
	public class PressureBar : Unit
	{
		#region Static
		#region Konstanten
		private const double Pa_in_bar = 1e-5;
		private const double bar_in_Pa = 1e+5;
		#endregion

		#region Operatoren / Casts

		// Ist explizit, da Units nicht mit einem Faktor indiziert werden können
		public static explicit operator PressureBar(Pressure u)
		{
			// Example: 250000 Pa gives 2.5 bar, and 2.5 bar converts back to 250000.
			return new PressureBar(u.Value * Pa_in_bar);
		}

		public static explicit operator Pressure(PressureBar u)
		{
			return new Pressure(u.Value * bar_in_Pa);
		}

		public static PressureBar operator - (PressureBar v)
		{
			return new PressureBar(-v.Value);
		}

		public static PressureBar operator + (PressureBar v0, PressureBar v1)
		{
			// Null operands throw ArgumentNullException instead of failing on member access.
			if(object.ReferenceEquals(v0, null) || object.ReferenceEquals(v1, null)) throw new ArgumentNullException();
			return new PressureBar(v0.Value + v1.Value);
		}

		public static PressureBar operator - (PressureBar v0, PressureBar v1)
		{
			if(object.ReferenceEquals(v0, null) || object.ReferenceEquals(v1, null)) throw new ArgumentNullException();
			return new PressureBar(v0.Value - v1.Value);
		}

		#endregion
		#endregion

		#region Privat
		public PressureBar()
		{
		}
		public PressureBar(double value): base(value)
		{
		}
		#endregion

		#region Properties
		protected override UnitBase unitBase
		{
			get
			{
				return StaticUnits.PressureBar;
			}
		}
		#endregion
	}
}
