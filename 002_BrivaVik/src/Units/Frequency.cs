/*
 * Wraps a frequency value with arithmetic operators that return new instances. Its reciprocal,
 * through ~ or an explicit cast, becomes a Time of 1/value. Dividing two frequencies gives a plain
 * SIUnit ratio, and the value converts implicitly to double.
 */
namespace BrivaVik.Units
{
    public class Frequency : SIDerivedUnit
    {
        #region Static

        #region Operators

        public static Frequency operator -(Frequency f)
        {
            return new Frequency(-f.Value);
        }

        /// <summary>
        /// ~ and the explicit Time cast both return the period 1/value. Example: 50 gives 0.02.
        /// </summary>
        public static Time operator ~(Frequency f)
        {
            return new Time(1 / f.Value);
        }

        public static Frequency operator +(Frequency f0, Frequency f1)
        {
            return new Frequency(f0.Value + f1.Value);
        }

        public static Frequency operator -(Frequency f0, Frequency f1)
        {
            return new Frequency(f0.Value - f1.Value);
        }

        public static Frequency operator *(Frequency f0, Frequency f1)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Equal units cancel, so the ratio is a plain SIUnit.
        /// </summary>
        public static SIUnit operator /(Frequency f0, Frequency f1)
        {
            return new SIUnit(f0.Value / f1.Value);
        }

        #endregion

        #region Casts

        //Is explicit because Units can not be indexed with a factor
        public static explicit operator Frequency(double d)
        {
            return new Frequency(d);
        }

        public static explicit operator Time(Frequency f)
        {
            return new Time(1 / f.Value);
        }

        public static implicit operator double(Frequency f)
        {
            return f.Value;
        }

        #endregion

        #endregion

        #region Constructors

        public Frequency()
		{
		}
		public Frequency(double value): base(value)
		{
		}
		public Frequency(SIUnit.PrefixTypes st): base(st)
		{
		}
		public Frequency(SIUnit.PrefixTypes st, float value): base(st, value)
		{
		}
		#endregion

		#region === Privat ===

		protected override UnitBase unitBase
		{
			get
			{
				return StaticUnits.Frequency;
			}
		}
		#endregion

		#region Properties

		#endregion

		#region === Publik ===

		public Frequency Clone()
		{
			return (Frequency)clone();
		}
		#endregion

		#region === Enrichments ===

		/// <summary>
		/// Rebuilds from the numeric value through the implicit double conversion.
		/// </summary>
		protected override object clone()
		{
			return new Frequency((double)this);
		}
		#endregion
	}
}
