/*
 * Holds a ratio as a unit value, where 1 stands for 100 percent. ToString uses an optional numeric
 * format set through FromFormat and otherwise falls back to the unit base's default formatting.
 */
using System;

namespace BrivaVik.Units
{
    public class Percentage : Unit
    {
        private string format;

        // Ist explizit, da Units nicht mit einem Faktor indiziert werden können
        public static explicit operator Percentage(double d)
        {
            return new Percentage(d);
        }

        public static Percentage FromFormat(string format)
        {
            Percentage p = new Percentage();
            p.format = format;
            return p;
        }

        protected override UnitBase unitBase
        {
            get
            {
                return StaticUnits.Percentage;
            }
        }

        /// <summary>
        /// Example: a stored 0.25 reads as 25, and setting 40 stores 0.4.
        /// </summary>
        public double ValueInPercent
        {
            get
            {
                return _value*100;
            }
            set
            {
                if(_value != value/100)
                {
                    _value = value/100;
                }
            }
        }

        public Percentage()
        {
        }

        public Percentage(double value): base(value)
        {
        }
        /// <summary>
        /// The copy keeps the format string along with the value.
        /// </summary>
        public Percentage(Percentage unit) : base(unit)
        {
            this.format = unit.format;
        }

        public Percentage Clone()
        {
            return new Percentage(this);
        }

        public override String ToString()
        {
            if (format != null)
            {
                return unitBase.ToString(_value, format);
            }
            return unitBase.ToString(_value);
        }

        protected override object clone()
        {
            return Clone();
        }
    }
}
