using System;

namespace BrivaVik.Units
{
    /// <summary>
    /// Represents the derived binary Byte.
    /// </summary>
    public class Bytes : SIDerivedUnit
    {
        /// <summary>
        /// Negates the value of <paramref name="f"/>.
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static Bytes operator -(Bytes f)
        {
            // Negation builds a new Bytes; the operand is not changed.
            return new Bytes(-((double)f.Value));
        }
        /// <summary>
        /// Adds two Bytes.
        /// </summary>
        /// <param name="f0"></param>
        /// <param name="f1"></param>
        /// <returns></returns>
        public static Bytes operator +(Bytes f0, Bytes f1)
        {
            // Both operands must be non-null, because reading Value on null throws.
            return new Bytes(f0.Value + f1.Value);
        }
        /// <summary>
        /// Subtracts <paramref name="f1"/> from <paramref name="f0"/>.
        /// </summary>
        /// <param name="f0"></param>
        /// <param name="f1"></param>
        /// <returns></returns>
        public static Bytes operator -(Bytes f0, Bytes f1)
        {
            return new Bytes(f0.Value - f1.Value);
        }
        /// <summary>
        /// Explicit in this direction, so a plain number becomes Bytes only through a deliberate
        /// cast.
        /// </summary>
        public static explicit operator Bytes(double d)
        {
            return new Bytes(d);
        }
        /// <summary>
        /// Implicit, unlike the other units shown, so a Bytes can be passed wherever a double is
        /// expected, and mixed arithmetic yields a double.
        /// </summary>
        public static implicit operator double(Bytes f)
        {
            return f.Value;
        }
        /// <summary>
        /// Constructs the Unit.
        /// Called by base-classes to get the singleton instance of the correct UnitBase.
        /// </summary>
        protected override UnitBase unitBase
        {
            // All Bytes instances share this one UnitBase from StaticUnits.
            get { return StaticUnits.Byte; }
        }
        /// <summary>
        /// Creates a new Bytes instance.
        /// </summary>
        public Bytes()
        {

        }
        /// <summary>
        /// Creates a new Bytes instance.
        /// </summary>
        /// <param name="value"></param>
        public Bytes(double value)
            : base(value)
        {

        }
        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public new Bytes Clone()
        {
            return (Bytes)clone();
        }

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        protected override object clone()
        {
            // Copies through the implicit double conversion, so only the numeric value carries
            // over.
            return new Bytes((double)this);
        }
    }
}
