/*
 * Defines overlays (markers) placed in signal coordinates and drawn in screen pixels, plus a grid
 * and the two interfaces that describe the hosting view. Each marker reports its extent through
 * RangeX and RangeY and draws itself in OnPaint, using a MarkerScreenArgs to convert signal values
 * to pixels. Code in the same assembly drives markers through the internal Paint, Moved and
 * MouseMove methods, which forward to the protected virtual hooks. Grid keeps lists of signal
 * positions and maps them to pixel lines with a linear scale and offset computed from the visible
 * range on every Draw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrivaVik.Ranges;

namespace BrivaVik.Controls
{
	public abstract class Marker
	{
		/// <summary>
		/// Stays null until assigned; DisplayRectangle checks for this and returns an empty
		/// rectangle instead of calling the canvas.
		/// </summary>
		IMarkerCanvas canvas;
		protected Color backColor;
		protected Color foreColor;
		protected Font font;
		protected string text;
		/// <summary>
		/// False by default, so VerticalLine and HorizontalLine ignore OnMoved until a caller sets
		/// CanMove.
		/// </summary>
		private bool _canMove = false;
		protected ContextMenuStrip contextMenu;

		public ContextMenuStrip ContextMenu
		{
			get
			{
				return contextMenu;
			}
			set
			{
				contextMenu = value;
			}
		}

		#region Abstracts
		public abstract RangeD RangeX { get; }
		public abstract RangeD RangeY { get; }
		#endregion

		#region Properties
		public IMarkerCanvas Canvas
		{
			get { return canvas; }
			set { canvas = value; }
		}
		public virtual Rectangle DisplayRectangle
		{
			get
			{
				if (canvas == null) { return new Rectangle(0, 0, 0, 0); }
				return canvas.SignalToScreen(RangeX, RangeY);
			}
		}
		public Color BackColor
		{
			get { return backColor; }
		}
		public Color ForeColor
		{
			get { return foreColor; }
		}
		public System.Drawing.Font Font
		{
			get { return font; }
		}
		public string Text
		{
			get { return text; }
		}
		private Cursor cursor = Cursors.Default;
		public Cursor Cursor
		{
			get { return cursor; }
			set
			{
				if (cursor != value) { cursor = value; }
			}
		}
		public bool CanMove
		{
			get
			{
				return _canMove;
			}
			set
			{
				if (_canMove != value)
				{
					_canMove = value;
				}
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Sets the baseline appearance: transparent background, ControlText foreground, default
		/// font and empty text. The other constructors chain here first and then overwrite only the
		/// fields they take.
		/// </summary>
		protected Marker()
			: this(Color.Transparent, SystemColors.ControlText, SystemFonts.DefaultFont, string.Empty)
		{ }
		protected Marker(string text)
			: this()
		{
			this.text = text;
		}
		/// <summary>
		/// Font and text keep the defaults from the parameterless constructor; only the two colours
		/// are replaced.
		/// </summary>
		protected Marker(Color backColor, Color foreColor)
			: this()
		{
			this.backColor = backColor;
			this.foreColor = foreColor;
		}
		protected Marker(Color backColor, Color foreColor, Font font, string text)
		{
			this.backColor = backColor;
			this.foreColor = foreColor;
			this.font = font;
			this.text = text;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Internal entry points keep the On* hooks protected, so subclasses can override them but
		/// cannot be driven from outside the assembly.
		/// </summary>
		internal void Paint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			OnPaint(args, screen);
		}
		/// <summary>
		/// realLocation is a screen Point and virtualLocation is a signal PointD. The line markers
		/// read only virtualLocation.
		/// </summary>
		internal void Moved(Point realLocation, PointD virtualLocation)
		{
			OnMoved(realLocation, virtualLocation);
		}
		internal void MouseMove()
		{
			OnMouseMove();
		}
		protected virtual void OnMoved(Point realLocation, PointD virtualLocation) { }
		protected virtual void OnMouseMove() { }
		protected abstract void OnPaint(PaintEventArgs args, MarkerScreenArgs screen);
		#endregion
	}

	/// <summary>
	/// Straight segment between two signal points; its extent on each axis is the range spanned by
	/// the matching coordinates of p0 and p1.
	/// </summary>
	public class Line : Marker
	{
		PointD p0 = new PointD();
		PointD p1 = new PointD();
		System.Drawing.Pen pen;
		public override RangeD RangeX
		{
			get { return new RangeD(p0.X, p1.X); }
		}
		public override RangeD RangeY
		{
			get { return new RangeD(p0.Y, p1.Y); }
		}
		public System.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}
		public Line()
			: this(System.Drawing.SystemColors.ControlText)
		{ }
		/// <summary>
		/// The pen is built from the passed colour, and the background is set to transparent.
		/// </summary>
		public Line(System.Drawing.Color color)
			: base(System.Drawing.Color.Transparent, color)
		{ pen = new System.Drawing.Pen(color); }
		public Line(PointD p0, PointD p1)
			: this()
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		public Line(PointD p0, PointD p1, System.Drawing.Color color)
			: this(color)
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			// Each endpoint is converted separately, so the segment keeps its slope at any zoom.
			g.DrawLine(pen, screen.FromSignal(p0), screen.FromSignal(p1));
		}
	}

	public class VerticalLine : Marker
	{
		System.Drawing.Pen pen;
		double x = 0.0;
		/// <summary>
		/// Unbounded in both directions by default, so a line made with only an X runs the full
		/// visible height.
		/// </summary>
		RangeD rangeY = new RangeD(double.NegativeInfinity, double.PositiveInfinity);
		public System.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}
		public virtual double X
		{
			get { return x; }
			protected set { x = value; }
		}
		public override RangeD RangeX { get { return new RangeD(x, x); } }
		public override RangeD RangeY
		{
			get { return new RangeD(rangeY); }
		}
		public VerticalLine()
			: base(Color.Transparent, SystemColors.ControlText)
		{
			// The base constructor has already run at this point, so foreColor is ControlText when
			// the pen is made from it.
			pen = new System.Drawing.Pen(foreColor);
		}
		public VerticalLine(double x)
			: this() { this.x = x; }
		public VerticalLine(double x, RangeD rangeY)
			: this(x) { this.rangeY = rangeY; }
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			// A NaN position draws nothing. This lets a line be hidden without removing it.
			if (!double.IsNaN(x))
			{
				int left = screen.FromSignalX(x);
				RangeI y = screen.FromSignalY(rangeY);
				g.DrawLine(pen, left, y.Low, left, y.High);
			}
		}
		/// <summary>
		/// Only X is taken from the drag, so the line stays vertical and keeps its Y range.
		/// </summary>
		protected override void OnMoved(Point realLocation, PointD virtualLocation)
		{
			if (CanMove)
			{ x = virtualLocation.X; }
		}
	}

	public class HorizontalLine : Marker
	{
		System.Drawing.Pen pen;
		double y = 0.0;
		/// <summary>
		/// The parameterless constructor leaves this as RangeD(). The constructor that takes only a
		/// Y replaces it with an unbounded range.
		/// </summary>
		RangeD rangeX = new RangeD();
		public System.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}
		public virtual double Y
		{
			get { return y; }
			set { y = value; }
		}
		public override RangeD RangeX { get { return new RangeD(rangeX); } }
		public override RangeD RangeY { get { return new RangeD(y, y); } }
		/// <summary>
		/// This constructor assigns the black pen; the constructors that take a Y chain to it.
		/// </summary>
		public HorizontalLine()
			: base(Color.Transparent, SystemColors.ControlText) { pen = System.Drawing.Pens.Black; }
		public HorizontalLine(double y)
			: this()
		{
			// With only a Y given, the line spans the whole visible width.
			rangeX = new RangeD(double.NegativeInfinity, double.PositiveInfinity);
			this.y = y;
		}
		public HorizontalLine(double y, RangeD rangeX)
			: this()
		{
			this.rangeX = rangeX;
			this.y = y;
		}
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			RangeI x = screen.FromSignalX(rangeX);
			int top = screen.FromSignalY(y);
			g.DrawLine(pen, x.Low, top, x.High, top);
		}
		/// <summary>
		/// Only Y is taken from the drag, so the line stays horizontal.
		/// </summary>
		protected override void OnMoved(Point realLocation, PointD virtualLocation)
		{
			if (CanMove)
			{ y = virtualLocation.Y; }
		}
	}

	/// <summary>
	/// Base for two-point markers; the constructor without text uses Marker's defaults, so Text is
	/// empty.
	/// </summary>
	public abstract class Arrow : Marker
	{
		#region Members
		protected PointD point1;
		protected PointD point2;
		#endregion

		#region Properties
		public PointD Point1 { get { return point1; } }
		public PointD Point2 { get { return point2; } }
		#endregion

		#region Constructors
		protected Arrow(PointD point1, PointD point2)
		{
			this.point1 = point1;
			this.point2 = point2;
		}
		protected Arrow(PointD point1, PointD point2, string text)
			: base(text)
		{
			this.point1 = point1;
			this.point2 = point2;
		}
		#endregion
	}

	public class HorizontalArrow : Arrow
	{
		public override RangeD RangeX { get { return new RangeD(point1.X, point2.X); } }
		public override RangeD RangeY { get { return new RangeD(point1.Y, point2.Y); } }
		/// <summary>
		/// Draws nothing unless the pixel span is over 7 and exceeds the text width by more than 7.
		/// For a span of Length 100 and text 40 pixels wide, 93 &gt; 40 passes, and the text's left
		/// edge is x.Low + 50 − 20 = x.Low + 30.
		/// </summary>
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			RangeI x = screen.FromSignalX(new RangeD(point1.X, point2.X));
			// Pulls the right end in by one pixel, so the right-hand tip and arrowhead land on the
			// last pixel of the span.
			x.High -= 1;
			if (x.Length > 7)
			{
				SizeF textSize = g.MeasureString(text, this.font);
				if (x.Length - 7 > textSize.Width)
				{
					int y = 0;
					// With equal Y values that row is used; otherwise the midpoint is used, e.g. Y
					// values 2 and 4 draw at signal Y 3.
					if (point1.Y == point2.Y)
					{ y = screen.FromSignalY(point1.Y); }
					else { y = screen.FromSignalY((point1.Y + point2.Y) / 2.0); }
					// The text is centred on the span and placed so that its bottom edge sits on
					// the arrow line.
					g.DrawString(text, font, new SolidBrush(foreColor), new PointF(x.Low + (((float)x.Length / 2f) - (textSize.Width / 2f)), y - textSize.Height));
					g.DrawLine(new Pen(foreColor), x.Low, y, x.High, y);
					// Each end gets two 3-pixel diagonals, one pointing up and one down, forming
					// the head.
					g.DrawLine(new Pen(foreColor), x.Low, y, x.Low + 3, y + 3);
					g.DrawLine(new Pen(foreColor), x.Low, y, x.Low + 3, y - 3);
					g.DrawLine(new Pen(foreColor), x.High, y, x.High - 3, y + 3);
					g.DrawLine(new Pen(foreColor), x.High, y, x.High - 3, y - 3);
				}
			}
		}
		public HorizontalArrow(PointD point1, PointD point2)
			: base(point1, point2) { }
		public HorizontalArrow(PointD point1, PointD point2, string text)
			: base(point1, point2, text) { }
	}
	public class VerticalArrow : Arrow
	{
		public override RangeD RangeX { get { return new RangeD(point1.X, point2.X); } }
		public override RangeD RangeY { get { return new RangeD(point1.Y, point2.Y); } }
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
		}
		public VerticalArrow(PointD point1, PointD point2)
			: base(point1, point2) { }
	}

	/// <summary>
	/// Rectangle over both ranges. The default fill colour has alpha 0, so only the outline shows
	/// unless the brush is replaced.
	/// </summary>
	public class Area : Marker
	{
		System.Drawing.Pen pen;
		System.Drawing.Brush brush;
		RangeD rangeX = new RangeD();
		RangeD rangeY = new RangeD();
		public override RangeD RangeX { get { return rangeX; } }
		public override RangeD RangeY { get { return rangeY; } }

		public Area()
			: base(Color.FromArgb(0, SystemColors.Highlight), SystemColors.ControlText)
		{
			pen = new System.Drawing.Pen(foreColor);
			brush = new System.Drawing.SolidBrush(backColor);
		}
		public Area(RangeD rangeX, RangeD rangeY) : this() { this.rangeX = rangeX; this.rangeY = rangeY; }
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			RangeI x = screen.FromSignalX(rangeX);
			RangeI y = screen.FromSignalY(rangeY);
			// The fill is drawn before the outline, so the border stays on top of it.
			g.FillRectangle(brush, x.Low, y.Low, x.Length, y.Length);
			g.DrawRectangle(pen, x.Low, y.Low, x.Length, y.Length);
		}
	}

	/// <summary>
	/// Column across the full height between two X values, filled with 50-alpha Highlight and edged
	/// by vertical lines only.
	/// </summary>
	public class VerticalBand : Marker
	{
		RangeD rangeX = new RangeD();
		/// <summary>
		/// Static and shared by every instance; RangeY hands out a new RangeD built from it.
		/// </summary>
		static readonly RangeD rangeY = new RangeD(double.NegativeInfinity, double.PositiveInfinity);
		System.Drawing.Pen pen;
		System.Drawing.Brush brush;
		public override RangeD RangeX { get { return rangeX; } }
		public override RangeD RangeY { get { return new RangeD(rangeY); } }
		public VerticalBand()
			: base(Color.FromArgb(50, SystemColors.Highlight), SystemColors.ControlText)
		{
			pen = new System.Drawing.Pen(foreColor);
			brush = new System.Drawing.SolidBrush(backColor);
		}
		public VerticalBand(RangeD rangeX) : this() { this.rangeX = rangeX; }
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			RangeI x = screen.FromSignalX(rangeX);
			RangeI y = screen.FromSignalY(rangeY);
			g.FillRectangle(brush, x.Low, y.Low, x.Length, y.Length);
			g.DrawLine(pen, x.Low, y.Low, x.Low, y.High);
			g.DrawLine(pen, x.High, y.Low, x.High, y.High);
		}
	}

	/// <summary>
	/// Mirror of VerticalBand: a full-width strip between two Y values, edged by horizontal lines
	/// only.
	/// </summary>
	public class HorisontalBand : Marker
	{
		static readonly RangeD rangeX = new RangeD(double.NegativeInfinity, double.PositiveInfinity);
		RangeD rangeY = new RangeD();
		System.Drawing.Pen pen;
		System.Drawing.Brush brush;
		public override RangeD RangeX { get { return new RangeD(rangeX); } }
		public override RangeD RangeY { get { return rangeY; } }
		public HorisontalBand()
			: base(Color.FromArgb(50, SystemColors.Highlight), SystemColors.ControlText)
		{
			pen = new System.Drawing.Pen(foreColor);
			brush = new System.Drawing.SolidBrush(backColor);
		}
		public HorisontalBand(RangeD rangeY) : this() { this.rangeY = rangeY; }
		protected override void OnPaint(PaintEventArgs args, MarkerScreenArgs screen)
		{
			System.Drawing.Graphics g = args.Graphics;
			RangeI x = screen.FromSignalX(rangeX);
			RangeI y = screen.FromSignalY(rangeY);
			g.FillRectangle(brush, x.Low, y.Low, x.Length, y.Length);
			g.DrawLine(pen, x.Low, y.Low, x.High, y.Low);
			g.DrawLine(pen, x.Low, y.High, x.High, y.High);
		}
	}

	/// <summary>
	/// Grid lines at fixed signal positions. Horizontal holds Y values and Vertical holds X values;
	/// each Draw maps them onto the canvas for the current ranges.
	/// </summary>
	public class Grid
	{
		protected System.Drawing.Color color = System.Drawing.Color.LightGray;
		protected System.Drawing.Pen penForeground;
		protected System.Drawing.Drawing2D.DashStyle dashStyle;
		protected System.Collections.Generic.List<double> horizontal = new System.Collections.Generic.List<double>();
		protected System.Collections.Generic.List<double> vertical = new System.Collections.Generic.List<double>();
		protected bool visible = true;

		#region Constructors
		public Grid()
		{
			// The pen starts with the default DashStyle (Solid).
			penForeground = new System.Drawing.Pen(color);
		}
		#endregion

		#region Properties
		public Color Color
		{
			get { return color; }
			set
			{
				// Both Color and DashStyle rebuild the pen from the current colour and dash style,
				// so changing one keeps the other.
				if (color != value)
				{
					color = value;
					penForeground = new System.Drawing.Pen(color);
					penForeground.DashStyle = dashStyle;
				}
			}
		}
		public System.Drawing.Drawing2D.DashStyle DashStyle
		{
			get { return dashStyle; }
			set
			{
				if (dashStyle != value)
				{
					dashStyle = value;
					penForeground = new System.Drawing.Pen(color);
					penForeground.DashStyle = dashStyle;
				}
			}
		}
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}
		public System.Collections.Generic.List<double> Horizontal
		{
			get { return horizontal; }
		}
		public System.Collections.Generic.List<double> Vertical
		{
			get { return vertical; }
		}
		#endregion

		public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle canvas, BrivaVik.Ranges.RangeD rangeX, BrivaVik.Ranges.RangeD rangeY, System.Drawing.Rectangle clip)
		{
			// Shrinking by one pixel makes Right and Bottom the last drawable pixel, so lines at
			// the range ends stay inside the canvas.
			canvas = new Rectangle(canvas.Location, new Size(canvas.Width - 1, canvas.Height - 1));
			DrawVertical(g, canvas, rangeX, clip);
			DrawHorizontal(g, canvas, rangeY, clip);
		}
		protected void DrawHorizontal(System.Drawing.Graphics g, System.Drawing.Rectangle canvas, RangeD rangeY, System.Drawing.Rectangle clip)
		{
			// A zero-length range would divide by zero when the scale is computed.
			if (rangeY.Length == 0.0) return;
			if (this.visible)
			{
				double k;
				// The scale is negative because screen Y grows downward: rangeY.Low maps to Bottom
				// and rangeY.High maps to Top. With Top 0, Height 100 and range 0..10, k = −10 and
				// b = 100, so the value 2.5 draws at row 75.
				k = -canvas.Height / rangeY.Length;
				// A NaN or infinite scale or offset, as from a range with an infinite bound,
				// leaves no usable mapping, so nothing is drawn.
				if (Double.IsNaN(k) || Double.IsInfinity(k))
				{ return; }
				else
				{
					double b = canvas.Bottom - rangeY.Low * k;
					if (Double.IsNaN(b) || Double.IsInfinity(b))
					{ return; }
					else
					{
						// Lines are limited to the overlap of the canvas and the clip rectangle,
						// so only the invalidated part is redrawn.
						int x0 = Math.Max(canvas.Left, clip.Left),
							 x1 = Math.Min(canvas.Right, clip.Right);
						for (int i = 0; i < horizontal.Count; i++)
						{
							// Rounding before the int cast puts each value on the nearest pixel
							// row; NaN entries are skipped.
							double y = Math.Round(b + horizontal[i] * k);
							if (!Double.IsNaN(y))
							{ g.DrawLine(penForeground, x0, (int)y, x1, (int)y); }
						}
					}
				}
			}
		}
		protected void DrawVertical(System.Drawing.Graphics g, System.Drawing.Rectangle canvas, RangeD rangeX, System.Drawing.Rectangle clip)
		{
			if (rangeX.Length == 0.0) return;
			if (this.visible)
			{
				// The scale is positive because screen X grows to the right. With Left 0, Width
				// 200 and range 0..100, k = 2 and b = 0, so the value 30 draws at column 60.
				double k = canvas.Width / rangeX.Length;
				if (Double.IsNaN(k) || Double.IsInfinity(k))
				{ return; }
				else
				{
					double b = canvas.Left - rangeX.Low * k;
					if (Double.IsNaN(b) || Double.IsInfinity(b))
					{ return; }
					else
					{
						int y0 = Math.Max(canvas.Top, clip.Top),
							 y1 = Math.Min(canvas.Bottom, clip.Bottom);
						for (int j = 0; j < vertical.Count; j++)
						{
							double x = Math.Round(b + vertical[j] * k);
							// Positions that RangeI.MaxRange, taken as a RangeD, excludes are
							// skipped before being cast to int.
							if (!Double.IsNaN(x) && !((Ranges.RangeD)Ranges.RangeI.MaxRange).Excludes(x))
							{ g.DrawLine(penForeground, (int)x, y0, (int)x, y1); }
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Two-way conversion between signal and screen units for single values, points and ranges.
	/// Marker.DisplayRectangle uses the overload that takes both ranges.
	/// </summary>
	public interface IMarkerCanvas
	{
		RangeD RangeX { get; }
		RangeD RangeY { get; }
		Rectangle DisplayRectangle { get; }
		System.Drawing.Point SignalToScreen(PointD p);
		System.Drawing.Rectangle SignalToScreen(RangeD rangeX, RangeD rangeY);
		int SignalToScreenX(double x);
		RangeI SignalToScreenX(RangeD rangeX);
		int SignalToScreenY(double y);
		RangeI SignalToScreenY(RangeD rangeY);
		PointD ScreenToSignal(System.Drawing.Point p);
		double ScreenToSignalX(int x);
		RangeD ScreenToSignalX(RangeI rangeX);
		double ScreenToSignalY(int y);
		RangeD ScreenToSignalY(RangeI rangeY);
	}

	/// <summary>
	/// Per-channel display settings for a signal view. Marker has only a getter, so markers are
	/// added or removed through the returned list itself.
	/// </summary>
	public interface ISignalViewChannel
	{
		string Text { get; set; }
		System.Drawing.Pen Pen { get; set; }
		BrivaVik.Signals.DrawingMethods DrawingMethod { get; set; }
		bool AutoScale { get; set; }
		bool SeparateRangeX { get; set; }
		bool AutoScaleX { get; set; }
		RangeD RangeX { get; set; }
		bool SeparateRangeY { get; set; }
		bool AutoScaleY { get; set; }
		RangeD RangeY { get; set; }
		int AxisYIndex { get; set; }
		bool Visible { get; set; }
		BrivaVik.Signals.Signal Signal { get; set; }
		System.Collections.Generic.IList<Marker> Marker { get; }
	}
}
