/*
 * Holds one shared descriptor object per unit kind and groups them into lookup arrays. Static
 * field initializers run in written order, so each array picks up only fields declared above it;
 * moving a field or array could leave null entries. SIUnits and BinaryUnits return the same array
 * on every read, so a caller writing into one changes it for everyone. Units instead copies the
 * values of UnitBase.Units into a fresh array each time. Load and LoadUnit forward binary reading
 * to UnitBase and Unit.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrivaVik.Units {
	public static class StaticUnits {
		// An explicit static constructor makes the fields below ready before any member, the Units
		// property included, is read.
		static StaticUnits() { }

		public static readonly UnitBase Unit		= new UnitBase();

		public static readonly SIUnitBase	SIUnit	= new SIUnitBase();
		public static readonly SIBaseUnitBase Mass			= new MassBase();
		public static readonly SIBaseUnitBase Time			= new TimeBase();
		public static readonly SIBaseUnitBase Length		= new LengthBase();
		public static readonly SIBaseUnitBase Current		= new CurrentBase();
		public static readonly SIBaseUnitBase Temperature	= new TemperatureBase();
		public static readonly SIBaseUnitBase Intensity		= new IntensityBase();
		public static readonly SIDerivedUnitBase Conductance = new ConductanceBase();
		public static readonly SIDerivedUnitBase Frequency	= new FrequencyBase();
		public static readonly SIDerivedUnitBase Power		= new PowerBase();
		public static readonly SIDerivedUnitBase Pressure	= new PressureBase();
		/// <summary>
		/// ResistanceBase's constructor reads Length, Mass, Time and Current, all of which are
		/// already set at this point in the initialization order.
		/// </summary>
		public static readonly SIDerivedUnitBase Resistance	= new ResistanceBase();
		public static readonly SIDerivedUnitBase Velocity	= new VelocityBase();
		public static readonly SIDerivedUnitBase Voltage	= new VoltageBase();

		public static readonly SIDerivedUnitBase Inductance		= new InductanceBase();
		public static readonly SIDerivedUnitBase Capacitance	= new CapacitanceBase();
		public static readonly SIDerivedUnitBase MagneticFlux	= new MagneticFluxBase();
		public static readonly SIDerivedUnitBase ElectricCharge	= new ElectricChargeBase();
		public static readonly SIDerivedUnitBase Volume			= new VolumeBase();

		/// <summary>
		/// Holds 18 entries: the SI base and derived unit bases, without the generic SIUnit base.
		/// </summary>
		private static SIUnitBase[] siUnits = new SIUnitBase[]{
			Mass, Time, Length, Current, Temperature, Intensity, Conductance,
			Frequency, Power, Pressure, Resistance, Velocity, Voltage,
			Inductance, Capacitance, MagneticFlux, ElectricCharge, Volume,
		};
		public static SIUnitBase[] SIUnits {
			get { return siUnits; }
		}

		public static readonly BinaryUnitBase BinaryUnit	= new BinaryUnitBase();
		public static readonly BinaryUnitBase Byte			= new BytesBase();

		/// <summary>
		/// Byte is the only entry; the generic BinaryUnit base is left out.
		/// </summary>
		private static BinaryUnitBase[] binaryUnits = new BinaryUnitBase[]{Byte,};
		public static BinaryUnitBase[] BinaryUnits {
			get { return binaryUnits; }
		}

		public static readonly PressurePsiBase	PressurePsi	= new PressurePsiBase();
		public static readonly PressureBarBase	PressureBar	= new PressureBarBase();

		public static readonly TemperatureFBase TemperatureF= new TemperatureFBase();

		public static readonly UnitBase Percentage	= new PercentageBase();
		public static readonly UnitBase Integer		= new IntegerBase();

		public static readonly CADBase CAD			= new CADBase();
		public static readonly ComponentValueBase ComponentValue = new ComponentValueBase();

		public static UnitBase[] Units {
			get {
				UnitBase[] retVal = new UnitBase[UnitBase.Units.Count];
				UnitBase.Units.Values.CopyTo(retVal, 0);
				return retVal;
			}
		}

		public static UnitBase Load(BinaryReader br) {
			return UnitBase.Load(br);
		}
		public static Unit LoadUnit(BinaryReader br) {
			return BrivaVik.Units.Unit.Load(br);
		}
	}
}
