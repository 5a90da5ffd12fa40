using System;

namespace BrivaVik.Units
{
    /// <summary>
    /// Defines a Byte-unit.
    /// </summary>
    [Serializable]
    internal class BytesBase : BinaryUnitBase
    {
        /// <summary>
        /// Supplies both the singular "byte" and the plural "bytes". Long formatting and Parse use
        /// the singular only for exactly one.
        /// </summary>
        public BytesBase()
            : base('@', "Bytes", "B", "byte", "bytes")
        {

        }
        /// <summary>
        /// Creates a new Unit insance based on this UnitBase.
        /// </summary>
        /// <returns></returns>
        public override Unit Create()
        {
            return new Bytes();
        }
        /// <summary>
        /// Creates a new Unit insance based on this UnitBase with the passed value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override Unit Create(double value)
        {
            // Keeps the double value and returns a typed Bytes, whereas the ulong overload yields
            // a plain BinaryUnit.
            return new Bytes(value);
        }
    }
}
