using System;

namespace BrivaVik.Units
{
    /// <summary>
    /// Defines a Binary unit
    /// </summary>
    [Serializable]
    public class BinaryUnitBase : UnitBase
    {
        /// <summary>
        /// An instance of the <see cref="BinaryUnit"/> of which this UnitBase decribes the units conventions
        /// </summary>
        BinaryUnit unit;

        /// <summary>
        /// Delegates to Multiply, which ignores its operands.
        /// </summary>
        public static UnitBase operator *(BinaryUnitBase u0, BinaryUnitBase u1)
        {
            return u0.Multiply(u1);
        }
        /// <summary>
        /// Delegates to Divide, which ignores its operands.
        /// </summary>
        public static UnitBase operator /(BinaryUnitBase u0, BinaryUnitBase u1)
        {
            return u0.Divide(u1);
        }

        /// <summary>
        /// Creates a new BinaryUnitBase instance.
        /// </summary>
        public BinaryUnitBase()
            : base('0', null, null, null)
        {
            // An instance built this way has no backing BinaryUnit.
            unit = null;
        }
        /// <summary>
        /// Creates a new BinaryUnitBase instance.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="saveID"></param>
        /// <param name="quantity"></param>
        /// <param name="symbol"></param>
        /// <param name="nameSingular"></param>
        /// <param name="name"></param>
        public BinaryUnitBase(BinaryUnit unit, char saveID, string quantity, string symbol, string nameSingular, string name) : base(saveID, quantity, symbol, nameSingular, name)
        {
            this.unit = unit;
        }
        /// <summary>
        /// Creates a new BinaryUnitBase instance.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="saveID"></param>
        /// <param name="quantity"></param>
        /// <param name="symbol"></param>
        /// <param name="name"></param>
        public BinaryUnitBase(BinaryUnit unit, char saveID, string quantity, string symbol, string name) : base(saveID, quantity, symbol, name)
        {
            this.unit = unit;
        }
        /// <summary>
        /// Creates a new BinaryUnitBase instance.
        /// </summary>
        /// <param name="saveID"></param>
        /// <param name="quantity"></param>
        /// <param name="symbol"></param>
        /// <param name="nameSingular"></param>
        /// <param name="name"></param>
        protected BinaryUnitBase(char saveID, string quantity, string symbol, string nameSingular, string name) : base(saveID, quantity, symbol, nameSingular, name) { }
        /// <summary>
        /// Creates a new BinaryUnitBase instance.
        /// </summary>
        /// <param name="saveID"></param>
        /// <param name="quantity"></param>
        /// <param name="symbol"></param>
        /// <param name="name"></param>
        protected BinaryUnitBase(char saveID, string quantity, string symbol, string name) : base(saveID, quantity, symbol, name) { }

