/*
 * Mass is the SI base quantity whose unit descriptor is the shared StaticUnits.Mass; MassBase is
 * that descriptor, with symbol 'm' and unit g (gram), and builds Mass values through its Create
 * overloads.
 */
using System;

namespace BrivaVik.Units
{
    public class Mass : SIBaseUnit
    {
        protected override UnitBase unitBase
        {
            get { return StaticUnits.Mass; }
        }

        public Mass()
            :base()
        {
        }

        public Mass(double value)
            :base(value)
        {
        }
    }

    [Serializable]
    class MassBase : SIBaseUnitBase
    {
        public MassBase()
            : base('m', "Mass", "g","gram")
        {
        }

        public override Unit Create()
        {
            return new Mass();
        }

        public override Unit Create(double value)
        {
            return new Mass(value);
        }
    }
}
