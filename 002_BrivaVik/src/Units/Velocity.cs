/*
 * Velocity quantity whose typed operators work on raw values and wrap the result in the matching
 * quantity type, bypassing SIDerivedUnit's generic arithmetic.
 */
namespace BrivaVik.Units
{
	public class Velocity : SIDerivedUnit
	{
		public static Velocity operator -(Velocity u)
		{
			// Results are built from the value alone, so they take the default prefix type rather
			// than the operand's.
			return new Velocity(-u.Value);
		}

		public static Velocity operator +(Velocity u0, Velocity u1)
		{
			return new Velocity(u0.Value + u1.Value);
		}

		public static Velocity operator -(Velocity u0, Velocity u1)
		{
			return new Velocity(u0.Value - u1.Value);
		}

		public static SIUnit operator /(Velocity u0, Velocity u1)
		{
			// Velocity divided by velocity is a dimensionless SIUnit.
			return new SIUnit(u0.Value / u1.Value);
		}

		/// <summary>
		/// Velocity times time gives a Length, and velocity divided by length gives a Frequency.
		/// </summary>
		public static Length operator *(Velocity u0, Time u1)
		{
			return new Length(u0.Value * u1.Value);
		}

		public static Frequency operator /(Velocity u0, Length u1)
		{
			return new Frequency(u0.Value / u1.Value);
		}

		protected override UnitBase unitBase
		{
			get
			{
				return StaticUnits.Velocity;
			}
		}

		public Velocity()
			: base()
		{
		}

		public Velocity(Velocity unit)
			: base(unit)
		{
		}

		public Velocity(double value)
			: base(value)
		{
		}

		public Velocity(SIUnit.PrefixTypes st)
			: base(st)
		{
		}

		public Velocity(SIUnit.PrefixTypes st, double value)
			: base(st, value)
		{
		}

		public Velocity Clone()
		{
			return (Velocity)clone();
		}

		protected override object clone()
		{
			return new Velocity(this);
		}
	}
}
