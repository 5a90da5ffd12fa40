using BrivaVik.Signals;

namespace BrivaVik.Filters.Interface
{
	/// <summary>
	/// A processing stage that maps one signal to a new one.
	/// </summary>
	public interface ISystem
	{
		Signal Run(Signal s);
	}

	public interface ISystem<SignalType> where SignalType : Signal
	{
		SignalType Run(SignalType s);
	}

	/// <summary>
	/// Typed forms hide the base Run so callers get the concrete signal type.
	/// </summary>
	public interface ISystemD : ISystem<SignalD>, ISystem
	{
		new SignalD Run(SignalD s);
	}

	public interface ISystemF : ISystem<SignalF>, ISystem
	{
		new SignalF Run(SignalF s);
	}

	public interface ISystemI : ISystem<SignalI>, ISystem
	{
		new SignalI Run(SignalI s);
	}

	public interface ISystemS : ISystem<SignalS>, ISystem
	{
		new SignalS Run(SignalS s);
	}
}
