/*
 * Power is a derived SI quantity that holds a double Value. Its operators add, subtract and negate
 * powers, and divide a power by a voltage or a current to get the other electrical quantity. Its
 * descriptor is the shared StaticUnits.Power, a PowerBase whose constructor records the watt's
 * dimension as base units. PowerBase.Create builds Power instances.
 */
using System;

namespace BrivaVik.Units
{
    public class Power : SIDerivedUnit
    {
        public static Power operator -(Power u)
        {
            return new Power(-u.Value);
        }
        public static Power operator +(Power u0, Power u1)
        {
            return new Power(u0.Value + u1.Value);
        }

        public static Power operator -(Power u0, Power u1)
        {
            return new Power(u0.Value - u1.Value);
        }

        /// <summary>
        /// Works on raw values, so a Power of 60 divided by a Voltage of 12 gives a Current of 5.
        /// </summary>
        public static Current operator /(Power u0, Voltage u1)
        {
            return new Current(u0.Value / u1.Value);
        }

        public static Voltage operator /(Power u0, Current u1)
        {
            return new Voltage(u0.Value / u1.Value);
        }

        /// <summary>
        /// Both conversions are explicit, so a double never becomes a Power, or a Power a double,
        /// without a cast.
        /// </summary>
        public static explicit operator double(Power u)
        {
            return u.Value;
        }

        public static explicit operator Power(double value)
        {
            return new Power(value);
        }

        protected override UnitBase unitBase
        {
            get 
            {
                return StaticUnits.Power;
            }
        }

        public Power()
            :base()
        { }

        public Power(double value)
            :base(value)
        { }

        public Power(SIUnit.PrefixTypes st)
            :base(st)
        { }

        public Power(SIUnit.PrefixTypes st,float value)
            :base(st,value)
        { }

        public Power(Power unit)
            :base(unit)
        { }

        protected override object clone()
        {
            return new Power(this);
        }
    }

    [Serializable]
    class PowerBase : SIDerivedUnitBase
    {
        public PowerBase()
            :base('P',"Power","W","watt")
        {
            // Exponents are shown by repetition: two Length and one Mass over three Time give
            // m²·kg/s³, the dimension of the watt.
            mulBaseUnit = new SIBaseUnitBase[3]
                { 
                   StaticUnits.Length,
                   StaticUnits.Length,
                   StaticUnits.Mass
                };

            divBaseUnit = new SIBaseUnitBase[3]
                { 
                   StaticUnits.Time,
                   StaticUnits.Time,
                   StaticUnits.Time
                };

            // The prefix lists refer to the same arrays as the base lists, so changing an element
            // in one changes it in the other.
            mulPrefUnit = mulBaseUnit;
            divPrefUnit = divBaseUnit;
        }

        public override Unit Create()
        {
            return new Power();
        }

        public override Unit Create(double value)
        {
            return new Power(value);
        }
    }
}
