/*
 * Holds the filter library's settings as static state: a fixed list of available transform
 * implementations and the selected one, which starts as BuiltIn.
 */
namespace BrivaVik.Filters {
  /// <summary>
  /// Provides static access to the filter library configuration settings.
  /// </summary>
  public static class Config {
    private static readonly Implementations[] compiledImplementation = new Implementations[]{
      Implementations.BuiltIn,
      Implementations.Exocortex
    };
    /// <summary>
    /// Returns the shared array itself rather than a copy, so any change a caller makes to its
    /// elements changes the list every caller sees.
    /// </summary>
    public static Implementations[] AvailableImplementations { get { return compiledImplementation; } }
    private static Implementations implementation = Implementations.BuiltIn;
    public static Implementations Implementation {
      get { return implementation; }
      set {
        if (implementation != value) {
          implementation = value;
        }
      }
    }
  }
}
