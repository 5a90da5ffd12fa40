/*
 * Represents inductance as an SI derived unit whose metadata comes from StaticUnits.Inductance.
 * Negation, sums and differences keep the Inductance type, while dividing two inductances gives a
 * plain SIUnit ratio.
 */
using System;

namespace BrivaVik.Units {
	public class Inductance: SIDerivedUnit {
		public static Inductance operator -(Inductance t) { return new Inductance(-t.Value); }

		public static Inductance operator +(Inductance t0,Inductance t1) { return new Inductance(t0.Value+t1.Value); }
		public static Inductance operator -(Inductance t0,Inductance t1) { return new Inductance(t0.Value-t1.Value); }

		public static SIUnit operator /(Inductance t0,Inductance t1) { return new SIUnit(t0.Value/t1.Value); }

		public static explicit operator double(Inductance u) { return u.Value; }
		public static explicit operator Inductance(double value) { return new Inductance(value); }

		protected override UnitBase unitBase { get { return StaticUnits.Inductance; } }

		public Inductance() { }
		public Inductance(Inductance unit): base(unit) { }
		public Inductance(double value): base(value) { }
		public Inductance(SIUnit.PrefixTypes st): base(st) { }
		public Inductance(SIUnit.PrefixTypes st,double value): base(st,value) { }

		/// <summary>
		/// Goes through the virtual clone, which builds the copy with the copy constructor.
		/// </summary>
		public new Inductance Clone() { return (Inductance)clone(); }
		protected override object clone() { return new Inductance(this); }
	}

	[Serializable]
	class InductanceBase: SIDerivedUnitBase {
		/// <summary>
		/// The base units multiply to kg·m² over s²·A², which is the SI breakdown of the henry; the
		/// prefixed form is magnetic flux over current.
		/// </summary>
		public InductanceBase(): base('L',"Inductance","H","henry") {
			mulBaseUnit=new SIBaseUnitBase[] { StaticUnits.Mass,StaticUnits.Length,StaticUnits.Length,};
			divBaseUnit=new SIBaseUnitBase[] { StaticUnits.Time,StaticUnits.Time,StaticUnits.Current,StaticUnits.Current};
			mulPrefUnit=new SIUnitBase[] { StaticUnits.MagneticFlux };
			divPrefUnit=new SIUnitBase[] { StaticUnits.Current };
		}

		public override Unit Create() { return new Inductance(); }
		public override Unit Create(double value) { return new Inductance(value); }
	}
}
