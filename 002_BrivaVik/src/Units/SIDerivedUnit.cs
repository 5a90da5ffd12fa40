/*
 * Arithmetic for SI quantities whose unit is a product and quotient of base units, held as a
 * numerator array (Mul) and a denominator array (Div) of SIBaseUnitBase. Addition, subtraction and
 * negation keep the unit and change only Value, after checking that both operands share runtime
 * type and base. Multiplication and division combine the operands' arrays into a new unit
 * description, pass it to SIDerivedUnits.Create, and let the resulting base create the result from
 * the combined value. The unit description comes either from the _unitBase field or, in subclasses
 * such as Velocity, from an override of unitBase.
 */
using System;
using System.Collections.Generic;

namespace BrivaVik.Units
{
	public class SIDerivedUnit : SIUnit
	{
		/// <summary>
		/// Cloning first keeps the runtime type and base of u, so negating a subclass value yields
		/// the same subclass.
		/// </summary>
		public static SIDerivedUnit operator -(SIDerivedUnit u)
		{
			SIDerivedUnit u2 = u.Clone();
			u2.Value = -(u2.Value);
			return u2;
		}

		public static SIDerivedUnit operator +(SIDerivedUnit u0, SIDerivedUnit u1)
		{
			// The casts select Unit's ==, which starts with a reference check, so this is a plain
			// null test.
			if ((Unit)u0 == (Unit)null)
				throw new ArgumentNullException("u0");
			if ((Unit)u1 == (Unit)null)
				throw new ArgumentNullException("u1");

			// Requires the same runtime type and equal bases; the result clones u0, so it keeps
			// u0's base.
			if (u0.GetType() == u1.GetType() && object.Equals(u0.Base, u1.Base))
			{
				SIDerivedUnit u = u0.Clone();
				u.Value = u0.Value + u1.Value;
				return u;
			}
			else
			{
				throw new Exception("u0 (" + u0.GetType() + ") and u1 (" + u1.GetType() + ") are of different types");
			}
		}

		public static SIDerivedUnit operator -(SIDerivedUnit u0, SIDerivedUnit u1)
		{
			if ((Unit)u0 == (Unit)null)
				throw new ArgumentNullException("u0");
			if ((Unit)u1 == (Unit)null)
				throw new ArgumentNullException("u1");

			if (u0.GetType() == u1.GetType() && object.Equals(u0.Base, u1.Base))
			{
				SIDerivedUnit u = u0.Clone();
				u.Value = u0.Value - u1.Value;
				return u;
			}
			else
			{
				throw new Exception("u0 (" + u0.GetType() + ") and u1 (" + u1.GetType() + ") are of different types");
			}
		}

		public static SIUnit operator *(SIDerivedUnit u0, SIDerivedUnit u1)
		{
			return Multiply(u0, u1);
		}

		public static SIUnit operator *(SIDerivedUnit u0, SIBaseUnit u1)
		{
			return Multiply(u0, u1);
		}

		public static SIUnit operator *(SIBaseUnit u0, SIDerivedUnit u1)
		{
			// A product does not depend on order, so the derived operand goes first to reuse
			// Multiply(SIDerivedUnit, SIBaseUnit).
			return Multiply(u1, u0);
		}

		public static SIUnit operator /(SIDerivedUnit u0, SIDerivedUnit u1)
		{
			return Divide(u0, u1);
		}

		/// <summary>
		/// Flattens each operand into numerator and denominator arrays: a base unit becomes itself
		/// over an empty array, and a derived unit contributes its own Mul and Div. The arrays are
		/// joined in operand order, without sorting and without cancelling shared factors. Example:
		/// u0 = 2 of a/b times u1 = 3 of base unit c gives numerators [a, c], denominators [b] and
		/// value 6.
		/// </summary>
		public static SIUnit Multiply(SIUnit u0, SIUnit u1)
		{
			SIBaseUnitBase[] mu0 = null, du0 = null;
			if (u0.Base is SIBaseUnitBase)
			{
				mu0 = new SIBaseUnitBase[] { (SIBaseUnitBase)u0.Base };
				du0 = new SIBaseUnitBase[] { };
			}
			else if (u0.Base is SIDerivedUnitBase)
			{
				mu0 = ((SIDerivedUnitBase)u0.Base).Mul;
				du0 = ((SIDerivedUnitBase)u0.Base).Div;
			}

			SIBaseUnitBase[] mu1 = null, du1 = null;
			if (u1.Base is SIBaseUnitBase)
			{
				mu1 = new SIBaseUnitBase[] { (SIBaseUnitBase)u1.Base };
				du1 = new SIBaseUnitBase[] { };
			}
			else if (u1.Base is SIDerivedUnitBase)
			{
				mu1 = ((SIDerivedUnitBase)u1.Base).Mul;
				du1 = ((SIDerivedUnitBase)u1.Base).Div;
			}

			// Combine the base units to an array of base units
			SIBaseUnitBase[] ubs = new SIBaseUnitBase[mu0.Length + mu1.Length];
			mu0.CopyTo(ubs, 0);
			mu1.CopyTo(ubs, mu0.Length);
			SIBaseUnitBase[] db = new SIBaseUnitBase[du0.Length + du1.Length];
			du0.CopyTo(db, 0);
			du1.CopyTo(db, du0.Length);

			SIUnitBase ub = SIDerivedUnits.Create(ubs, db);

			return (SIUnit)ub.Create(u0.Value * u1.Value);
		}

