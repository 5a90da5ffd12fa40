namespace BrivaVik.Units
{
    /// <summary>
    /// Represents an Item with a UnitBase as value.
    /// </summary>
    public class UnitBaseItem : ListItem<UnitBase>
    {
        /// <summary>
        /// Creates a new UnitBaseItem instance. 
        /// Text is set to the value of the UnitBase.
        /// </summary>
        /// <param name="unit">The value of the UnitBaseItem</param>
        public UnitBaseItem(UnitBase unit)
            : base(unit) { }
        /// <summary>
        /// Creates a new UnitBaseItem instance
        /// </summary>
        /// <param name="unit">The value of the UnitBaseItem</param>
        /// <param name="text">The text of the UnitBaseItem</param>
        public UnitBaseItem(UnitBase unit, string text) : base(unit, text) { }
        /// <summary>
        /// Represents the value as string
        /// </summary>
        /// <returns></returns>
        protected override string ValueToString()
        {
            // List entries built without explicit text show the unit's symbol, such as "m³",
            // instead of the default text.
            return Value.Symbol;
        }
    }
}
