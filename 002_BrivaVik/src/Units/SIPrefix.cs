using System;
using BrivaVik.Ranges;

namespace BrivaVik.Units
{
    /// <summary>
    /// Class defining a SI-Prefix
    /// </summary>
    public class SIPrefix
    {
        /// <summary>
        /// U+00B5 is the micro sign. A character lookup matches Micro only for this exact code
        /// point.
        /// </summary>
        private const char microChar = (char)0x00b5;

        /// <summary>
        /// Returns whether the given character is a prefix or not
        /// </summary>
        /// <param name="ch">Character to test</param>
        /// <returns>Whether the given character was a prefix</returns>
        public static bool IsPrefix(char ch)
        {
            // Index 0 is NoPrefix and is skipped, so it is never matched or returned by these
            // lookups. Prefixes is declared after the prefix constants. Static initializers run in
            // textual order, so moving the array above the constants would fill it with nulls.
            for (int i = 1; i < Prefixes.Length; i++)
            {
                // The length test excludes multi-character short prefixes and guards the [0]
                // index.
                if (Prefixes[i].ShortPrefix.Length == 1 &&  Prefixes[i].ShortPrefix[0] == ch)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whether the given string is a prefix or not
        /// </summary>
        /// <param name="str">String to test</param>
        /// <returns>Whether the given string was a prefix</returns>
        public static bool IsPrefix(string str)
        {
            for (int i = 1; i < Prefixes.Length; i++)
            {
                // The comparison is ordinal and case-sensitive: "m" is milli, "M" is mega. Long
                // names match only in lowercase.
                if (Prefixes[i].ShortPrefix == str || Prefixes[i].LongPrefix == str)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the SIPrefix corresponding to the given character
        /// </summary>
        /// <param name="ch">Character representing the prefix</param>
        /// <returns>The SIPrefix corresponding to the given character</returns>
        public static SIPrefix GetPrefix(char ch)
        {
            for (int i = 1; i < Prefixes.Length; i++)
            {
                if (Prefixes[i].ShortPrefix.Length == 1 && Prefixes[i].ShortPrefix[0] == ch)
                    return Prefixes[i];
            }
            // Returns null when no prefix matches, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Returns the SIPrefix corresponding to the given string
        /// </summary>
        /// <param name="str">String representing the prefix</param>
        /// <returns>The SIPrefix corresponding to the given string</returns>
        public static SIPrefix GetPrefix(string str)
        {
            for (int i = 1; i < Prefixes.Length; i++)
            {
                if (Prefixes[i].ShortPrefix == str || Prefixes[i].LongPrefix == str)
                    return Prefixes[i];
            }
            // Returns null for an unknown prefix or name, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Interval representing this prefix in log10 scale
        /// </summary>
        public readonly BrivaVik.Ranges.IntervalF LogInterval;
    
        /// <summary>
        /// Abbrevation of this prefix
        /// </summary>
        public readonly string ShortPrefix;
        
        /// <summary>
        /// Lowercase version of the SIPrefix
        /// </summary>
        public readonly string LongPrefix;

        /// <summary>
        /// Reciprocal of the prefix to avoid division 
        /// </summary>
        public readonly double InvScale;

        /// <summary>
        /// Labels the <paramref name="logInterval"/> is labelled with a parenthesis '(' or ')' (not inclusive) or with a brace '[' ']' (inclusive)
        /// The predefined prefixes use a '[' and a ')' meaning inclusive from below and not inclusive from above.
        /// </summary>
        /// <remarks>
        /// Ex. [x,y) means x &lt;= v &lt; y
        /// </remarks>
        /// <param name="logInterval">Is the Interval of this SIPrefix</param>
        /// <param name="shortSuffix">Short version of the suffix, typically a single char</param>
        /// <param name="longSuffix">Lowercase version of the suffix</param>
        /// <param name="invScale">Reciprocal of the prefix</param>
        public SIPrefix(IntervalF logInterval, string shortSuffix, string longSuffix, double invScale)
        {
            // LogInterval covers log10 of a value in base units. Intervals are closed below and
            // open above, except the unbounded ends. Example: 0.005 has log10 of about -2.3, which
            // falls in [-3,0), so it is milli.
            LogInterval = logInterval;
            ShortPrefix = shortSuffix;
            LongPrefix = longSuffix;
            // InvScale is the reciprocal of the prefix factor. Multiplying a base-unit value by it
            // gives the prefixed number. Example: 0.005 * 1e3 = 5 milli.
            InvScale = invScale;
        }

        /// <summary>
        /// Constant representing yocto prefix, scalar = 1e-24
        /// </summary>
        public static readonly SIPrefix Yocto = new SIPrefix(new IntervalF('(', float.NegativeInfinity, -21, ']'), "y", "yocto", 1e24); // y = Yocto
        /// <summary>
        /// Constant representing zepto prefix, scalar = 1e-21
        /// </summary>
        public static readonly SIPrefix Zepto = new SIPrefix(new IntervalF("[-21,-18)"), "z", "zepto", 1e21); // z = Zepto
        /// <summary>
        /// Constant representing atto prefix, scalar = 1e-18
        /// </summary>
        public static readonly SIPrefix Atto = new SIPrefix(new IntervalF("[-18,-15)"), "a", "atto", 1e18); // a = Atto
        /// <summary>
        /// Constant representing femto prefix, scalar = 1e-15
        /// </summary>
        public static readonly SIPrefix Femto = new SIPrefix(new IntervalF("[-15,-12)"), "f", "femto", 1e15); // f = Femto
        /// <summary>
        /// Constant representing pico prefix, scalar = 1e-12
        /// </summary>
        public static readonly SIPrefix Pico = new SIPrefix(new IntervalF("[-12,-9)"), "p", "pico", 1e12); // p = Pico
        /// <summary>
        /// Constant representing nano prefix, scalar = 1e-9
        /// </summary>
        public static readonly SIPrefix Nano = new SIPrefix(new IntervalF("[-9,-6)"), "n", "nano", 1e9); // n = Nano
        /// <summary>
        /// Constant representing micro prefix, scalar = 1e-6
        /// </summary>
        public static readonly SIPrefix Micro = new SIPrefix(new IntervalF("[-6,-3)"), "" + microChar, "micro", 1e6); // microChar = Micro
        /// <summary>
        /// Constant representing milli prefix, scalar = 1e-3
        /// </summary>
        public static readonly SIPrefix Milli = new SIPrefix(new IntervalF("[-3,0)"), "m", "milli", 1e3); // m = Milli
        /// <summary>
        /// Constant representing no prefix, scalar = 1e0
        /// </summary>
        public static readonly SIPrefix NoPrefix = new SIPrefix(new IntervalF("[0,3)"), "", "", 1);
        /// <summary>
        /// Constant representing kilo prefix, scalar = 1e3
        /// </summary>
        public static readonly SIPrefix Kilo = new SIPrefix(new IntervalF("[3,6)"), "k", "kilo", 1e-3); // k = Kilo
        /// <summary>
        /// Constant representing mega prefix, scalar = 1e6
        /// </summary>
        public static readonly SIPrefix Mega = new SIPrefix(new IntervalF("[6,9)"), "M", "mega", 1e-6); // M = Mega
        /// <summary>
        /// Constant representing giga prefix, scalar = 1e9
        /// </summary>
        public static readonly SIPrefix Giga = new SIPrefix(new IntervalF("[9,12)"), "G", "giga", 1e-9 ); // G = Giga
        /// <summary>
        /// Constant representing tera prefix, scalar = 1e12
        /// </summary>
        public static readonly SIPrefix Tera = new SIPrefix(new IntervalF("[12,15)"), "T", "tera", 1e-12 ); // T = Tera
        /// <summary>
        /// Constant representing peta prefix, scalar = 1e15
        /// </summary>
        public static readonly SIPrefix Peta = new SIPrefix(new IntervalF("[15,18)"), "P", "peta", 1e-15); // P = Peta
        /// <summary>
        /// Constant representing exa prefix, scalar = 1e18
        /// </summary>
        public static readonly SIPrefix Exa = new SIPrefix(new IntervalF("[18,21)"), "E", "exa", 1e-18 ); // E = Exa
        /// <summary>
        /// Constant representing zetta prefix, scalar = 1e21
        /// </summary>
        public static readonly SIPrefix Zetta = new SIPrefix(new IntervalF("[21,24)"), "Z", "zetta", 1e-21 ); // Z = Zetta
        /// <summary>
        /// Constant representing yotta prefix, scalar = 1e24
        /// </summary>
        public static readonly SIPrefix Yotta = new SIPrefix(new IntervalF('[', 24, float.PositiveInfinity, ')'), "Y", "yotta", 1e-24); // Y = Yotta
        /// <summary>
        /// Array of prefixes ordered by their distance from no prefix.
        /// </summary>
        public static readonly SIPrefix[] Prefixes = new SIPrefix[] 
        { 
            NoPrefix, Milli, Kilo, 
            Micro, Mega, Nano, 
            Giga, Pico, Tera, 
            Femto, Peta, Atto, 
            Exa, Zepto, Zetta, 
            Yocto, Yotta 
        };
    }
}
