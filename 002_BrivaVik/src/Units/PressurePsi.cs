/*
 * Holds a pressure in pounds per square inch that converts to and from pascal-based Pressure by
 * explicit casts. Conversions with PressureBar pass through Pressure and rely on the casts between
 * Pressure and PressureBar. Addition and subtraction stay in psi and reject null operands.
 */
using System;

namespace BrivaVik.Units
{
	public class PressurePsi : Unit {
		/// <summary>
		/// Multiplying pascals by this constant gives psi, and psi_in_Pa converts the other way.
		/// The two constants are reciprocals, e.g. 6894.757280343 Pa is 1 psi.
		/// </summary>
		private const double Pa_in_psi = 0.000145037738;
		private const double psi_in_Pa = 6894.757280343;

		public static explicit operator PressurePsi(Pressure u) {
			return new PressurePsi(u.Value * Pa_in_psi);
		}

		public static PressurePsi operator -(PressurePsi v) { 
			return new PressurePsi(-v.Value); 
		}
		
		public static PressurePsi operator+(PressurePsi v0, PressurePsi v1) { 
			if (Object.ReferenceEquals(v0, null) || Object.ReferenceEquals(v1, null))
				throw new ArgumentNullException();
			return new PressurePsi(v0.Value + v1.Value); 
		}
		
		public static PressurePsi operator-(PressurePsi v0, PressurePsi v1) { 
			if (Object.ReferenceEquals(v0, null) || Object.ReferenceEquals(v1, null))
				throw new ArgumentNullException();
			return new PressurePsi(v0.Value - v1.Value); 
		}

		public static explicit operator Pressure(PressurePsi u) {
			return new Pressure(u.Value * psi_in_Pa);
		}
		
		public static explicit operator PressurePsi(PressureBar u) {
			return (PressurePsi)(Pressure)u;
		}
		
		public static explicit operator PressureBar(PressurePsi u) {
			return (PressureBar)(Pressure)u;
		}

		protected override UnitBase unitBase { get { return StaticUnits.PressurePsi; } }

		public PressurePsi() { }
		public PressurePsi(double value) : base(value) { }
	}

	[Serializable]
	public class PressurePsiBase : UnitBase {
		internal PressurePsiBase() : base('ၰ', "Pressure", "psi", "pound per square inch") { }

		public override Unit Create() { return new PressurePsi(); }
		public override Unit Create(double value) { return new PressurePsi(value); }
		/// <summary>
		/// Default text uses the format "0", so the value prints as a whole number.
		/// </summary>
		public override string ToString(double value) { return ToString(value, "0"); }
	}
}
