/*
 * Length is a value unit whose shared unit description comes from StaticUnits.Length. LengthBase
 * describes the metre, and its Create methods return new Length instances.
 */
using System;
using BrivaVik.Units;

namespace BrivaVik.Units
{
	public class Length : SIBaseUnit
	{
		protected override UnitBase unitBase
		{
			get { return StaticUnits.Length; }
		}
		public Length() : base()
		{
		}
		public Length(double value) : base(value)
		{
		}
	}
	
	[Serializable()]
	internal class LengthBase : SIBaseUnitBase
	{
		public LengthBase() : base('l',"Length","m","metre")	{}
		
		public override Unit Create()
		{
			return new Length();
		}
		public override Unit Create(double value)
		{
			return new Length(value);
		}
	}
}
