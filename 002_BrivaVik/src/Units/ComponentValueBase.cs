/*
 * Converts component values between numbers and text. Parse reads an optional sign, digits, an
 * optional decimal part, an optional SI prefix and an optional unit letter. It also reads the
 * notation where the prefix or letter stands in for the decimal point, as in 4k7. The ToString
 * overloads pick an SI prefix from the base-10 logarithm of the value, or take one from the
 * caller, and append the short or long unit label. Multiplying or dividing by another unit yields
 * StaticUnits.SIUnit.
 */
using System;

namespace BrivaVik.Units
{
	[System.Serializable]
	public class ComponentValueBase : UnitBase {
		public ComponentValueBase() : base('e', "", "", "ComponentValue") { }

		public override Unit Create() { return new ComponentValue(); }

		public override Unit Create(double value) {
			return new ComponentValue(value);
		}
		/// <summary>
		/// All digits, including those after a point or after the prefix, are collected into val as
		/// one integer, and frac counts how many of them belong after the point. The result is val
		/// × factor / 10^frac.
		/// </summary>
		public override Unit Parse(string str) {
			// Uppercase K and ASCII u become the characters the prefix lookup expects.
			char[] cs = str.Trim().Replace('K', 'k').Replace('u', 'µ').ToCharArray();
			if (cs.Length == 0) throw new ArgumentException("Empty string", "str");
			int pos = 0;
			double val = 0;

			bool neg = false;
			if (cs[pos] == '-') {
				neg = true;
				pos++;
			} else if (cs[pos] == '+') {
				neg = false;
				pos++;
			}

			for (; pos < cs.Length && Char.IsDigit(cs[pos]); pos++) {
				val *= 10;
				val += cs[pos] - '0';
			}

			int frac = 0;
			if (pos < cs.Length && cs[pos] == '.') {
				pos++;
				for (; pos < cs.Length; pos++) {
					if (!Char.IsDigit(cs[pos]))	break;
					val *= 10;
					val += cs[pos] - '0';
					frac++;
					if (frac < 1) {
						throw new ArgumentException(
							"Expected digit after decimal point in string \"" + str + "\"", "str");
					}
				}
			}

			double tmp = Double.NaN;
			if (pos < cs.Length && SIPrefix.IsPrefix(cs[pos])) {
				SIPrefix p = SIPrefix.GetPrefix(cs[pos]);
				tmp = 1 / p.InvScale;
				pos++;
			}

			// Any letter here is consumed as the unit letter, whatever it is; without a prefix, it
			// sets the factor to 1.
			if (pos < cs.Length && Char.IsLetter(cs[pos])) {
				switch (cs[pos]) {
					case 'r':
					case 'c':
					case 'l':
					default:
						if (Double.IsNaN(tmp)) tmp = 1;
						pos++;
						break;
				}
			}

			// Digits after the prefix or letter count as decimals only if no point was seen. E.g.
			// 4k7 gives val 47 and frac 1, so the result is 4.7 times the prefix factor.
			if (frac == 0) {
				for (; pos < cs.Length && Char.IsDigit(cs[pos]); pos++) {
					val *= 10;
					val += cs[pos] - '0';
					frac++;
				}
			}

			if (pos < cs.Length && Char.IsLetter(cs[pos])) {
				switch (cs[pos]) {
					case 'r':
					case 'c':
					case 'l':
					default:
						if (Double.IsNaN(tmp)) tmp = 1;
						pos++;
						break;
				}
			}

			// Anything left over fails the parse, e.g. 1.2.3 stops at the second point.
			if (pos < cs.Length) {
				throw new ArgumentException(
					"Some of the input \"" + str + "\" could not be parsed", "str");
			}

			// A plain number, with neither prefix nor letter, is taken as it stands.
			if (Double.IsNaN(tmp)) tmp = 1;
			tmp /= Math.Pow(10, frac);

			val *= tmp;
			val *= neg ? -1 : 1;

			return Create(val);
		}

		/// <summary>
		/// Turns any exception from Parse into false, with u set to null.
		/// </summary>
		public override bool TryParse(string str, out Unit u) {
			try {
				u = Parse(str);
				return true;
			} catch (System.Exception) {
				u = null;
				return false;
			}
		}

		public override string ToString(double value) {
			return ToString(value, SIUnit.PrefixTypes.Short);
		}

		public override string ToString(double value, string format) {
			return ToString(value, format, SIUnit.PrefixTypes.Short);
		}

