/*
 * Supplies the y axis API and the axis objects for SignalView. YAxisCollection is a stateless view
 * over the view's yAxis list: Add builds an AxisView, wires its visibility and tick changes into
 * the view's layout and horizontal grid, and appends a SignalViewYAxis, while RemoveAt first
 * detaches the channels bound to the axis. SignalViewAxis pairs an AxisView with a marker list
 * and, as an IMarkerCanvas, maps signal values onto the view's channel rectangle using its
 * control's range along its own orientation and an unbounded range along the other. The enums name
 * the modes and layouts the view works with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BrivaVik.Ranges;

namespace BrivaVik.Controls
{
  partial class SignalView
  {
    #region class YAxisCollection

    public sealed class YAxisCollection : IList<SignalViewYAxis>
    {
      private SignalView signalView;

      internal YAxisCollection(SignalView signalView)
      {
        if (signalView == null)
          throw new ArgumentNullException("signalView");
        this.signalView = signalView;
      }

      #region Add 

      public void Add(LeftRightAlignment position, Color color)
      {
        Add(true, position, color);
      }

      /// <summary>
      /// Axis labels face the channel area: right-aligned text for a left axis, left-aligned text
      /// for a right axis.
      /// </summary>
      public void Add(bool visible, LeftRightAlignment position, Color color)
      {
        ContentAlignment textAlign = ContentAlignment.MiddleRight;

        if (position == LeftRightAlignment.Right)
          textAlign = ContentAlignment.MiddleLeft;

        Add(visible, position, SystemFonts.DefaultFont, color, textAlign);
      }

      /// <summary>
      /// The visibility handler lays the view out again when the axis is shown or hidden, and the
      /// values handler rebuilds the horizontal grid from the master axis. The new axis goes to the
      /// end of the list with no channel bound to it, and its parent container is asked to lay out
      /// again so it gets a rectangle.
      /// </summary>
      public void Add(bool visible, LeftRightAlignment position, Font font, Color color, ContentAlignment textAlign)
      {
        AxisView ax = new AxisView(signalView);
        ax.Orientation = AxisView.AxisOrientation.Vertical;
        ax.Visible = visible;
        ax.Font = font;
        ax.ForeColor = color;
        ax.TextAlign = textAlign;
        ax.VisibleChange += new EventHandler(signalView.yAxis_VisibleChange);

        ax.ValuesChanged += new EventHandler(signalView.yAxis_ValuesChanged);

        signalView.yAxis.Add(new SignalViewYAxis(signalView, false, ax, position, AxisMouseModes.None));

        ax.Parent.InvalidateLayout();
      }

      #endregion

      #region IndexOf

      /// <summary>
      /// An axis from another view gives −1 without searching.
      /// </summary>
      public int IndexOf(SignalViewYAxis item)
      {
        if (item.signalView != signalView)
          return -1;
        return signalView.yAxis.IndexOf(item);
      }

      #endregion

      #region Insert

      public void Insert(int index, SignalViewYAxis item)
      {
        throw new NotSupportedException();
      }

      #endregion

      #region RemoveAt

      /// <summary>
      /// Channels on the axis are detached first, so no channel keeps referring to an axis that is
      /// no longer listed, which autoScaleYNow would report. The axis control is also taken out of
      /// the paint list so it stops being drawn.
      /// </summary>
      public void RemoveAt(int index)
      {
        SignalViewYAxis ax = signalView.yAxis[index];
        SignalViewChannel c;

        foreach (ISignalViewChannel channel in ax.Channels)
        {
          c = (SignalViewChannel)channel;
          c.AxisY = null;
        }
        signalView.controls.Remove(ax.control);
        signalView.yAxis.Remove(ax);
      }

      #endregion

      #region this[int index]

      public SignalViewYAxis this[int index]
      {
        get
        {
          return signalView.yAxis[index];
        }
        set
        {
          throw new NotSupportedException();
        }
      }

      #endregion

      #region Add

      public void Add(SignalViewYAxis item)
      {
        throw new NotSupportedException();
      }

      #endregion

      #region Clear

      /// <summary>
      /// Removes every axis control from the paint list, then empties the axis list.
      /// </summary>
      public void Clear()
      {
        foreach (SignalViewYAxis ax in signalView.yAxis)
          signalView.controls.Remove(ax.control);
        signalView.yAxis.Clear();
      }

      #endregion

      #region Contains

      public bool Contains(SignalViewYAxis item)
      {
        throw new NotSupportedException();
      }

      #endregion

      #region CopyTo

      public void CopyTo(SignalViewYAxis[] array, int arrayIndex)
      {
        throw new NotSupportedException();
      }

      #endregion

      #region Count

      public int Count
      {
        get { return signalView.yAxis.Count; }
      }

      #endregion

      #region IsReadOnly

      public bool IsReadOnly
      {
        get { return false; }
      }

      #endregion

      #region Remove

      public bool Remove(SignalViewYAxis item)
      {
        throw new NotSupportedException();
      }

      #endregion

      #region GetEnumerator

      public IEnumerator<SignalViewYAxis> GetEnumerator()
      {
        return signalView.yAxis.GetEnumerator();
      }

      #endregion

      #region IEnumerable.GetEnumerator

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        throw new Exception("The method or operation is not implemented.");
      }

      #endregion
    }

    #endregion

    #region class SignalViewAxis

    /// <summary>
    /// Wraps an AxisView for the view and is the canvas for markers attached to the axis. Positions
    /// map onto the view's channel rectangle, not onto the axis control, so axis markers are drawn
    /// across the plotting area.
    /// </summary>
    public class SignalViewAxis : IMarkerCanvas
    {
      internal SignalView signalView;

      internal bool removed;

      #region control

      /// <summary>
      /// Gets axis control object.
      /// </summary>

      internal AxisView control;

      #endregion

      #region Position

      /// <summary>
      /// Read by DoLayout to put the axis on the left or right side; the setter rejects values
      /// outside the enum.
      /// </summary>
      internal LeftRightAlignment position;

      public LeftRightAlignment Position
      {
        get { return position; }
        set
        {
          if (!Enum.IsDefined(typeof(LeftRightAlignment), value))
            throw new ArgumentException("Invalid position", "Position");
          if (position != value)
          {
            position = value;
            OnPositionChanged();
          }
        }
      }

      #endregion

      #region MouseMode

      internal AxisMouseModes mouseMode;

      public AxisMouseModes MouseMode
      {
        get { return mouseMode; }
        set
        {
          if (!Enum.IsDefined(typeof(AxisMouseModes), value))
            throw new ArgumentException("Invalid mode", "MouseMode");
          if (mouseMode != value)
          {
            mouseMode = value;
            OnMouseModeChanged();
          }
        }
      }

      #endregion

      #region ContextMenu

      internal ContextMenuStrip contextMenu;

      public ContextMenuStrip ContextMenu
      {
        get { return contextMenu; }
        set { contextMenu = value; }
      }

      #endregion

      #region Marker

      /// <summary>
      /// Markers attached to this axis, wrapped by Marker. The separate markers list of values only
      /// invalidates the axis control when it changes.
      /// </summary>
      internal List<Marker> marker;
      private MarkerCollection markerCollection;

      public System.Collections.Generic.IList<Marker> Marker
      {
        get
        {
          return markerCollection;
        }
      }

      #endregion

      public bool Visible
      {
        get { return control.Visible; }
        set { control.Visible = value; }
      }

      public Font Font
      {
        get { return control.Font; }
        set { control.Font = value; }
      }

      public Color Color
      {
        get { return control.ForeColor; }
        set { control.ForeColor = value; }
      }

      public ContentAlignment TextAlign
      {
        get { return control.TextAlign; }
        set { control.TextAlign = value; }
      }

      /// <summary>
      /// Builds a new array on each call from the channels whose axis is this one, so callers such
      /// as RemoveAt can change those bindings while walking it.
      /// </summary>
      public ISignalViewChannel[] Channels
      {
        get
        {
          List<ISignalViewChannel> c = new List<ISignalViewChannel>();

          foreach (SignalViewChannel channel in signalView.channel)
            if (channel.yAxis == this)
              c.Add(channel);

          return c.ToArray();
        }
      }

      #region constructors and deconstructors

      internal SignalViewAxis(SignalView signalView, AxisView control)
        : this(signalView, false, control, LeftRightAlignment.Left, AxisMouseModes.None)
      {
      }

      internal ChangeableList<double> markers = new ChangeableList<double>();

      internal SignalViewAxis(SignalView signalView, bool removed, AxisView control, LeftRightAlignment position, AxisMouseModes mouseMode)
      {
        this.signalView = signalView;
        this.removed = removed;
        this.control = control;
        this.position = position;
        this.mouseMode = mouseMode;

        this.marker = new List<Marker>();
        this.markerCollection = new MarkerCollection(this);

        this.markers.Changed += markers_Changed;
      }

      #endregion

      #region painting methods

      /// <summary>
      /// Paints Markers.
      /// </summary>

      public void PaintMarkers(PaintEventArgs args)
      {
        paintMarkers(args);
      }

      #endregion

      #region conversion methods

      /// <summary>
      /// A vertical axis has no x extent of its own and reports a new −∞..+∞ range, so the x test
      /// in paintMarkers accepts any marker; a horizontal axis reports its control's range. RangeY
      /// works the same way for the other direction.
      /// </summary>
      public RangeD RangeX
      {
        get
        {
          if (control.Orientation != AxisView.AxisOrientation.Horizontal)
            return new RangeD(double.NegativeInfinity, double.PositiveInfinity);
          return control.Range;
        }
      }

      public RangeD RangeY
      {
        get
        {
          if (control.Orientation != AxisView.AxisOrientation.Vertical)
            return new RangeD(double.NegativeInfinity, double.PositiveInfinity);
          return control.Range;
        }
      }

      public Rectangle DisplayRectangle
      {
        get { return control.ClientRectangle; }
      }

      public Point SignalToScreen(PointD p)
      {
        return new Point(
          SignalToScreenX(p.X),
          SignalToScreenY(p.Y));
      }

      /// <summary>
      /// Only the axis's own direction comes from the ranges; the other side spans the channel
      /// rectangle. Example: a horizontal axis gives a band between the two x pixels at full
      /// channel height.
      /// </summary>
      public Rectangle SignalToScreen(RangeD rangeX, RangeD rangeY)
      {
        Rectangle cr = signalView.ChannelRectangle;
        Point p1 = SignalToScreen(new PointD(rangeX.Low, rangeY.Low));
        Point p2 = SignalToScreen(new PointD(rangeX.High, rangeY.High));

        if (control.Orientation == AxisView.AxisOrientation.Horizontal)
          return new Rectangle(Math.Min(p1.X, p2.X), cr.Top, Math.Abs(p1.X - p2.X), cr.Height);
        else
          return new Rectangle(cr.Left, Math.Min(p1.Y, p2.Y), cr.Width, Math.Abs(p1.Y - p2.Y));
      }

      #region conversion methods

      public PointD ScreenToSignal(Point p)
      {
        return ScreenToSignal(p.X, p.Y);
      }

      /// <summary>
      /// Same linear mapping as the channel conversions, using this axis's ranges; points outside
      /// the channel rectangle throw.
      /// </summary>
      public PointD ScreenToSignal(int x, int y)
      {
        Rectangle clientRect = signalView.ChannelRectangle;
        if (x < clientRect.Left || clientRect.Right < x)
          throw new ArgumentOutOfRangeException("x");
        if (y < clientRect.Top || clientRect.Bottom < y)
          throw new ArgumentOutOfRangeException("y");

        return new PointD(RangeX.Low + (x - clientRect.Left) * RangeX.Length / clientRect.Width,
          RangeY.Low + (y - clientRect.Bottom) * RangeY.Length / (clientRect.Top - clientRect.Bottom));
      }

      public int SignalToScreenX(double x)
      {
        Rectangle clientRect = signalView.ChannelRectangle;

        x = RangeX.Limit(x);
        return (int)Math.Round((x - RangeX.Low) * clientRect.Width / RangeX.Length + clientRect.Left);
      }

      public RangeI SignalToScreenX(RangeD rangeX)
      {
        return new RangeI(SignalToScreenX(rangeX.Low), SignalToScreenX(rangeX.High));
      }

      /// <summary>
      /// Clamps into the y range and maps High to the top edge. Example: range 0..10, top 20 and
      /// height 100 turn y = 7.5 into 20 + 2.5·100/10 = 45.
      /// </summary>
      public int SignalToScreenY(double y)
      {
        Rectangle clientRect = signalView.ChannelRectangle;

        y = RangeY.Limit(y);
        return (int)Math.Round((RangeY.High - y) * clientRect.Height / RangeY.Length + clientRect.Top);
      }

      public RangeI SignalToScreenY(RangeD rangeY)
      {
        return new RangeI(SignalToScreenY(rangeY.Low), SignalToScreenY(rangeY.High));
      }

      public double ScreenToSignalX(int x)
      {
        Rectangle clientRect = signalView.ChannelRectangle;

        return RangeX.Low + (double)(x - clientRect.Left) / clientRect.Width * RangeX.Length;
      }

      public RangeD ScreenToSignalX(RangeI rangeX)
      {
        return new RangeD(ScreenToSignalX(rangeX.Low), ScreenToSignalX(rangeX.High));
      }

      public double ScreenToSignalY(int y)
      {
        Rectangle clientRect = signalView.ChannelRectangle;

        // Inverse of SignalToScreenY without clamping. Example: with the same numbers, pixel 45
        // gives 10 + (20 − 45)/100·10 = 7.5.
        return RangeY.High + (double)(clientRect.Top - y) / clientRect.Height * RangeY.Length;
      }

      public RangeD ScreenToSignalY(RangeI rangeY)
      {
        return new RangeD(ScreenToSignalY(rangeY.Low), ScreenToSignalY(rangeY.High));
      }

      #endregion

      #endregion

      #region private methods

      /// <summary>
      /// Draws the markers that overlap both of this axis's ranges, placed on the channel
      /// rectangle.
      /// </summary>
      protected void paintMarkers(PaintEventArgs args)
      {
        if (marker.Count > 0)
        {
          MarkerScreenArgs marg = new MarkerScreenArgs(signalView.ChannelRectangle, RangeX, RangeY);

          foreach (Marker m in marker)
            if (m != null)
              if (RangeX.Intersects(m.RangeX))
                if (RangeY.Intersects(m.RangeY))
                  m.Paint(args, marg);
        }
      }

      #endregion

      #region event handlers

      private void markers_Changed(object sender, EventArgs e)
      {
        control.Invalidate();
      }

      #endregion

      #region event invokers

      private void OnPositionChanged()
      {
      }

      private void OnMouseModeChanged()
      {
      }

      #endregion
    }

    #endregion

    #region class SignalViewYAxis

    /// <summary>
    /// Adds nothing to SignalViewAxis beyond its constructors; it is the type stored in the view's
    /// yAxis list.
    /// </summary>
    [Obsolete()]
    public sealed class SignalViewYAxis : SignalViewAxis
    {
      internal SignalViewYAxis(SignalView signalView, AxisView control)
        : base(signalView, false, control, LeftRightAlignment.Left, AxisMouseModes.None)
      {
      }

      internal SignalViewYAxis(SignalView signalView, bool removed, AxisView control, LeftRightAlignment position, AxisMouseModes mouseMode)
        : base(signalView, removed, control, position, mouseMode)
      {
      }
    }

    #endregion

    #region public enumerations
    public enum AutoScaleYModes
    {
      Free
    }

    public enum AutoScaleYRanges
    {
      Signal,
      Visible
    }

    public enum AxisMouseModes
    {
      None,
      Pan
    }

    public enum ChannelLayouts
    {
      Overlay,
      Stack,
      Custom
    }

    public enum DrawTypes
    {
      average,
      minmax
    }

    /// <summary>
    /// Modes for drags in the channel area: None ignores drags, Cursor moves the active marker,
    /// Zoom draws a rubber band and sets the ranges at release, User hands drawing to
    /// MouseModeUserPaint handlers, and Pan shifts the ranges at release.
    /// </summary>
    public enum MouseModes
    {
      None,
      Cursor,
      Zoom,
      User,
      Pan
    }

    #endregion
  }
}