		/// <summary>
		/// Both arrays are built with merge, which sorts them, so a·b and b·a give the same order
		/// of base units. This overload casts Base to SIDerivedUnitBase, so both operands must
		/// carry a derived base.
		/// </summary>
		public static SIUnit Multiply(SIDerivedUnit u0, SIDerivedUnit u1)
		{
			SIUnitBase ub = SIDerivedUnits.Create(merge(((SIDerivedUnitBase)u0.Base).Mul, ((SIDerivedUnitBase)u1.Base).Mul), merge(((SIDerivedUnitBase)u0.Base).Div, ((SIDerivedUnitBase)u1.Base).Div));

			return (SIUnit)ub.Create(u0.Value * u1.Value);
		}

		public static SIUnit Multiply(SIDerivedUnit u0, SIBaseUnit u1)
		{
			// The base unit joins u0's numerators, and u0's denominator array is passed on as it
			// is.
			SIUnitBase ub = SIDerivedUnits.Create(merge(((SIDerivedUnitBase)u0.Base).Mul, (SIBaseUnitBase)u1.Base), ((SIDerivedUnitBase)u0.Base).Div);

			return (SIUnit)ub.Create(u0.Value * u1.Value);
		}

		/// <summary>
		/// Division flips u1's fraction: u1's denominators join the numerator and its numerators
		/// join the denominator. Example: u0 = 6 of a/b divided by u1 = 3 of c/d gives numerators
		/// [a, d], denominators [b, c] and value 2.
		/// </summary>
		public static SIUnit Divide(SIUnit u0, SIUnit u1)
		{
			SIBaseUnitBase[] mu0 = null, du0 = null;
			if (u0.Base is SIBaseUnitBase)
			{
				mu0 = new SIBaseUnitBase[] { (SIBaseUnitBase)u0.Base };
				du0 = new SIBaseUnitBase[] { };
			}
			else if (u0.Base is SIDerivedUnitBase)
			{
				mu0 = ((SIDerivedUnitBase)u0.Base).Mul;
				du0 = ((SIDerivedUnitBase)u0.Base).Div;
			}

			SIBaseUnitBase[] mu1 = null, du1 = null;
			if (u1.Base is SIBaseUnitBase)
			{
				mu1 = new SIBaseUnitBase[] { (SIBaseUnitBase)u1.Base };
				du1 = new SIBaseUnitBase[] { };
			}
			else if (u1.Base is SIDerivedUnitBase)
			{
				mu1 = ((SIDerivedUnitBase)u1.Base).Mul;
				du1 = ((SIDerivedUnitBase)u1.Base).Div;
			}

			// Combine the base units to an array of base units

			SIBaseUnitBase[] ubs = new SIBaseUnitBase[mu0.Length + du1.Length];
			mu0.CopyTo(ubs, 0);
			du1.CopyTo(ubs, mu0.Length);
			SIBaseUnitBase[] db = new SIBaseUnitBase[du0.Length + mu1.Length];
			du0.CopyTo(db, 0);
			mu1.CopyTo(db, du0.Length);

			SIUnitBase ub = SIDerivedUnits.Create(ubs, db);
			return (SIUnit)ub.Create(u0.Value / u1.Value);
		}

