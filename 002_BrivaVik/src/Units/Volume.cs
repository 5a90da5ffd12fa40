namespace BrivaVik.Units
{
    /// <summary>
    /// Represents the derived SI unit Cubic Meter.
    /// </summary>
    public class Volume : SIDerivedUnit
    {
        /// <summary>
        /// Operator multiplies <paramref name="t"/> times -1.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Volume operator -(Volume t)
        {
            // Builds a new instance and leaves the operand unchanged. A null operand throws
            // NullReferenceException when Value is read.
            return new Volume(-t.Value);
        }
        /// <summary>
        /// Adds two Volume's.
        /// </summary>
        /// <param name="t0"></param>
        /// <param name="t1"></param>
        /// <returns></returns>
        public static Volume operator +(Volume t0, Volume t1)
        {
            // Adds the plain double values, for example 2 m³ + 1 m³ = 3 m³.
            return new Volume(t0.Value + t1.Value);
        }
        /// <summary>
        /// Subtracts two Volume's. <paramref name="t1"/> will be subtracted from <paramref name="t0"/>
        /// </summary>
        /// <param name="t0"></param>
        /// <param name="t1"></param>
        /// <returns></returns>
        public static Volume operator -(Volume t0, Volume t1)
        {
            // The order matters: t0 - t1, so 5 m³ - 2 m³ = 3 m³.
            return new Volume(t0.Value - t1.Value);
        }
        /// <summary>
        /// Divides two Volume's. <paramref name="t0"/> will be devided by <paramref name="t1"/>.  The result will be a SIUnit.
        /// </summary>
        /// <param name="t0"></param>
        /// <param name="t1"></param>
        /// <returns></returns>
        public static SIUnit operator /(Volume t0, Volume t1)
        {
            // The cubic metres cancel, so the result is a dimensionless SIUnit, for example 8 m³ /
            // 2 m³ = 4. A zero divisor gives Infinity or NaN instead of an exception.
            return new SIUnit(t0.Value / t1.Value);
        }
        /// <summary>
        /// Returns the value of the Volume in the current unit.
        /// </summary>
        /// <param name="u"></param>
        /// <returns></returns>
        public static explicit operator double(Volume u)
        {
            // The conversion is explicit, so a volume never silently becomes a bare number.
            return u.Value;
        }
        /// <summary>
        /// Creates a new Volume instance of value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static explicit operator Volume(double value)
        {
            return new Volume(value);
        }
        /// <summary>
        /// Constructs the Unit.
        /// Called by base-classes to get the singleton instance of the correct UnitBase.
        /// </summary>
        protected override UnitBase unitBase
        {
            // All Volume instances share this one UnitBase from StaticUnits.
            get { return StaticUnits.Volume; }
        }
        /// <summary>
        /// Creates a new Volume instance.
        /// </summary>
        public Volume()
        {

        }
        /// <summary>
        /// Creates a new Volume instance.
        /// </summary>
        /// <param name="unit"></param>
        public Volume(Volume unit)
            : base(unit)
        {

        }
        /// <summary>
        /// Creates a new Volume instance.
        /// </summary>
        /// <param name="value"></param>
        public Volume(double value)
            : base(value)
        {

        }
        /// <summary>
        /// Creates a new Volume instance.
        /// </summary>
        /// <param name="st"></param>
        public Volume(SIUnit.PrefixTypes st)
            : base(st)
        { }
        /// <summary>
        /// Creates a new Volume instance.
        /// </summary>
        /// <param name="st"></param>
        /// <param name="value"></param>
        public Volume(SIUnit.PrefixTypes st, double value)
            : base(st, value)
        { }

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public new Volume Clone()
        {
            // The cast holds only as long as clone() returns a Volume.
            return (Volume)clone();
        }

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        protected override object clone()
        {
            // Copies through the copy constructor, so the clone holds whatever state base(unit)
            // copies.
            return new Volume(this);
        }
    }
}
