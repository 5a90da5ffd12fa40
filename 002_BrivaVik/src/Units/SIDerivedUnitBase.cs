/*
 * Describes a derived SI unit as a numerator and a denominator array of base units. The public
 * constructors build the symbol and name from those arrays, while subclasses such as VelocityBase
 * pass fixed text and fill the arrays afterwards. Equality compares the two arrays as unordered
 * multisets of the same instances, and the hash is kept consistent with that. Create hands out
 * unit values bound to this definition.
 */
using System;

namespace BrivaVik.Units
{
	public class SIDerivedUnitBase : SIUnitBase
	{
		#region Fields
		protected SIBaseUnitBase[] mulBaseUnit;
		protected SIBaseUnitBase[] divBaseUnit;

		protected SIUnitBase[] mulPrefUnit;
		protected SIUnitBase[] divPrefUnit;
		#endregion

		#region Properties
		/// <summary>
		/// Returns a shallow copy, so callers cannot reorder or replace the stored array, though
		/// the elements are shared.
		/// </summary>
		public SIBaseUnitBase[] Mul
		{
			get { return (SIBaseUnitBase[])mulBaseUnit.Clone(); }
		}
		public SIBaseUnitBase[] Div
		{
			get { return (SIBaseUnitBase[])divBaseUnit.Clone(); }
		}
		#endregion

		#region General Methods
		protected SIDerivedUnitBase(char saveID, string quantity, string symbol, string name) : base(saveID, quantity, symbol, name) { }

		public SIDerivedUnitBase(SIBaseUnitBase[] mul, SIBaseUnitBase[] div)
			: base('d', "Derived unit", CreateSymbol(mul, div), ArrayTools.ToString<SIBaseUnitBase>(mul) + "/" + ArrayTools.ToString<SIBaseUnitBase>(div))
		{
			// The arrays passed in are stored without copying, so later changes by the caller show
			// through here.
			mulBaseUnit = mul;
			divBaseUnit = div;
		}
		public SIDerivedUnitBase(char saveID, string quantity, SIBaseUnitBase[] mul, SIBaseUnitBase[] div)
			: base(saveID, quantity, CreateSymbol(mul, div), ArrayTools.ToString<SIBaseUnitBase>(mul) + "/" + ArrayTools.ToString<SIBaseUnitBase>(div))
		{
			mulBaseUnit = mul;
			divBaseUnit = div;
		}
		public override Unit Create() { return new SIDerivedUnit(this); }
		public override Unit Create(double value) { return new SIDerivedUnit(this, value); }

		/// <summary>
		/// Two derived units are equal when both arrays hold the same base-unit instances, in any
		/// order, so {m, s} and {s, m} are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this, obj)) return true;
			if (obj is SIDerivedUnitBase)
			{
				SIDerivedUnitBase b = (SIDerivedUnitBase)obj;
				return this.equals(mulBaseUnit, b.mulBaseUnit) && this.equals(divBaseUnit, b.divBaseUnit);
			}
			return false;
		}
		/// <summary>
		/// Sums the element hashes, so that equal units in any order hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			foreach (SIBaseUnitBase u in mulBaseUnit) hash += u.GetHashCode();
			// Denominator hashes are subtracted, so a base unit present once in both arrays
			// cancels out of the hash.
			foreach (SIBaseUnitBase u in divBaseUnit) hash -= u.GetHashCode();
			return hash;
		}
		#endregion
		#region Operator Methods
		protected override UnitBase Multiply(UnitBase ub)
		{
			// Any product gives the generic SI unit, whatever the operand.
			return StaticUnits.SIUnit;
		}
		protected override UnitBase Divide(UnitBase ub)
		{
			return StaticUnits.SIUnit;
		}
		#endregion

		#region Auxiliary Methods
		private static string CreateSymbol(SIBaseUnitBase[] mul, SIBaseUnitBase[] div)
		{
			string[] mulstr = new string[mul.Length];
			for (int a = 0; a < mul.Length; a++)
			{
				mulstr[a] = mul[a].Symbol;
			}
			string[] divstr = new string[div.Length];
			for (int a = 0; a < div.Length; a++)
			{
				divstr[a] = div[a].Symbol;
			}

			// Examples: mul {m}, div {s} gives "m/s"; mul empty, div {s} gives "1/s"; both empty
			// gives "".
			if (mulstr.Length > 0 && divstr.Length > 0)
				return ArrayTools.ToString<string>(mulstr, "", "", "") + "/" + ArrayTools.ToString<string>(divstr, "", "", "");
			else if (mulstr.Length > 0)
				return ArrayTools.ToString<string>(mulstr, "", "", "");
			else if (divstr.Length > 0)
				return "1/" + ArrayTools.ToString<string>(divstr, "", "", "");
			return "";
		}
		/// <summary>
		/// Each match is removed from a working copy of b1, so duplicates must match in count. For
		/// example, {m, m} against {m, s} finds m, then fails on the second m.
		/// </summary>
		private bool equals(SIBaseUnitBase[] b0, SIBaseUnitBase[] b1)
		{
			if (b0.Length != b1.Length) return false;
			System.Collections.Generic.List<SIBaseUnitBase> rest = new System.Collections.Generic.List<SIBaseUnitBase>(b1);
			for (int a = 0; a < b0.Length; a++)
			{
				int i = rest.FindIndex(u => object.ReferenceEquals(u, b0[a]));
				if (i < 0) return false;
				rest.RemoveAt(i);
			}
			return true;
		}
		#endregion
	}
	[Serializable]
	class VelocityBase : SIDerivedUnitBase
	{
		public VelocityBase()
			: base('v', "Velocity", "m/s", "meter per second")
		{
			// The base constructor has already run with the literal "m/s", so these arrays affect
			// only equality, hashing and Mul/Div, not the symbol. The preferred-unit fields share
			// the same array instances.
			mulPrefUnit = mulBaseUnit = new SIBaseUnitBase[] { StaticUnits.Length };
			divPrefUnit = divBaseUnit = new SIBaseUnitBase[] { StaticUnits.Time };
		}
		/// <summary>
		/// Overrides the base class, so values come back as Velocity rather than a generic
		/// SIDerivedUnit.
		/// </summary>
		public override Unit Create() { return new Velocity(); }
		public override Unit Create(double value) { return new Velocity(value); }
	}
}
