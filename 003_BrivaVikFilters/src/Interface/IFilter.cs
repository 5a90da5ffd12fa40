/*
 * A system that can also clear its delay line.
 */
namespace BrivaVik.Filters.Interface
{
	public interface IFilter : ISystem
	{
		void ClearDelayLine();
	}
}
