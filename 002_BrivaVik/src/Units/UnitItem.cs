namespace BrivaVik.Units
{
    /// <summary>
    /// Represents a wrapper around an Unit with a custom text and usable in typical lists.
    /// </summary>
    public class UnitItem : ListItem<Unit>
    {
        /// <summary>
        /// Creates a new UnitItem instance. 
        /// Text is set to the value of the Unit.
        /// </summary>
        /// <param name="unit">Thevalue of the UnitItem</param>
        public UnitItem(Unit unit)
            : base(unit) { }
        /// <summary>
        /// Creates a new UnitItem instance
        /// </summary>
        /// <param name="unit">Thevalue of the UnitItem</param>
        /// <param name="text">The text of the UnitItem</param>
        public UnitItem(Unit unit, string text) : base(unit, text) { }
    }
}
