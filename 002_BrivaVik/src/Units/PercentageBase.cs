/*
 * Parses and prints percentages, while the values themselves stay stored as fractions.
 */
using System;

namespace BrivaVik.Units
{
    [Serializable]
    public class PercentageBase : UnitBase
	{
		public PercentageBase(): base('%', "Percentage", "%", "percent")
		{
		}

		public override Unit Create(double value)
		{
			return new Percentage(value);
		}

		/// <summary>
		/// Example: "25%" and "25" both give 0.25, and the bare symbol or name alone gives 1. Text
		/// without a suffix that is not a number throws ArgumentException.
		/// </summary>
		public override Unit Parse(string str)
		{
			str = str.Trim();
			if(str.EndsWith(Symbol))
			{
				if(str == Symbol) return new Percentage(1);
				return new Percentage(double.Parse(str.Substring(0, str.Length-Symbol.Length))/100);
			}
			else if(str.EndsWith(Name))
			{
				if(str == Name) return new Percentage(1);
				return new Percentage(double.Parse(str.Substring(0, str.Length-Name.Length))/100);
			}
			else
			{
				double d;
				if(double.TryParse(str, out d))
				{
					return new Percentage(d/100);
				}
			}
			throw new System.ArgumentException("str");
		}

		/// <summary>
		/// Rounds to whole percent: 0.256 prints as "26%".
		/// </summary>
		public override string ToString(double value)
		{
			return (value*100).ToString("0") + Symbol;
		}

		public override string ToString(double value, String format)
		{
			return (value*100).ToString(format) + Symbol;
		}
	}
}
