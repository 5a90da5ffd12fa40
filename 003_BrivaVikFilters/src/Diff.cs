/*
 * Computes the derivative of a sampled signal with first differences. The base-typed Run checks
 * the runtime type and passes the signal to the matching overload. Short and integer signals keep
 * raw differences and fold the division by ScaleX into the result's ScaleY. Float and double
 * signals instead divide each difference by ScaleX.
 */
using System;
using BrivaVik.Signals;
using BrivaVik.Filters.Interface;
namespace BrivaVik.Filters {
  public class Diff : ISystem {
    private int avgCount;
    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    public Diff() { this.avgCount = 1; }
    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    public Diff(int avgCount) {
      this.avgCount = avgCount;
    }
    public Signal Run(Signal s) {
      if (s is SignalS) { return Run((SignalS)s); }
      if (s is SignalI) { return Run((SignalI)s); }
      if (s is SignalF) { return Run((SignalF)s); }
      if (s is SignalD) { return Run((SignalD)s); }

      // Any Signal subtype other than the four checked above ends here.
      throw new NotImplementedException("Run(" + s.GetType() + ") is not implemented");
    }
    public SignalS Run(SignalS s) {
      // The result is one sample shorter than the input. Dividing ScaleY by ScaleX turns raw
      // integer differences into slope units without converting the data.
      var res = new SignalS(
          s.Data.Length - 1,
          s.ScaleX,
          s.ScaleY / s.ScaleX);
      res.OffsetX = s.OffsetX;
      res.Data = ArrayTools.Diff(s.Data);
      res.Invalidate();
      return res;
    }
    public SignalI Run(SignalI s) {
      var res = new SignalI(
          s.Data.Length - 1,
          s.ScaleX,
          s.ScaleY / s.ScaleX);
      res.OffsetX = s.OffsetX;
      res.Data = ArrayTools.Diff(s.Data);
      res.Invalidate();
      return res;
    }
    public SignalF Run(SignalF s) {
      var res = s.CloneEmpty();
      // Samples 1 and 3 with ScaleX 0.5 give a difference of 2, which becomes a slope of 4.
      res.Data = ArrayTools.Diff(s.Data).MultiplyI((float)(1.0 / s.ScaleX));
      res.Invalidate();
      return res;
    }
    public SignalD Run(SignalD s) {
      var res = s.CloneEmpty();
      res.Data = ArrayTools.Diff(s.Data).MultiplyI(1.0 / s.ScaleX);
      res.Invalidate();
      return res;
    }
  }
}
