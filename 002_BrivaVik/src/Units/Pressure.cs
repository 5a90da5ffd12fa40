/*
 * Represents a pressure in pascals together with the unit descriptor behind it. Pressure provides
 * sign change, addition and subtraction, each building a new instance from Value, and it takes its
 * unit descriptor from StaticUnits.Pressure. PressureBase defines the pascal as mass divided by
 * length and by time twice, and creates Pressure instances.
 */
using System;

namespace BrivaVik.Units
{
	public class Pressure: SIDerivedUnit
	{
		public static Pressure operator -(Pressure v) { return new Pressure(-v.Value); }
		public static Pressure operator +(Pressure v0,Pressure v1)
		{
			// Both operands must be non-null, or the sum is not formed.
			if(ReferenceEquals(v0,null) || ReferenceEquals(v1,null)) throw new ArgumentNullException();
			return new Pressure(v0.Value+v1.Value);
		}
		public static Pressure operator -(Pressure v0,Pressure v1)
		{
			if(ReferenceEquals(v0,null) || ReferenceEquals(v1,null)) throw new ArgumentNullException();
			return new Pressure(v0.Value-v1.Value);
		}

		protected override UnitBase unitBase { get { return StaticUnits.Pressure; } }

		public Pressure() { }
		public Pressure(double value): base(value) { }
		public Pressure(SIUnit.PrefixTypes st): base(st) { }
		public Pressure(SIUnit.PrefixTypes st,float value): base(st,value) { }
		public Pressure(Pressure unit): base(unit) { }
		protected override object clone() { return new Pressure(this); }
	}

	[Serializable]
	class PressureBase: SIDerivedUnitBase
	{
		public PressureBase(): base('p',"Pressure","Pa","pascal")
		{
			// kg / (m · s²) is the pascal; the prefixed-unit lists share the same arrays as the
			// base lists.
			mulBaseUnit=new SIBaseUnitBase[] { StaticUnits.Mass };
			divBaseUnit=new SIBaseUnitBase[] { StaticUnits.Length,StaticUnits.Time,StaticUnits.Time };
			mulPrefUnit=mulBaseUnit;
			divPrefUnit=divBaseUnit;
		}

		public override Unit Create() { return new Pressure(); }
		public override Unit Create(double value) { return new Pressure(value); }
	}
}