		/// <summary>
		/// Chooses the prefix whose log interval holds log10 of the magnitude and keeps about three
		/// significant figures: two decimals below 10, one below 100, none above. E.g. a scaled 4.7
		/// prints as 4.70. A value that no interval covers throws ArgumentOutOfRangeException.
		/// </summary>
		public string ToString(double value, SIUnit.PrefixTypes _prefixType) {
			if (value == 0) {
				switch (_prefixType) {
					case SIUnit.PrefixTypes.Short: return "0" + this.Symbol;
					case SIUnit.PrefixTypes.Long: return "0" + this.Name;
				}
			} else {
				if (value == 1 && _prefixType == SIUnit.PrefixTypes.Long &&
					this.NameSingular != null) {
					return "1.00" + this.NameSingular;
				}
				// Log10 is undefined for these values, so they print as plain numbers.
				if (Double.IsInfinity(value) || Double.IsNaN(value))
					return value.ToString();
				float log = (float)Math.Log10(Math.Abs(value));
				foreach (SIPrefix p in SIPrefix.Prefixes) {
					if (p.LogInterval.Includes(log)) {
						double v = value * p.InvScale;

						string str;
						if (-10 < v && v < 10) str = v.ToString("0.00");
						else if (-100 < v && v < 100) str = v.ToString("0.0");
						else str = v.ToString("0");

						switch (_prefixType) {
							case SIUnit.PrefixTypes.Short:
								return str + p.ShortPrefix + this.Symbol;
							case SIUnit.PrefixTypes.Long:
								return str + p.LongPrefix + this.Name;
						}
						throw new ArgumentOutOfRangeException("SuffixType");
					}
				}
			}
			throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// Uses the given prefix as it is; the format "0.#####" keeps up to five decimals and drops
		/// trailing zeros, so 4.7 prints as 4.7.
		/// </summary>
		public string ToString(double value, SIPrefix prefix) {
			return (value * prefix.InvScale).ToString("0.#####") + prefix.ShortPrefix + this.Symbol;
		}

		public string ToString(double value, SIPrefix prefix, SIUnit.PrefixTypes _prefixType) {
			switch (_prefixType) {
				case SIUnit.PrefixTypes.Short:
					double d = value * prefix.InvScale;
					return d.ToString("0.#####") + prefix.ShortPrefix + this.Symbol;
				case SIUnit.PrefixTypes.Long:
					return (value * prefix.InvScale).ToString("0.#####") + prefix.LongPrefix + this.Name;
			}
			throw new ArgumentOutOfRangeException("SuffixType");
		}

		/// <summary>
		/// Works like the overload without a format, but uses the caller's format and has no
		/// special case for 1, infinity or NaN.
		/// </summary>
		public string ToString(double value, string format, SIUnit.PrefixTypes _prefixType) {
			if (value == 0) {
				switch (_prefixType) {
					case SIUnit.PrefixTypes.Short: return value.ToString(format) + this.Symbol;
					case SIUnit.PrefixTypes.Long: return value.ToString(format) + this.Name;
				}
				throw new ArgumentOutOfRangeException("SuffixType");
			} else {
				float log = (float)Math.Log10(Math.Abs(value));
				foreach (SIPrefix p in SIPrefix.Prefixes) {
					if (p.LogInterval.Includes(log)) {
						switch (_prefixType) {
							case SIUnit.PrefixTypes.Short:
								return (value * p.InvScale)
									.ToString(format) + p.ShortPrefix + this.Symbol;
							case SIUnit.PrefixTypes.Long:
								return (value * p.InvScale)
									.ToString(format) + p.LongPrefix + this.Name;
						}
						throw new ArgumentOutOfRangeException("SuffixType");
					}
				}
			}
			throw new ArgumentOutOfRangeException();
		}

		public string ToString(double value, string format, SIPrefix prefix, SIUnit.PrefixTypes _prefixType) {
			switch (_prefixType) {
				case SIUnit.PrefixTypes.Short:
					double d = value * prefix.InvScale;
					return d.ToString(format) + prefix.ShortPrefix + this.Symbol;
				case SIUnit.PrefixTypes.Long:
					return (value * prefix.InvScale).ToString(format) + prefix.LongPrefix + this.Name;
			}
			throw new ArgumentOutOfRangeException("SuffixType");
		}

		/// <summary>
		/// Any product or quotient collapses to the generic SI unit, whatever the other operand is.
		/// </summary>
		protected override UnitBase Multiply(UnitBase ub) {
			return StaticUnits.SIUnit;
		}

		protected override UnitBase Divide(UnitBase ub) {
			return StaticUnits.SIUnit;
		}

	}
}
