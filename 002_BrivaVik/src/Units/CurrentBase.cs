/*
 * Describes current with symbol 'I', unit "A" (ampere), and creates Current instances, either
 * empty or holding a given value.
 */
using System;

namespace BrivaVik.Units
{
    [Serializable]
    class CurrentBase : SIBaseUnitBase
    {
        public CurrentBase()
            : base('I', "Current", "A", "ampere")
        {
            
        }
        public override Unit Create()
        {
            return new Current();
        }
        public override Unit Create(double value)
        {
            return new Current(value);
        }
    }
}
