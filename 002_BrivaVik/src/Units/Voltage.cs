namespace BrivaVik.Units
{
    public class Voltage : SIDerivedUnit
    {
        #region Static

        #region Operators

        public static Voltage operator -(Voltage v)
        {
            return new Voltage(-v.Value);
        }

        public static Voltage operator +(Voltage v0, Voltage v1)
        {
            if (ReferenceEquals(v0, null) || ReferenceEquals(v1, null))
            {
                throw new System.ArgumentNullException();
            }
            return new Voltage(v0.Value + v1.Value);
        }

        public static Voltage operator -(Voltage v0, Voltage v1)
        {
            if (ReferenceEquals(v0, null) || ReferenceEquals(v1, null))
            {
                throw new System.ArgumentNullException();
            }
            return new Voltage(v0.Value - v1.Value);
        }

        public static Power operator *(Voltage u0, Current u1)
        {
            if (ReferenceEquals(u0, null) || ReferenceEquals(u1, null))
            {
                throw new System.ArgumentNullException();
            }
            // Example: 12 V times 2 A gives 24.
            return new Power(u0.Value * u1.Value);
        }

        public static Resistance operator /(Voltage u0, Current u1)
        {
            if (ReferenceEquals(u0, null) || ReferenceEquals(u1, null))
            {
                throw new System.ArgumentNullException();
            }
            // Example: 12 V over 2 A gives 6.
            return new Resistance(u0.Value / u1.Value);
        }

        #endregion

        #region Casts

        //Is explicit, because Units can not be indexed with a factor
        public static explicit operator Voltage(double d)
        {
            return new Voltage(d);
        }

        #endregion

        #endregion

        #region Constructors

        public Voltage()
        { }
        /// <summary>
        /// Copies only the numeric value.
        /// </summary>
        public Voltage(Voltage v): base(v.Value)
		{
		}
		public Voltage(double value): base(value)
		{
		}
		public Voltage(SIUnit.PrefixTypes st): base(st)
		{
		}
		public Voltage(SIUnit.PrefixTypes st, float value): base(st, value)
		{
		}

		#endregion

		#region === Privat ===

		protected override UnitBase unitBase
		{
			get
			{
				return StaticUnits.Voltage;
			}
		}

		#endregion

		#region Properties

		#endregion

		#region === Publik ===

		public Voltage Clone()
		{
			return (Voltage)clone();
		}
		#endregion

		#region === Enrichments ===

		/// <summary>
		/// Clone goes through the copy constructor.
		/// </summary>
		protected override object clone()
		{
			return new Voltage(this);
		}
		#endregion
	}
}
