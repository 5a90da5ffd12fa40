using System;

namespace BrivaVik.Units
{
    /// <summary>
    /// Defines a ElectricCharge-unit.
    /// </summary>
    [Serializable]
    internal class ElectricChargeBase : SIDerivedUnitBase
    {
        public ElectricChargeBase()
            : base('E', "Electric Charge", "C", "coulomb")
        {
            // Coulomb is defined as time times current (A·s). No base unit is divided, so the
            // divisor list is empty, not null.
            mulBaseUnit = new SIBaseUnitBase[] { StaticUnits.Time, StaticUnits.Current };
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
            return new ElectricCharge();
        }
        /// <summary>
        /// Creates a new Unit insance based on this UnitBase with the passed value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override Unit Create(double value)
        {
            // Lets code holding only the UnitBase create a typed ElectricCharge.
            return new ElectricCharge(value);
        }
    }
}
