using System;

namespace BrivaVik.Units
{
    /// <summary>
    /// Defines a Volume-unit.
    /// </summary>
    [Serializable]
    internal class VolumeBase : SIDerivedUnitBase
    {
        public VolumeBase()
            : base('ၖ', "Volume", "m³", "cubic metres")
        {
            // Length listed three times gives m³, for example 2 m × 2 m × 2 m = 8 m³. No unit is
            // divided, so the divisor list stays empty.
            mulBaseUnit = new SIBaseUnitBase[] { StaticUnits.Length, StaticUnits.Length, StaticUnits.Length };
            divBaseUnit = new SIBaseUnitBase[] { };

            // The preferred lists reference the same arrays as the base lists.
            mulPrefUnit = mulBaseUnit;
            divPrefUnit = divBaseUnit;
        }

        /// <summary>
        /// Creates a new Unit insance based on this UnitBase.
        /// </summary>
        /// <returns></returns>
        public override Unit Create()
        {
            return new Volume();
        }
        /// <summary>
        /// Creates a new Unit insance based on this UnitBase with the passed value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override Unit Create(double value)
        {
            // Lets code holding only the UnitBase create a typed Volume.
            return new Volume(value);
        }
    }
}
