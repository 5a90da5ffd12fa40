using System;

namespace BrivaVik.Units
{
	/// <summary>
	/// Base unit of a SI Unit.  Instances of this class are unique and constant; only one instance of a particular unit definition will ever exist.
	/// </summary>
	[Serializable]
	public class SIUnitBase : UnitBase
	{
		#region Fields

		SIUnit unit;
		
		#endregion

		#region General Methods

		/// <summary>
		/// Both operators defer to the virtual Multiply and Divide, so the class of the left
		/// operand decides the result.
		/// </summary>
		public static UnitBase operator *(SIUnitBase u0, SIUnitBase u1) { return u0.Multiply(u1); }
		public static UnitBase operator /(SIUnitBase u0, SIUnitBase u1) { return u0.Divide(u1); }
		public SIUnitBase() : base('!', null, null, null)
		{
			unit = null;
		}
		public SIUnitBase(SIUnit unit, char saveID, string quantity, string symbol, string nameSingular, string name)
			: base(saveID, quantity, symbol, nameSingular, name)
		{
			this.unit = unit;
		}
		public SIUnitBase(SIUnit unit, char saveID, string quantity, string symbol, string name)
			: base(saveID, quantity, symbol, name)
		{
			this.unit = unit;
		}
		protected SIUnitBase(char saveID, string quantity, string symbol, string nameSingular, string name) : base(saveID, quantity, symbol, nameSingular, name) { }
		protected SIUnitBase(char saveID, string quantity, string symbol, string name) : base(saveID, quantity, symbol, name) { }
		public override Unit Create() { return new SIUnit(); }
		public override Unit Create(double value) { return new SIUnit(value); }
		/// <summary>
		/// Returns a value of this unit from text holding a number, a prefix, a unit name or
		/// symbol, or a mix. Throws ArgumentException when nothing fits. In the auto-detect branch,
		/// text that is empty after trimming fails when its last character is read.
		/// </summary>
		public override Unit Parse(String str)
		{
			// Trimming first keeps trailing spaces from hiding a unit suffix from EndsWith and
			// from the last-character test.
			str = str.Trim();

			// This is a reference comparison. Only the generic SI unit instance auto-detects;
			// every other unit reads the text as itself.
			if (this == StaticUnits.SIUnit)
			{
				//attempt to auto detect what unit type this is.

				//attempt to get the last character
				char c = str[str.Length - 1];
				// A trailing digit means there is no unit or prefix text, so the whole string must
				// be a plain number.
				if (char.IsDigit(c))
				{
					//the string doesnt end with a unit, then it must be a fundamental SI unit
					double value;
					if (double.TryParse(str, out value))
					{
						return this.Create(value);
					}
					throw new ArgumentException("Could not parse \"" + str + "\"");
				}
				else if (SIPrefix.IsPrefix(c) || c == 'u' /*allow 'u' instead of 'µ'*/)
				{
					//it ends with a prefix, just parse it as a fundamental SI unit.
					return this.Create(parse(str));
				}

				// The first unit whose TryParse succeeds wins, so the order of StaticUnits.SIUnits
				// decides ambiguous text.
				foreach (SIUnitBase scurrentUnit in StaticUnits.SIUnits)
				{
					Unit u;
					if (scurrentUnit.TryParse(str, out u))
					{
						return u;
					}
				}
				throw new ArgumentException("Could not parse \"" + str + "\"");
			}
			else
			{
				//check name
				if (str.EndsWith(this.Name))
				{
					// A bare unit name with no number means one of the unit.
					if (str == this.Name)
						return Create(1);

					// The rest, such as "5 kilo" from "5 kilometers", goes to parse, which reads
					// an optional prefix. Names are tested before the symbol, so text ending in a
					// full name is split off as that name.
					return this.Create(parse(str.Substring(0, str.Length - this.Name.Length)));
				}

				//check singular name
				if (this.NameSingular != null && str.EndsWith(this.NameSingular))
				{
					if (str == this.NameSingular)
						return Create(1);

					return this.Create(parse(str.Substring(0, str.Length - this.NameSingular.Length)));
				}

				//check symbol
				if (str.EndsWith(this.Symbol))
				{
					if (str == this.Symbol)
						return Create(1);

					return this.Create(parse(str.Substring(0, str.Length - this.Symbol.Length)));
				}


				// With no unit text at all, the number and any prefix are taken to be in this
				// unit.
				return this.Create(parse(str));
			}
		}

