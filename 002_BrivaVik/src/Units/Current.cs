using System;
using BrivaVik.Ranges;

namespace BrivaVik.Units
{
    /// <summary>
    /// Measure of current
    /// </summary>
    public class Current : SIBaseUnit
    {
        /// <summary>
        /// Returned value should be considered: -<paramref name="c"/>
        /// </summary>
        /// <param name="c">Current to calculate with</param>
        /// <returns>-<paramref name="c"/></returns>
        public static Current operator -(Current c)
        {
            // There is no null check here, so a null operand fails on the member access rather
            // than with ArgumentNullException as in the binary operators.
            return new Current(-(double)c.Value);
        }
        /// <summary>
        /// Returned value should be considered: <paramref name="c0"/> + <paramref name="c1"/>
        /// </summary>
        /// <param name="c0">First Current to calculate with</param>
        /// <param name="c1">Second Current to calculate with</param>
        /// <returns><paramref name="c0"/> + <paramref name="c1"/></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="c0"/> or <paramref name="c1"/> is null</exception>
        public static Current operator +(Current c0, Current c1)
        {
            // ReferenceEquals tests identity only, so this check cannot call back into an ==
            // overload on the unit types.
            if (ReferenceEquals(c0, null) || ReferenceEquals(c1, null))
                throw new ArgumentNullException();
            return new Current(c0.Value + c1.Value);
        }
        /// <summary>
        /// Returned value should be considered: <paramref name="c0"/> - <paramref name="c1"/>
        /// </summary>
        /// <param name="c0">First Current to calculate with</param>
        /// <param name="c1">Second Current to calculate with</param>
        /// <returns><paramref name="c0"/> - <paramref name="c1"/></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="c0"/> or <paramref name="c1"/> is null</exception>
        public static Current operator -(Current c0, Current c1)
        {
            if (ReferenceEquals(c0, null) || ReferenceEquals(c1, null))
                throw new ArgumentNullException();
            return new Current(c0.Value - c1.Value);
        }
        /// <summary>
        /// Returned value should be considered: <paramref name="u0"/> * <paramref name="u1"/>
        /// </summary>
        /// <param name="u0">Current to calculate with</param>
        /// <param name="u1">Voltage to calculate with</param>
        /// <returns><paramref name="u0"/> * <paramref name="u1"/></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="u0"/> or <paramref name="u1"/> is null</exception>
        public static Power operator *(Current u0, Voltage u1)
        {
            if (ReferenceEquals(u0, null) || ReferenceEquals(u1, null))
                throw new ArgumentNullException();
            // The Power is the product of the two Value fields. Example: 2 and 5 give a Power of
            // 10.
            return new Power(u0.Value * (double)u1.Value);
        }

        /// <summary>
        /// Tries to convert a double to a Current
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static explicit operator Current(double d)
        {
            // This conversion is explicit, so a bare double never becomes a Current without a
            // cast.
            return new Current(d);
        }
        protected override UnitBase unitBase
        {
            // Every Current reports the one shared StaticUnits.Current definition instead of
            // holding its own.
            get { return StaticUnits.Current; }
        }
        public Current()
            : base()
        {
        }
        /// <summary>
        /// Only Value is passed on. u must not be null, and Clone relies on this constructor.
        /// </summary>
        public Current(Current u)
            : base(u.Value)
        {
        }
        public Current(double value)
            : base(value)
        {
        }
        public Current(SIUnit.PrefixTypes st)
            : base(st)
        {
        }
        /// <summary>
        /// The value arrives as a float and is widened, so it carries float precision only.
        /// </summary>
        public Current(SIUnit.PrefixTypes st, float value)
            : base(st, (double)value)
        {
        }

        /// <summary>
        /// Clones this Current, copies the value
        /// </summary>
        /// <returns></returns>
        public Current Clone()
        {
            return (Current)clone();
        }

        protected override object clone()
        {
            return new Current(this);
        }
    }
}
