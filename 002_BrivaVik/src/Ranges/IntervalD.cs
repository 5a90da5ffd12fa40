/*
 * A double interval whose two ends each carry an open or closed flag. It can be built from bracket
 * chars, from enum values or from text such as "(0,1]", and ToString prints it back in the same
 * invariant-culture form. Its own Includes honours those flags, while the explicit IRange members
 * test the plain [Low,High] span and return RangeD for intersections and unions. Arithmetic
 * operators shift or scale both ends and keep the flags. The explicit casts to RangeF and RangeD
 * drop the flags. No constructor or setter here reorders the two ends.
 */
using System;
using System.Globalization;

namespace BrivaVik.Ranges {
  public struct IntervalD : IRange
  {
    #region Operators
    /// <summary>
    /// Equality is field by field, so intervals with the same ends but different endpoint types,
    /// such as [0,1] and [0,1), are unequal.
    /// </summary>
    public static bool operator==(IntervalD r0, IntervalD r1)
    {
      if(ReferenceEquals(r0,r1))
        return true;
      if(ReferenceEquals(r0,null))
        return false;
      if(ReferenceEquals(r1,null))
        return false;

      if(r0.low!=r1.low)
        return false;
      if(r0.high!=r1.high)
        return false;
      if(r0.lowType!=r1.lowType)
        return false;
      if(r0.highType!=r1.highType)
        return false;
      return true;
    }

    public static bool operator!=(IntervalD r0, IntervalD r1)
    {
      if(ReferenceEquals(r0, r1))
        return false;
      if(ReferenceEquals(r0, null))
        return true;
      if(ReferenceEquals(r1, null))
        return true;

      if(r0.low!=r1.low)
        return true;
      if(r0.high!=r1.high)
        return true;
      if(r0.lowType!=r1.lowType)
        return true;
      if(r0.highType!=r1.highType)
        return true;
      return false;
    }

    /// <summary>
    /// Shifts both ends by v and keeps both flags, e.g. (0,1] + 2 gives (2,3].
    /// </summary>
    public static IntervalD operator+(IntervalD r, double v)
    {
      return new IntervalD(r.lowType,r.low + v, r.high + v, r.highType);
    }

    public static IntervalD operator+(double v, IntervalD r)
    {
      return new IntervalD(r.lowType,r.low + v, r.high + v, r.highType);
    }

    public static IntervalD operator-(IntervalD r, double v)
    {
      return new IntervalD(r.lowType,r.low - v, r.high - v, r.highType);
    }
    public static IntervalD operator*(IntervalD r, double v)
    {
      return new IntervalD(r.lowType,r.low * v, r.high * v, r.highType);
    }
    public static IntervalD operator*(double v, IntervalD r)
    {
      return new IntervalD(r.lowType,r.low * v, r.high * v, r.highType);
    }
    public static IntervalD operator/(IntervalD r, double v)
    {
      return new IntervalD(r.lowType,r.low / v, r.high / v, r.highType);
    }
    #endregion Operators

    /// <summary>
    /// Both casts keep only the numeric ends, so the open/closed flags are lost; the float cast may
    /// also round the ends.
    /// </summary>
    public static explicit operator RangeF(IntervalD r)
    {
      return new RangeF((Single)r.low, (Single)r.high);
    }
    public static explicit operator RangeD(IntervalD r)
    {
      return new RangeD(r.low, r.high);
    }
    /// <summary>
    /// Open is 0, so a default IntervalD has both ends open and both ends at zero.
    /// </summary>
    public enum EndpointTypes
    {
      Open = 0,
      Closed
    }

    #region Instance
    private double low;
    private double high;
    private EndpointTypes lowType, highType;

    /// <summary>
    /// These factory helpers pass bracket chars through the char constructor, so OpenInterval(0,1)
    /// prints as (0,1).
    /// </summary>
    public static IntervalD OpenInterval(double low, double high)
    {
      return new IntervalD('(', low, high, ')');
    }

    public static IntervalD ClosedInterval(double low, double high)
    {
      return new IntervalD('[', low, high, ']');
    }
      #region Getters & Setters
    public double Low
    {
      get { return low; }
      set { low = value; }
    }
    public double High
    {
      get { return high; }
      set { high = value; }
    }

    /// <summary>
    /// Setting Length moves High and keeps Low: on [2,5], setting Length to 10 makes High 12.
    /// </summary>
    public double Length
    {
      get { return high - low; }
      set { high = low + value; }
    }

