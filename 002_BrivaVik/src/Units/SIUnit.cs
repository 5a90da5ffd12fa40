/*
 * Dimensionless SI value that also dispatches products and quotients of SI units by their runtime
 * type, and picks an SI prefix from the magnitude of a value. Base-by-base cases go to
 * SIBaseUnit's operators, while mixed and derived cases go to SIDerivedUnit's Multiply and Divide
 * overloads.
 */
using System;

namespace BrivaVik.Units
{
	public class SIUnit : Unit
	{
		public enum PrefixTypes { Short, Long };

		public static PrefixTypes DefaultSuffixType = PrefixTypes.Short;

		/// <summary>
		/// An operand that is neither an SIBaseUnit nor an SIDerivedUnit, such as a plain SIUnit,
		/// throws ArgumentException naming that operand.
		/// </summary>
		public static SIUnit operator *(SIUnit u0, SIUnit u1)
		{
			if (u0 is SIBaseUnit)
			{
				if (u1 is SIBaseUnit)
				{
					return ((SIBaseUnit)u0) * ((SIBaseUnit)u1);
				}

				if (u1 is SIDerivedUnit)
				{
					return SIDerivedUnit.Multiply((SIDerivedUnit)u1, (SIBaseUnit)u0);
				}

				throw new ArgumentException("u1");
			}

			if (u0 is SIDerivedUnit)
			{
				if (u1 is SIBaseUnit)
				{
					return SIDerivedUnit.Multiply((SIDerivedUnit)u0, (SIBaseUnit)u1);
				}

				if (u1 is SIDerivedUnit)
				{
					return SIDerivedUnit.Multiply((SIDerivedUnit)u0, (SIDerivedUnit)u1);
				}

				throw new ArgumentException("u1");
			}

			throw new ArgumentException("u0");
		}

		/// <summary>
		/// Order matters for division, so base/derived and derived/base go to separate Divide
		/// overloads.
		/// </summary>
		public static SIUnit operator /(SIUnit u0, SIUnit u1)
		{
			if (u0 is SIBaseUnit)
			{
				if (u1 is SIBaseUnit)
				{
					return ((SIBaseUnit)u0) / ((SIBaseUnit)u1);
				}

				if (u1 is SIDerivedUnit)
				{
					return SIDerivedUnit.Divide((SIBaseUnit)u0, (SIDerivedUnit)u1);
				}

				throw new ArgumentException("u1");
			}

			if (u0 is SIDerivedUnit)
			{
				if (u1 is SIBaseUnit)
				{
					return SIDerivedUnit.Divide((SIDerivedUnit)u0, (SIBaseUnit)u1);
				}

				if (u1 is SIDerivedUnit)
				{
					return SIDerivedUnit.Divide((SIDerivedUnit)u0, (SIDerivedUnit)u1);
				}

				throw new ArgumentException("u1");
			}

			throw new ArgumentException("u0");
		}

		public static explicit operator SIUnit(double d)
		{
			return new SIUnit(d);
		}

		/// <summary>
		/// This is read from DefaultSuffixType as each instance is created, so changing the default
		/// affects only later instances; the PrefixTypes constructors override it.
		/// </summary>
		protected PrefixTypes _prefixType = DefaultSuffixType;

		/// <summary>
		/// Zero returns NoPrefix before the logarithm is taken, since log10(0) would be negative
		/// infinity. Otherwise the first prefix in SIPrefix.Prefixes whose LogInterval includes
		/// log10(|value|) wins (0.005 gives about -2.3), and the result is null if none matches.
		/// </summary>
		public static SIPrefix GetPrefix(double value)
		{
			if (value == 0)
				return SIPrefix.NoPrefix;

			float logIndex = (float)(Math.Log10(Math.Abs(value)));

			foreach (SIPrefix sip in SIPrefix.Prefixes)
				if (sip.LogInterval.Includes(logIndex))
					return sip;

			return null;
		}

		protected override UnitBase unitBase
		{
			get
			{
				return StaticUnits.SIUnit;
			}
		}

		public virtual SIPrefix Prefix
		{
			get
			{
				if (_value == 0)
					return SIPrefix.NoPrefix;

				float logIndex = (float)(Math.Log10(Math.Abs(_value)));

				foreach (SIPrefix sip in SIPrefix.Prefixes)
					if (sip.LogInterval.Includes(logIndex))
						return sip;

				return null;
			}
		}

		public SIUnit()
		{
		}

		/// <summary>
		/// Copies only _value, so _prefixType keeps the current default.
		/// </summary>
		public SIUnit(SIUnit u)
		{
			_value = u._value;
		}

		public SIUnit(double value)
		{
			_value = value;
		}

		public SIUnit(SIUnit.PrefixTypes st)
		{
			_prefixType = st;
		}

		public SIUnit(SIUnit.PrefixTypes st, double f)
		{
			_prefixType = st;
			_value = f;
		}

		public SIUnit Clone()
		{
			return (SIUnit)clone();
		}

		/// <summary>
		/// Always formats with the short prefix type, whatever _prefixType holds. The cast requires
		/// the unit base to be an SIUnitBase.
		/// </summary>
		public string ToString(string format, SIPrefix prefix)
		{
			return ((SIUnitBase)unitBase).ToString(_value, format, prefix, PrefixTypes.Short);
		}

		public string ToString(string format, SIPrefix prefix, SIUnit.PrefixTypes prefixType)
		{
			return ((SIUnitBase)unitBase).ToString(_value, format, prefix, prefixType);
		}

		protected override object clone()
		{
			return new SIUnit(this);
		}
	}
}
