/*
 * A float range whose float-pair constructor swaps reversed ends and whose binary reader rejects
 * them. The Low, High and Length setters and the IRange constructor store values as given. Parse
 * reads the "[low,high]" text that ToString writes. Arithmetic with a float returns a RangeF,
 * while arithmetic with a double widens the result to RangeD. Typed members work against RangeF
 * and IRange<float>, and a second, explicit IRange implementation works in doubles and casts its
 * results back to float. The typed Union is strict by default and throws NoIntersectionException
 * for disjoint ranges. The IRange versions follow Range.UseStrictUnion and throw
 * ArgumentOutOfRangeException instead.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace BrivaVik.Ranges {
  [TypeConverter(typeof(RangeFConverter))]
  [Serializable]
  public struct RangeF : IRange<float>, IRange, IComparable<RangeF>, IComparable
  {
    #region Operators
    /// <summary>
    /// Compares only the two ends. NaN never equals NaN, so RangeF.NaN == RangeF.NaN is false.
    /// </summary>
    public static bool operator==(RangeF r0, RangeF r1) {
      if(ReferenceEquals(r0, r1))
        return true;
      if(ReferenceEquals(r0, null))
        return false;
      if(ReferenceEquals(r1, null))
        return false;

      if(r0.low != r1.low)
        return false;
      if(r0.high != r1.high)
        return false;
      return true;
    }

    public static bool operator!=(RangeF r0, RangeF r1) {
      if(ReferenceEquals(r0, r1))
        return false;
      if(ReferenceEquals(r0, null))
        return true;
      if(ReferenceEquals(r1, null))
        return true;

      if(r0.low != r1.low)
        return true;
      if(r0.high != r1.high)
        return true;
      return false;
    }

    public static RangeF operator+(RangeF r, float v) {
      return new RangeF(r.low + v, r.high + v);
    }

    public static RangeF operator+(float v, RangeF r) {
      return new RangeF(r.low + v, r.high + v);
    }

    public static RangeF operator-(RangeF r, float v) {
      return new RangeF(r.low - v, r.high - v);
    }
    /// <summary>
    /// Scaling goes through the swapping constructor, so [1,2] * -1 becomes [-2,-1].
    /// </summary>
    public static RangeF operator*(RangeF r, float v) {
      return new RangeF(r.low * v, r.high * v);
    }
    public static RangeF operator*(float v, RangeF r) {
      return new RangeF(r.low * v, r.high * v);
    }
    public static RangeF operator/(RangeF r, float v) {
      return new RangeF(r.low / v, r.high / v);
    }

    /// <summary>
    /// Mixing in a double widens the result to RangeD, so r + 0.5 is a RangeD; a float literal such
    /// as 0.5f keeps the result a RangeF.
    /// </summary>
    public static RangeD operator+(RangeF r, double v) {
      return new RangeD(r.low + v, r.high + v);
    }

    public static RangeD operator+(double v, RangeF r) {
      return new RangeD(r.low + v, r.high + v);
    }

    public static RangeD operator-(RangeF r, double v) {
      return new RangeD(r.low - v, r.high - v);
    }
    public static RangeD operator*(RangeF r, double v) {
      return new RangeD(r.low * v, r.high * v);
    }
    public static RangeD operator*(double v, RangeF r) {
      return new RangeD(r.low * v, r.high * v);
    }

    public static RangeD operator/(RangeF r, double v) {
      return new RangeD(r.low / v, r.high / v);
    }
    #endregion Operators


    /// <summary>
    /// Range&lt;float&gt; is built from the current ends. The conversions below cast each end to
    /// float, which can round large integer or double values.
    /// </summary>
    public static explicit operator Range<float>(RangeF r) {
      return new Range<float>(r.Low, r.High);
    }
    public static explicit operator RangeF(RangeSB r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeB r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeS r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeUS r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeI r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeUI r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeL r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeUL r) {
      return new RangeF((float)r.Low, (float)r.High);
    }
    public static explicit operator RangeF(RangeD r) {
      return new RangeF((float)r.Low, (float)r.High);
    }

    #region Static
    public static RangeF NaN {
      get { return new RangeF(float.NaN, float.NaN); }
    }

    /// <summary>
    /// Spans the whole float line, so Includes reports true for any float.
    /// </summary>
    public static RangeF Infinity {
      get { 
        return new RangeF(float.NegativeInfinity, float.PositiveInfinity);
      }
    }

    /// <summary>
    /// Only "[low,high]" is accepted after trimming, and an empty string fails at str[0]. Numbers
    /// are written and read with the invariant culture, so ToString output reads back under any
    /// culture.
    /// </summary>
    public static RangeF Parse(string str) {
      str = str.Trim();
      if(str[0] == '[' && str[str.Length - 1] == ']') {
        string s = TrimBrackets(str);
        string[] strs = s.Split(',');
        if(strs.Length == 2)
          return new RangeF(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture));
      }
      throw new Exception("Could not parse " + typeof(RangeF).Name + " from \"" + str + "\".");
    }

    /// <summary>
    /// Reads two floats in low-then-high order; reversed values throw instead of being swapped.
    /// </summary>
    public static RangeF Load(BinaryReader br) {
      return new RangeF(br);
    }

    /// <summary>
    /// Returns str unchanged unless it has at least two chars and both brackets. Parse has already
    /// checked the brackets before calling it.
    /// </summary>
    private static string TrimBrackets(string str) {
      if(str.Length > 1 && str[0] == '[' && str[str.Length - 1] == ']')
        return str.Substring(1, str.Length - 2);
      return str;
    }
    #endregion Static

    #region Instance
    private float low;
    private float high;

    [Browsable(true), Description("Low limit of the range")]
    public float Low {
      get { return low; }
      set { low = value; }
    }
    [Browsable(true), Description("High limit of the range")]
    public float High {
      get { return high; }
      set { high = value; }
    }

    /// <summary>
    /// Setting Length moves High and keeps Low. No swap happens here, so a negative value leaves
    /// High below Low.
    /// </summary>
    [Browsable(true), Description("Length of the range")]
    public float Length {
      get { return high - low; }
      set { high = low + value; }
    }

    public RangeF(RangeF r) {
      this.low = r.low;
      this.high = r.high;
    }

    /// <summary>
    /// Copies the ends of any IRange, casting the doubles to float, without reordering them.
    /// </summary>
    public RangeF(IRange r) {
      if(ReferenceEquals(r, null))
        throw new ArgumentNullException("r");
      low = (float)r.Low;
      high = (float)r.High;
    }

    /// <summary>
    /// Reversed input is swapped: RangeF(5,2) stores Low 2 and High 5. Equal ends take the else
    /// branch and give the same result.
    /// </summary>
    public RangeF(float low, float high) {
      if(low < high) {
        this.low = low;
        this.high = high;
      }
      else {
        this.low = high;
        this.high = low;
      }
    }

    private RangeF(BinaryReader br) {
      float low = br.ReadSingle();
      float high = br.ReadSingle();
      if(low > high)
        throw new Exception("Could not load " + typeof(RangeF).Name + " from stream: low>high.");
      this.low = low;
      this.high = high;
    }

    public RangeF Clone() {
      return new RangeF(this);
    }

    /// <summary>
    /// Both ends are closed, so on [0,1] the values 0 and 1 are included. NaN fails both
    /// comparisons and so counts as included.
    /// </summary>
    public bool Includes(float f) {
      if(f > this.high)
        return false;
      if(f < this.low)
        return false;
      return true;
    }

    public bool Excludes(float f) {
      return !Includes(f);
    }

    /// <summary>
    /// Returns true when r lies wholly inside this range; sharing an end still counts.
    /// </summary>
    public bool Includes(RangeF r) {
      if(r.high > this.high)
        return false;
      if(r.low < this.low)
        return false;
      return true;
    }
    public bool Includes(IRange<float> r) {
      if (r.High > this.high)
        return false;
      if (r.Low < this.low)
        return false;
      return true;
    }

    public bool Excludes(RangeF r) {
      return !Includes(r);
    }
    public bool Excludes(IRange<float> r) {
      return !Includes(r);
    }

    /// <summary>
    /// Clamps f into the range: on [0,10], 12 gives 10 and -3 gives 0.
    /// </summary>
    public float Limit(float f) {
      if(f > high)
        return high;
      if(f < low)
        return low;
      return f;
    }

    /// <summary>
    /// The third test covers an r that strictly encloses this range. In [1,3].Intersects([0,4]),
    /// neither 0 nor 4 lies in [1,3], but [0,4] includes [1,3]. Touching ends, such as [0,1] and
    /// [1,2], count as intersecting.
    /// </summary>
    public bool Intersects(RangeF r) {
      if(Includes(r.low))
        return true;
      if(Includes(r.high))
        return true;
      if(r.Includes(this))
        return true;
      return false;
    }
    public bool Intersects(IRange<float> r) {
      if (Includes(r.Low))
        return true;
      if (Includes(r.High))
        return true;
      if (r.Includes((IRange<float>)this))
        return true;
      return false;
    }

    /// <summary>
    /// Defaults to strict, so disjoint ranges throw NoIntersectionException whatever
    /// Range.UseStrictUnion is set to.
    /// </summary>
    public RangeF Union(RangeF r){
      return Union(r, true);
    }
    public IRange<float> Union(IRange<float> r){
      return Union(r, true);
    }

    /// <summary>
    /// With strict off, disjoint ranges still produce the spanning range, gap included: [0,1] with
    /// [3,4] gives [0,4].
    /// </summary>
    public RangeF Union(RangeF r, bool strict){
      if(!strict || Intersects(r))
        return new RangeF(System.Math.Min(low, r.low), 
          System.Math.Max(high, r.high));
      else
        throw new NoIntersectionException();
    }
    public IRange<float> Union(IRange<float> r, bool strict){
      if(!strict || Intersects(r))
        return new RangeF(System.Math.Min(low, r.Low), 
          System.Math.Max(high, r.High));
      else
        throw new NoIntersectionException();
    }

    /// <summary>
    /// Returns the larger low and the smaller high of two intersecting ranges, e.g. [0,3] with
    /// [2,5] gives [2,3]. Disjoint ranges throw.
    /// </summary>
    public RangeF Intersection(RangeF r){
      if(Intersects(r))
        return new RangeF(System.Math.Max(low, r.low), 
          System.Math.Min(high, r.high));
      else
        throw new NoIntersectionException();
    }
    public IRange<float> Intersection(IRange<float> r){
      if(Intersects(r))
        return new RangeF(System.Math.Max(low, r.Low), 
          System.Math.Min(high, r.High));
      else
        throw new NoIntersectionException();
    }

    /// <summary>
    /// Ranges that nest or share one end, such as [0,4] against [1,3], are ordered by low, then
    /// by high.
    /// </summary>
    public int CompareTo(RangeF other) {
      // Worked through: [2,5] against [1,3] returns 1 at the second test. [0,4] against [1,3]
      // fails the first three tests and falls to low.CompareTo, giving -1.
      if(high == other.high && low == other.low)
        return 0;
      if(high > other.high && low > other.low)
        return 1;
      if(high < other.high && low < other.low)
        return -1;
      return low != other.low ? low.CompareTo(other.low) : high.CompareTo(other.high);
    }

    public override bool Equals(object obj) {
      if(obj is RangeF) {
        RangeF r = (RangeF)obj;
        return r.low == this.low && r.high == this.high;
      }
      return false;
    }

    public override int GetHashCode() {
      return (int)(low * high);
    }

    public override string ToString() {
      return '[' + low.ToString(CultureInfo.InvariantCulture) + ',' + high.ToString(CultureInfo.InvariantCulture) + ']';
    }

    /// <summary>
    /// Parse reads this text back only if the format writes no commas. For example, "N0" on 1234
    /// writes "1,234", which splits into too many parts.
    /// </summary>
    public string ToString(string format) {
      return '[' + low.ToString(format, CultureInfo.InvariantCulture) + ',' + high.ToString(format, CultureInfo.InvariantCulture) + ']';
    }

    /// <summary>
    /// The IRange members from here on work in doubles and cast their results back to float.
    /// Intersection and Union report disjoint ranges with ArgumentOutOfRangeException, not
    /// NoIntersectionException.
    /// </summary>
    double IRange.Low {
      get { return low; }
    }

    double IRange.High {
      get { return high; }
    }

    double IRange.Length {
      get { return this.Length; }
    }

    IRange IRange.Clone() {
      return new RangeF(this);
    }
    bool IRange.Includes(Double d) {
      if(d < low)
        return false;
      if(d > high)
        return false;
      return true;
    }
    /// <summary>
    /// Returns true only when both ends of r lie in [Low,High], compared as doubles.
    /// </summary>
    Boolean IRange.Includes(IRange r) {
      if(r.Low < low)
        return false;
      if(r.Low > high)
        return false;
      if(r.High < low)
        return false;
      if(r.High > high)
        return false;

      return true;
    }

    Boolean IRange.Excludes(Double d) {
      if(d < low)
        return true;
      if(d > high)
        return true;
      return false;
    }
    /// <summary>
    /// Returns true only for disjoint spans, so a partial overlap such as [0,2] against [1,3] is
    /// neither included nor excluded.
    /// </summary>
    Boolean IRange.Excludes(IRange r) {
      if(r.Low > high)
        return true;
      if(r.High < low)
        return true;

      return false;
    }

    Double IRange.Limit(Double d) {
      if(d > high)
        return high;
      if(d < low)
        return low;
      return d;
    }

    Boolean IRange.Intersects(IRange r) {

      if(r.Low > high)
        return false;
      if(r.High < low)
        return false;
      return true;
    }

    IRange IRange.Intersection(IRange r) {
      if(r.Low > high || r.High < low)
        throw new ArgumentOutOfRangeException("Range does not intersect.", "r");

      return new RangeF(
        (Single)Math.Max(low, r.Low),
        (Single)Math.Min(high, r.High));
    }

    /// <summary>
    /// The shared static Range.UseStrictUnion decides whether disjoint spans throw here.
    /// </summary>
    IRange IRange.Union(IRange r) {
      if(Range.UseStrictUnion && (r.Low > high || r.High < low))
        throw new ArgumentOutOfRangeException("Range does not intersect.", "r");

      return new RangeF(
        (Single)Math.Min(low, r.Low), 
        (Single)Math.Max(high, r.High));
    }

    IRange IRange.Union(IRange r, Boolean strict) {
      if(strict && (r.Low > high || r.High < low))
        throw new ArgumentOutOfRangeException("Range does not intersect.", "r");

      return new RangeF(
        (Single)Math.Min(low, r.Low), 
        (Single)Math.Max(high, r.High));
    }
    /// <summary>
    /// Any argument that is not a boxed RangeF, including null, throws ArgumentException.
    /// </summary>
    int IComparable.CompareTo(object obj) {
      if(obj is RangeF)
        return this.CompareTo((RangeF)obj);
      throw new ArgumentException(@"obj is not of type " + typeof(RangeF), "obj");
    }
    #endregion Instance
  }
}