    public EndpointTypes MaxType
    {
      get { return highType; }
      set { highType = value; }
    }

    public EndpointTypes MinType
    {
      get { return lowType; }
      set { lowType = value; }
    }
    #endregion s & g

    #region Constructors
    /// <summary>
    /// The first and last characters set the endpoint types and may differ, as in "[0,1)". Parts
    /// after the second are ignored, and any failure becomes ArgumentException.
    /// </summary>
    public IntervalD(string str)
    {
      // Assigning a default value first makes every field definitely assigned. C# requires that
      // before the constructor can call the instance method convEndpointType.
      this = new IntervalD();
      try
      {
        lowType  = convEndpointType(str[0]);
        highType = convEndpointType(str[str.Length-1]);
        // Strips the two bracket chars, so "[0.5,2)" leaves "0.5,2", which then splits into the
        // two numbers.
        str = str.Substring(1, str.Length - 2);
        string[] values = str.Split(',');
        double low  = double.Parse(values[0], CultureInfo.InvariantCulture);
        double high = double.Parse(values[1], CultureInfo.InvariantCulture);
        this.low = low;
        this.high = high;
      }
      catch(Exception){
        throw new ArgumentException("str must be on the form [0.0,0.0] where [] can be () as well");
      }
    }

    public IntervalD(IntervalD i)
    {
      this = new IntervalD();
      this.low = i.low;
      this.lowType = i.lowType;
      this.high = i.high;
      this.highType = i.highType;
    }

    /// <summary>
    /// Any char other than a bracket makes convEndpointType throw, and that error is rethrown as
    /// ArgumentOutOfRangeException for the matching side.
    /// </summary>
    public IntervalD(char lowEndpointType, double low, double high, char highEndpointType)
    {
      this = new IntervalD();
      try {
        lowType = convEndpointType(lowEndpointType);
      }
      catch (Exception) {
        throw new ArgumentOutOfRangeException("lowEndpointType must be ')' or ']'");
      }
      try {
        highType = convEndpointType(highEndpointType);
      }
      catch (Exception) {
        throw new ArgumentOutOfRangeException("highEndpointType must be ')' or ']'");
      }

      this.low = low;
      this.high = high;
    }

    public IntervalD(EndpointTypes lowEndpointType, double low, double high, EndpointTypes highEndpointType)
    {
      this = new IntervalD();
      // The explicit check is needed because a cast can put any integer into an EndpointTypes
      // value, e.g. (EndpointTypes)5.
      if (lowEndpointType == EndpointTypes.Open || lowEndpointType == EndpointTypes.Closed)
        lowType = lowEndpointType;
      else
        throw new ArgumentOutOfRangeException("lowEndpointType must be a value in EndpointTypes");

      if (highEndpointType == EndpointTypes.Open || highEndpointType == EndpointTypes.Closed)
        highType = highEndpointType;
      else
        throw new ArgumentOutOfRangeException("highEndpointType must be a value in EndpointTypes");
      
      this.low = low;
      this.high = high;
    }
    #endregion Constructors

    /// <summary>
    /// The mapping ignores the side: '(' and ')' both mean Open, and '[' and ']' both mean Closed.
    /// The char constructors therefore accept either bracket at either end.
    /// </summary>
    private EndpointTypes convEndpointType(char ch)
    {
      switch(ch)
      {
        case('('):
        case(')'): {
          return EndpointTypes.Open;
        }
        case('['):
        case(']'): {
          return EndpointTypes.Closed;
        }
        default:throw new ArgumentOutOfRangeException("ch must be one of the following ( ) [ ]");
      }
    }
    public IntervalD Clone()
    {
      return new IntervalD(this);
    }

    /// <summary>
    /// Honours the flags: on (0,1], f = 0 fails the open-low test, while f = 1 passes because the
    /// high end is closed. NaN fails every comparison here and so is reported as included.
    /// </summary>
    public bool Includes(Double f)
    {
      if(f < low)
        return false;
      if(f == low && lowType == EndpointTypes.Open)
        return false;
      if(high < f)
        return false;
      if(high == f && highType == EndpointTypes.Open)
        return false;
      return true;
    }



    public bool Excludes(Double f)
    {
      return !Includes(f);
    }

