using BrivaVik.Signals;
using System;

namespace BrivaVik
{

    /// <summary>
    /// Filters convert an input signal to an output signal. This is an abstract class.
    /// May be used with input parameters of base type Signal, and output parameters of base type Signal.
    /// Exactly specific overloads are available for F and D signal.
    /// May recursively be connected to different filter trees. (Filters may be applied in series or in parallel.)
    /// </summary>
    public abstract class SystemBase
    {

        /// <summary>
        /// Runs the filter on the specified D signal. 
        /// </summary>
        /// <param name="s">Input signal D.</param>
        /// <returns>Output signal D.</returns>
        public abstract SignalD Run(SignalD s);

        /// <summary>
        /// Runs the filter on the specified general signal s. Type conversions are made internally to call specific overloads of Run().
        /// </summary>
        /// <param name="s">The input signal which may be a B, SB, US, S, I, F or D signal. Other types of input signals generate exceptions.</param>
        /// <returns>Signal of the same type as the input signal.</returns>
        public virtual Signal Run(Signal s)
        {

            // Each cast selects a specific overload at compile time, so this method does not call
            // itself again for any of the listed types.
            if (s is SignalB) return Run((SignalB)s);
            if (s is SignalSB) return Run((SignalSB)s);
            if (s is SignalUS) return Run((SignalUS)s);
            if (s is SignalS) return Run((SignalS)s);
            if (s is SignalI) return Run((SignalI)s);
            if (s is SignalF) return Run((SignalF)s);         
            // D is tested last, but the order matters only if one signal type derives from
            // another, since the first matching test wins.
            if (s is SignalD) return Run((SignalD)s);

            // Any input that is not one of the seven signal types listed above ends up here,
            // including a null signal, because null fails every "is" check.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the filter on the specified SB signal. A type conversion is made internally because the signal is processed as type F.
        /// </summary>
        /// <param name="s">Input signal SB.</param>
        /// <returns>Output signal SB.</returns>
        public virtual SignalSB Run(SignalSB s)
        {
            // The call on the F signal is resolved at compile time, so it goes to Run(SignalF),
            // which converts again to D. The chain for a small integer type is SB to F to D, then
            // back through F to SB.
            return (SignalSB.Convert(Run(SignalF.Convert(s))));
        }

        /// <summary>
        /// Runs the filter on the specified B signal. A type conversion is made internally because the signal is processed as type F.
        /// </summary>
        /// <param name="s">Input signal B.</param>
        /// <returns>Output signal B.</returns>
        public virtual SignalB Run(SignalB s)
        {
            return (SignalB.Convert(Run(SignalF.Convert(s))));
        }

        /// <summary>
        /// Runs the filter on the specified S signal. A type conversion is made internally because the signal is processed as type F.
        /// </summary>
        /// <param name="s">Input signal S.</param>
        /// <returns>Output signal S.</returns>
        public virtual SignalS Run(SignalS s)
        {
            return (SignalS.Convert(Run(SignalF.Convert(s))));
        }

        /// <summary>
        /// Runs the filter on the specified US signal. A type conversion is made internally because the signal is processed as type F.
        /// </summary>
        /// <param name="s">Input signal US.</param>
        /// <returns>Output signal US.</returns>
        public virtual SignalUS Run(SignalUS s)
        {
            return (SignalUS.Convert(Run(SignalF.Convert(s))));
        }

        /// <summary>
        /// Runs the filter on the specified I signal. A type conversion is made internally because the signal is processed as type D.
        /// </summary>
        /// <param name="s">Input signal I.</param>
        /// <returns>Output signal I.</returns>
        public virtual SignalI Run(SignalI s)
        {
            return (SignalI.Convert(Run(SignalD.Convert(s))));
        }

        /// <summary>
        /// Runs the filter on the specified F signal. A type conversion is made internally because the signal is processed as type D.
        /// </summary>
        /// <param name="s">Input signal F.</param>
        /// <returns>Output signal F.</returns>
        public virtual SignalF Run(SignalF s)
        {
            // Every narrower type reaches the abstract D overload through this method, so an F
            // signal is widened to D and the result is narrowed back to F. An override of this
            // method also changes the result for B, SB, S and US signals.
            return (SignalF.Convert(Run(SignalD.Convert(s))));
        }

    }
}
