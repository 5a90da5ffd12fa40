/*
 * Abstract base for double-precision real DFTs. Subclasses implement typed overloads that work on
 * arrays and on signals. The explicit IRDFT members cast generic signals to SignalD or ZignalD and
 * forward them to those overloads.
 */
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;
namespace BrivaVik.Filters
{
    public abstract class RDFTD : IRDFT<double,ZD>
    {
        public abstract int Length { get; }

        // a is the time domain signal
        public abstract double[] Run(double[] a);
        public abstract SignalD Run(SignalD a);

        public abstract ZD[] Forward(double[] a);
        public abstract ZignalD Forward(SignalD a);

        public abstract double[] Inverse(ZD[] a);
        public abstract SignalD Inverse(ZignalD a);

        # region explicitly implemented interfaces

        ISignal1<double> IRDFT<double, ZD>.Run(ISignal1<double> s)
        {
            // An ISignal1 that is not a SignalD throws InvalidCastException here.
            return this.Run((SignalD)s);
        }

        ISignal1<ZD> IRDFT<double, ZD>.Forward(ISignal1<double> s)
        {
            return this.Forward((SignalD)s);
        }

        ISignal1<double> IRDFT<double, ZD>.Inverse(ISignal1<ZD> s)
        {
            // Inverse expects a ZignalD, the complex-domain signal type. Any other ISignal1 of ZD
            // fails at this cast.
            return this.Inverse((ZignalD)s);
        }

        #endregion
    }
}
