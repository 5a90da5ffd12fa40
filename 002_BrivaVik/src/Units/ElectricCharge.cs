namespace BrivaVik.Units
{
    /// <summary>
    /// Represents the derived SI unit Coulomb.
    /// </summary>
    public class ElectricCharge : SIDerivedUnit
    {
        /// <summary>
        /// Operator multiplies <paramref name="t"/> times -1.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static ElectricCharge operator -(ElectricCharge t)
        {
            // Builds a new instance and leaves the operand unchanged. A null operand throws
            // NullReferenceException when Value is read.
            return new ElectricCharge(-t.Value);
        }
        /// <summary>
        /// Adds two ElectricCharge's.
        /// </summary>
        /// <param name="t0"></param>
        /// <param name="t1"></param>
        /// <returns></returns>
        public static ElectricCharge operator +(ElectricCharge t0, ElectricCharge t1)
        {
            // Adds the plain double values, so the result is in the same unit as both operands,
            // for example 2 C + 3 C = 5 C.
            return new ElectricCharge(t0.Value + t1.Value);
        }
        /// <summary>
        /// Subtracts two ElectricCharge's. <paramref name="t1"/> will be subtracted from <paramref name="t0"/>
        /// </summary>
        /// <param name="t0"></param>
        /// <param name="t1"></param>
        /// <returns></returns>
        public static ElectricCharge operator -(ElectricCharge t0, ElectricCharge t1)
        {
            // The order matters: t0 - t1, so 5 C - 2 C = 3 C, while swapping the operands gives -3
            // C.
            return new ElectricCharge(t0.Value - t1.Value);
        }
        /// <summary>
        /// Divides two ElectricCharge's. <paramref name="t0"/> will be devided by <paramref name="t1"/>.  The result will be a SIUnit.
        /// </summary>
        /// <param name="t0"></param>
        /// <param name="t1"></param>
        /// <returns></returns>
        public static SIUnit operator /(ElectricCharge t0, ElectricCharge t1)
        {
            // The coulombs cancel, so the result is a dimensionless SIUnit, for example 6 C / 2 C
            // = 3. A zero divisor follows double rules and gives Infinity or NaN instead of
            // throwing.
            return new SIUnit(t0.Value / t1.Value);
        }
        /// <summary>
        /// Returns the value of the ElectricCharge in the current unit.
        /// </summary>
        /// <param name="u"></param>
        /// <returns></returns>
        public static explicit operator double(ElectricCharge u)
        {
            // The conversion is explicit so a charge never silently turns into a bare number
            // inside mixed arithmetic.
            return u.Value;
        }
        /// <summary>
        /// Creates a new ElectricCharge instance of value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static explicit operator ElectricCharge(double value)
        {
            return new ElectricCharge(value);
        }
        /// <summary>
        /// Constructs the Unit.
        /// Called by base-classes to get the singleton instance of the correct UnitBase.
        /// </summary>
        protected override UnitBase unitBase
        {
            // All ElectricCharge instances share this one UnitBase from StaticUnits.
            get { return StaticUnits.ElectricCharge; }
        }
        /// <summary>
        /// Creates a new ElectricCharge instance.
        /// </summary>
        public ElectricCharge()
        {

        }
        /// <summary>
        /// Creates a new ElectricCharge instance.
        /// </summary>
        /// <param name="unit"></param>
        public ElectricCharge(ElectricCharge unit)
            : base(unit)
        {

        }
        /// <summary>
        /// Creates a new ElectricCharge instance.
        /// </summary>
        /// <param name="value"></param>
        public ElectricCharge(double value)
            : base(value)
        {

        }
        /// <summary>
        /// Creates a new ElectricCharge instance.
        /// </summary>
        /// <param name="st"></param>
        public ElectricCharge(SIUnit.PrefixTypes st)
            : base(st)
        { }
        /// <summary>
        /// Creates a new ElectricCharge instance.
        /// </summary>
        /// <param name="st"></param>
        /// <param name="value"></param>
        public ElectricCharge(SIUnit.PrefixTypes st, float value)
            : base(st, (double)value)
        { }

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public new ElectricCharge Clone()
        {
            // The cast holds only as long as clone() returns an ElectricCharge. A subclass
            // overriding clone must keep that.
            return (ElectricCharge)clone();
        }

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        protected override object clone()
        {
            // Copies through the copy constructor, so the clone carries whatever state base(unit)
            // copies.
            return new ElectricCharge(this);
        }
    }
}
