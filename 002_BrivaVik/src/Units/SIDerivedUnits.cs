/*
 * Keeps one shared registry of derived unit descriptors, seeded with five predefined ones, so that
 * units built from the same base units resolve to one instance. Create first cancels base units
 * that appear in both the numerator and the denominator. If a single base unit remains, Create
 * returns it directly. Otherwise it returns a registered descriptor equal to the new one, or
 * registers the new one.
 */
using System;
using System.Collections.Generic;

namespace BrivaVik.Units
{
    public static class SIDerivedUnits
    {
        readonly static List<SIDerivedUnitBase> units;

        static SIDerivedUnits()
        {
            units = new List<SIDerivedUnitBase>();
            units.Add(StaticUnits.Voltage);
            units.Add(StaticUnits.Resistance);
            units.Add(StaticUnits.Conductance);
            units.Add(StaticUnits.Power);
            units.Add(StaticUnits.Velocity);
        }

        public static SIUnitBase Create(SIBaseUnitBase[] mul, SIBaseUnitBase[] div)
        {
            if (div.Length > 0) Simplify(mul, div, out mul, out div);

            // E.g. mul {Length, Time} over div {Time} simplifies to {Length}, so the Length
            // descriptor itself is returned.
            if(div.Length == 0 && mul.Length == 1)
            {
                return mul[0];
            }

            SIDerivedUnitBase item = new SIDerivedUnitBase(mul, div);
                
            for(int i =0 ;i<units.Count;i++)
            {
                if(item.Equals(units[i]))
                {
                    return units[i];
                }
            }

            units.Add(item);
            return item;
        }

        static void Simplify(SIBaseUnitBase[] mul,SIBaseUnitBase[] div,
                   out SIBaseUnitBase[] mulOut, out SIBaseUnitBase[] divOut)
        {
            List<SIBaseUnitBase> mulList = new List<SIBaseUnitBase>(mul);
            List<SIBaseUnitBase> divList = new List<SIBaseUnitBase>(div);

            bool itFound = true;
            
            // The scan restarts after each cancelled pair because removal shifts indices;
            // duplicates cancel one for one, so {L, L, M} over {L, T} becomes {L, M} over {T}.
            while(itFound)
            {
                itFound = false;
                for (int i = 0; i < mulList.Count; i++)
                {
                    for (int j = 0; j < divList.Count; j++)
                    {
                        // Compares identity, not value, so a pair cancels only when both entries
                        // are the same descriptor instance.
                        if (ReferenceEquals(mulList[i],divList[j]))
                        {
                            mulList.RemoveAt(i);
                            divList.RemoveAt(j);
                            itFound = true;
                            break;
                        }
                    }
                    if (itFound) break;
                }
            }

            mulOut = mulList.ToArray();
            divOut = divList.ToArray();
        }
    }
}
