/*
 * Describes SI base units in general and temperature in particular. SIBaseUnitBase forwards its
 * save id and naming strings to SIUnitBase and orders base units by their Quantity. It also
 * answers any multiplication or division of unit bases with StaticUnits.SIUnit. TemperatureBase
 * supplies the temperature identity and creates Temperature instances.
 */
namespace BrivaVik.Units
{
	using System;

    #region public abstract class SIBaseUnitBase : SIUnitBase

	/// <summary>
	/// Base class for base SIUnits
	/// </summary>
	public abstract class SIBaseUnitBase : SIUnitBase, IComparable
	{
		public SIBaseUnitBase(char saveID, string quantity, string symbol, string name)
			: base(saveID, quantity, symbol, name)
		{}

		public SIBaseUnitBase(char saveID, string quantity, string symbol, string nameSingular, string name)
			: base(saveID, quantity, symbol, nameSingular, name)
		{}

		#region IComparable implementation

        /// <summary>
        /// An explicit implementation, reachable only through an IComparable reference such as the
        /// one sorting uses; null or any non-SIBaseUnitBase argument fails the is test and throws
        /// ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
		{
			if (obj is SIBaseUnitBase)
			{
                SIBaseUnitBase subb = (SIBaseUnitBase)obj;
				return this.Quantity.CompareTo(subb.Quantity);
			}
			throw new ArgumentException("Object is not of type: " + GetType().Name);
		}

		#endregion	// IComparable implementation

		#region Overrides

		/// <summary>
		/// The argument is ignored, so every product, like every quotient below, yields the generic
		/// SIUnit base.
		/// </summary>
		protected override UnitBase Multiply(UnitBase ub)
		{
			return StaticUnits.SIUnit;
		}

		protected override UnitBase Divide(UnitBase ub)
		{
			return StaticUnits.SIUnit;
		}


		#endregion	// Overrides
	}

    #endregion	// public abstract class SIBaseUnitBase : SIUnitBase

	#region internal class TemperatureBase : SIBaseUnitBase

	/// <summary>
	/// Temperature UnitBase class
	/// </summary>
	[Serializable]
	internal class TemperatureBase : SIBaseUnitBase
	{
		#region Fields

		private const char degChar = '°';

		#endregion	// Fields

		#region properties

		public static char DegreeChar { get { return degChar; } }

		#endregion	// properties

		#region public TemperatureBase() : base

		/// <summary>
		/// Passes 'T' as the save id and builds the symbol from the degree sign followed by C.
		/// </summary>
		public TemperatureBase()
			: base('T', "Temperature", degChar + "C", "degrees")
		{}

		#endregion	// public TemperatureBase()

		#region Interfaces

		public override Unit Create() { return new Temperature(); }
		public override Unit Create(double value) { return new Temperature(value); }

		#endregion	// Interfaces
	}

	#endregion	// internal class TemperatureBase : SIBaseUnitBase
}