		public static SIUnit Divide(SIDerivedUnit u0, SIDerivedUnit u1)
		{
			// This is the same flip as in the SIUnit overload, but merge sorts the combined
			// arrays.
			SIUnitBase ub = SIDerivedUnits.Create(merge(((SIDerivedUnitBase)u0.Base).Mul, ((SIDerivedUnitBase)u1.Base).Div), merge(((SIDerivedUnitBase)u0.Base).Div, ((SIDerivedUnitBase)u1.Base).Mul));

			return (SIUnit)ub.Create(u0.Value / u1.Value);
		}

		public static SIUnit Divide(SIDerivedUnit u0, SIBaseUnit u1)
		{
			// Dividing by a base unit adds it to u0's denominators and leaves the numerators
			// unchanged.
			SIUnitBase ub = SIDerivedUnits.Create(((SIDerivedUnitBase)u0.Base).Mul, merge(((SIDerivedUnitBase)u0.Base).Div, (SIBaseUnitBase)u1.Base));

			return (SIUnit)ub.Create(u0.Value / u1.Value);
		}

		public static SIUnit Divide(SIBaseUnit u0, SIDerivedUnit u1)
		{
			// The base unit u0 is a numerator, u1's denominators move up beside it, and u1's
			// numerators become the denominator.
			SIUnitBase ub = SIDerivedUnits.Create(merge(((SIDerivedUnitBase)u1.Base).Div, (SIBaseUnitBase)u0.Base), ((SIDerivedUnitBase)u1.Base).Mul);

			return (SIUnit)ub.Create(u0.Value / u1.Value);
		}

		/// <summary>
		/// Returns a new array holding a0 plus b, sorted with the default comparer for
		/// SIBaseUnitBase; a0 itself is left unchanged.
		/// </summary>
		private static SIBaseUnitBase[] merge(SIBaseUnitBase[] a0, SIBaseUnitBase b)
		{
			SIBaseUnitBase[] na = new SIBaseUnitBase[a0.Length + 1];
			a0.CopyTo(na, 0);
			na[na.Length - 1] = b;

			Array.Sort<SIBaseUnitBase>(na);

			return na;
		}

		/// <summary>
		/// Joins a0 and a1 into a new array and sorts it, so the result does not depend on which
		/// operand came first.
		/// </summary>
		private static SIBaseUnitBase[] merge(SIBaseUnitBase[] a0, SIBaseUnitBase[] a1)
		{
			SIBaseUnitBase[] na = new SIBaseUnitBase[a0.Length + a1.Length];
			a0.CopyTo(na, 0);
			a1.CopyTo(na, a0.Length);

			Array.Sort<SIBaseUnitBase>(na);

			return na;
		}

		/// <summary>
		/// Holds the composite base for instances built with an explicit base. The protected
		/// constructors leave it null, and subclasses such as Velocity instead supply their base by
		/// overriding unitBase.
		/// </summary>
		protected SIDerivedUnitBase _unitBase;

		protected override UnitBase unitBase
		{
			get
			{
				return _unitBase;
			}
		}


		protected SIDerivedUnit()
			: base()
		{
		}

		protected SIDerivedUnit(double value)
			: base(value)
		{
		}

		protected SIDerivedUnit(SIUnit.PrefixTypes st)
			: base(st)
		{
		}

		protected SIDerivedUnit(SIUnit.PrefixTypes st, double value)
			: base(st, value)
		{
		}

		/// <summary>
		/// Value starts at 0 through SIUnit's parameterless constructor.
		/// </summary>
		public SIDerivedUnit(SIDerivedUnitBase unitBase)
		{
			_unitBase = unitBase;
		}

		/// <summary>
		/// Shares u's base object, while SIUnit's copy constructor copies the value.
		/// </summary>
		public SIDerivedUnit(SIDerivedUnit u)
			: base(u)
		{
			_unitBase = u._unitBase;
		}

		public SIDerivedUnit(SIDerivedUnitBase unitBase, double value)
			: base(value)
		{
			_unitBase = unitBase;
		}

		public SIDerivedUnit(SIDerivedUnitBase unitBase, SIUnit.PrefixTypes st)
			: base(st)
		{
			_unitBase = unitBase;
		}

		public SIDerivedUnit(SIDerivedUnitBase unitBase, SIUnit.PrefixTypes st, double value)
			: base(st, value)
		{
			_unitBase = unitBase;
		}

		public SIDerivedUnit Clone()
		{
			return (SIDerivedUnit)clone();
		}

		/// <summary>
		/// Subclasses override this, as Velocity does, so that Clone, and with it negation, + and
		/// -, keeps the subclass type that + and - compare.
		/// </summary>
		protected override object clone()
		{
			return new SIDerivedUnit(this);
		}
	}
}