        /// <summary>
        /// Creates a new Unit insance based on this UnitBase.
        /// </summary>
        /// <returns></returns>
        public override Unit Create()
        {
            return new BinaryUnit();
        }
        /// <summary>
        /// Creates a new Unit insance based on this UnitBase with the passed value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Unit Create(ulong value)
        {
            // A plain BinaryUnit for this class; a derived base builds its own type through its
            // Create() override.
            Unit unit = Create();
            unit.Value = value;
            return unit;
        }
        /// <summary>
        /// Tries to convert the string into an Unit.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException"/>
        public override Unit Parse(string str)
        {
            // trim spaces at begin / end
            str = str.Trim();

            // Only the shared StaticUnits.BinaryUnit takes this branch. It accepts any prefix or
            // hands the text to the concrete binary units. Every other base strips its own name or
            // symbol.
            if (this == StaticUnits.BinaryUnit)
            {
                // An empty or all-space input throws ArgumentException here.
                if (str.Length == 0) throw new ArgumentException("Could not parse \"" + str + "\"");
                char lastChar = str[str.Length - 1];
                // Strips leading digits, signs, dots and spaces so that only the suffix remains,
                // for example "1.5KiB" becomes "KiB".
                string str2 = str.TrimStart(new char[] { ' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', '-', '+' });
                ulong result;
                // A trailing digit means a bare count, such as "4096". Decimals or signs, such as
                // "1.5" or "-2", fail TryParse and throw.
                if (char.IsDigit(lastChar))
                {
                    if (!ulong.TryParse(str, out result)) throw new ArgumentException("Could not parse \"" + str + "\"");
                    return Create(result);
                }
                // Catches texts that end in a prefix character, such as "4K".
                if (BinaryPrefix.IsPrefix(lastChar)) return Create(parse(str));
                if (BinaryPrefix.IsPrefix(str2)) return Create(parse(str));
                // The first binary unit whose TryParse succeeds wins, so the order of
                // StaticUnits.BinaryUnits decides ties.
                foreach (BinaryUnitBase bub in StaticUnits.BinaryUnits)
                {
                    Unit unit;
                    if (bub.TryParse(str, out unit)) return unit;
                }
                throw new ArgumentException("Could not parse \"" + str + "\"");
            }
            // Suffix matching is case-sensitive. The name is tried before the symbol so that a
            // name ending in the symbol's text is removed whole.
            if (str.EndsWith(Name))
            {
                // A bare unit word means one unit, so "bytes" parses to 1.
                if (str == Name) return Create(1);
                return Create(parse(str.Substring(0, str.Length - Name.Length)));
            }
            if (NameSingular != null && str.EndsWith(NameSingular))
            {
                if (str == NameSingular) return Create(1);
                return Create(parse(str.Substring(0, str.Length - NameSingular.Length)));
            }
            if (str.EndsWith(Symbol))
            {
                if (str == Symbol) return Create(1);
                return Create(parse(str.Substring(0, str.Length - Symbol.Length)));
            }
            // Text with none of this unit's words is parsed as a count, possibly with a prefix.
            return Create(parse(str));
        }
        protected static ulong parse(string str)
        {
            ulong firstPart;
            // Fast path for a plain integer such as "512". A negative or fractional text falls
            // through to the prefix passes.
            if (ulong.TryParse(str, out firstPart)) return firstPart;

            str = str.Trim();

            // All three passes skip index 0, which ToString uses as its catch-all entry. The full
            // short prefix is tried first so that its complete text wins over the single-letter
            // match below. For a prefix with Scale 1024, "4" plus that prefix gives 4 × 1024 =
            // 4096.
            for (int i = 1; i < BinaryPrefix.Prefixes.Length; i++)
            {
                if (str.ToUpper().EndsWith(BinaryPrefix.Prefixes[i].ShortPrefix.ToUpper()))
                {
                    ulong value = 1;
                    // A bad number part throws FormatException or OverflowException from
                    // ulong.Parse, not ArgumentException. A prefix with no number counts as 1.
                    if (str.Length > BinaryPrefix.Prefixes[i].ShortPrefix.Length) value = ulong.Parse(str.Substring(0, str.Length - BinaryPrefix.Prefixes[i].ShortPrefix.Length));
                    // The multiplication is unchecked by default, so a product above
                    // ulong.MaxValue wraps instead of throwing.
                    return value * BinaryPrefix.Prefixes[i].Scale;
                }
            }
            for (int i = 1; i < BinaryPrefix.Prefixes.Length; i++)
            {
                // This pass accepts only the first letter of a short prefix, case-insensitively,
                // so "4k" matches the same entry as the full short prefix.
                if (str.ToUpper().EndsWith(BinaryPrefix.Prefixes[i].ShortPrefix[0].ToString().ToUpper()))
                {
                    ulong value = 1;
                    if (str.Length > 1) value = ulong.Parse(str.Substring(0, str.Length - 1));
                    return value * BinaryPrefix.Prefixes[i].Scale;
                }
            }
            // Long prefixes are reached only when neither short form matched the last character.
            for (int i = 1; i < BinaryPrefix.Prefixes.Length; i++)
            {
                if (str.ToUpper().EndsWith(BinaryPrefix.Prefixes[i].LongPrefix.ToUpper()))
                {
                    ulong value = 1;
                    if (str.Length > BinaryPrefix.Prefixes[i].LongPrefix.Length) value = ulong.Parse(str.Substring(0, str.Length - BinaryPrefix.Prefixes[i].LongPrefix.Length));
                    return value * BinaryPrefix.Prefixes[i].Scale;
                }
            }
            // Thrown when no prefix form matched. The message is the literal text "str".
            throw new ArgumentException("str");
        }

        /// <summary>
        /// Represents the value as string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string ToString(double value)
        {
            // The cast drops any fraction, so 1536.7 is formatted as 1536.
            return ToString((ulong)value);
        }
        /// <summary>
        /// Represents the value as string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="format">format-string. See MSDN for usage of format-strings</param>
        /// <returns></returns>
        public override string ToString(double value, string format)
        {
            return ToString((ulong)value, format);
        }

        /// <summary>
        /// Represents the value as string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Implies programming failure.</exception>
        public string ToString(ulong value)
        {
            return ToString(value, BinaryUnit.PrefixTypes.Short);
        }
        /// <summary>
        /// Represents the value as string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="format">format-string. See MSDN for usage of format-strings</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Implies programming failure.</exception>
        public string ToString(ulong value, string format)
        {
            return ToString(value, format, BinaryUnit.PrefixTypes.Short);
        }

