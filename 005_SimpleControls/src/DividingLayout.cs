/*
 * Arranges child controls in a row or column by splitting the container's length along one axis
 * according to a comma-separated layout string. In that string, "*" sizes a slot to its control, a
 * plain number is a fixed length, and "N%" takes a share of whatever length is left over. The
 * constructors parse the string once, attach each child and set needLayout. Layout then fills
 * divisionLength, sizes and positions every child, and records the boundaries that OnPaint draws
 * when dividerPen is non-null. Resizing or changing Orientation only marks the layout as stale.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimpleControls
{
	public class DividingLayout : SimpleContainer
	{
		private enum SizeType { AutoSize, Absolute, Percentage }

		private struct TypeAndValue
		{
			public SizeType Type;
			public float Value;

			public TypeAndValue(SizeType type, float value)
			{
				Type = type;
				Value = value;
			}
		}

		public Orientation Orientation
		{
			get { return orientation; }
			set { if (orientation != value) { orientation = value; OnOrientationChanged(null); } }
		}

		/// <summary>
		/// Both constructors replace this default with the parsed layout string.
		/// </summary>
		private TypeAndValue[] layout = new TypeAndValue[] { new TypeAndValue(SizeType.AutoSize, 0), new TypeAndValue(SizeType.Percentage, 100) };

		/// <summary>
		/// Null entries are still added to controls so that each control index keeps matching its
		/// layout entry, and Layout reads layout[i] for every control index.
		/// </summary>
		public DividingLayout(Orientation orientation, string layoutString, params SimpleControl[] controls)
		{
			this.orientation = orientation;

			foreach (SimpleControl control in controls)
			{
				if (control != null)
					control.Parent = this;

				this.controls.Add(control);
			}

			// One slot length per control, filled in by Layout.
			divisionLength = new int[controls.Length];

			layout = ConvertLayoutString(layoutString);

			needLayout = true;
		}

		/// <summary>
		/// Same setup as the other constructor, but it hands the parent to the base class first.
		/// </summary>
		public DividingLayout(ISimpleContainer parent, Orientation orientation, string layoutString, params SimpleControl[] controls) : base (parent)
		{
			this.orientation = orientation;

			foreach (SimpleControl control in controls)
			{
				if (control != null)
					control.Parent = this;

				this.controls.Add(control);
			}

			divisionLength = new int[controls.Length];

			layout = ConvertLayoutString(layoutString);

			needLayout = true;
		}

		/// <summary>
		/// For example, "*,120,25%" gives AutoSize 0, Absolute 120 and Percentage 25. Numbers are
		/// parsed with float.TryParse in the current culture. "*" must match exactly, so " *" falls
		/// through to number parsing and throws ArgumentException.
		/// </summary>
		private DividingLayout.TypeAndValue[] ConvertLayoutString(string layoutString)
		{
			string[] layoutParts = layoutString.Split(',');

			DividingLayout.TypeAndValue[] layout = new TypeAndValue[layoutParts.Length];

			for (int i = 0; i < layoutParts.Length; i++)
			{
				if (layoutParts[i] == "*")
					layout[i] = new DividingLayout.TypeAndValue(SizeType.AutoSize, 0);
				else if (layoutParts[i].EndsWith("%"))
				{
					float val;

					if (float.TryParse(layoutParts[i].Substring(0, layoutParts[i].Length - 1), out val))
						layout[i] = new DividingLayout.TypeAndValue(SizeType.Percentage, val);
					else
						throw new ArgumentException("Could not parse the layout string.");
				}
				else
				{
					float val;

					if (float.TryParse(layoutParts[i], out val))
						layout[i] = new DividingLayout.TypeAndValue(SizeType.Absolute, val);
					else
						throw new ArgumentException("Could not parse the layout string.");
				}
			}

			return layout;
		}

		/// <summary>
		/// A first pass subtracts the fixed and auto slot lengths from the axis size to find the
		/// leftover space. A second pass turns each percentage into a truncated share of that space
		/// and places the children. For example, with width 500, layout "*,100,50%,50%" and an auto
		/// child preferring 80, the leftover is 320. Both percentage slots get 160, and the
		/// dividers fall at 80, 180 and 340.
		/// </summary>
		public override void Layout()
		{
			// Holds one boundary per gap between neighbouring slots, so this needs at least one
			// control; a count of zero gives a negative array size.
			divider = new int[controls.Count - 1];

			if (orientation == Orientation.Horizontal)
			{
				int numFillDivisions = Size.Width;

				for (int i = 0; i < controls.Count; i++)
				{
					SimpleControl control = controls[i];

					if (layout[i].Type == SizeType.Absolute)
						numFillDivisions -= (int)layout[i].Value;
					else if (layout[i].Type == SizeType.AutoSize && control != null)
					{
						if (control.AutoSizeWidth)
							numFillDivisions -= control.PreferredWidth;
						else
							numFillDivisions -= control.Size.Width;
					}
				}

				// Clamped so percentage slots get zero rather than a negative length when fixed
				// and auto slots overrun the width.
				if (numFillDivisions < 0)
					numFillDivisions = 0;

				int pos = 0;

				for (int i = 0; i < controls.Count; i++)
				{
					SimpleControl control = controls[i];

					if (layout[i].Type == SizeType.Absolute)
						divisionLength[i] = (int)layout[i].Value;
					else if (layout[i].Type == SizeType.AutoSize)
					{
						if (control != null)
						{
							if (control.AutoSizeWidth)
								divisionLength[i] = control.PreferredWidth;
							else
								divisionLength[i] = control.Size.Width;
						}
						else
							divisionLength[i] = 0;
					}
					else if (layout[i].Type == SizeType.Percentage)
					{
						// Shares are not scaled to add up to 100, so 50% and 70% together extend
						// past the leftover space.
						if (numFillDivisions > 0 && layout[i].Value > 0)
							divisionLength[i] = (int)(layout[i].Value * numFillDivisions / 100);
						else
							divisionLength[i] = 0;
					}

					if (control != null)
					{
						// Only the auto-sized dimensions are overwritten: auto height fills the
						// client height and auto width takes the slot length.
						if (control.AutoSizeWidth || control.AutoSizeHeight)
						{
							Size size = control.Size;

							if (control.AutoSizeHeight)
								size.Height = ClientRectangle.Height;

							if (control.AutoSizeWidth)
								size.Width = divisionLength[i];

							control.Size = size;
						}

						control.Location = new Point(pos, 0);
						// Laying out each child here lets nested containers pick up their new
						// size.
						control.Layout();
					}

					// The boundary after each slot except the last is recorded for OnPaint.
					pos += divisionLength[i];

					if (i < controls.Count - 1)
						divider[i] = pos;
				}
			}
			else if (orientation == Orientation.Vertical)
			{
				int numFillDivisions = Size.Height;

				for (int i = 0; i < controls.Count; i++)
				{
					SimpleControl control = controls[i];

					if (layout[i].Type == SizeType.Absolute)
						numFillDivisions -= (int)layout[i].Value;
					else if (layout[i].Type == SizeType.AutoSize && control != null)
					{
						if (control.AutoSizeHeight)
							numFillDivisions -= control.PreferredHeight;
						else
							numFillDivisions -= control.Size.Height;
					}
				}

				if (numFillDivisions < 0)
					numFillDivisions = 0;

				int pos = 0;

				for (int i = 0; i < controls.Count; i++)
				{
					SimpleControl control = controls[i];

					if (layout[i].Type == SizeType.Absolute)
						divisionLength[i] = (int)layout[i].Value;
					else if (layout[i].Type == SizeType.AutoSize)
					{
						if (control != null)
						{
							if (control.AutoSizeHeight)
								divisionLength[i] = control.PreferredHeight;
							else
								divisionLength[i] = control.Size.Height;
						}
						else
							divisionLength[i] = 0;
					}
					else if (layout[i].Type == SizeType.Percentage)
					{
						if (numFillDivisions > 0 && layout[i].Value > 0)
							divisionLength[i] = (int)(layout[i].Value * numFillDivisions / 100);
						else
							divisionLength[i] = 0;
					}

					if (control != null)
					{
						// Unlike the horizontal branch, every child is forced to the full client
						// width and its slot height whatever its auto-size flags.
						control.Size = new Size(ClientRectangle.Width, divisionLength[i]);
						control.Location = new Point(0, pos);
						control.Layout();
					}

					pos += divisionLength[i];

					if (i < controls.Count - 1)
						divider[i] = pos;
				}
			}

			needLayout = false;
		}

		/// <summary>
		/// Slot lengths from the latest Layout, indexed like controls.
		/// </summary>
		protected int[]    divisionLength;

		/// <summary>
		/// Across a horizontal axis this is the sum of the fixed and auto slots, because percentage
		/// slots only consume leftover space and add nothing. For example, "*,100,50%" with an auto
		/// child of 80 gives 180. Across a vertical axis it is the widest child.
		/// </summary>
		protected override int PreferredClientWidth
		{
			get
			{
				int width = 0;

				if (orientation == Orientation.Horizontal)
				{
					for (int i = 0; i < controls.Count; i++)
					{
						SimpleControl control = controls[i];

						if (layout[i].Type == SizeType.Absolute)
							width += (int)layout[i].Value;
						else if (layout[i].Type == SizeType.AutoSize)
						{
							if (control != null)
							{
								if (control.AutoSizeWidth)
									width += control.PreferredWidth;
								else
									width += control.Size.Width;
							}
						}
					}
				}
				else if (orientation == Orientation.Vertical)
				{
					foreach (SimpleControl control in controls)
					{
						if (control != null)
						{
							if (control.AutoSizeWidth)
							{
								if (control.PreferredWidth > width)
									width = control.PreferredWidth;
							}
							else
							{
								if (control.Size.Width > width)
									width = control.Size.Width;
							}
						}
					}
				}

				return width;
			}
		}

		/// <summary>
		/// Mirrors PreferredClientWidth: a vertical axis sums fixed and auto slot heights, and a
		/// horizontal axis takes the tallest child.
		/// </summary>
		protected override int PreferredClientHeight
		{
			get
			{
				int height = 0;

				if (orientation == Orientation.Horizontal)
				{
					foreach (SimpleControl control in controls)
					{
						if (control != null)
						{
							if (control.AutoSizeHeight)
							{
								if (control.PreferredHeight > height)
									height = control.PreferredHeight;
							}
							else
							{
								if (control.Size.Height > height)
									height = control.Size.Height;
							}
						}
					}
				}
				else if (orientation == Orientation.Vertical)
				{
					for (int i = 0; i < controls.Count; i++)
					{
						SimpleControl control = controls[i];

						if (layout[i].Type == SizeType.Absolute)
							height += (int)layout[i].Value;
						else if (layout[i].Type == SizeType.AutoSize)
						{
							if (control != null)
							{
								if (control.AutoSizeHeight)
									height += control.PreferredHeight;
								else
									height += control.Size.Height;
							}
						}
					}
				}

				return height;
			}
		}

		protected Orientation orientation;

		/// <summary>
		/// Fill-docked children are stretched across the axis that is not being divided. Their
		/// length along the divided axis waits for the next Layout, which is requested by setting
		/// needLayout.
		/// </summary>
		protected override void OnResize(EventArgs args)
		{
			if (orientation == Orientation.Horizontal)
			{
				foreach (SimpleControl control in controls)
				{
					if (control != null)
					{
						if (control.Dock == DockStyle.Fill)
							control.Size = new Size(control.Size.Width, Size.Height);
					}
				}
			}
			else if (orientation == Orientation.Vertical)
			{
				foreach (SimpleControl control in controls)
				{
					if (control != null)
					{
						if (control.Dock == DockStyle.Fill)
							control.Size = new Size(Size.Width, control.Size.Height);
					}
				}
			}

			needLayout = true;
		}

		private Pen dividerPen;

		/// <summary>
		/// Boundary positions from the last Layout, along x for horizontal and along y for
		/// vertical.
		/// </summary>
		int[] divider;

		/// <summary>
		/// After the base painting, draws one full-height line at each x boundary, or one
		/// full-width line at each y boundary in vertical mode.
		/// </summary>
		protected override void OnPaint(PaintEventArgs args)
		{
			base.OnPaint(args);

			if (dividerPen != null)
			{
				Graphics g = args.Graphics;

				if (orientation == Orientation.Horizontal)
					for (int i = 0; i < divider.Length; i++)
						args.Graphics.DrawLine(dividerPen, divider[i], ClientRectangle.Top, divider[i], 
							ClientRectangle.Bottom);
				else if (orientation == Orientation.Vertical)
					for (int i = 0; i < divider.Length; i++)
						args.Graphics.DrawLine(dividerPen, ClientRectangle.Left, divider[i], 
							ClientRectangle.Right, divider[i]);
			}
		}

		/// <summary>
		/// The new arrangement only takes effect at the next Layout.
		/// </summary>
		protected void OnOrientationChanged(EventArgs args)
		{
			needLayout = true;
		}
	}
}
