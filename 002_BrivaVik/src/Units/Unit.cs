/*
 * Base of all quantities: a double value paired with a UnitBase that describes its unit, supplied
 * by the virtual unitBase property. Arithmetic with plain doubles clones the operand and changes
 * only the clone's value, and comparisons look at Value alone. Save and Load write and read the
 * value together with the base's SaveID, resolved through the UnitBase registry.
 */
using System;

namespace BrivaVik.Units
{
	public class Unit : IComparable<Unit>, IComparable
	{
		protected double _value;

		public static Unit operator +(Unit u0, double value)
		{
			// Clone goes through the virtual clone, so the result keeps the operand's runtime type
			// and unit, and the operand itself is not changed.
			Unit u = u0.Clone();
			u.Value += value;
			return u;
		}

		public static Unit operator +(double value, Unit u0)
		{
			Unit u = u0.Clone();
			u.Value += value;
			return u;
		}

		public static Unit operator -(Unit u0, double value)
		{
			Unit u = u0.Clone();
			u.Value -= value;
			return u;
		}

		public static Unit operator -(double value, Unit u0)
		{
			Unit u = u0.Clone();
			// Operand order matters here: 10 - u with u.Value 3 gives 7.
			u.Value = value - u.Value;
			return u;
		}

		public static Unit operator /(Unit u0, double value)
		{
			Unit u = u0.Clone();
			u.Value /= value;
			return u;
		}

		public static Unit operator *(Unit u0, double value)
		{
			Unit u = u0.Clone();
			u.Value *= value;
			return u;
		}

		public static Unit operator *(double value, Unit u0)
		{
			Unit u = u0.Clone();
			u.Value *= value;
			return u;
		}

		public static bool operator <(Unit u0, double value)
		{
			return u0.Value < value;
		}

		public static bool operator <(double value, Unit u0)
		{
			return value < u0.Value;
		}

		public static bool operator >(Unit u0, double value)
		{
			return u0.Value > value;
		}

		public static bool operator >(double value, Unit u0)
		{
			return value > u0.Value;
		}

		/// <summary>
		/// Compares values only, without checking types or bases, so different units with equal
		/// values are ==, whereas Equals also requires the same runtime type. Two nulls are equal,
		/// but one null is not.
		/// </summary>
		public static bool operator ==(Unit u0, Unit u1)
		{
			if (Object.ReferenceEquals(u0, u1))
				return true;
			if (Object.ReferenceEquals(u0, null) || Object.ReferenceEquals(u1, null))
				return false;
			return u0.Value == u1.Value;
		}

		public static bool operator !=(Unit u0, Unit u1)
		{
			return !(u0 == u1);
		}

		public static bool operator <(Unit u0, Unit u1)
		{
			return u0.Value < u1.Value;
		}

		public static bool operator >(Unit u0, Unit u1)
		{
			return u0.Value > u1.Value;
		}

		public static Unit operator /(Unit u0, Unit u1)
		{
			// The result's unit comes from dividing the bases, which yields StaticUnits.Unit when
			// both bases have the same runtime type.
			return (u0.Base / u1.Base).Create(u0.Value / u1.Value);
		}

		public static explicit operator Double(Unit u)
		{
			return u.Value;
		}

		/// <summary>
		/// Reads the layout that Save writes: 'U', the base's SaveID char and the double value. On
		/// a wrong tag or an unknown SaveID the stream is moved back to where it started before
		/// throwing, so the caller can try another reader.
		/// </summary>
		public static Unit Load(System.IO.BinaryReader br)
		{
			// The registry is filled by StaticUnits, which may not have been touched yet.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(StaticUnits).TypeHandle);
			long backPos = br.BaseStream.Position;
			char z = br.ReadChar();

			if (z == 'U')
			{
				char c = br.ReadChar();
				double v = br.ReadDouble();

				if (!UnitBase.Units.ContainsKey(c))
				{
					br.BaseStream.Position = backPos;
					throw new Exception("Could not load Unit of type: " + c);
				}
				return UnitBase.Units[c].Create(v);
			}
			else
			{
				br.BaseStream.Position = backPos;
				throw new Exception("Can not load Unit from stream, expected 'U' found '" + z + "'");
			}
		}

		public Unit()
		{
		}

		public Unit(Unit u)
		{
			_value = u._value;
		}

		public Unit(double value)
		{
			_value = value;
		}

		protected virtual UnitBase unitBase
		{
			get
			{
				return StaticUnits.Unit;
			}
		}

		public UnitBase Base
		{
			get
			{
				return unitBase;
			}
		}

		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		public Unit Clone()
		{
			return (Unit)clone();
		}

		public override string ToString()
		{
			return unitBase.ToString(_value);
		}

		public virtual string ToString(int significantDigits)
		{
			return unitBase.ToString(_value, significantDigits);
		}

		public virtual string ToString(string format)
		{
			return unitBase.ToString(_value, format);
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			return _value.Equals(((Unit)obj)._value);
		}

		/// <summary>
		/// Hashes the value only, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return _value.GetHashCode();
		}

		/// <summary>
		/// A double argument is compared with Value directly; anything else throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is Unit)
				return CompareTo((Unit)obj);

			if (obj is double)
				return Value.CompareTo((double)obj);

			throw new ArgumentException("Object is not a Unit or double", "obj");
		}

		public int CompareTo(Unit other)
		{
			return Value.CompareTo(other.Value);
		}

		public virtual void Save(System.IO.BinaryWriter bw)
		{
			bw.Write('U');
			bw.Write(unitBase.SaveID);
			bw.Write((double)_value);
		}

		/// <summary>
		/// Makes a shallow copy; subclasses override this with their copy constructors.
		/// </summary>
		protected virtual object clone()
		{
			return MemberwiseClone();
		}
	}
}