    /// <summary>
    /// Runs the same four-field test as operator ==, so Equals and == agree for IntervalD
    /// arguments.
    /// </summary>
    public override Boolean Equals(Object obj)
    {
      if(obj is IntervalD) {
        IntervalD r = (IntervalD)obj;
        return r.lowType == this.lowType && r.low == this.low
          && r.high == this.high && r.highType== this.highType;
      }
      return false;
    }

    public override Int32 GetHashCode()
    {
      return (Int32)(low*high);
    }

    /// <summary>
    /// Prints the form the string constructor reads, e.g. "[0.5,2)". The invariant culture keeps
    /// the decimal point as '.', so the text reads back under any culture.
    /// </summary>
    public override String ToString()
    {
      return (lowType == EndpointTypes.Open ? '(' : '[') + low.ToString(CultureInfo.InvariantCulture) + ',' + high.ToString(CultureInfo.InvariantCulture) + (highType == EndpointTypes.Open ? ')' : ']');
    }

    public String ToString(String format)
    {
      return (lowType == EndpointTypes.Open ? '(' : '[') + low.ToString(format, CultureInfo.InvariantCulture) + ',' + high.ToString(format, CultureInfo.InvariantCulture) + (highType == EndpointTypes.Open ? ')' : ']');
    }

    /// <summary>
    /// The explicit IRange members from here on ignore the open/closed flags and treat both ends as
    /// closed.
    /// </summary>
    double IRange.Low{
      get {return low;}
    }

    double IRange.High{
      get {return high;}
    }

    double IRange.Length{
      get {return this.Length;}
    }

    IRange IRange.Clone(){
      return new IntervalD(this);
    }
    /// <summary>
    /// Uses a closed test, so on (0,1) the value 0 is included here although the public Includes
    /// rejects it.
    /// </summary>
    bool IRange.Includes(Double d){
      if(d < low)
        return false;
      if(d > high)
        return false;
      return true;
    }
    /// <summary>
    /// Returns true only when both ends of r lie inside [Low,High].
    /// </summary>
    bool IRange.Includes(IRange r){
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

    bool IRange.Excludes(Double d){
      if(d < low)
        return true;
      if(d > high)
        return true;
      return false;
    }
    /// <summary>
    /// Returns true only when the spans are disjoint, so a partial overlap is neither included nor
    /// excluded. For [0,2] against [1,3], Includes and Excludes both give false.
    /// </summary>
    bool IRange.Excludes(IRange r){
      if(r.Low > high)
        return true;
      if(r.High < low)
        return true;

      return false;
    }

    /// <summary>
    /// Clamps d into [Low,High], e.g. 5 on [0,2] gives 2. The flags are ignored, so an open end can
    /// still be returned.
    /// </summary>
    double IRange.Limit(Double d){
      if(d > high)
        return high;
      if(d < low)
        return low;
      return d;
    }

    bool IRange.Intersects(IRange r){

      if(r.Low > high)
        return false;
      if(r.High < low)
        return false;
      return true;
    }

    /// <summary>
    /// Spans that overlap or touch at one end give a RangeD from the larger low to the smaller
    /// high. For example, [0,1] with [1,2] gives a RangeD built from 1 and 1.
    /// </summary>
    IRange IRange.Intersection(IRange r){
      if(r.Low > high || r.High < low)
        throw new NoIntersectionException();
      
      return new RangeD(
        (Double)Math.Max(low, r.Low), 
        (Double)Math.Min(high, r.High));
    }

    /// <summary>
    /// The shared Range.UseStrictUnion setting decides whether disjoint spans throw. When it is
    /// off, [0,1] with [3,4] gives a RangeD from 0 to 4, gap included.
    /// </summary>
    IRange IRange.Union(IRange r){
      if(Range.UseStrictUnion && (r.Low > high || r.High < low))
        throw new NoIntersectionException();
      
      return new RangeD(
        (Double)Math.Min(low, r.Low), 
        (Double)Math.Max(high, r.High));
    }

    /// <summary>
    /// Works like the previous Union, but the strict flag comes from the argument instead of the
    /// shared Range setting.
    /// </summary>
    IRange IRange.Union(IRange r, Boolean strict){
      if(strict && (r.Low > high || r.High < low))
        throw new NoIntersectionException();
      
      return new RangeD(
        (Double)Math.Min(low, r.Low), 
        (Double)Math.Max(high, r.High));
    }
    #endregion Instance
  }
}
