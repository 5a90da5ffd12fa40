/*
 * Exposes the combined span of two IRange references and recomputes Low and High from them on
 * every read, so later changes to either range show through. Setting either end throws
 * NotSupportedException. The copy constructor shares the same two references.
 */
using System;
using System.Drawing.Design;

namespace BrivaVik.Ranges
{
  class Union : Range
  {
    #region Instance
    private IRange r0,r1;

    public Double Low{
      get {return getLow();}
      set {throw new NotSupportedException();}
    }

    public Double High{
      get {return getHigh();}
      set {throw new NotSupportedException();}
    }

    public Union Clone()
    {
      return (Union)clone();
    }

    public Union(Union u)
    {
      this.r0 = u.r0;
      this.r1 = u.r1;
    }

    public Union(IRange r0, IRange r1)
    {
      this.r0 = r0;
      this.r1 = r1;
    }

    protected override object clone()
    {
      return new Union(this);
    }

    /// <summary>
    /// When Range.UseStrictUnion is on, disjoint ranges make each read throw. Otherwise the gap is
    /// spanned, e.g. [0,1] and [3,4] give Low 0.
    /// </summary>
    protected override Double getLow()
    {
      if(!UseStrictUnion || r0.Intersects(r1))
        return Math.Min(r0.Low, r1.Low);
      else
        throw new NoIntersectionException("The two ranges does not intersect");
    }
    protected override void setLow(Double v)
    {
      throw new NotSupportedException();
    }

    protected  override Double getHigh()
    {
      if(!UseStrictUnion || r0.Intersects(r1))
        return Math.Max(r0.High, r1.High);
      else
        throw new NoIntersectionException("The two ranges does not intersect");
    }

    protected override void setHigh(Double v)
    {
      throw new NotSupportedException();
    }
    #endregion Instance
  }
}
