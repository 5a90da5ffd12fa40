/*
 * Describes the integer unit: it parses text into Integer values and prints them.
 */
using System;

namespace BrivaVik.Units {
	[Serializable]
	public class IntegerBase : UnitBase {
		public IntegerBase() : base('r', "Integer", "", "integer") {
		}

		public override Unit Create(double value) {
			return new Integer(value);
		}

		/// <summary>
		/// Text ending in Symbol or Name has the number before that suffix parsed, and text equal
		/// to either alone means 1. Other text must parse whole as a double, or ArgumentException
		/// is thrown.
		/// </summary>
		public override Unit Parse(string str) {
			str.Trim();
			if(str.EndsWith(Symbol)) {
				if(str==Symbol)	return new Integer(1);
				return new Integer(double.Parse(str.Substring(0, str.Length-Symbol.Length)));
			} else if(str.EndsWith(Name)) {
				if(str==Name)	return new Integer(1);
				return new Integer(double.Parse(str.Substring(0, str.Length-Name.Length)));
			} else {
				double d;
				if(double.TryParse(str, out d)) {
					return new Integer(d);
				} else {
					throw new ArgumentException("str");
				}
			}
		}

		/// <summary>
		/// Only whole values print: 3 gives "3" plus Symbol, while 2.5 gives an empty string. The
		/// format overload prints any value.
		/// </summary>
		public override string ToString(double value) {
			if(Math.Round(value)==value) {
				return value.ToString("0") + Symbol;
			} else {
				return "";
			}
		}
		public override string ToString(double value, string format) {
			return ((double)value).ToString(format)+Symbol;
		}
	}
}