		/// <summary>
		/// parses the given string into a fundamental SI unit.
		/// </summary>
		/// <returns>A parsed value</returns>
		protected static double parse(string str)
		{
			double value;
			// Plain numbers skip the prefix search.
			if (double.TryParse(str, out value))
				return value;

			//remove any whitespace at the end of the string
			str = str.TrimEnd(new char[] { });

			// "u" stands in for "µ". It is checked before the prefix tables, so it is accepted
			// whatever they hold.
			if (str.EndsWith("u"))
			{
				decimal v = 1.0M;
				// A bare prefix with no number means 1 of that prefix.
				if (str != "u")
				{
					v = decimal.Parse(str.Substring(0, str.Length - "u".Length));
				}
				return (double)((decimal)v / (decimal)SIPrefix.Micro.InvScale);
			}

			//no straight up name, lets try and parse the unit into its respective base type
			
			//check the short prefixes first
			for (int i = 1; i < SIPrefix.Prefixes.Length; i++)
			{
				// The first prefix in array order whose short form ends the text wins.
				if (str.EndsWith(SIPrefix.Prefixes[i].ShortPrefix))
				{
					//this units prefix
					decimal v = 1.0M;
					if (str != SIPrefix.Prefixes[i].ShortPrefix)
					{
						v = decimal.Parse(str.Substring(0, str.Length - SIPrefix.Prefixes[i].ShortPrefix.Length));
					}
					// Dividing by InvScale undoes the multiplication in ToString, so an InvScale
					// of 0.001 turns "5 k" into 5000. Decimal arithmetic avoids binary rounding
					// until the final cast. decimal.Parse throws on a malformed number part.
					return (double)((decimal)v / (decimal)SIPrefix.Prefixes[i].InvScale);
				}
			}

			//now the long prefixes, a little more ambiguous
			for (int i = 1; i < SIPrefix.Prefixes.Length; i++)
			{
				if (str.EndsWith(SIPrefix.Prefixes[i].LongPrefix))
				{
					//this units prefix
					decimal v = 1.0M;
					if (str != SIPrefix.Prefixes[i].LongPrefix)
					{
						v = decimal.Parse(str.Substring(0, str.Length - SIPrefix.Prefixes[i].LongPrefix.Length));
					}
					return (double)((decimal)v / (decimal)SIPrefix.Prefixes[i].InvScale);
				}
			}
			// Reached when the text is neither a number nor ends in a known prefix.
			throw new ArgumentException("str");
		}	
		/// <summary>
		/// Converts to a string representation using the default suffix type.
		/// </summary>
		public override string ToString(double value) { return this.ToString(value, SIUnit.PrefixTypes.Short); }
		/// <summary>
		/// Converts to a string representation automatically selecting a prefix.
		/// </summary>
		public override string ToString(double value, int significantDigits) { return ToString(value, significantDigits, SIUnit.PrefixTypes.Short); }
		/// <summary>
		/// Convers to a stirg representation using the given format and automatically selecting a prefix.
		/// </summary>
		public override string ToString(double value, string format) { return ToString(value, format, SIUnit.PrefixTypes.Short); }
		/// <summary>
		/// Converts to a string representation automatically selecting a prefix (using 3 significant digits).
		/// </summary>
		public string ToString(double value, SIUnit.PrefixTypes _prefixType) { return ToString(value, 3, _prefixType); }
		/// <summary>
		/// Converts to a string representation automatically selecting a prefix.
		/// </summary>
		public string ToString(double value, int significantDigits, SIUnit.PrefixTypes _prefixType)
		{
			// At least one digit is needed for the format built below.
			if (significantDigits < 1) throw new ArgumentOutOfRangeException("significantDigits", "significantDigits must not be < 0");
			if (_prefixType != SIUnit.PrefixTypes.Short && _prefixType != SIUnit.PrefixTypes.Long)
				throw new ArgumentOutOfRangeException("_prefixType", "Unknown prefix type.");


			// 1.97
			// ^^^^ significantDigits of 3

			// 19.7
			// ^^^^ significantDigits of 3

			// 0.00197 
			//  ^^^^^^ significantDigits of 3

			char[] d = new char[1 + significantDigits];
			// d becomes a custom format with one '0' per digit plus one slot later turned into
			// '.'. For 3 digits, "0000" becomes "0.00" or "00.0".
			for (int i = 0; i < d.Length; i++) d[i] = '0';

			string unit = this.Symbol;
			if (_prefixType == SIUnit.PrefixTypes.Long)
				unit = this.Name;

			// Log10(0) is negative infinity, so zero is printed without a prefix, for example
			// "0.00" plus the unit for 3 digits.
			if (value == 0)
			{
				d[1] = '.'; //make room for the decimal point
				return value.ToString(new string(d)) + unit;
			}
			// Exactly one, in long form, uses the singular name and no prefix.
			if (value == 1 && _prefixType == SIUnit.PrefixTypes.Long && this.NameSingular != null)
			{
				d[1] = '.'; //make room for the decimal point
				unit = this.NameSingular;
				return value.ToString(new string(d)) + unit;
			}
			// Infinity and NaN have no usable logarithm and are printed without a unit.
			if (double.IsInfinity(value) || double.IsNaN(value))
				return value.ToString();

			//how many powers of 10 does the value have?
			float logAbsValue = (float)Math.Log10(Math.Abs(value));

			// The first prefix whose interval holds the logarithm is used. The intervals must
			// cover every finite non-zero value, or the exception below is thrown.
			foreach (SIPrefix i in SIPrefix.Prefixes)
			{
				if (i.LogInterval.Includes(logAbsValue))
				{
					string prefix = i.ShortPrefix;
					if (_prefixType == SIUnit.PrefixTypes.Long)
						prefix = i.LongPrefix;

					// v is the value expressed in units of the chosen prefix.
					double v = value * i.InvScale;

					// This is the number of integer digits minus one: log10 truncated, and clamped
					// to 0 for |v| < 1. For v = 19.7 it is 1, so the format becomes "00.0" and
					// prints "19.7".
					int numDigits = (int)Math.Max(Math.Log10(Math.Abs(v)), 0);
					// When the point would fall past the end, the format has no point and v prints
					// as a whole number.
					if (numDigits + 1 < d.Length)
						d[numDigits + 1] = '.'; //make room for the decimal point
					return v.ToString(new string(d)) + prefix + unit;
				}
			}
			//wont happen
			throw new ArgumentOutOfRangeException();
		}
		/// <summary>
		/// Converts to a string representation using a fixed prefix.
		/// </summary>
		public string ToString(double value, SIPrefix prefix)
		{
			// Prints up to five decimals with trailing zeros dropped, always with the short prefix
			// and symbol.
			return ((double)(value * prefix.InvScale)).ToString("0.#####") + prefix.ShortPrefix + this.Symbol;
		}
		/// <summary>
		/// Converts to a string reprsentation with the given prefix.
		/// </summary>
		public string ToString(double value, SIPrefix prefix, SIUnit.PrefixTypes _prefixType)
		{
			if (_prefixType == SIUnit.PrefixTypes.Short)
			{
				double v = (double)(value * prefix.InvScale);
				return v.ToString("0.#####") + prefix.ShortPrefix + this.Symbol;
			}
			else if (_prefixType == SIUnit.PrefixTypes.Long)
			{
				return ((double)(value * prefix.InvScale)).ToString("0.#####") + prefix.LongPrefix + this.Name;
			}
			throw new ArgumentOutOfRangeException("SuffixType");
		}
		/// <summary>
		/// Converts to a string representation using the fiven format and automatically selecting a prefix.
		/// </summary>
		public string ToString(double value, string format, SIUnit.PrefixTypes _prefixType)
		{
			// As above, zero has no logarithm to choose a prefix from.
			if (value == 0)
			{
				if (_prefixType == SIUnit.PrefixTypes.Short)
					return value.ToString(format) + this.Symbol;
				if (_prefixType == SIUnit.PrefixTypes.Long)
					return value.ToString(format) + this.Name;
				throw new ArgumentOutOfRangeException("SuffixType");
			}

			//how many powers of 10 does the value have?
			float logAbsValue = (float)Math.Log10(Math.Abs(value));

			//go through all available prefixes to see which one fits this value.
			foreach (SIPrefix i in SIPrefix.Prefixes)
			{
				if (i.LogInterval.Includes(logAbsValue))
				{
					if (_prefixType == SIUnit.PrefixTypes.Short)
					{
						double v = value * i.InvScale;
						return v.ToString(format) + i.ShortPrefix + this.Symbol;
					}
					else if (_prefixType == SIUnit.PrefixTypes.Long)
					{
						return (value * i.InvScale).ToString(format) + i.LongPrefix + this.Name;
					}
					else throw new ArgumentOutOfRangeException("SuffixType");
				}
			}
			//wont happen
			throw new ArgumentOutOfRangeException();
		}
		/// <summary>
		/// Converts to a string represenation using a fixed prefix
		/// </summary>
		public string ToString(double value, string format, SIPrefix prefix, SIUnit.PrefixTypes _prefixType)
		{
			if (_prefixType == SIUnit.PrefixTypes.Short)
			{
				double v = (double)(value * prefix.InvScale);
				return v.ToString(format) + prefix.ShortPrefix + this.Symbol;
			}
			else if (_prefixType == SIUnit.PrefixTypes.Long)
			{
				return ((double)(value * prefix.InvScale)).ToString(format) + prefix.LongPrefix + this.Name;
			}
			throw new ArgumentOutOfRangeException("SuffixType");
		}
		#endregion

		#region Operator Methods
		/// <summary>
		/// Any product with this unit collapses to the generic StaticUnits.SIUnit, whatever ub is.
		/// </summary>
		protected override UnitBase Multiply(UnitBase ub)
		{
			return StaticUnits.SIUnit;
		}
		protected override UnitBase Divide(UnitBase ub)
		{
			return StaticUnits.SIUnit;
		}
		#endregion



	}

}