        /// <summary>
        /// Represents the value as string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="_prefixType"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Implies programming failure.</exception>
        public string ToString(ulong value, BinaryUnit.PrefixTypes _prefixType)
        {
            // Zero is handled apart from the loop because every Scale divides 0. Without this
            // branch, zero would print with the largest prefix.
            if (value == 0)
            {
                if (_prefixType == BinaryUnit.PrefixTypes.Short) return "0" + Symbol;
                if (_prefixType == BinaryUnit.PrefixTypes.Long) return "0" + Name;
            }
            else
            {
                // Only the long form uses the singular name for exactly one. The short form still
                // uses the symbol.
                if (value == 1 && _prefixType == BinaryUnit.PrefixTypes.Long && NameSingular != null) return "1" + NameSingular;
                // Walks from the largest prefix down and takes the first one whose Scale divides
                // the value exactly, so the count never has a fraction. For a prefix with Scale
                // 1024, 2048 prints as 2 with that prefix, while 1536 drops to a smaller prefix.
                // Index 0 is always accepted.
                for (int i = BinaryPrefix.Prefixes.Length - 1; i >= 0; i--)
                {
                    if (i == 0 || value % BinaryPrefix.Prefixes[i].Scale == 0)
                    {
                        BinaryPrefix tmpPrefix = BinaryPrefix.Prefixes[i];
                        ulong tmpValue = value / tmpPrefix.Scale;
                        string tmpString = null;

                        tmpString = tmpValue.ToString();

                        if (_prefixType == BinaryUnit.PrefixTypes.Short) return tmpString + tmpPrefix.ShortPrefix + Symbol;
                        if (_prefixType == BinaryUnit.PrefixTypes.Long) return tmpString + tmpPrefix.LongPrefix + Name;

                        // Thrown when the prefix type is neither Short nor Long.
                        throw new ArgumentOutOfRangeException("SuffixType");
                    }
                }
            }
            // Reached only for zero with an unknown prefix type, because the loop returns or
            // throws once it reaches index 0.
            throw new ArgumentOutOfRangeException();
        }
        /// <summary>
        /// Represents the value as string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="format">format-string. See MSDN for usage of format-strings</param>
        /// <param name="_prefixType"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Implies programming failure.</exception>
        public string ToString(ulong value, string format, BinaryUnit.PrefixTypes _prefixType)
        {
            // As in the overload above, zero skips the prefix search, but here the format string
            // still applies to the 0.
            if (value == 0)
            {
                if (_prefixType == BinaryUnit.PrefixTypes.Short) return value.ToString(format) + Symbol;
                if (_prefixType == BinaryUnit.PrefixTypes.Long) return value.ToString(format) + Name;
                throw new ArgumentOutOfRangeException("SuffixType");
            }
            else for (int i = BinaryPrefix.Prefixes.Length - 1; i >= 0; i--)
                {
                    // The format applies to the scaled count, not the raw byte value. For example,
                    // "N0" formats 2048 with a prefix of Scale 1024 as "2".
                    if (i == 0 || value % BinaryPrefix.Prefixes[i].Scale == 0)
                    {
                        BinaryPrefix currentPrefix = BinaryPrefix.Prefixes[i];
                        if (_prefixType == BinaryUnit.PrefixTypes.Short)
                        {
                            ulong tmp = value / currentPrefix.Scale;
                            return tmp.ToString(format) + currentPrefix.ShortPrefix + Symbol;
                        }
                        if (_prefixType == BinaryUnit.PrefixTypes.Long) return (value / currentPrefix.Scale).ToString(format) + currentPrefix.LongPrefix + Name;

                        throw new ArgumentOutOfRangeException("SuffixType");
                    }
                }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Multiplies two BinaryUnitBase's and return the resulting BinaryUnitBase
        /// </summary>
        /// <param name="ub">The BinaryUnitBase to multiply with</param>
        /// <returns>The resulting BinaryUnitBase</returns>
        protected override UnitBase Multiply(UnitBase ub)
        {
            // Ignores the operand, so any product of binary bases is the generic
            // StaticUnits.BinaryUnit.
            return StaticUnits.BinaryUnit;
        }
        /// <summary>
        /// Divides two BinaryUnitBase's and return the resulting BinaryUnitBase
        /// </summary>
        /// <param name="ub">The BinaryUnitBase to divide by</param>
        /// <returns>The resulting BinaryUnitBase</returns>
        protected override UnitBase Divide(UnitBase ub)
        {
            // Ignores the operand, so any quotient of binary bases is the generic
            // StaticUnits.BinaryUnit.
            return StaticUnits.BinaryUnit;
        }
    }
}
