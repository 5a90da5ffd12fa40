/*
 * Defines a value bound to the StaticUnits.ComponentValue unit base; its multiplication, division
 * and explicit conversion from double build new ComponentValue instances around the raw numbers.
 */
namespace BrivaVik.Units
{
	using System;

	public class ComponentValue : Unit
	{
		#region Fields

		protected char type;

		#endregion	// Fields

		#region overloaded operators

		/// <summary>
		/// Only the numeric values are combined, and the result is again a ComponentValue.
		/// </summary>
		public static ComponentValue operator*(ComponentValue u0, ComponentValue u1)
        {
			return new ComponentValue(u0.Value * u1.Value);
		}

        public static ComponentValue operator/(ComponentValue u0, ComponentValue u1)
        {
			return new ComponentValue(u0.Value / u1.Value);
		}

		public static explicit operator ComponentValue(double d)
        {
			return new ComponentValue(d);
		}

		#endregion	// overloaded operators

		#region Overrides

		protected override UnitBase unitBase
		{
			get { return StaticUnits.ComponentValue; }
		}

		#endregion	// Overrides

		#region ICloneable Members

		/// <summary>
		/// Builds the copy through the copy constructor, which carries over _value.
		/// </summary>
		public object Clone()
		{
			return new ComponentValue(this);
		}

		#endregion

		public ComponentValue() : base() {}

		public ComponentValue(ComponentValue u) : base()
		{
			_value = u._value;
		}

		public ComponentValue(double value) : base()
		{
			_value = value;
		}
	}
}
