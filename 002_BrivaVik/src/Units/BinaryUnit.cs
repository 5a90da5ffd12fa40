/*
 * A Unit built from unsigned 64-bit values, with multiplication, division and casts from UInt64
 * and double. The prefix is not stored: Prefix recomputes it from the value on each read through
 * GetPrefix. The short or long prefix style comes from the static DefaultSuffixType when an
 * instance is created, unless a constructor sets it.
 */
using System;

namespace BrivaVik.Units {
  /// <summary>
  /// Represents a unit with base 2. The size-prefixes goes from 2^0 to 2^63.
  /// </summary>
  public class BinaryUnit : Unit{
    public static BinaryUnit operator*(BinaryUnit u0, BinaryUnit u1){
      if(u0 == null)
        throw new ArgumentException("u0");
      if(u1 == null)
        throw new ArgumentException("u1");

      return new BinaryUnit((UInt64)(u0._value * u1._value));
    }

    /// <summary>
    /// The quotient is cast to UInt64, so any fraction is dropped: 7 over 2 gives 3.
    /// </summary>
    public static BinaryUnit operator/(BinaryUnit u0, BinaryUnit u1){
      if(u0 == null)
        throw new ArgumentException("u0");
      if(u1 == null)
        throw new ArgumentException("u1");

      return new BinaryUnit((UInt64)(u0._value / u1._value));
    }

    public static explicit operator BinaryUnit(UInt64 d){
      return new BinaryUnit(d);
    }
    /// <summary>
    /// Casting a double to UInt64 drops the fraction, so 5.7 is treated as 5.
    /// </summary>
    public static explicit operator BinaryUnit(double d){
      return new BinaryUnit((UInt64)d);
    }

    public static BinaryPrefix GetPrefix(double value){
      return GetPrefix((UInt64)value);
    }

    /// <summary>
    /// Scans Prefixes from the last entry down and returns the first whose Scale divides value
    /// exactly. Zero gives NoPrefix, and a value that no Scale divides gives null.
    /// </summary>
    public static BinaryPrefix GetPrefix(UInt64 value){
      if(value == 0)
        return BinaryPrefix.NoPrefix;
      
      for(int i = BinaryPrefix.Prefixes.Length - 1; i >= 0; i--){
        if(value % BinaryPrefix.Prefixes[i].Scale == 0)
          return BinaryPrefix.Prefixes[i];
      }
      return null;
    }

    public enum PrefixTypes : int { Short, Long };
    public static PrefixTypes DefaultSuffixType = PrefixTypes.Short;
    
    
    #region Instance
    protected override UnitBase unitBase { get { return StaticUnits.BinaryUnit;}}
    
    protected PrefixTypes _prefixType = DefaultSuffixType;
    public virtual BinaryPrefix Prefix
    {
      get { return GetPrefix(_value);
      }
    }
    #region Constructors
    
    public BinaryUnit(): base(){}
    public BinaryUnit(BinaryUnit u): base() { _value = u._value; }
    public BinaryUnit(UInt64 value) : base() { _value = value; }
    public BinaryUnit(PrefixTypes st) : base() { this._prefixType = st;}
    public BinaryUnit(PrefixTypes st, UInt64 f) : base() { this._prefixType = st; this._value = f;}
    #endregion

    public new BinaryUnit Clone(){
      return (BinaryUnit)this.clone();
    }
    protected override object clone()
    {
      return new BinaryUnit(this);
    }

    #endregion Instance
  }
}
