/*
 * Defines binary multiplier prefixes as shared instances and looks them up by symbol or name. The
 * Prefixes table lists them in ascending scale. Every lookup scans it from index 1, so the empty
 * NoPrefix entry never matches. Both sides are upper-cased, so matching ignores case, and a miss
 * yields false or null.
 */
using System;

namespace BrivaVik.Units {
    public class BinaryPrefix {
        public readonly string ShortPrefix;
        public readonly string LongPrefix;
        public readonly ulong Scale;

        /// <summary>
        /// Only the first letter of each short symbol is compared, so 'k' or 'K' finds Kilo, while
        /// 'i' matches nothing.
        /// </summary>
        public static bool IsPrefix(char ch) {
            ch = ch.ToString().ToUpper()[0];
            for (int a = 1; a < Prefixes.Length; a++)
                if (Prefixes[a].ShortPrefix.Length > 0 && Prefixes[a].ShortPrefix.ToUpper()[0] ==
                    ch) return true;
            return false;
        }

        /// <summary>
        /// The whole symbol or long name must match, e.g. "MI" or "Mebi" finds Mega but "M" alone
        /// does not.
        /// </summary>
        public static bool IsPrefix(string str) {
            str = str.ToUpper();
            for (int a = 1; a < Prefixes.Length; a++)
                if (Prefixes[a].ShortPrefix.ToUpper() == str || Prefixes[a].LongPrefix.ToUpper() == str)
                    return true;
            return false;
        }

        public static BinaryPrefix GetPrefix(char ch) {
            ch = ch.ToString().ToUpper()[0];
            for (int a = 1; a < Prefixes.Length; a++)
                if (Prefixes[a].ShortPrefix.Length > 0 && Prefixes[a].ShortPrefix.ToUpper()[0] ==
                    ch) return Prefixes[a];
            return (null);
        }

        public static BinaryPrefix GetPrefix(string str) {
            str = str.ToUpper();
            for (int a = 1; a < Prefixes.Length; a++)
                if (Prefixes[a].ShortPrefix.ToUpper() == str || Prefixes[a].LongPrefix.ToUpper() == str)
                    return Prefixes[a];
            return (null);
        }

        public BinaryPrefix(string shortSuffix, string longSuffix, ulong scale) {
            ShortPrefix = shortSuffix;
            LongPrefix = longSuffix;
            Scale = scale;
        }

        /// <summary>
        /// Each scale is 1024 raised to the entry's index in Prefixes, e.g. Giga at index 3 is
        /// 1024^3 = 1073741824.
        /// </summary>
        public static readonly BinaryPrefix NoPrefix = new BinaryPrefix("", "", 1UL);
        public static readonly BinaryPrefix Kilo = new BinaryPrefix("ki", "kibi", 1024UL);
        public static readonly BinaryPrefix Mega = new BinaryPrefix("Mi", "mebi", 1048576UL);
        public static readonly BinaryPrefix Giga = new BinaryPrefix("Gi", "gibi", 1073741824UL);
        public static readonly BinaryPrefix Tera = new BinaryPrefix("Ti", "tebi", 1099511627776UL);
        public static readonly BinaryPrefix Peta = new BinaryPrefix("Pi", "pebi", 1125899906842624UL);
        public static readonly BinaryPrefix Exa = new BinaryPrefix("Ei", "exbi", 1152921504606846976UL);
        /// <summary>
        /// Static initializers run in textual order, so this array must follow the instances it
        /// lists or it would hold nulls.
        /// </summary>
        public static readonly BinaryPrefix[] Prefixes = new BinaryPrefix[] {
            NoPrefix, Kilo, Mega, Giga, Tera, Peta, Exa
        };

    }

}
