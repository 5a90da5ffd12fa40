/*
 * Two abstract classes that only carry display-name constants.
 */
using BrivaVik.Signals;
using BrivaVik.Ranges;
namespace BrivaVik.Filters {
  public abstract class SlidingRDFTS {
    public const string Name = "Sliding RDFT (Short)";
  }
  public abstract class SlidingRDFTI {
    public const string Name = "Sliding RDFT (Integer)";
  }
}
