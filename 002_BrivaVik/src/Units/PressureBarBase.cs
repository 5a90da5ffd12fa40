/*
 * Describes the pressure unit in bar, creating PressureBar values on request and formatting a
 * value with one decimal place.
 */
using System;

namespace BrivaVik.Units
{
    [Serializable]
    public class PressureBarBase : UnitBase
    {
        internal PressureBarBase()
            : base('⁰', "Pressure", "bar", "bar")
        {
        }

        public override Unit Create()
        {
            return new PressureBar();
        }

        public override Unit Create(double value)
        {
            return new PressureBar(value);
        }

        public override string ToString(double value)
        {
            return ToString(value, "0.0");
        }
    }
}
