/*
 * Describes a unit by its SaveID, quantity, symbol and names, and keeps a static registry mapping
 * each SaveID to the first UnitBase built with it. Unit.Load and UnitBase.Load resolve saved IDs
 * through that registry. Parse splits text into a number and a unit suffix, and the * and /
 * operators combine bases through virtual Multiply and Divide, which by default return the
 * dimensionless StaticUnits.Unit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrivaVik.Units
{
	[Serializable]
	public class UnitBase : ISerializable
	{
		/// <summary>
		/// Registry keyed by SaveID. Only the first instance with a SaveID is registered, so the
		/// composite units that share 'd' can be built any number of times.
		/// </summary>
		internal static Dictionary<char, UnitBase> Units = new Dictionary<char, UnitBase>();

		public readonly char SaveID;
		public readonly string Quantity;
		public readonly string Symbol;
		public readonly string Name;
		public readonly string NameSingular;

		public static UnitBase operator *(UnitBase u0, UnitBase u1)
		{
			return u0.Multiply(u1);
		}

		/// <summary>
		/// Two bases of the same runtime type cancel to StaticUnits.Unit before the virtual Divide
		/// is called.
		/// </summary>
		public static UnitBase operator /(UnitBase u0, UnitBase u1)
		{
			if (u0.GetType() == u1.GetType())
				return StaticUnits.Unit;

			return u0.Divide(u1);
		}

		/// <summary>
		/// Reads the 'u' tag and SaveID that Save writes and returns the registered instance
		/// itself, not a new one. The stream is rewound to its start position before any throw.
		/// </summary>
		public static UnitBase Load(System.IO.BinaryReader br)
		{
			// The registry is filled by StaticUnits, which may not have been touched yet.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(StaticUnits).TypeHandle);
			long backPos = br.BaseStream.Position;
			char z = br.ReadChar();

			if (z == 'u')
			{
				char c = br.ReadChar();
				if (!Units.ContainsKey(c))
				{
					br.BaseStream.Position = backPos;
					throw new Exception(string.Format("Could not load Unit of type: {0} (0x{0:x4})", c));
				}

				return Units[c];
			}
			else
			{
				br.BaseStream.Position = backPos;
				throw new Exception("Can not load UnitBase from stream, expected 'u' found '" + z + "'");
			}
		}

		public UnitBase()
		{
			// The parameterless form registers under '\n', and NameSingular stays null.
			SaveID = '\n';
			Quantity = "";
			Symbol = "";
			Name = "";

			if (!Units.ContainsKey(SaveID))
				Units.Add(SaveID, this);
		}

		public UnitBase(char saveID, string quantity, string symbol, string name)
		{
			SaveID = saveID;
			Quantity = quantity;
			Symbol = symbol;
			Name = name;
			NameSingular = null;
			if (!Units.ContainsKey(SaveID))
				Units.Add(SaveID, this);
		}

		public UnitBase(char saveID, string quantity, string symbol, string nameSingular, string name)
		{
			SaveID = saveID;
			Quantity = quantity;
			Symbol = symbol;
			Name = name;
			NameSingular = nameSingular;
			if (!Units.ContainsKey(SaveID))
				Units.Add(SaveID, this);
		}

		public virtual Unit Create()
		{
			return new Unit();
		}

		public virtual Unit Create(double value)
		{
			return new Unit(value);
		}

		/// <summary>
		/// Any exception from Parse, including one caused by a null string, becomes false with unit
		/// set to null.
		/// </summary>
		public virtual bool TryParse(string str, out Unit unit)
		{
			try
			{
				unit = Parse(str);
				return true;
			}
			catch (Exception)
			{
				unit = null;
				return false;
			}
		}

		public virtual Unit Parse(string str)
		{
			str = str.Trim();
			UnitBase unitBase = null;
			string symbol = string.Empty;
			// TemperatureF is tried before StaticUnits.Units, so its symbol or names take priority
			// over any listed unit whose suffix also matches.
			UnitBase sunitBase = StaticUnits.TemperatureF;

			if (sunitBase.Symbol != null)
			{
				if (str.EndsWith(sunitBase.Symbol))
				{
					symbol = sunitBase.Symbol;
				}
				else if (sunitBase.Name != null && str.EndsWith(sunitBase.Name))
				{
					symbol = sunitBase.Name;
				}
				else if (sunitBase.NameSingular != null && str.EndsWith(sunitBase.NameSingular))
				{
					symbol = sunitBase.NameSingular;
				}

				if (!string.IsNullOrEmpty(symbol))
				{
					unitBase = sunitBase;
				}
			}

			if (unitBase == null)
			{
				// The first unit in StaticUnits.Units whose Symbol, Name or NameSingular ends the
				// text wins, so list order decides between overlapping suffixes; units with an
				// empty Symbol are skipped.
				for (int i = 0; i < StaticUnits.Units.Length; i++)
				{
					UnitBase u = StaticUnits.Units[i];
					if (!string.IsNullOrEmpty(u.Symbol))
					{
						if (str.EndsWith(u.Symbol))
						{
							symbol = u.Symbol;
						}
						else if (u.Name != null && str.EndsWith(u.Name))
						{
							symbol = u.Name;
						}
						else if (u.NameSingular != null && str.EndsWith(u.NameSingular))
						{
							symbol = u.NameSingular;
						}

						if (!string.IsNullOrEmpty(symbol))
						{
							unitBase = u;
							break;
						}
					}
				}
			}

			// With no match, symbol is empty and the whole text is kept. Example: for a unit whose
			// Symbol is "m", "12.5m" leaves "12.5", which parses to 12.5 and becomes that unit's
			// value.
			str = str.Substring(0, str.Length - symbol.Length);

			double value;
			if (double.TryParse(str, out value))
			{
				if (unitBase != null)
				{
					return unitBase.Create(value);
				}
				else
					return this.Create(value);
			}

			Unit siv;
			// Text that is not a plain double is handed to StaticUnits.SIUnit's TryParse. When a
			// unit suffix was found only its Value is kept; otherwise its result is returned as it
			// is.
			if (StaticUnits.SIUnit.TryParse(str, out siv))
			{
				if (unitBase != null)
					return unitBase.Create(siv.Value);
				else
					return siv;
			}

			throw new ArgumentException("Could not parse \"" + str + "\"");
		}

		public void Save(System.IO.BinaryWriter bw)
		{
			bw.Write('u');
			bw.Write(SaveID);
		}

		#region ISerializable Members

		void ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.SetType(typeof(UnitBaseSerializationHelper)); // So we know what to looking for when we deserialize
			// Only SaveID is stored; the quantity, symbol and names are not serialized.
			info.AddValue("SaveID", SaveID);
		}

		#endregion

		public override string ToString()
		{
			// Only a null Quantity falls back to the type name; an empty one is returned as it is.
			if (Quantity != null)
				return Quantity;

			return this.GetType().Name;
		}

		public virtual string ToString(double value)
		{
			return value.ToString() + Symbol;
		}

		public virtual string ToString(double value, int significantDigits)
		{
			if (significantDigits < 0)
				throw new ArgumentOutOfRangeException("significantDigits", "significantDigits must not be < 0");

			throw new NotImplementedException();
		}

		public virtual string ToString(double value, string format)
		{
			return value.ToString(format) + Symbol;
		}

		/// <summary>
		/// Subclasses override these, and the defaults treat every product and quotient as
		/// dimensionless.
		/// </summary>
		protected virtual UnitBase Multiply(UnitBase ub)
		{
			return StaticUnits.Unit;
		}

		protected virtual UnitBase Divide(UnitBase ub)
		{
			return StaticUnits.Unit;
		}
	}
}
