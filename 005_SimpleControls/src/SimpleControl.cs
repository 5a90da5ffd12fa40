/*
 * Builds a tree of lightweight controls painted with GDI+ onto a WinForms Control or onto a given
 * Graphics. SimpleControl holds geometry, colors, border and padding, and routes property changes
 * through virtual On... hooks. Invalidation, graphics requests and coordinate conversion walk up
 * the Parent chain until they reach a RootControl, which obtains the Graphics and paints its
 * children clipped to the requested area. Size information flows the other way: AutoSize flags and
 * Preferred sizes let a parent compute extents from its children. SimpleShape, SimpleLabel,
 * SimpleImage and SimpleHorzLine override the paint and preferred-size hooks, and
 * SimpleLabelConfig with its converter exposes a label to a PropertyGrid.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SimpleControls
{
    /// <summary>
    /// Base of all drawable elements; each one has a rectangle in its parent's coordinates and
    /// paints itself only while visible.
    /// </summary>
    public abstract class SimpleControl
    {
        /// <summary>
        /// Stays null for controls built with a parameterless constructor until Parent is set,
        /// which is why every parent-dependent call checks it first.
        /// </summary>
        private ISimpleContainer parent = null;

        /// <summary>
        /// When true, Paint fills the background before drawing the content.
        /// </summary>
        private bool opaque = false;
        /// <summary>
        /// Location and size in the parent's coordinate space.
        /// </summary>
        private Rectangle rectangle;
        private BorderStyle borderStyle = BorderStyle.None;
        private bool visible = true;
        private DockStyle dock = DockStyle.None;
        /// <summary>
        /// Margin and padding both default to 3 pixels on every side.
        /// </summary>
        private Padding margin = new Padding(3);
        private Padding padding = new Padding(3);
        /// <summary>
        /// Thickness reserved for the border, set from BorderStyle as 0, 1 or 2 pixels per side; it
        /// is subtracted in ClientRectangle and added back in the preferred sizes.
        /// </summary>
        private Padding border = new Padding(0);
        private bool autoSizeWidth = false;
        private bool autoSizeHeight = false;
        private Color foreColor = SystemColors.ControlText;
        private Color backColor = SystemColors.ButtonFace;
        /// <summary>
        /// Read only by ToString, as a label in diagnostic output.
        /// </summary>
        public string Name;

        // ============================================================
        // Basic

        // CTOR
        protected SimpleControl()
        {
        }

        // CTOR
        public SimpleControl(ISimpleContainer parent)
        {
            // The field is set directly, so OnParentChanged is not raised during construction;
            // parent must not be null or the next line throws a NullReferenceException.
            this.parent = parent;
            // Joining the parent's collection is what makes the parent paint and lay out this
            // control.
            parent.Controls.Add(this);
        }

        public SimpleControl(ISimpleContainer parent, Rectangle rectangle) :
            this(parent)
        {
            // Assigned directly after registration, so neither OnLocationChanged nor OnResize runs
            // for the initial rectangle.
            this.rectangle = rectangle;
        }

        // Border Style
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                // Only an actual change updates the border thickness and raises the resize hook.
                if (borderStyle != value)
                {
                    borderStyle = value;

                    // Maps each style to a per-side thickness: None 0, FixedSingle 1, Fixed3D 2.
                    if (borderStyle == BorderStyle.None)
                    {
                        border.All = 0;
                    }
                    else if (borderStyle == BorderStyle.FixedSingle)
                    {
                        border.All = 1;
                    }
                    else if (borderStyle == BorderStyle.Fixed3D)
                    {
                        border.All = 2;
                    }
                    // Border thickness changes the client area, so the resize hook runs even
                    // though Size itself is unchanged.
                    OnResize(null);
                }
            }
        }

        // Visible
        public bool Visible
        {
            get { return visible; }
            set
            {
                // Reassigning the same value raises nothing.
                if (visible != value)
                {
                    visible = value;
                    OnVisibleChanged(null);
                }
            }
        }

        // Opaque
        public bool Opaque
        {
            get { return opaque; }
            set { opaque = value; }
        }

        // ============================================================
        // Geometry

        // Parent
        public ISimpleContainer Parent
        {
            get { return parent; }
            set
            {
                // Casting to object makes this a reference comparison, so only a different
                // container instance counts as a change.
                if ((parent as object) != (value as object))
                {
                    parent = value;
                    OnParentChanged(null);
                }
            }
        }

        // Left
        public int Left
        {
            get { return rectangle.Left; }
        }

        // Right
        public int Right
        {
            get { return rectangle.Right; }
        }

        // Top
        public int Top
        {
            get { return rectangle.Top; }
        }

        // Bottom
        public int Bottom
        {
            get { return rectangle.Bottom; }
        }

        // Location
        public Point Location
        {
            get { return rectangle.Location; }
            set
            {
                // Point comparison covers both coordinates, so a move along either axis is a
                // change.
                if (rectangle.Location != value)
                {
                    rectangle.Location = value;
                    // OnLocationChanged is empty in the base class, so moving a control does not
                    // invalidate anything unless a subclass overrides it.
                    OnLocationChanged(null);
                }
            }
        }

        // Size
        public Size Size
        {
            get { return rectangle.Size; }
            set
            {
                if (rectangle.Size != value)
                {
                    rectangle.Size = value;
                    OnResize(null);
                }
            }
        }

        // Client Rectangle (exclude border and padding)
        public Rectangle ClientRectangle
        {
            get {
                // Removes border and padding from every side; a 100x40 rectangle at (0,0) with a
                // FixedSingle border and padding 3 gives (4,4,92,32), and a control smaller than
                // border plus padding gets a negative width or height.
                return new Rectangle(
                        rectangle.X + border.Left + padding.Left,
                        rectangle.Y + border.Top + padding.Top,
                        rectangle.Width - border.Horizontal - padding.Horizontal,
                        rectangle.Height - border.Vertical - padding.Vertical
                    );
            }
        }

        /// <summary>
        /// Size of the area left after border and padding.
        /// </summary>
        protected Size ClientSize
        {
            get { return ClientRectangle.Size; }
        }


        // ============================================================
        // Color

        // ForeColor
        public Color ForeColor
        {
            get { return foreColor; }
            set
            {
                // Only a real color change raises OnForeColorChanged, which SimpleLabel uses to
                // rebuild its brush.
                if (foreColor != value)
                {
                    foreColor = value;
                    OnForeColorChanged(null);
                }
            }
        }

        // BackColor
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                if (backColor != value)
                {
                    backColor = value;
                    OnBackColorChanged(null);
                }
            }
        }

        // ============================================================
        // Layout

        // Margin
        public Padding Margin
        {
            get { return margin; }
            set
            {
                // Padding is a struct compared side by side, so changing any one side counts as a
                // change.
                if (margin != value)
                {
                    margin = value;
                    // The base hook asks the parent for a new layout, because margins affect
                    // spacing between siblings.
                    OnMarginChanged(null);
                }
            }
        }


        // Padding
        public Padding Padding
        {
            get { return padding; }
            set
            {
                if (padding != value)
                {
                    padding = value;
                    // The base hook is empty; SimpleContainer overrides it to request layout.
                    OnPaddingChanged(null);
                }
            }
        }

        // AutoSize
        public bool AutoSize
        {
            // Write-only shorthand that sets both flags; each one notifies the parent only if its
            // value actually changes.
            set
            {
                AutoSizeWidth = value;
                AutoSizeHeight = value;
            }
        }

        // AutoSizeWidth
        public bool AutoSizeWidth
        {
            get { return autoSizeWidth; }
            set
            {
                if (autoSizeWidth != value)
                {
                    autoSizeWidth = value;
                    if (parent != null)
                    {
                        // Passes this control so the parent knows which child changed its sizing
                        // mode.
                        parent.InvalidateLayout(this);
                    }
                }
            }
        }

        /// <summary>
        /// By default the preferred client width is the current client width, so PreferredWidth of
        /// a plain control equals its Size.Width.
        /// </summary>
        protected virtual int PreferredClientWidth
        {
            get { return ClientRectangle.Width; }
        }

        // PreferredWidth
        public int PreferredWidth
        {
            // Adds border and padding back onto the client width; a client width of 92 with a
            // 1-pixel border and padding 3 gives 92 + 2 + 6 = 100.
            get { return PreferredClientWidth + border.Horizontal + padding.Horizontal; }
        }

        // AutoSizeHeight
        public bool AutoSizeHeight
        {
            get { return autoSizeHeight; }
            set
            {
                if (autoSizeHeight != value)
                {
                    autoSizeHeight = value;
                    if (parent != null)
                    {
                        parent.InvalidateLayout(this);
                    }
                }
            }
        }

        /// <summary>
        /// By default the preferred client height is the current client height, so PreferredHeight
        /// of a plain control equals its Size.Height.
        /// </summary>
        protected virtual int PreferredClientHeight
        {
            get { return ClientRectangle.Height; }
        }

        // PreferredHeight
        public int PreferredHeight
        {
            // Adds border and padding back, mirroring PreferredWidth on the vertical axis.
            get { return PreferredClientHeight + border.Vertical + padding.Vertical; }
        }

        // Real border space
        protected Padding Border
        {
            // Exposes the border thickness read-only, so subclasses can include it in their own
            // size calculations.
            get { return border; }
        }

        // Dock
        public DockStyle Dock
        {
            get { return dock; }
            set
            {
                if (dock != value)
                {
                    dock = value;
                }
            }
        }


        // ============================================================
        // Behavior

        // On Visible Changed
        protected virtual void OnVisibleChanged(EventArgs args)
        {
            // Showing or hiding changes how much space siblings get, so the parent's layout is
            // invalidated first.
            if (parent != null)
            {
                parent.InvalidateLayout();
            }

            // Invalidates this control's rectangle even when it has just been hidden, so the area
            // it used to cover is repainted.
            Invalidate();

            // Events
            if (VisibleChange != null)
            {
                // Subscribers receive this control as the sender and null as the event arguments.
                VisibleChange(this, null);
            }
        }

        // On Location Changed
        protected virtual void OnLocationChanged(EventArgs args)
        {
        }

        // Paint
        public void Paint(PaintEventArgs args)
        {
            // A hidden control draws nothing, including its border.
            if (visible)
            {
                // The saved state is restored at the end, so the clip set below does not leak to
                // siblings painted afterwards.
                GraphicsState state = args.Graphics.Save();

                // Set Clip Region
                args.Graphics.SetClip(this.rectangle, CombineMode.Intersect);

                // Background, content and then border, so the border is always drawn over the
                // content.
                if (opaque)
                    OnPaintBackground(args);
                OnPaint(args);
                OnPaintBorder(args);

                args.Graphics.Restore(state);
            }
        }

        // On Invalidate
        protected virtual void OnInvalidate(EventArgs args)
        {
        }

        // Layout 
        public virtual void Layout()
        {
        }

        // On Parent Change
        protected virtual void OnParentChanged(EventArgs args)
        {
        }

        // On Paint Background
        protected virtual void OnPaintBackground(PaintEventArgs args)
        {
            // Checks Opaque itself, so calling this directly on a transparent control draws
            // nothing.
            if (Opaque)
            {
                // Fills only the clip area passed in, using a new brush built from the current
                // back color.
                args.Graphics.FillRectangle(new SolidBrush(backColor), args.ClipRectangle);
            }
        }

        // On Paint Border
        protected virtual void OnPaintBorder(PaintEventArgs args)
        {
            // Only FixedSingle draws an outline here.
            if (borderStyle == BorderStyle.FixedSingle)
            {
                // One pixel is subtracted from width and height because a GDI+ outline extends one
                // pixel past the given size; this keeps the line inside the control's rectangle.
                args.Graphics.DrawRectangle(new Pen(ForeColor), rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            }
        }

        // On Paint
        protected virtual void OnPaint(PaintEventArgs args)
        {
        }

        // On Resize
        protected virtual void OnResize(EventArgs args)
        {
        }

        // On BackColor Change
        protected virtual void OnBackColorChanged(EventArgs args)
        {
        }

        // On ForeColor Change
        protected virtual void OnForeColorChanged(EventArgs args)
        {
        }

        // On Margin Changed
        protected virtual void OnMarginChanged(EventArgs args)
        {
            // Margins change spacing between siblings, so the parent must lay them out again.
            if (parent != null)
            {
                parent.InvalidateLayout();
            }
        }

        // On Padding Changed
        protected virtual void OnPaddingChanged(EventArgs args)
        {
        }

        // Invalidate
        public virtual void Invalidate()
        {
            // Runs the local hook first, then reports this control's whole rectangle, which is in
            // the parent's coordinate space.
            OnInvalidate(null);

            if (parent != null)
            {
                parent.Invalidate(rectangle);
            }
        }

        // Invalidate (Partial)
        public virtual void Invalidate(Rectangle rectangle)
        {
            // Forwards the rectangle to the parent without offsetting it by this control's
            // Location.
            if (parent != null)
            {
                parent.Invalidate(rectangle);
            }
        }

        // Get graphics object
        public Graphics CreateGraphics()
        {
            // Without a parent there is no drawing surface and null is returned, so callers check
            // the result; a RootControl at the top may throw instead.
            if (parent != null)
            {
                return parent.CreateGraphics();
            }
            return null;
        }

        // Translate Coordinate System
        public Point PointToRoot(Point p)
        {
            if (parent != null)
            {
                // The parent converts this control's own Location into root coordinates; a
                // container at (10,5) under the root with a child at (4,4) maps the child's point
                // (1,1) to (15,10).
                Point parentLoc = parent.PointToRoot(Location);
                return new Point(parentLoc.X + p.X, parentLoc.Y + p.Y);
            }
            // A control without a parent treats its own coordinates as root coordinates.
            return p;
        }

        // ToString
        public override string ToString()
        {
            // Combines the full type name with Name, which may be null.
            return GetType().ToString() + " { Name: " + Name + "}";
        }

        // ==================================================
        // Events
        public event EventHandler VisibleChange;
    }

    /// <summary>
    /// Top of a control tree; it paints either onto a WinForms Control, creating a Graphics for
    /// each paint, or onto a fixed Graphics supplied by the caller, and its rectangle positions the
    /// whole tree on that surface.
    /// </summary>
    public class RootControl : ISimpleContainer
    {
        /// <summary>
        /// Each constructor sets one of these two surfaces; CreateGraphics checks parentGraphics
        /// first.
        /// </summary>
        private Control parentControl = null;
        private Graphics parentGraphics = null;
        public string Name = null;
        private Rectangle rectangle;
        private bool opaque = false;

        // =========================================================
        // Construction
        public RootControl(Control parent)
        {
            // Paint creates a Graphics from this control each time and disposes it afterwards.
            parentControl = parent;
        }

        public RootControl(Control parent, Rectangle rectangle) :
            this(parent)
        {
            this.rectangle = rectangle;
        }

        public RootControl(Graphics graphics)
        {
            // This Graphics belongs to the caller and is never disposed here.
            parentGraphics = graphics;
        }

        public RootControl(Graphics graphics, Rectangle rectangle) :
            this(graphics)
        {
            this.rectangle = rectangle;
        }

        // Opaque
        public bool Opaque
        {
            get { return opaque; }
            set { opaque = value; }
        }

        // Controls List
        public ICollection<SimpleControl> Controls
        {
            get { return controls; }
        }

        // Paint background (called by Erase Event Handler)
        public void PaintBackground(PaintEventArgs args)
        {
            // Fills the erased area with backColor only when Opaque is set.
            if (Opaque)
            {
                args.Graphics.FillRectangle(new SolidBrush(backColor), args.ClipRectangle);
            }
        }

        // Paint
        public void Paint()
        {
            Graphics graphics = null;
            // A supplied Graphics takes priority over creating one from the control.
            if (parentGraphics != null)
                graphics = parentGraphics;
            else if (parentControl != null)
                graphics = parentControl.CreateGraphics();
            if (graphics != null)
            {
                // Translating by the root's location lets children use coordinates relative to the
                // root, and the clip keeps them inside the root's size.
                GraphicsState state = graphics.Save();

                // Translate coordinate system
                graphics.TranslateTransform(rectangle.X, rectangle.Y);
                Rectangle clip = new Rectangle(new Point(0, 0), rectangle.Size);

                // Set Clip Region
                graphics.SetClip(clip);
                // Hands off to the overload below, which paints each child.
                Paint(new PaintEventArgs(graphics, clip));

                graphics.Restore(state);
                // Disposes only a Graphics it created itself, never the one supplied by the
                // caller.
                if (graphics != parentGraphics)
                    graphics.Dispose();
            }
        }

        // Paint
        public void Paint(PaintEventArgs args)
        {
            Graphics graphics = args.Graphics;
            foreach (SimpleControl control in controls)
            {
                // Unlike SimpleContainer there is no offset, because Paint() already translated
                // the Graphics to the root's origin.
                Rectangle ctrlClip = new Rectangle(control.Location, control.Size);
                if (ctrlClip.IntersectsWith(args.ClipRectangle))
                {
                    ctrlClip.Intersect(args.ClipRectangle);
                    GraphicsState state = graphics.Save();
                    graphics.SetClip(ctrlClip);
                    // Each child receives the intersected clip as its paint area.
                    control.Paint(new PaintEventArgs(args.Graphics, ctrlClip));
                    graphics.Restore(state);
                }
            }
        }

        // Location
        public Point Location
        {
            get { return rectangle.Location; }
            set {
                if (rectangle.Location != value)
                {
                    rectangle.Location = value;
                    // The base Invalidate is empty, so moving a root repaints nothing unless a
                    // subclass overrides it.
                    Invalidate();
                }
            }
        }

        // Size
        public Size Size
        {
            get { return rectangle.Size; }
            set
            {
                if (rectangle.Size != value)
                {
                    rectangle.Size = value;
                    // The base OnResize is empty.
                    OnResize(null);
                }
            }
        }

        // Padding
        public Padding Padding {
            get { return padding;}
            set { padding = value; }
        }

        // PreferredWidth (Calculated from child controls' location and size)
        public int PreferredWidth
        {
            get {
                // Takes the largest right edge of any child; children at x=10 with width 50 and at
                // x=80 with AutoSizeWidth and a preferred width of 30 give 110, and no children
                // give 0.
                int width = 0;
                foreach (SimpleControl control in controls)
                {
                    int x = control.Location.X;
                    if (control.AutoSizeWidth)
                    {
                        // Auto-sized children count with their preferred width instead of their
                        // current Size.
                        x += control.PreferredWidth;
                    }
                    else
                    {
                        x += control.Size.Width;
                    }
                    if (x > width)
                    {
                        width = x;
                    }
                }
                return width;
            }
        }

        // PreferredHeight (Calculated from child controls' location and size)
        public int PreferredHeight
        {
            get {
                // Takes the largest bottom edge of any child, in the same way as PreferredWidth.
                int height = 0;
                foreach (SimpleControl control in controls)
                {
                    int y = control.Location.Y;
                    if (control.AutoSizeHeight)
                    {
                        y += control.PreferredHeight;
                    }
                    else
                    {
                        y += control.Size.Height;
                    }
                    if (y > height)
                    {
                        height = y;
                    }
                }
                return height;
            }
        }

        // InvalidateLayout
        public virtual void InvalidateLayout() { }
        /// <summary>
        /// Layout requests from children are ignored at the root.
        /// </summary>
        public virtual void InvalidateLayout(SimpleControl control) { }

        // Layout
        public virtual void Layout() {
            // Layout is passed to each child in list order.
            foreach (SimpleControl control in controls)
            {
                control.Layout();
            }
        }

        // Invalidate
        public virtual void Invalidate() {}

        // Invalidate (Partial)
        public virtual void Invalidate(Rectangle rectangle) { }

        // Get graphics (called by child controls)
        public virtual Graphics CreateGraphics() {
            // Returns the same shared Graphics on every call, so callers must not dispose it.
            if (parentGraphics != null)
            {
                return parentGraphics;
            }
            else if (parentControl != null)
            {
                // A new Graphics is created on every call when painting onto a Control.
                return parentControl.CreateGraphics();
            }
            else
            {
                // Reached only when neither surface was set.
                throw new Exception("Could not create graphics object");
            }
        }

        // Point offset (current is root)
        public virtual Point PointToRoot(Point p) { return p; }


        private Color foreColor = SystemColors.ControlText;
        private Color backColor = SystemColors.ButtonFace;
        private Padding padding = new Padding(0);

        /// <summary>
        /// Child list in paint order: later entries are painted over earlier ones.
        /// </summary>
        private List<SimpleControl> controls = new List<SimpleControl>();

        // On Resize
        protected virtual void OnResize(EventArgs args)
        {
        }
    }

    /// <summary>
    /// Draws a line or circle shape in the client area using ForeColor.
    /// </summary>
    class SimpleShape : SimpleControl
    {
        // ======================================================
        // Shape Types
        public enum ShapeTypes
        {
            VerticalLine,
            HorizontalLine,
            Line,
            Circle
        }

        // ======================================================
        // Properties
        protected ShapeTypes type = ShapeTypes.HorizontalLine;
        /// <summary>
        /// The alpha of zero makes the default fill fully transparent.
        /// </summary>
        protected Color fillColor = Color.FromArgb(0, Color.White);
        protected float lineWidth = 1;

        // Shape type
        public ShapeTypes Type {
            get { return type; }
            set {
                if (type != value)
                {
                    type = value;
                    OnTypeChanged(null);
                }
            }
        }

        // Shape Color
        public Color FillColor
        {
            get { return fillColor; }
            set {
                if (fillColor != value)
                {
                    fillColor = value;
                    OnFillColorChanged(null);
                }
            }
        }

        // Outline width
        public float LineWidth {
            get { return lineWidth;}
            set {
                if (lineWidth != value)
                {
                    lineWidth = value;
                    OnLineWidthChanged(null);
                }
            }
        }

        /// <summary>
        /// A VerticalLine needs only the line's thickness: a LineWidth of 2.7 truncates to 2, plus
        /// 1, gives 3 before border and padding are added; all other types keep the current
        /// Size.Width.
        /// </summary>
        protected override int PreferredClientWidth
        {
            get
            {
                int width = 0;
                switch (type)
                {
                    case ShapeTypes.HorizontalLine:
                        return Size.Width;
                    case ShapeTypes.VerticalLine:
                        width = (int)lineWidth + 1;
                        break;
                    case ShapeTypes.Line:
                        return Size.Width;
                    case ShapeTypes.Circle:
                        return Size.Width;
                }
                return width + Border.Horizontal + Padding.Horizontal;
            }
        }

        /// <summary>
        /// A HorizontalLine needs only the line's thickness, computed the same way as the
        /// VerticalLine width; all other types keep the current Size.Height.
        /// </summary>
        protected override int PreferredClientHeight
        {
            get
            {
                int height = 0;
                switch (type)
                {
                    case ShapeTypes.HorizontalLine:
                        height = (int)lineWidth + 1;
                        break;
                    case ShapeTypes.VerticalLine:
                        return Size.Height;
                    case ShapeTypes.Line:
                        return Size.Height;
                    case ShapeTypes.Circle:
                        return Size.Height;
                }
                return height + Border.Vertical + Padding.Vertical;
            }
        }

        // CTOR
        protected SimpleShape()
        {
            // The pen is built from the ForeColor and line width present at construction.
            forePen = new Pen(ForeColor);
            forePen.Width = lineWidth;
        }


        // On Type Change
        protected virtual void OnTypeChanged(EventArgs args)
        {
            // A new shape type needs repainting.
            Invalidate();
        }

        // On FillColor Change
        protected virtual void OnFillColorChanged(EventArgs args)
        {
        }

        // On LineWidth Change
        protected virtual void OnLineWidthChanged(EventArgs args)
        {
        }

        // On Paint
        protected override void  OnPaint(PaintEventArgs args)
        {
            switch (type)
            {
                case ShapeTypes.HorizontalLine:
                    // Draws a line across the vertical middle of the client area; a client
                    // rectangle of (4,4,92,32) gives a line at y=20 from x=4 to x=96.
                    args.Graphics.DrawLine(new Pen(ForeColor), ClientRectangle.Left, ClientRectangle.Y + ClientRectangle.Height / 2, ClientRectangle.Right, ClientRectangle.Y + ClientRectangle.Height / 2);
                    break;
            }
        }

        protected Pen forePen;
    }

    /// <summary>
    /// Draws a text string in a font, with alignment and an automatic size based on the measured
    /// text.
    /// </summary>
    public class SimpleLabel : SimpleControl
    {
        // Text
        protected string text;
        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnTextChanged(null);
                }
            }
        }

        // Font
        protected Font font = new Font("Arial", 10);
        public Font Font
        {
            get { return font; }
            set
            {
                // Reference comparison means a new Font instance that is equal in value still
                // triggers re-measuring.
                if ((font as object) != (value as object))
                {
                    font = value;
                    OnFontChanged(null);
                }
            }
        }

        // Word wrap
        protected bool wordWrap;
        public bool WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; }
        }

        /// <summary>
        /// Based on the textSize cached by calcTextSize; a measured width of 57.4 rounds to 57,
        /// plus 1 gives 58, before border and padding are added.
        /// </summary>
        protected override int PreferredClientWidth
        {
            get { 
                return (int)Math.Round(textSize.Width) + 1
                    + Border.Horizontal + Padding.Horizontal;
            }
        }

        protected override int PreferredClientHeight
        {
            get {
                // This default is kept only in the word-wrap branch when no Graphics is available;
                // otherwise it is replaced below.
                float height = font.Height;
                if (wordWrap)
                {
                    // With word wrap on, the text is measured again with the current Size as the
                    // layout box, and textSize is overwritten, which also affects
                    // PreferredClientWidth.
                    Graphics graphics = CreateGraphics();
                    if (graphics != null)
                    {
                        textSize = graphics.MeasureString(text, font, new SizeF(Size.Width, Size.Height));
                        height = textSize.Height;
                    }
                }
                else
                {
                    // Without word wrap the cached single-line size is used; a height of 0 means
                    // the text has not been measured yet, so the font's line height is used
                    // instead.
                    height = textSize.Height;
                    if (height == 0 && font != null)
                    {
                        height = font.Height;
                    }
                }
                // Truncates to whole pixels and adds one, so 18.7 becomes 19 before border and
                // padding are added.
                return (int)height + 1
                    + Border.Vertical + Padding.Vertical;
            }
        }

        // Text align
        protected ContentAlignment textAlign = ContentAlignment.TopLeft;
        public ContentAlignment TextAlign 
        {
            get { return textAlign; }
            set
            {
                if (textAlign != value)
                {
                    textAlign = value;
                    OnTextAlignChanged(null);
                }
            }
        }

        // CTOR
        protected SimpleLabel():
            base()
        {
            // The hooks are called directly because the colors do not change here, so their
            // setters would not fire; this builds the brushes that painting needs.
            OnBackColorChanged(null);
            OnForeColorChanged(null);
            // No parent exists in this constructor, so turning on auto-size notifies nobody.
            AutoSize = true;
        }

        // CTOR
        public SimpleLabel(ISimpleContainer parent) :
            base(parent)
        {
            OnBackColorChanged(null);
            OnForeColorChanged(null);
            // Here the parent is already set, so AutoSize triggers parent.InvalidateLayout(this).
            AutoSize = true;
        }

        public SimpleLabel(ISimpleContainer parent, string text) :
            this(parent)
        {
            // The Text setter measures through the parent's Graphics and invalidates the label.
            this.Text = text;
        }

        public SimpleLabel(string text) :
            this()
        {
            // Without a parent no Graphics exists, so textSize stays zero until OnParentChanged
            // measures again.
            this.Text = text;
        }

        public SimpleLabel(ISimpleContainer parent, string text, Font font) :
            this(parent)
        {
            // With text still null, setting Font skips measurement; setting Text afterwards
            // measures with the new font.
            this.Font = font;
            this.Text = text;
        }

        public SimpleLabel(string text, Font font) :
            this()
        {
            this.Font = font;
            this.Text = text;
        }

        // CTOR
        public SimpleLabel(ISimpleContainer parent, string text, Rectangle rectangle) :
            base(parent, rectangle)
        {
            OnBackColorChanged(null);
            OnForeColorChanged(null);
            AutoSize = true;

            this.Text = text;
        }

        public SimpleLabel(ISimpleContainer parent, string text, Font font, Rectangle rectangle) :
            base(parent, rectangle)
        {
            OnBackColorChanged(null);
            OnForeColorChanged(null);
            AutoSize = true;

            this.Font = font;
            this.Text = text;
        }

        // ToString
        public override string ToString()
        {
            // The text is shown in brackets after the short type name.
            return GetType().Name + " [" + text + "]";
        }

        // On Parent Update
        protected override void OnParentChanged(EventArgs args)
        {
            // A new parent may make a Graphics available, so the text is measured again before
            // repainting.
            calcTextSize();
            Invalidate();
        }

        // On Text Changed
        protected virtual void OnTextChanged(EventArgs args)
        {
            // Text size changes, so it is measured again before repainting.
            calcTextSize();
            Invalidate();
        }

        // On Font Changed
        protected virtual void OnFontChanged(EventArgs args)
        {
            // A different font changes the measured size.
            calcTextSize();
            Invalidate();
        }

        // On Text Align Changed
        protected virtual void OnTextAlignChanged(EventArgs args)
        {
            // Alignment affects only drawing, not size.
            Invalidate();
        }

        // On Resize
        protected override void OnResize(EventArgs args)
        {
            Invalidate();
        }

        // On BackColor Change
        protected override void OnBackColorChanged(EventArgs args)
        {
            // The brush is rebuilt on every change so painting uses the current color.
            backBrush = new SolidBrush(BackColor);
        }

        // On ForeColor Change
        protected override void OnForeColorChanged(EventArgs args)
        {
            // The brush is rebuilt on every change so painting uses the current color.
            foreBrush = new SolidBrush(ForeColor);
        }

        /// <summary>
        /// Measures the text with no width limit into textSize; if text, font or Graphics is
        /// missing, the previous size is kept.
        /// </summary>
        protected void calcTextSize()
        {
            if (text != null && font != null)
            {
                Graphics graphics = CreateGraphics();
                if (graphics != null)
                {
                    textSize = graphics.MeasureString(text, font);
                }
            }
        }

        protected Brush backBrush;
        protected Brush foreBrush;
        protected Point textLocation;
        protected SizeF textSize;

        protected override void OnPaintBackground(PaintEventArgs args)
        {
            // Fills regardless of Opaque, but Paint calls this only when Opaque is set.
            args.Graphics.FillRectangle(backBrush, args.ClipRectangle);
        }
    
        protected override void OnPaint(PaintEventArgs args)
        {
            if (text != null && font != null)
            {
                // The ContentAlignment column (Left, Center, Right) sets Alignment and its row
                // (Top, Middle, Bottom) sets LineAlignment.
                StringFormat strFormat = new StringFormat();

                // Text Alignment
                if (TextAlign == ContentAlignment.BottomLeft ||
                    TextAlign == ContentAlignment.MiddleLeft ||
                    TextAlign == ContentAlignment.TopLeft)
                {
                    strFormat.Alignment = StringAlignment.Near;
                }
                else if (TextAlign == ContentAlignment.BottomCenter ||
                         TextAlign == ContentAlignment.MiddleCenter ||
                         TextAlign == ContentAlignment.TopCenter)
                {
                    strFormat.Alignment = StringAlignment.Center;
                }
                else if (TextAlign == ContentAlignment.BottomRight ||
                    TextAlign == ContentAlignment.MiddleRight ||
                    TextAlign == ContentAlignment.TopRight)
                {
                    strFormat.Alignment = StringAlignment.Far;
                }

                if (TextAlign == ContentAlignment.TopLeft ||
                    TextAlign == ContentAlignment.TopCenter ||
                    TextAlign == ContentAlignment.TopRight)
                {
                    strFormat.LineAlignment = StringAlignment.Near;
                }
                else if (TextAlign == ContentAlignment.MiddleLeft ||
                     TextAlign == ContentAlignment.MiddleCenter ||
                     TextAlign == ContentAlignment.MiddleRight)
                {
                    strFormat.LineAlignment = StringAlignment.Center;
                }
                else if (TextAlign == ContentAlignment.BottomLeft ||
                     TextAlign == ContentAlignment.BottomCenter ||
                     TextAlign == ContentAlignment.BottomRight)
                {
                    strFormat.LineAlignment = StringAlignment.Far;
                }
                // The layout box is the client rectangle inset by Padding once more; a client area
                // of (4,4,92,32) with padding 3 gives (7,7,86,26).
                args.Graphics.DrawString(text, font, foreBrush, new Rectangle(
                        ClientRectangle.Left + Padding.Left,
                        ClientRectangle.Top + Padding.Top,
                        ClientRectangle.Width - Padding.Horizontal,
                        ClientRectangle.Height - Padding.Vertical
                    ), strFormat);
            }
        }

        protected int rows = 1;
    }

    /// <summary>
    /// Label Config for PropertyGrid
    /// </summary>
    [TypeConverter(typeof(SimpleLabelConfigConverter))]
    public class SimpleLabelConfig
    {
        /// <summary>
        /// Every property below reads and writes straight through to this label, so setters run the
        /// label's own change hooks; a null label makes every property throw.
        /// </summary>
        SimpleLabel l;
        public bool Visible
        {
            get { return l.Visible; }
            set { l.Visible = value; }
        }
        public string Text
        {
            get { return l.Text; }
            set { l.Text = value; }
        }
        public Font Font
        {
            get { return l.Font; }
            set { l.Font = value; }
        }
        public ContentAlignment TextAlign
        {
            get { return l.TextAlign; }
            set { l.TextAlign = value; }
        }
        public SimpleLabelConfig(SimpleLabel l)
        {
            this.l = l;
        }
    }

    /// <summary>
    /// Converter to ConvertTo from SimpleLabelConfig to String.
    /// Used for ExpandableObjectConverter of PropertyGrid
    /// </summary>
    class SimpleLabelConfigConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declaring string support makes the PropertyGrid show a summary text for the
            // collapsed entry.
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context,
           System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is SimpleLabelConfig)
            {
                // The collapsed entry shows the label's Text.
                return ((SimpleLabelConfig)value).Text;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Draws an image in the client area, with its preferred size given by the image size times
    /// Scale.
    /// </summary>
    public class SimpleImage : SimpleControl
    {
        protected Image image;
        protected ImageLayouts imageLayout;
        /// <summary>
        /// Multiplies the image's pixel size for both drawing and preferred size.
        /// </summary>
        protected float scale = 1.0f;

        public enum ImageLayouts
        {
            None,
            Tile,
            Center,
            Stretch
        }

        public Image Image
        {
            get { return image; }
            set {image = value; }
        }

        // Image Layout
        public ImageLayouts ImageLayout
        {
            get { return imageLayout; }
            set { imageLayout = value; }
        }

        // Scale
        public float Scale
        {
            get { return this.scale; }
            set { this.scale = value; }
        }
        protected override int PreferredClientWidth
        {
            get
            {
                if (image == null)
                {
                    return 0;
                }
                else
                {
                    // A 200-pixel-wide image at scale 0.5 gives 100; a missing image gives 0.
                    return (int)Math.Round((double)(image.Width * scale));
                }
            }
        }

        protected override int PreferredClientHeight
        {
            get
            {
                if (image == null)
                {
                    return 0;
                }
                else
                {
                    // Scaled and rounded the same way as the width.
                    return (int)Math.Round((double)(image.Height * scale));
                }
            }
        }

        // CTOR
        public SimpleImage(string filename)
        {
            // Loads the file immediately; Image.FromFile throws if the file is missing or not a
            // valid image.
            this.image = Image.FromFile(filename);
        }

        public SimpleImage(Image image)
        {
            this.image = image;
        }

        public SimpleImage(ISimpleContainer parent, string filename) :
            base(parent)
        {
            this.image = Image.FromFile(filename);
        }

        public SimpleImage(ISimpleContainer parent, Image image) :
            base(parent)
        {
            this.image = image;
        }

        public SimpleImage(ISimpleContainer parent, Rectangle rectangle, string filename) :
            base(parent, rectangle)
        {
            this.image = Image.FromFile(filename);
        }
        public SimpleImage(ISimpleContainer parent, Rectangle rectangle, Image image) :
            base(parent, rectangle)
        {
            this.image = image;
        }

        // On Paint
        protected override void OnPaint(PaintEventArgs args)
        {
            if (image != null)
            {
                // None draws at the client origin at the scaled size, and Stretch fills the whole
                // client rectangle.
                switch (imageLayout)
                {
                    case ImageLayouts.None:
                        args.Graphics.DrawImage(image, ClientRectangle.X, ClientRectangle.Y, image.Width * scale, image.Height * scale);
                        break;
                    case ImageLayouts.Stretch:
                        args.Graphics.DrawImage(image, ClientRectangle);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Horizontal line
    /// </summary>
    public class SimpleHorzLine : SimpleControl
    {
        /// <summary>
        /// Pens.Black is a shared system pen, so it must not be changed or disposed.
        /// </summary>
        protected Pen pen = Pens.Black;

        public Pen Pen
        {
            get { return pen;}
            set 
            {
                // No equality check: every assignment asks the parent for layout and repaints.
                pen = value;
                if (Parent != null)
                        Parent.InvalidateLayout(this);
                Invalidate();
            }
        }

        protected override int PreferredClientHeight
        {
            get
            {
                // Pen width is rounded to the nearest even value on a tie, so 2.5 gives 2, plus
                // padding 6 gives 8.
                return (int)Math.Round((double)pen.Width)
                     + Padding.Vertical;
            }
        }

        protected override int PreferredClientWidth
        {
            // Only padding is requested, so the line's length comes from the width a parent
            // assigns.
            get { return Padding.Horizontal; }
        }

        public SimpleHorzLine()
        {

        }

        public SimpleHorzLine(Pen pen) :
            this()
        {
            this.pen = pen;
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            int left = ClientRectangle.Left + Padding.Left;
            int right = ClientRectangle.Right - Padding.Right;
            // Vertical middle of the padded area; a client rectangle of (4,4,92,32) with padding 3
            // gives y = 7 + 13 = 20, drawn from x=7 to x=93.
            int top = ClientRectangle.Top + Padding.Top + (ClientRectangle.Height  - Padding.Vertical) / 2;

            args.Graphics.DrawLine(pen, left, top, right, top);
        }  
    }
}
