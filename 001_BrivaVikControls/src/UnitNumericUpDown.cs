using System;
using System.Windows.Forms;

using BrivaVik.Units;

namespace BrivaVik.Controls
{
	/// <summary>
	/// Extension of <c>NumericUpDown</c> which can display a unit
	/// </summary>
	public class UnitNumericUpDown : NumericUpDown
	{
		private UnitBase unit;

		/// <summary>
		/// Gets or sets the unit.
		/// </summary>
		public UnitBase Unit
		{
			get { return unit; }
			set
			{
				if ( unit != value )
				{
					unit = value;
					OnUnitChanged();
				}
			}
		}

		private int significantDigits = -1;
		/// <summary>
		/// Gets or sets the significant digits used while converting (e.g. 2 digits => 2.36mm).
		/// The precision used to prompt the current element is <c>[SignificantDigits]+[Unit.Exponent]</c>
		/// </summary>
		public int SignificantDigits
		{
			get { return significantDigits; }
			set
			{
				if( significantDigits != value )
				{
					significantDigits = value;
					OnSignificantDigitsChanged();
				}
			}
		}

		/// <summary>
		/// Create a new instance of <c>UnitNumericUpDown</c>.
		/// </summary>
		public UnitNumericUpDown()
		{
		}
		
		/// <summary>
		/// Raises the OnTextBoxKeyPress event.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="e">Params used.</param>
		protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
		{
			// With a unit set, the base key filter is skipped, since it would reject the unit
			// symbols typed with the number.
			if( unit != null )
				return;

			base.OnTextBoxKeyPress(source, e);
		}

		/// <summary>
		/// Constrain a value between the specified minimum and maximum values.
		/// </summary>
		/// <param name="value">Value to be constrained.</param>
		/// <returns>Value constrained between minumum and maximum.</returns>
		protected decimal Constrain(decimal value)
		{
			// Minimum is checked first, so if Minimum exceeds Maximum the result is Maximum.
			if (value < Minimum)
			{
				value = Minimum;
			}
			
			if (value > Maximum)
			{
				value = Maximum;
			}
			
			return value;
		}

		/// <summary>
		/// Validate that the EditText value is a value numeric value.
		/// </summary>
		protected override void ValidateEditText()
		{
			ParseEditText();

			UpdateEditText();
		}

		/// <summary>
		/// Parses pending user text with the unit before incrementing.
		/// </summary>
		public override void UpButton()
		{
			if( unit != null && UserEdit )
				ParseEditText();

			base.UpButton();
		}

		/// <summary>
		/// Parses pending user text with the unit before decrementing.
		/// </summary>
		public override void DownButton()
		{
			if( unit != null && UserEdit )
				ParseEditText();

			base.DownButton();
		}

		/// <summary>
		/// Convert Text into a value and engage spinner value if different.
		/// </summary>
		protected new void ParseEditText()
		{
			if( unit != null )
			{
				try
				{
					try
					{
						// A parse failure of any kind is swallowed, so Value keeps its previous
						// number and UpdateEditText then rewrites Text from it, discarding the
						// invalid entry.
						Value = Constrain( Convert.ToDecimal( unit.Parse(Text).Value ) );
					}
					catch {}
				}
				finally
				{
					// Cleared even when parsing fails, so the next UpdateEditText does not parse
					// the same text again.
					UserEdit = false;
				}
			}
			else
				base.ParseEditText();
		}

		/// <summary>
		/// Redisplay the Text embedded in the TextBox.
		/// </summary>
		protected override void UpdateEditText()
		{
			if( unit != null )
			{
				// Text typed by the user is parsed before being rewritten, so the displayed value
				// is not overwritten by a stale Value.
				if (UserEdit == true) 
				{
					ParseEditText();
				}
				
				// Update the Text value with current unit value
				ChangingText = true;

				// A negative digit count, the default -1, means the unit's own formatting is used.
				if( significantDigits < 0 )
					this.Text = unit.ToString( (double)Value );
				else
					this.Text = unit.ToString( (double)Value, significantDigits );
			}
			else
				base.UpdateEditText();
		}

		#region events

		protected void OnUnitChanged()
		{
			// The text is redrawn before listeners are notified, so handlers already see the new
			// formatting.
			UpdateEditText();
			if (UnitChanged != null)
				UnitChanged(this, null);
		}

		protected void OnSignificantDigitsChanged()
		{
			UpdateEditText();
			if (SignificantDigitsChanged != null)
				SignificantDigitsChanged(this, null);
		}

		public event EventHandler UnitChanged;
		public event EventHandler SignificantDigitsChanged;

		#endregion
	}
}
