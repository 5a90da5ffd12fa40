/*
 * A Unit holding a Fahrenheit reading, with explicit conversions to and from Temperature using the
 * Celsius formula. TemperatureFBase supplies its name, degree-F symbol and factory methods.
 */
using System;

namespace BrivaVik.Units {
  public class TemperatureF : Unit
  {
    const double F_offset = 32;
    const double C_in_F = 1.8;
    const double F_in_C = 1/1.8;

    /// <summary>
    /// Multiplies by 1.8 and then adds 32, so 100 becomes 212. The reverse subtracts 32 and then
    /// multiplies by 1/1.8, taking 212 back to 100.
    /// </summary>
    public static explicit operator TemperatureF(Temperature u){
      return new TemperatureF((u.Value * C_in_F) + F_offset);
    }
    public static explicit operator Temperature(TemperatureF u){
      return new Temperature((u.Value - F_offset) * F_in_C);
    }
    public static TemperatureF operator-(TemperatureF v) {
      return new TemperatureF(-v.Value);
    }
    /// <summary>
    /// Adds the raw Fahrenheit values, so 50 plus 50 gives 100.
    /// </summary>
    public static TemperatureF operator+(TemperatureF v0, TemperatureF v1){
      if(ReferenceEquals(v0, null) || ReferenceEquals(v1, null))
        throw new ArgumentNullException();
      return new TemperatureF(v0.Value + v1.Value);
    }
    public static TemperatureF operator-(TemperatureF v0, TemperatureF v1){
      if(ReferenceEquals(v0, null) || ReferenceEquals(v1, null))
        throw new ArgumentNullException();
      return new TemperatureF(v0.Value - v1.Value);
    }
    #region Instance
    protected override UnitBase unitBase {get {
      return StaticUnits.TemperatureF;
    }}
    public TemperatureF(): base(){ }
    public TemperatureF(double value) : base(value){ }
    #endregion Instance
  }

  [Serializable]
  public class TemperatureFBase : UnitBase
  {
    #region Instance
    public TemperatureFBase()
      : base(
      '\u1054',
      "Temperature", 
      TemperatureBase.DegreeChar + "F", 
      "degrees") { }
    /// <summary>
    /// Both overloads return a TemperatureF, either default or holding the given value.
    /// </summary>
    public override Unit Create(){
      return new TemperatureF();
    }
    public override Unit Create(Double value){
      return new TemperatureF(value);
    }
    #endregion Instance
  }
}
