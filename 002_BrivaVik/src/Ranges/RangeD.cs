using System;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;
namespace BrivaVik.Ranges {
  /// <summary>
  /// A pair of 64-bit floating point numbers that define a range, where one is low limit, other is
  /// high limit.
  /// </summary>
  [TypeConverter(typeof(RangeDConverter))]
  [Serializable]
  public class RangeD : Range, IChangeable {
    /// <summary>
    /// Compares two ranges for equality.
    /// </summary>
    /// <param name="r0">
    /// An instance of the RangeD class.
    /// </param>
    /// <param name="r1">
    /// An instance of the RangeD class.
    /// </param>
    /// <returns>
    /// true if r0 equals r1; otherwise false.
    /// </returns>
    public static bool operator ==(RangeD r0, RangeD r1) {
      // If the references are same
      if (Object.ReferenceEquals(r0, r1)) {
        // Then they are equal
        return true;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r0, null)) {
        // Then they are not equal.
        return false;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r1, null)) {
        // Then they are not equal.
        return false;
      }
      // If the low values are not equal
      if (r0.low != r1.low) {
        // Then the ranges are not equal
        return false;
      }
      // If the highs are not equal
      if (r0.high != r1.high) {
        // Then the ranges are not equal
        return false;
      }
      // The ranges are equal.
      return true;
    }
    /// <summary>
    /// Compares two ranges for inequality.
    /// </summary>
    /// <param name="r0">
    /// An instance of the RangeD class.
    /// </param>
    /// <param name="r1">
    /// An instance of the RangeD class.
    /// </param>
    /// <returns>
    /// True if ranges are not equal; otherwise false.
    /// </returns>
    public static bool operator !=(RangeD r0, RangeD r1) {
      // If the references are same
      if (Object.ReferenceEquals(r0, r1)) {
        // Then they are equal
        return false;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r0, null)) {
        // Then they are not equal.
        return true;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r1, null)) {
        // Then they are not equal.
        return true;
      }
      // If the low values are not equal
      if (r0.low != r1.low) {
        // Then the ranges are not equal
        return true;
      }
      // If the highs are not equal
      if (r0.high != r1.high) {
        // Then the ranges are not equal
        return true;
      }
      // The ranges are equal.
      return false;
    }
    /// <summary>
    /// Translates range by a double.
    /// </summary>
    /// <param name="r">A range to translate.</param>
    /// <param name="d">A double to translate a range.</param>
    /// <returns>Translated range.</returns>
    public static RangeD operator +(RangeD r, double d) {
      // Adding the same amount to both limits keeps their order. For example, [1,3] + 2 becomes
      // [3,5].
      return new RangeD(r.low + d, r.high + d);
    }
    /// <summary>
    /// Translates range by a double.
    /// </summary>
    /// <param name="d">A double to translate a range.</param>
    /// <param name="r">A range to translate.</param>
    /// <returns>Translated range.</returns>
    public static RangeD operator +(double d, RangeD r) {
      return new RangeD(r.low + d, r.high + d);
    }
    /// <summary>
    /// Translates range by a double.
    /// </summary>
    /// <param name="r">A range to translate.</param>
    /// <param name="d">A double to translate a range.</param>
    /// <returns>Translated range.</returns>
    public static RangeD operator -(RangeD r, double d) {
      return new RangeD(r.low - d, r.high - d);
    }
    /// <summary>
    /// Scales a range by a double.
    /// </summary>
    /// <param name="r">A range to scale.</param>
    /// <param name="d">A double to scale a range.</param>
    /// <returns>Scaled range.</returns>
    public static RangeD operator *(RangeD r, double d) {
      // A negative factor reverses the order of the products. The constructor swaps them back, so
      // [1,3] * -2 becomes [-6,-2].
      return new RangeD(r.low * d, r.high * d);
    }
    /// <summary>
    /// Scales a range by a double.
    /// </summary>
    /// <param name="d">A double to scale a range.</param>
    /// <param name="r">A range to scale.</param>
    /// <returns>Scaled range.</returns>
    public static RangeD operator *(double d, RangeD r) {
      return new RangeD(r.low * d, r.high * d);
    }
    /// <summary>
    /// Scales a range by a denominator.
    /// </summary>
    /// <param name="r">A range to scale.</param>
    /// <param name="d">A double to divide a range by.</param>
    /// <returns>Scaled range.</returns>
    public static RangeD operator /(RangeD r, double d) {
      // A negative divisor reverses the order of the quotients, and the constructor swaps them
      // back. For example, [2,4] / -2 becomes [-2,-1].
      return new RangeD(r.low / d, r.high / d);
    }
    
    /// <summary>
    /// Compares two ranges for equality.
    /// </summary>
    /// <param name="r0">
    /// An instance of the RangeD class.
    /// </param>
    /// <param name="r1">An instance of the IRange interface.</param>
    /// <returns>
    /// True if r0 equals r1; otherwise false.
    /// </returns>
    public static bool operator ==(RangeD r0, IRange r1) {
      // If the references are same
      if (Object.ReferenceEquals(r0, r1)) {
        // Then they are equal
        return true;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r0, null)) {
        // Then they are not equal.
        return false;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r1, null)) {
        // Then they are not equal.
        return false;
      }
      // If the low values are not equal
      if (r0.low != r1.Low) {
        // Then the ranges are not equal
        return false;
      }
      // If the highs are not equal
      if (r0.high != r1.High) {
        // Then the ranges are not equal
        return false;
      }
      // The ranges are equal.
      return true;
    }
    /// <summary>
    /// Compares two ranges for inequality.
    /// </summary>
    /// <param name="r0">
    /// An instance of the RangeD class.
    /// </param>
    /// <param name="r1">An instance of the IRange interface.</param>
    /// <returns>
    /// True if ranges are not equal; otherwise false.
    /// </returns>
    public static bool operator !=(RangeD r0, IRange r1) {
      // If the references are same
      if (Object.ReferenceEquals(r0, r1)) {
        // Then they are equal
        return false;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r0, null)) {
        // Then they are not equal.
        return true;
      }
      // If one is null, but not both
      if (Object.ReferenceEquals(r1, null)) {
        // Then they are not equal.
        return true;
      }
      // If the low values are not equal
      if (r0.low != r1.Low) {
        // Then the ranges are not equal
        return true;
      }
      // If the highs are not equal
      if (r0.high != r1.High) {
        // Then the ranges are not equal
        return true;
      }
      // The ranges are equal.
      return false;
    }

    /// <summary>
    /// Converts a range to a generic range of doubles.
    /// </summary>
    /// <param name="r">A range of a dobule type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator Range<double>(RangeD r) {
      return new Range<double>(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a RangeSB type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeSB r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a RangeB type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeB r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a RangeS type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeS r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a UShortRange type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeUS r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a RangeI type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeI r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a UIntRange type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeUI r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a long type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeL r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a ULongRange type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeUL r) {
      return new RangeD(r.Low, r.High);
    }
    /// <summary>
    /// Converts a range to RangeD.
    /// </summary>
    /// <param name="r">A range of a RangeF type.</param>
    /// <returns>A range of a double type.</returns>
    public static explicit operator RangeD(RangeF r) {
      return new RangeD(r.Low, r.High);
    }

    /// <summary>
    /// A range with NaN, or not a number, as low and high.
    /// </summary>
    public static RangeD NaN {
      get {
        // Each read builds a new instance, so changing the returned range does not affect later
        // reads.
        return new RangeD(double.NaN, double.NaN);
      }
    }
    /// <summary>
    /// A range with infinite numbers as low and high.
    /// </summary>
    public static RangeD Infinity {
      get {
        // The Length of this range is positive infinity.
        return new RangeD(double.NegativeInfinity, double.PositiveInfinity);
      }
    }

    /// <summary>
    /// Return a range that was written in the string. 
    /// </summary>
    /// <param name="str">
    /// astring.
    /// </param>
    /// <returns>
    /// A instance of this class.
    /// </returns>
    public static RangeD Parse(string str) {
      str = str.Trim();
      if ((str[0] == '[') && (str[str.Length - 1] == ']')) {
        string a = TrimBrackets(str);
        // Exactly one comma is required between the brackets. Double.Parse reads the invariant
        // culture's number format, as ToString writes it. Reversed numbers are swapped by the
        // constructor, so "[5, 2]" yields [2,5].
        string[] ss = a.Split(',');
        if (ss.Length == 2) {
          // This seems to be the correct format.
          return new RangeD(Double.Parse(ss[0].Trim(), CultureInfo.InvariantCulture), Double.Parse(ss[1].Trim(), CultureInfo.InvariantCulture));
        }
      }
      // This is reached when the brackets are missing or the comma count is wrong. A malformed
      // number throws from Double.Parse instead.
      throw new Exception(
        "Could not parse " + typeof(RangeD).Name + " from \"" + str + "\".");
    }
    /// <summary>
    /// Reads a range from the given binary reader.
    /// </summary>
    /// <param name="br">stream reader.</param>
    /// <returns>a range.</returns>
    public static RangeD Load(System.IO.BinaryReader br) {
      return new RangeD(br);
    }
    private static string TrimBrackets(string str) {
      // The length check keeps Substring from receiving a negative length on a single-character
      // string.
      if (str.Length > 1) {
        if ((str[0] == '[') && (str[str.Length - 1] == ']')) {
          return str.Substring(1, str.Length - 2);
        }
      }
      return str;
    }
    #region Properties

    /// <summary>
    /// Low end of the range.
    /// </summary>
    /// <value>None</value>
    /// <value>The value to set to Low property.</value>
    [Browsable(true)]
    [Description("Low limit of the range")]
    public double Low {
      get {
        return low;
      }
      set {
        // When the new low passes high, high moves to keep the previous length. For example, [2,5]
        // with Low = 7 gives a = 3 and becomes [7,10]. A new low below high leaves high where it
        // is.
        if (low != value) {
          // The length is taken before low is overwritten, because afterwards high - low would
          // already reflect the new value.
          double a = high - low;
          low = value;
          if (high < low) {
            high = low+a;
          }
          OnChanged(this, null);
        }
      }
    }
    /// <summary>
    /// High limit of the range.
    /// </summary>
    /// <value>None</value>
    /// <value>The value to set to High property.</value>
    [Description("High limit of the range")]
    [Browsable(true)]
    public double High {
      get {
        return high;
      }
      set {
        // This mirrors Low. When the new high falls below low, low moves down to keep the previous
        // length. For example, [2,5] with High = 1 becomes [-2,1].
        if (high != value) {
          double a = high - low;
          high = value;
          if (high < low) {
            low = high - a;
          }
          OnChanged(this, null);
        }
      }
    }
    /// <summary>
    /// Length of the range.
    /// </summary>
    /// <value>Length of the range.</value>
    /// <value>The value to set to Length property.</value>
    [Description("Length of the range")]
    [Browsable(true)]
    public double Length {
      get {
        return high - low;
      }
      set {
        // Zero is accepted and only negative lengths are rejected. Low stays fixed and high moves.
        if (value < 0) {
          throw new ArgumentOutOfRangeException("Length", "Length must be more than zero.");
        }
        high = low + value;
      }
    }
    #endregion

    #region Construction, cloning, copy.
    /// <summary>
    /// Create an instance of the RangeD class with low at zero and high at one.
    /// </summary>
    public RangeD() {
      // The default range is [0,1], with a length of one.
      low = 0.0;
      high = 1.0;
    }
    /// <summary>
    /// Copies one range into another.
    /// </summary>
    /// <param name="r">An instance of this class.</param>
    public RangeD(RangeD r) {
      // This uses the overloaded == for RangeD, which checks null with ReferenceEquals before
      // reading fields.
      if (r == null) {
        throw new ArgumentNullException("r");
      }
      this.low = r.low;
      this.high = r.high;
    }
    /// <summary>
    /// Copies one range into another.
    /// </summary>
    /// <param name="r">An instance of this class.</param>
    public RangeD(IRange r) {
      if (r == null) {
        throw new ArgumentNullException("r");
      }
      // The limits are copied as the source reports them, without the reordering done by the (low,
      // high) constructor.
      this.low = r.Low;
      this.high = r.High;
    }
    /// <summary>
    /// Create an instance of the RangeD class for this low and high values.
    /// </summary>
    /// <param name="low">Low limit.</param>
    /// <param name="high">High limit.</param>
    public RangeD(double low, double high) {
      // Reversed arguments are swapped silently, so (5, 2) yields [2,5]. Equal limits are kept,
      // giving a zero-length range.
      if (low > high) {
        // don't complain. What holds us to have the correct
        // order of the parameters?
        this.low = high;
        this.high = low;
      }
      else {
        this.low = low;
        this.high = high;
      }
    }
    /// <summary>
    /// Deserializes range.
    /// </summary>
    /// <param name="br">Stream reader to load the range from.</param>
    protected RangeD(System.IO.BinaryReader br) {
      // Low is read before high, the same order in which Save writes them.
      double l = br.ReadDouble();
      double h = br.ReadDouble();
      // Reversed limits in a stream are rejected rather than swapped, unlike the (low, high)
      // constructor.
      if (l > h) {
        throw new Exception("Could not load " + GetType().Name + " from stream: low>high.");
      }
      this.low = l;
      this.high = h;
    }
    /// <summary>
    /// Clones range.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    public RangeD Clone() {
      // The cast is needed because clone returns object. The copy is built through the copy
      // constructor, so it starts with no Changed subscribers.
      return (RangeD)this.clone();
    }
    #endregion
    #region Functionality
    /// <summary>
    /// Tests if a value is inside the range, including the limits check.
    /// </summary>
    /// <param name="d">A double value to test.</param>
    /// <returns>True if the value is inside the range; otherwise false.</returns>
    public override bool Includes(double d) {
      // Both limits are inclusive, so [2,5] includes 2 and 5.
      if (d > this.high) {
        return false;
      }
      if (d < this.low) {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Copies supplied range into this instance.
    /// </summary>
    /// <param name="r">Range value to copy.</param>
    public void Set(RangeD r) {
      Set(r.low, r.high);
    }
    /// <summary>
    /// Assigns high and low limits to the range. 
    /// </summary>
    /// <param name="low">Low limit of the range.</param>
    /// <param name="high">High limit of the range.</param>
    public void Set(double low, double high) {
      bool changed = false;
      // Reversed limits are swapped and passed back in. The swapped call is ordered, so the
      // recursion goes only one level deep. NaN limits make the comparison false, so they do not
      // recurse either.
      if (high < low) {
        Set(high, low);
        return;
      }
      // Each limit is compared on its own, so Changed fires at most once even when both limits
      // change.
      if (this.low != low) {
        this.low = low;
        changed = true;
      }
      if (this.high != high) {
        this.high = high;
        changed = true;
      }
      if (changed) {
        OnChanged(this, null);
      }
    }
    #endregion
    #region Object overrides
    /// <summary>
    /// Compares a range to another range.
    /// </summary>
    /// <param name="obj">an instance of this class.</param>
    /// <returns>true if the ranges are equal, otherwise false.</returns>
    public override bool Equals(object obj) {
      RangeD r = obj as RangeD;
      // double.Equals treats NaN as equal to NaN, whereas the == operator uses != on doubles. So
      // two separate NaN ranges are Equal but not ==.
      return (r != null) && (low.Equals(r.low)) && (high.Equals(r.high));
    }
    /// <summary>
    /// Save a range to the binary writer.
    /// </summary>
    /// <param name="bw"></param>
    public void Save(System.IO.BinaryWriter bw) {
      // Reversed limits are refused here because Load rejects them. They can only arise through
      // setLow, setHigh or the IRange copy constructor.
      if (low > high) {
        throw new Exception("Could not save " + GetType().Name + " to stream: low>high.");
      }
      // The write order must stay low then high, matching the read order in the stream
      // constructor: 16 bytes in all.
      bw.Write((double)low);
      bw.Write((double)high);
    }
    /// <summary>
    /// Returns hash code.
    /// </summary>
    /// <returns>Hashcode for the range.</returns>
    public override int GetHashCode() {
      // Equal limits give equal products, so ranges that are Equal hash alike. Many ranges share a
      // code: [1,6] and [2,3] both give 6.
      return (int) (low*high);
    }

    #endregion

    #region Variables
    /// <summary>
    /// Low limit of the range.
    /// </summary>
    protected double low;
    /// <summary>
    /// High limit of the range.
    /// </summary>
    protected double high;
    #endregion

    #region Internal
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>A clone.</returns>
    protected override object clone() {
      return new RangeD(this);
    }
    /// <summary>
    /// Retrieves Low.
    /// </summary>
    /// <returns>Low.</returns>
    protected override double getLow() {
      return low;
    }
    /// <summary>
    /// Assigns Low.
    /// </summary>
    /// <param name="v">a value to set Low to.</param>
    protected override void setLow(double v) {
      // This assigns directly, with no reordering and no Changed event. It is the path by which
      // low can end up above high.
      low = v;
    }
    /// <summary>
    /// Gets High.
    /// </summary>
    /// <returns>High.</returns>
    protected override double getHigh() {
      return high;
    }
    /// <summary>
    /// Sets High.
    /// </summary>
    /// <param name="v">a value to set High to.</param>
    protected override void setHigh(double v) {
      high = v;
    }
    #endregion
    #region Events
    /// <summary>
    /// An event to subscribe to to be informed when range is changed.
    /// </summary>
    public event EventHandler Changed;
    /// <summary>
    /// Event's delegate.
    /// </summary>
    /// <param name="sender">A source of the event.</param>
    /// <param name="args">Event arguments.</param>
    protected virtual void OnChanged(object sender, EventArgs args) {
      // Any exception thrown by a handler is swallowed here, so the setter that raised the event
      // still completes. Handlers after the throwing one in the invocation list are not called.
      try {
        if (Changed != null) {
          Changed(sender, args);
        }
      } catch (Exception) {}
    }
    #endregion
    #region Comparison functions.

    /// <summary>
    /// Comparison functions.
    /// </summary>
    public static class Comparisons {
      /// <summary>
      /// Compares two ranges by the low value of the range,
      /// in ascending order.
      /// </summary>
      /// <param name="r0">An instance of an RangeD class.</param>
      /// <param name="r1">An instance of an RangeD class.</param>
      /// <returns>-1 if r0 < r1; 1 if r0 > r1 and 0 if r0 = r1.</returns>
      public static int ByLowAscending(RangeD r0, RangeD r1) {
        return r0.Low.CompareTo(r1.Low);
      }
      /// <summary>
      /// Compares two ranges by the low value of the range,
      /// in descending order.
      /// </summary>
      /// <param name="r0">An instance of an RangeD class.</param>
      /// <param name="r1">An instance of an RangeD class.</param>
      /// <returns>-1 if r0 < r1; 1 if r0 > r1 and 0 if r0 = r1.</returns>
      public static int ByLowDescending(RangeD r0, RangeD r1) {
        // Swapping the operands reverses the order without negating the result. double.CompareTo
        // places NaN before every number.
        return r1.Low.CompareTo(r0.Low);
      }
      /// <summary>
      /// Compares two ranges by the high value of the range, in ascending order.
      /// </summary>
      /// <param name="r0">An instance of an RangeD class.</param>
      /// <param name="r1">An instance of an RangeD class.</param>
      /// <returns>-1 if r0 < r1; 1 if r0 > r1 and 0 if r0 = r1.</returns>
      public static int ByHighAscending(RangeD r0, RangeD r1) {
        return r0.High.CompareTo(r1.High);
      }
      /// <summary>
      /// Compares two ranges by the high value of the range, in descending order.
      /// </summary>
      /// <param name="r0">An instance of an RangeD class.</param>
      /// <param name="r1">An instance of an RangeD class.</param>
      /// <returns>-1 if r0 < r1; 1 if r0 > r1 and 0 if r0 = r1.</returns>
      public static int ByHighDescending(RangeD r0, RangeD r1) {
        return r1.High.CompareTo(r0.High);
      }
      /// <summary>
      /// Compares two ranges by the length of the range, in ascending order.
      /// </summary>
      /// <param name="r0">An instance of an RangeD class.</param>
      /// <param name="r1">An instance of an RangeD class.</param>
      /// <returns>-1 if r0 < r1; 1 if r0 > r1 and 0 if r0 = r1.</returns>
      public static int ByLengthAscending(RangeD r0, RangeD r1) {
        // Length is computed on each call from the current limits.
        return r0.Length.CompareTo(r1.Length);
      }
      /// <summary>
      /// Compares two ranges by the length of the range, in descending order.
      /// </summary>
      /// <param name="r0">An instance of an RangeD class.</param>
      /// <param name="r1">An instance of an RangeD class.</param>
      /// <returns>-1 if r0 < r1; 1 if r0 > r1 and 0 if r0 = r1.</returns>
      public static int ByLengthDescending(RangeD r0, RangeD r1) {
        return r1.Length.CompareTo(r0.Length);
      }
    }
    #endregion
  }
}
