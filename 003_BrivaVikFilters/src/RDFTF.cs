/*
 * Abstract base for single-precision real DFTs, matching the double version. The explicit IRDFT
 * members cast the generic signals to SignalF or ZignalF and call the abstract typed overloads.
 */
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;
namespace BrivaVik.Filters
{
    public abstract class RDFTF : IRDFT<float,ZF>
    {
        public abstract int Length { get; }

        // a is the time domain signal
        public abstract float[] Run(float[] a);
        public abstract SignalF Run(SignalF a);

        public abstract ZF[] Forward(float[] a);
        public abstract ZignalF Forward(SignalF a);

        public abstract float[] Inverse(ZF[] a);
        public abstract SignalF Inverse(ZignalF a);

        # region Explicit things.

        ISignal1<float> IRDFT<float,ZF>.Run(ISignal1<float> s)
        {
            // An ISignal1 that is not a SignalF throws InvalidCastException at this cast.
            return Run((SignalF)s);
        }

        ISignal1<ZF> IRDFT<float,ZF>.Forward(ISignal1<float> s)
        {
            return Forward((SignalF)s);
        }

        ISignal1<float> IRDFT<float,ZF>.Inverse(ISignal1<ZF> s)
        {
            return Inverse((ZignalF)s);
        }

        # endregion
    }
}
