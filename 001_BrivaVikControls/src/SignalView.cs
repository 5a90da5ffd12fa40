using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BrivaVik.Ranges;
using BrivaVik.Signals;
using SimpleControls;

namespace BrivaVik.Controls
{
  public partial class SignalView : Control, ISimpleContainer
  {
    #region constants

    /// <summary>
    /// Pixels the pointer must travel from the mouse-down point, on either axis, before a drag in
    /// Zoom, Pan or User mode starts; Cursor mode starts on the first move. Example: a press at
    /// (100, 50) and a move to (104, 53) stays a click, while a move to (106, 50) starts the
    /// operation and suppresses the click.
    /// </summary>
    private const int mouseZoomingTreshold = 5;

    #endregion

    #region fields

    /// <summary>
    /// Drawing tools kept in step with the colours: OnForeColorChanged, OnBackColorChanged and the
    /// ChannelBackColor setter replace them when the matching colour changes.
    /// </summary>
    protected Brush brushChannelBackground;
    protected Pen penForeground;
    protected Brush brushForeground;
    protected Pen penBackground;
    protected Brush brushBackground;

    /// <summary>
    /// Delegates built once in the constructor, so each channel that ChannelCount creates
    /// subscribes the same two instances to its SignalChanged and RangeXChanged events.
    /// </summary>
    private EventHandler channel_SignalChangedHandler;
    private EventHandler channel_RangeXChangedHandler;

    /// <summary>
    /// Paint list exposed to the SimpleControls as ISimpleContainer.Controls. OnPaint paints its
    /// visible entries in list order, so an entry later in the list paints over earlier ones;
    /// SetZOrder changes the order by moving entries to the end.
    /// </summary>
    private List<SimpleControls.SimpleControl> controls;

    protected SimpleLabel titleLabel;
    protected SimpleLabel xLabel;
    protected SimpleLabel yLabel;

    protected SignalViewAxis xAxis;

    /// <summary>
    /// Area where signals, grid and markers are drawn, recalculated by each DoLayout.
    /// Screen-to-signal conversions, mouse hit tests and every channel's bounds are taken from it.
    /// </summary>
    protected Rectangle channelRectangle;
    protected ChannelLayouts channelLayout;
    protected bool coordsVisible;
    /// <summary>
    /// Client area less Padding, set in OnResize and OnPaddingChanged; the parameterless DoLayout
    /// lays out into it.
    /// </summary>
    protected Rectangle contentRectangle;

    /// <summary>
    /// Y axes in creation order. Indexes into this list are what MasterYAxis, AxisYIndex and the
    /// per-axis range array in autoScaleYNow refer to.
    /// </summary>
    protected List<SignalViewYAxis> yAxis;

    protected EventHandler OnRangeYChangedHandler;

    /// <summary>
    /// The one x range object for the whole view. Channels and axes read it directly and it is
    /// changed through Set rather than replaced, so the Changed subscription made in the
    /// constructor stays attached.
    /// </summary>
    protected RangeD rangeX;
    protected RangeD autoScaleYRange;
    protected DrawingMethods drawingMethod;
    protected int masterYAxis;

    private double offset;
    private double scale;

    /// <summary>
    /// True from a left press inside the channel rectangle until mouse-up or loss of focus; while
    /// it is set, OnMouseMove handles drags and OnPaint takes a new snapshot after each repaint.
    /// </summary>
    protected bool mouseDownInChannelRect;
    /// <summary>
    /// Set once a drag has passed the threshold, or at once in Cursor mode. While it is set, the
    /// MouseMode setter only records the requested mode, so a mode change cannot take effect in the
    /// middle of a drag.
    /// </summary>
    protected bool inMouseOperation;
    /// <summary>
    /// Raised together with inMouseOperation; it blocks the Click and DoubleClick that the button
    /// release would otherwise raise after a drag.
    /// </summary>
    protected bool cancelMouseClickEvent;
    /// <summary>
    /// Mode requested through MouseMode. mouseMode is the mode in effect: hovering over a movable
    /// marker switches it to Cursor, and hovering over empty channel space or finishing a drag sets
    /// it back to this value.
    /// </summary>
    protected MouseModes nextMouseMode = MouseModes.Zoom;
    protected MouseModes mouseMode;
    protected Point mouseDownPos;
    protected Point mouseMovePos;
    protected Point mouseUpPos;
    /// <summary>
    /// Which ranges a Zoom drag changes and which feedback is drawn: Horizontal for x only,
    /// Vertical for y only, Both for a rectangle. With None no feedback is drawn and neither range
    /// changes at release.
    /// </summary>
    protected ScrollBars mouseZooming;

    protected Grid grid;

    /// <summary>
    /// Markers owned by the view itself. MarkerCollection keeps a reference to this very list, so
    /// it must not be replaced; ClearMarkers empties it in place.
    /// </summary>
    protected List<Marker> marker;
    private MarkerCollection markerCollection;

    /// <summary>
    /// Marker under the pointer, chosen while hovering over the channel area and cleared when the
    /// pointer moves outside it. Cursor drags move it and a right-click opens its context menu.
    /// </summary>
    internal Marker activeMarker;
    /// <summary>
    /// Axis under the pointer while it is outside the channel area, where a right-click opens its
    /// context menu. Cleared while hovering over the channel area.
    /// </summary>
    internal SignalViewAxis activeAxis;

    /// <summary>
    /// Snapshot of the channel area taken at mouse-down and again after each repaint during a drag.
    /// Feedback is drawn on copies of it so the plot does not have to be repainted for every mouse
    /// move; at the end of a Zoom or Pan drag OnMouseUp draws it back to remove the feedback.
    /// </summary>
    private Bitmap capture;
    /// <summary>
    /// Guards the snapshot taken in OnPaint. Capture renders the control through DrawToBitmap,
    /// which runs OnPaint again; without this flag that nested paint would capture once more.
    /// </summary>
    private bool inCapture;

    protected BorderStyle borderStyle = BorderStyle.FixedSingle;
    protected Color channelBackColor = Color.White;
    /// <summary>
    /// Holds at least one channel once the constructor has run, as the ChannelCount setter rejects
    /// smaller counts. channel[0] supplies the x unit, the Signal property, the fallback y range
    /// for the grid and the y range for the view-level conversions.
    /// </summary>
    protected List<SignalViewChannel> channel = new List<SignalViewChannel>();
    /// <summary>
    /// Read-only mirror of channel handed out by the Channel property; the ChannelCount setter
    /// rebuilds it after each change in count.
    /// </summary>
    private ReadonlyList<ISignalViewChannel> readonlyChannel = new ReadonlyList<ISignalViewChannel>();
    protected bool autoScaleX = true;
    /// <summary>
    /// Fraction of half the data span added below and above during y autoscaling. Example: visible
    /// data 10..30 gives a half span of 10, so 0.2 adds 2 on each side and the range becomes 8..32.
    /// </summary>
    protected double signal1RangeYMargin = 0.2;

    #endregion

    #region properties

    public SignalViewAxis XAxis
    {
      get { return xAxis; }
    }

    /// <summary>
    /// Returns a new SimpleLabelConfig on each call, each one wrapping the same title label.
    /// </summary>
    public SimpleLabelConfig Title
    {
      get { return new SimpleLabelConfig(titleLabel); }
    }

    public SimpleLabelConfig LabelX
    {
      get { return new SimpleLabelConfig(xLabel); }
    }

    public SimpleLabelConfig LabelY
    {
      get { return new SimpleLabelConfig(yLabel); }
    }

    public SignalViewAxis ActiveAxis
    {
      get { return activeAxis; }
    }

    public Marker ActiveMarker
    {
      get { return activeMarker; }
    }

    public Point MouseDownPos
    {
      get { return mouseDownPos; }
    }

    public Point MouseMovePos
    {
      get { return mouseMovePos; }
    }

    public Point MouseUpPos
    {
      get { return mouseUpPos; }
    }

    public MouseModes MouseMode
    {
      get { return mouseMode; }
      // Records the request and raises MouseModeChanged when it differs from the previous request.
      // During a drag the mode in effect is left alone; OnMouseUp switches to the requested mode
      // when the drag ends.
      set
      {
        bool changed = nextMouseMode != value;
        nextMouseMode = value;
        if (!inMouseOperation)
          mouseMode = value;
        if (changed && MouseModeChanged != null)
          MouseModeChanged(this, EventArgs.Empty);
      }
    }

    public ScrollBars MouseZooming
    {
      get { return mouseZooming; }
      set { mouseZooming = value; }
    }

    public BorderStyle BorderStyle
    {
      get { return borderStyle; }
      // The border comes from window styles in CreateParams, which Windows reads when the handle
      // is created, so the handle is recreated for the new style to apply.
      set
      {
        borderStyle = value;
        RecreateHandle();
        Invalidate();
      }
    }

    [System.ComponentModel.DefaultValue((string)null)]
    public Grid Grid
    {
      get { return grid; }
      set
      {
        if (grid != value)
        {
          grid = value;
          Invalidate();
        }
      }
    }

    public MarkerCollection Marker
    {
      get { return markerCollection; }
    }

    /// <summary>
    /// Grows by appending channels subscribed to the view's handlers and shrinks by removing
    /// channels from the end, then rebuilds the read-only mirror and lays out so new channels get
    /// the channel rectangle. Example: going from 3 to 1 removes channel 2, then channel 1. Setting
    /// the current count does nothing.
    /// </summary>
    public int ChannelCount
    {
      get { return channel.Count; }
      set
      {
        // At least one channel is required because channel[0] is read without a check by Signal,
        // RangeY, the grid drawing and the mouse conversions.
        if (value < 1)
          throw new ArgumentOutOfRangeException("ChannelCount", "ChannelCount must be 1 or more.");

        if (channel.Count != value)
        {
          while (channel.Count < value)
          {
            SignalViewChannel c = new SignalViewChannel(this);
            c.SignalChanged += channel_SignalChangedHandler;
            c.RangeXChanged += channel_RangeXChangedHandler;
            channel.Add(c);
          }

          while (channel.Count > value)
          {
            // The channel is taken out of the paint list as well, so it stops being drawn.
            controls.Remove(channel[channel.Count - 1]);
            channel.RemoveAt(channel.Count - 1);
          }

          ((List<ISignalViewChannel>)readonlyChannel).Clear();
          for (int i = 0; i < channel.Count; i++)
            ((List<ISignalViewChannel>)readonlyChannel).Add(channel[i]);

          DoLayout();
          Invalidate();
        }
      }
    }

    /// <summary>
    /// A new wrapper on each call; it keeps no state of its own and works on the yAxis list.
    /// </summary>
    public YAxisCollection AxesY
    {
      get { return new YAxisCollection(this); }
    }

    [Obsolete()]
    public int YAxisCount
    {
      get { return yAxis.Count; }
      set { }
    }

    public ChannelCollection newChannel
    {
      get { return new ChannelCollection(this); }
    }

    public ChannelLayouts ChannelLayout
    {
      get { return channelLayout; }
      set
      {
        if (channelLayout != value)
        {
          channelLayout = value;
          DoLayout();
        }
      }
    }

    public IReadonlyList<ISignalViewChannel> Channel
    {
      get { return readonlyChannel; }
    }

    public Color ChannelBackColor
    {
      get { return channelBackColor; }
      set
      {
        if (channelBackColor != value)
        {
          channelBackColor = value;
          // Only the brush is replaced; the new colour shows at the next paint.
          brushChannelBackground = new SolidBrush(channelBackColor);
        }
      }
    }

    public Color XAxisColor
    {
      get { return xAxis.control.ForeColor; }
      set
      {
        if (xAxis.control.ForeColor != value)
          xAxis.control.ForeColor = value;
      }
    }

    public BrivaVik.Signals.Signal Signal
    {
      get { return channel[0].Signal; }
      set { channel[0].Signal = value; }
    }

    [System.ComponentModel.Browsable(true)]
    public RangeD RangeX
    {
      get { return rangeX; }
      // Copies the bounds into the existing rangeX object instead of storing value, so everything
      // holding rangeX sees the change and OnRangeXChanged runs. Setting a range by hand also
      // turns off x autoscaling. Null is rejected.
      set
      {
        if (value == null)
          throw new ArgumentNullException("RangeX");

        if (rangeX != value)
        {
          autoScaleX = false;
          rangeX.Set(value.Low, value.High);
        }
      }
    }

    [System.ComponentModel.Browsable(true)]
    public RangeD TotalRangeX
    {
      // Combines the x ranges of all channels that have a signal through Union, starting from a
      // copy of the first one, or gives 0..1 when no channel has a signal. ZoomX uses it as the
      // limit when zooming out.
      get
      {
        RangeD range = null;

        for (int i = 0; i < channel.Count; i++)
          if (channel[i].Signal != null)
          {
            RangeD signalRangeX = channel[i].Signal.RangeX;
            if (range == null)
              range = new RangeD(signalRangeX);
            else
              range = range.Union(signalRangeX, false);
          }

        if (range == null)
          return new RangeD(0, 1);

        return range;
      }
    }

    [Obsolete()]
    [System.ComponentModel.Browsable(true)]
    public RangeD RangeY
    {
      get { return yAxis.Count == 0 ? channel[0].RangeY : yAxis[MasterYAxis].RangeY; }
      set { }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool AutoScale
    {
      get { return autoScaleX && AutoScaleY; }
      // Sets x before y, so the x autoscale, which also rescales y through OnRangeXChanged, runs
      // before the y pass.
      set
      {
        AutoScaleX = value;
        AutoScaleY = value;
      }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool AutoScaleX
    {
      get { return autoScaleX; }
      // Pushes the flag to each channel. A channel's AutoScaleX setter calls back into this
      // property, but autoScaleX already holds the new value, so the nested call changes nothing.
      // Turning it on recomputes rangeX at once.
      set
      {
        if (autoScaleX != value)
        {
          autoScaleX = value;
          for (int i = 0; i < channel.Count; i++)
            channel[i].AutoScaleX = value;

          if (autoScaleX)
            autoScaleXNow();
        }
      }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool AutoScaleY
    {
      get { return false; }
      // Sets the flag on every channel directly and, when turning it on, runs one y autoscale pass
      // for all channels.
      set
      {
        for (int i = 0; i < channel.Count; i++)
          channel[i].autoScaleY = value;

        if (value)
          autoScaleYNow();
      }
    }

    [System.ComponentModel.DefaultValue(DrawingMethods.MinMax)]
    public DrawingMethods DrawingMethod
    {
      get { return drawingMethod; }
      set { drawingMethod = value; }
    }

    [System.ComponentModel.DefaultValue(false)]
    public bool ShowCoordinates
    {
      get { return coordsVisible; }
      set
      {
        if (coordsVisible != value)
        {
          coordsVisible = value;
          Invalidate();
        }
      }
    }

    [Obsolete()]
    public bool ShowYAxis
    {
      get
      {
        if (yAxis.Count == 0)
          return false;
        return yAxis[MasterYAxis].Visible;
      }
      set
      {
        if (yAxis.Count != 0)
          yAxis[MasterYAxis].Visible = value;
      }
    }

    /// <summary>
    /// Both accessors run UpdateMasterYAxis, so the value read back can differ from the one set.
    /// Example: with two axes, setting 3 reads back as 0, or as 1 if axis 0 is hidden and axis 1 is
    /// visible.
    /// </summary>
    public int MasterYAxis
    {
      get
      {
        UpdateMasterYAxis();
        return masterYAxis;
      }
      set
      {
        masterYAxis = value;
        UpdateMasterYAxis();
      }
    }

    public bool ShowXAxis
    {
      get { return xAxis.Visible; }
      set { xAxis.Visible = value; }
    }

    public bool GridVisible
    {
      get { return grid != null && grid.Visible; }
      set
      {
        if (grid != null)
          grid.Visible = value;
      }
    }

    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(System.Windows.Forms.ScrollBars.None)]
    public ScrollBars ScrollBars
    {
      get { return System.Windows.Forms.ScrollBars.None; }
      set { }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        // Adds the border as a window style; Windows then draws it outside the client area, so
        // ClientRectangle and everything laid out from it exclude the border.
        CreateParams cp = base.CreateParams;
        switch (borderStyle)
        {
          case BorderStyle.FixedSingle:
            cp.Style |= 0x00800000; // WS_BORDER
            break;
          case BorderStyle.Fixed3D:
            cp.ExStyle |= 0x00020000; // WS_EX_STATICEDGE
            break;
        }
        return cp;
      }
    }

    public Rectangle ChannelRectangle
    {
      get { return channelRectangle; }
    }

    #endregion

    #region events

    public event EventHandler RangeXChanged;

    public event EventHandler SignalChanged;

    public event EventHandler MouseZoomed;

    public event EventHandler MouseModeChanged;

    public event EventHandler CursorMoved;

    public event EventHandler PaintCompleted;

    public event EventHandler MouseModeUserPaint;

    #endregion

    #region constructors

    /// <summary>
    /// Builds the parts in the order DoLayout and the channel code need: the channel event
    /// delegates must exist before ChannelCount creates the first channel, and the labels, axes and
    /// yAxis list must exist because DoLayout skips its work while any of them is null.
    /// </summary>
    public SignalView()
    {
      try
      {
        // The control paints everything itself: Opaque stops Windows from erasing the background,
        // so OnPaint calls OnPaintBackground, and double buffering removes flicker.
        SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

        channel_SignalChangedHandler = new EventHandler(channel_SignalChanged);
        channel_RangeXChangedHandler = new EventHandler(channel_RangeXChanged);

        controls = new List<SimpleControls.SimpleControl>();

        titleLabel = new SimpleLabel(this);
        titleLabel.Name = "Title";
        titleLabel.Font = new Font(Font.FontFamily, 10f);
        titleLabel.TextAlign = ContentAlignment.MiddleCenter;
        titleLabel.AutoSize = true;
        titleLabel.VisibleChange += new EventHandler(titleLabel_VisibleChange);

        xLabel = new SimpleLabel(this);
        xLabel.Name = "X Label";
        xLabel.Font = new Font(Font.FontFamily, 8f);
        xLabel.TextAlign = ContentAlignment.MiddleCenter;
        xLabel.AutoSize = true;
        xLabel.VisibleChange += new EventHandler(xLabel_VisibleChange);

        yLabel = new SimpleLabel(this);
        yLabel.Name = "Y Label";
        yLabel.Font = new Font(Font.FontFamily, 8f);
        yLabel.TextAlign = ContentAlignment.MiddleCenter;
        yLabel.AutoSize = true;
        yLabel.VisibleChange += new EventHandler(yLabel_VisibleChange);

        // The x axis control feeds the grid: each change to its tick values rebuilds the vertical
        // grid lines, and each visibility change lays the view out again.
        xAxis = new SignalViewAxis(this, new AxisView(this));
        xAxis.control.Name = "X Axis";
        xAxis.Font = new Font(Font.FontFamily, 8f);
        xAxis.TextAlign = ContentAlignment.TopCenter;
        xAxis.control.Orientation = AxisView.AxisOrientation.Horizontal;
        xAxis.control.ValuesChanged += new EventHandler(xAxis_ValuesChanged);
        xAxis.control.VisibleChange += new EventHandler(xAxis_VisibleChange);

        yAxis = new List<SignalViewYAxis>();

        // A light grey grid is on by default; setting Grid to null turns grid drawing off.
        grid = new Grid();
        grid.Color = Color.LightGray;

        marker = new List<Marker>();
        markerCollection = new MarkerCollection(this);

        // Creates the first channel; the labels, axes and y axis list already exist, so the layout
        // it triggers can place it.
        ChannelCount = 1;

        BackColor = SystemColors.Window;

        penForeground = new Pen(ForeColor);
        brushForeground = new SolidBrush(ForeColor);
        penBackground = new Pen(BackColor);
        brushBackground = new SolidBrush(BackColor);
        brushChannelBackground = new SolidBrush(channelBackColor);

        // From here on each change to rangeX runs OnRangeXChanged.
        rangeX = new RangeD();
        rangeX.Changed += new EventHandler(OnRangeXChanged);

        // Setting Padding runs OnPaddingChanged, which computes contentRectangle for the first
        // layout.
        Padding = new Padding(5);
      }
      catch (Exception err)
      {
        throw err;
      }
    }

    #endregion

    #region event handlers

    /// <summary>
    /// Any part that appears or disappears changes the space left for the others, so each
    /// visibility handler lays the whole view out again.
    /// </summary>
    private void xAxis_VisibleChange(object sender, EventArgs e)
    {
      DoLayout();
    }

    private void yAxis_VisibleChange(object sender, EventArgs e)
    {
      DoLayout();
    }

    private void yLabel_VisibleChange(object sender, EventArgs e)
    {
      DoLayout();
    }

    private void xLabel_VisibleChange(object sender, EventArgs e)
    {
      DoLayout();
    }

    private void titleLabel_VisibleChange(object sender, EventArgs e)
    {
      DoLayout();
    }

    private void markerY_Changed(object sender, EventArgs e)
    {
      Invalidate();
    }

    private void markerX_Changed(object sender, EventArgs e)
    {
      Invalidate();
    }

    /// <summary>
    /// Rebuilds the horizontal grid lines from the master y axis's tick values. The master index is
    /// refreshed first so it points at an existing, preferably visible axis; a change on any y axis
    /// redraws the lines from the master, whichever axis sent it.
    /// </summary>
    private void yAxis_ValuesChanged(object sender, EventArgs e)
    {
      if (grid != null)
      {
        grid.Horizontal.Clear();
        UpdateMasterYAxis();
        grid.Horizontal.AddRange(yAxis[masterYAxis].control.Values);
      }
    }

    /// <summary>
    /// Keeps masterYAxis on a visible axis when there is one: an index past the end falls back to
    /// 0, and a hidden master is replaced by the first visible axis. If none is visible it stays at
    /// 0. Example: axes [hidden, visible, visible] with master 0 become master 1.
    /// </summary>
    private void UpdateMasterYAxis()
    {
      if (yAxis.Count == 0)
        return;

      if (masterYAxis >= yAxis.Count)
        masterYAxis = 0;

      if (!yAxis[masterYAxis].Visible)
      {
        masterYAxis = 0;
        for (int i = 0; i < yAxis.Count; i++)
          if (yAxis[i].Visible)
          {
            masterYAxis = i;
            return;
          }
      }
    }

    /// <summary>
    /// Vertical grid lines follow the x axis tick values.
    /// </summary>
    private void xAxis_ValuesChanged(object sender, EventArgs e)
    {
      if (grid != null)
      {
        grid.Vertical.Clear();
        grid.Vertical.AddRange(xAxis.control.Values);
      }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Markers are cleared before signals; ClearSignals sets each channel's Signal to null, which
    /// unsubscribes from the old signal, reruns autoscaling and invalidates.
    /// </summary>
    public void Clear()
    {
      ClearMarkers();
      ClearSignals();
    }

    public void ClearSignals()
    {
      for (int i = 0; i < channel.Count; i++)
        channel[i].Signal = null;
    }

    /// <summary>
    /// Clears the view-level list and each channel's markers; markers attached to axes stay.
    /// </summary>
    public void ClearMarkers()
    {
      marker.Clear();
      foreach (SignalViewChannel c in channel)
        c.ClearMarkers();
    }

    /// <summary>
    /// Moves each listed control that is in the paint list to its end, so the last one in order
    /// ends up painted on top. Example: [A, B, C] with order [A, B] becomes [C, A, B]. Controls not
    /// in the list are ignored.
    /// </summary>
    public void SetZOrder(IEnumerable<SimpleControls.SimpleControl> order)
    {
      foreach (SimpleControls.SimpleControl control in order)
        if (controls.Contains(control))
        {
          controls.Remove(control);
          controls.Add(control);
        }
    }

    /// <summary>
    /// Scales the x range about its centre: factor 2 halves its length, factor 0.5 doubles it.
    /// Example: 0..10 with factor 2 gives newLength 5, low 0 + 1·5/2 = 2.5 and high 7.5.
    /// </summary>
    public void ZoomX(double factor, bool limitZoomOut)
    {
      double newLength = rangeX.Length / factor;
      double low = rangeX.Low + (factor - 1) * newLength / 2;
      double high = rangeX.High - (factor - 1) * newLength / 2;
      RangeD totalRangeX = TotalRangeX;

      // With limitZoomOut the result is kept inside TotalRangeX: a range longer than the total
      // becomes the total, and one that sticks out is shifted back keeping its new length.
      // Example: total 0..100, current 90..100 and factor 0.5 give 85..105; only low is inside, so
      // it becomes 80..100.
      if (limitZoomOut)
      {
        if (high - low > totalRangeX.Length)
        {
          rangeX.Set(totalRangeX);
          return;
        }
        if (totalRangeX.Includes(low) && totalRangeX.Includes(high))
        {
          rangeX.Set(low, high);
          return;
        }
        if (totalRangeX.Includes(low))
        {
          rangeX.Set(totalRangeX.High - newLength, totalRangeX.High);
          return;
        }
        // Otherwise low lies outside the total, so the range starts at the total's low end.
        rangeX.Set(totalRangeX.Low, totalRangeX.Low + newLength);
        return;
      }

      rangeX.Set(low, high);
    }

    public PointD ScreenToSignal(int channelIndex, Point p)
    {
      return ScreenToSignal(channelIndex, p.X, p.Y);
    }

    /// <summary>
    /// Clamps a point into the channel rectangle, edges included, which matches the inclusive
    /// bounds check in ScreenToSignal, so a clamped point converts without an exception. Example:
    /// with the rectangle spanning x 10..210, x = 250 becomes 210.
    /// </summary>
    public Point LimitToScreen(Point p)
    {
      int x = p.X;
      int y = p.Y;

      if (x < channelRectangle.Left)
        x = channelRectangle.Left;
      if (channelRectangle.Right < x)
        x = channelRectangle.Right;
      if (y < channelRectangle.Top)
        y = channelRectangle.Top;
      if (channelRectangle.Bottom < y)
        y = channelRectangle.Bottom;

      return new Point(x, y);
    }

    /// <summary>
    /// Pixels map linearly onto the view x range and the channel's own y range, with y flipped so
    /// the bottom edge is RangeY.Low. Example: top 0, bottom 100 and y range 0..10 turn y = 25 into
    /// 0 + (25 − 100)·10/(0 − 100) = 7.5. Points outside the rectangle throw.
    /// </summary>
    public PointD ScreenToSignal(int channelIndex, int x, int y)
    {
      if (x < channelRectangle.Left || channelRectangle.Right < x)
        throw new ArgumentOutOfRangeException("x");
      if (y < channelRectangle.Top || channelRectangle.Bottom < y)
        throw new ArgumentOutOfRangeException("y");

      Rectangle clientRect = channelRectangle;

      return new PointD(
        rangeX.Low + (x - clientRect.Left) * rangeX.Length / clientRect.Width,
        channel[channelIndex].RangeY.Low + (y - clientRect.Bottom) * channel[channelIndex].RangeY.Length / (clientRect.Top - clientRect.Bottom));
    }

    /// <summary>
    /// Inverse of ScreenToSignal for one channel; the int casts truncate the result, and values the
    /// view x range or the channel's y range exclude throw. Example: x range 0..10 over a rectangle
    /// 200 wide at left 5 maps x = 2.5 to 5 + 50 = 55.
    /// </summary>
    public Point SignalToScreen(int channelIndex, double x, double y)
    {
      if (rangeX.Excludes(x))
        throw new ArgumentOutOfRangeException("x");
      if (channel[channelIndex].RangeY.Excludes(y))
        throw new ArgumentOutOfRangeException("y");

      Rectangle clientRect = channelRectangle;

      return new Point(
        clientRect.Left + (int)((x - rangeX.Low) * clientRect.Width / rangeX.Length),
        clientRect.Bottom + (int)((y - channel[channelIndex].RangeY.Low) * (clientRect.Top - clientRect.Bottom) / channel[channelIndex].RangeY.Length));
    }

    /// <summary>
    /// Lays the parts out for the given rectangle, paints them onto g, then lays out again for the
    /// control's own content rectangle so the on-screen layout comes back.
    /// </summary>
    public void PrintToGraphics(Graphics g, Rectangle rect)
    {
      DoLayout(rect);
      OnPaint(new PaintEventArgs(g, rect));
      DoLayout();
    }

    #endregion

    #region layout

    protected virtual void DoLayout()
    {
      DoLayout(contentRectangle);
    }

    /// <summary>
    /// Does nothing until all parts exist. Height is taken from the top by the title and from the
    /// bottom by the x label, then the x axis above it, leaving the channel band. Width goes to the
    /// y label at the left, left axes stacking rightwards and right axes stacking leftwards from
    /// the right edge, in list order; the channel gets the rest. Example: width 400 with y label
    /// 20, one left axis 40 and one right axis 30 puts the channel at rect.X + 60 with width 310.
    /// </summary>
    protected virtual void DoLayout(Rectangle rect)
    {
      if (titleLabel != null && xLabel != null && xAxis != null && yLabel != null && yAxis != null)
      {
        Rectangle titleRect = new Rectangle(rect.X, rect.Y, rect.Width, titleLabel.PreferredHeight);
        // A hidden title keeps its position but has no height, so the channel starts at the top of
        // rect.
        if (!titleLabel.Visible)
          titleRect.Height = 0;

        Rectangle xLabelRect;
        if (xLabel.Visible)
          xLabelRect = new Rectangle(rect.X, rect.Bottom - xLabel.PreferredHeight, rect.Width, xLabel.PreferredHeight);
        else
          xLabelRect = new Rectangle(rect.X, rect.Bottom, rect.Width, 0);

        Rectangle xAxisRect;
        if (xAxis.Visible)
        {
          // The axis reports the height it needs for the given width.
          Size size = xAxis.control.GetPreferredSize(new Size(rect.Width, 0));
          xAxisRect = new Rectangle(rect.X, xLabelRect.Top - size.Height, rect.Width, size.Height);
        }
        else
        {
          xAxisRect = new Rectangle(rect.X, xLabelRect.Top, rect.Width, 0);
        }

        // Only the vertical extent is final here; X and Width are set after the y axes are placed.
        channelRectangle = new Rectangle(rect.X, titleRect.Bottom, rect.Width, xAxisRect.Top - titleRect.Bottom);

        Rectangle yLabelRect;
        if (yLabel.Visible)
          yLabelRect = new Rectangle(rect.Left, channelRectangle.Top, yLabel.PreferredWidth, channelRectangle.Height);
        else
          yLabelRect = new Rectangle(rect.Left, channelRectangle.Top, 0, channelRectangle.Height);

        // One rectangle per axis, with the same indexes as yAxis. Hidden axes still get a
        // zero-width rectangle at the current edge so the assignment loop below can treat all axes
        // alike.
        Rectangle[] yAxisRects = new Rectangle[yAxis.Count];
        // leftRect grows to the right as left axes are added; rightRect starts at rect.Right with
        // no width and grows to the left.
        Rectangle leftRect = new Rectangle(yLabelRect.Right, channelRectangle.Top, 0, channelRectangle.Height);
        Rectangle rightRect = new Rectangle(rect.Right, channelRectangle.Top, 0, channelRectangle.Height);

        for (int i = 0; i < yAxis.Count; i++)
        {
          if (yAxis[i].position == LeftRightAlignment.Left)
          {
            if (yAxis[i].control.Visible)
            {
              yAxisRects[i] = new Rectangle(leftRect.Right, leftRect.Top, yAxis[i].control.GetPreferredSize(new Size(0, leftRect.Height)).Width, leftRect.Height);
              leftRect = new Rectangle(leftRect.Left, leftRect.Top, leftRect.Width + yAxisRects[i].Width, leftRect.Height);
            }
            else
            {
              yAxisRects[i] = new Rectangle(leftRect.Right, leftRect.Top, 0, leftRect.Height);
            }
          }
          else if (yAxis[i].control.Visible)
          {
            int width = yAxis[i].control.GetPreferredSize(new Size(0, rightRect.Height)).Width;
            // A right axis is placed just left of the axes already on the right, then the right
            // band widens by its width.
            yAxisRects[i] = new Rectangle(rightRect.Left - width, rightRect.Top, width, rightRect.Height);
            rightRect = new Rectangle(yAxisRects[i].Left, rightRect.Top, rightRect.Width + yAxisRects[i].Width, rightRect.Height);
          }
          else
          {
            yAxisRects[i] = new Rectangle(rightRect.Left, rightRect.Top, 0, rightRect.Height);
          }
        }

        channelRectangle.X = leftRect.Right;
        channelRectangle.Width = rect.Width - yLabelRect.Width - leftRect.Width - rightRect.Width;

        xLabelRect.X = xAxisRect.X = channelRectangle.X;
        xLabelRect.Width = xAxisRect.Width = channelRectangle.Width;

        titleLabel.Location = titleRect.Location;
        titleLabel.Size = titleRect.Size;

        xLabel.Location = xLabelRect.Location;
        xLabel.Size = xLabelRect.Size;

        xAxis.control.Location = xAxisRect.Location;
        xAxis.control.Size = xAxisRect.Size;

        for (int i = 0; i < yAxis.Count; i++)
        {
          yAxis[i].control.Location = yAxisRects[i].Location;
          yAxis[i].control.Size = yAxisRects[i].Size;
        }

        // Every channel gets the same rectangle, so channels overlay each other.
        for (int i = 0; i < channel.Count; i++)
        {
          channel[i].Location = channelRectangle.Location;
          channel[i].Size = channelRectangle.Size;
        }
      }
    }

    #endregion

    #region autoscale

    /// <summary>
    /// X is scaled before y so the y pass sees the new visible x range.
    /// </summary>
    protected void autoScaleNow()
    {
      autoScaleXNow();
      autoScaleYNow();
    }

    /// <summary>
    /// Sets rangeX to the union of all channels' signal x ranges, or 0..1 without signals. The Set
    /// call runs OnRangeXChanged, which also rescales y for the new range.
    /// </summary>
    protected void autoScaleXNow()
    {
      RangeD range = null;

      for (int i = 0; i < channel.Count; i++)
        if (channel[i].Signal != null)
        {
          if (range == null)
            range = new RangeD(channel[i].Signal.RangeX);
          else
            range = range.Union(channel[i].Signal.RangeX, false);
        }

      if (range == null)
        rangeX.Set(0, 1);
      else
        rangeX.Set(range);

      // OnRangeXChanged cleared the flag during Set; it is restored so x keeps following the
      // signals.
      autoScaleX = true;
    }

    /// <summary>
    /// Two passes over channels with autoscaling on. In the first, a channel without an axis gets
    /// its own range from its visible data, while channels on an axis only add to a union per axis
    /// index. The second gives each of those axis-bound channels the union of its axis with margin
    /// and copies it to the axis control. Example: two channels on axis 0 with visible data 0..4
    /// and 2..10 give the union 0..10, half span 5 and, with margin 0.2, the range −1..11 for both.
    /// </summary>
    protected void autoScaleYNow()
    {
      RangeD[] axisRanges = new RangeD[yAxis.Count];

      for (int i = 0; i < channel.Count; i++)
      {
        if (channel[i].autoScaleY)
        {
          RangeD visRangeY = channel[i].GetVisibleRangeY();

          if (channel[i].yAxis == null)
          {
            // NaN bounds mean there is no signal, no data or no overlap with the visible x range;
            // the channel falls back to 0..1.
            if (double.IsNaN(visRangeY.Low) || double.IsNaN(visRangeY.High))
            {
              channel[i].rangeY.Set(0, 1);
            }
            else
            {
              double l = visRangeY.Length / 2;
              // An infinite span is used as it is, since adding a margin to it would change
              // nothing.
              if (double.IsInfinity(l))
                channel[i].rangeY.Set(visRangeY);
              else if (l == 0)
                channel[i].rangeY.Set(visRangeY.Low - 0.5, visRangeY.Low + 0.5);
              else
                channel[i].rangeY.Set(
                  visRangeY.Low - signal1RangeYMargin * l,
                  visRangeY.High + signal1RangeYMargin * l);
            }
          }
          else if (!double.IsNaN(visRangeY.Low) && !double.IsNaN(visRangeY.High))
          {
            // The axis is looked up by reference in yAxis; a channel bound to an axis that is no
            // longer in the list is reported through tracing and left unscaled.
            int index = yAxis.IndexOf(channel[i].yAxis);
            if (index >= 0)
            {
              if (axisRanges[index] == null)
                axisRanges[index] = visRangeY.Clone();
              else
                axisRanges[index] = axisRanges[index].Union(visRangeY, false);
            }
            else
            {
              Trace.TraceError("SignalView.autoScaleYNow(): Could not find yAxis for channel.");
            }
          }

          channel[i].autoScaleY = true;
        }
      }

      for (int i = 0; i < channel.Count; i++)
      {
        // IndexOf gives −1 for channels without an axis, so this pass skips them; the first pass
        // already set their ranges.
        int index = yAxis.IndexOf(channel[i].yAxis);
        if (channel[i].autoScaleY && index != -1)
        {
          // No autoscaling channel on this axis contributed visible data, so the range falls back
          // to 0..1.
          if (axisRanges[index] == null)
          {
            channel[i].rangeY.Set(0, 1);
          }
          else
          {
            double l = axisRanges[index].Length / 2;
            if (double.IsInfinity(l))
              channel[i].rangeY.Set(axisRanges[index]);
            else if (l == 0)
              channel[i].rangeY.Set(axisRanges[index].Low - 0.5, axisRanges[index].Low + 0.5);
            else
              channel[i].rangeY.Set(
                axisRanges[index].Low - signal1RangeYMargin * l,
                axisRanges[index].High + signal1RangeYMargin * l);
          }

          // The axis range is set once per channel on it, each time to the same value.
          yAxis[index].control.Range.Set(channel[i].rangeY);
        }
      }
    }

    #endregion

    #region protected methods

    protected AxisView GetYAxisControl(int index)
    {
      return yAxis[index].control;
    }

    /// <summary>
    /// Losing focus ends any drag, so the next mouse move does not continue a stale operation and
    /// the next click is not suppressed.
    /// </summary>
    protected override void OnLostFocus(EventArgs e)
    {
      cancelMouseClickEvent = false;
      inMouseOperation = false;
      mouseDownInChannelRect = false;
      base.OnLostFocus(e);
    }

    /// <summary>
    /// The control's Text is shown as the title.
    /// </summary>
    protected override void OnTextChanged(EventArgs args)
    {
      titleLabel.Text = Text;
      base.OnTextChanged(args);
    }

    /// <summary>
    /// Runs for every channel's SignalChanged. Channel 0's signal supplies the x axis unit. With x
    /// autoscaling on, rescaling x also rescales y through OnRangeXChanged; otherwise only y is
    /// rescaled.
    /// </summary>
    protected void channel_SignalChanged(object sender, EventArgs args)
    {
      try
      {
        if (channel.Count > 0)
        {
          if (object.ReferenceEquals(sender, channel[0]) && channel[0].Signal != null)
            xAxis.control.Unit = channel[0].Signal.UnitX;

          if (autoScaleX)
            autoScaleXNow();
          else
            autoScaleYNow();
        }

        Invalidate();
      }
      catch (Exception)
      {
      }
    }

    protected void channel_RangeXChanged(object sender, EventArgs args)
    {
    }

    #endregion

    #region private methods

    /// <summary>
    /// Hit test with a 5×5 pixel box centred on the pointer. Markers are searched in a fixed order,
    /// view-level first, then the x axis, the y axes and the channels, and the first hit wins, so a
    /// view marker shadows an overlapping channel marker.
    /// </summary>
    private Marker FindMarkerFromScreen(Point mousePosition)
    {
      Rectangle hitRect = new Rectangle(mousePosition.X - 2, mousePosition.Y - 2, 5, 5);

      for (int i = 0; i < this.Marker.Count; i++)
        if (this.Marker[i].DisplayRectangle.IntersectsWith(hitRect))
          return this.Marker[i];

      for (int i = 0; i < XAxis.Marker.Count; i++)
        if (XAxis.Marker[i].DisplayRectangle.IntersectsWith(hitRect))
          return XAxis.Marker[i];

      for (int i = 0; i < AxesY.Count; i++)
        for (int j = 0; j < AxesY[i].Marker.Count; j++)
          if (AxesY[i].Marker[j].DisplayRectangle.IntersectsWith(hitRect))
            return AxesY[i].Marker[j];

      for (int i = 0; i < channel.Count; i++)
        for (int j = 0; j < channel[i].Marker.Count; j++)
          if (channel[i].Marker[j].DisplayRectangle.IntersectsWith(hitRect))
            return channel[i].Marker[j];

      return null;
    }

    /// <summary>
    /// The x axis is tested before the y axes; the first axis whose display rectangle contains the
    /// point is returned.
    /// </summary>
    private SignalViewAxis FindAxisFromScreen(Point mousePosition)
    {
      if (xAxis.DisplayRectangle.Contains(mousePosition))
        return xAxis;

      for (int i = 0; i < AxesY.Count; i++)
        if (AxesY[i].DisplayRectangle.Contains(mousePosition))
          return AxesY[i];

      return null;
    }

    private void Data_OnItemChanged(object sender, ItemEventArgs<BrivaVik.Signals.Signal> args)
    {
      if (args.Index == 0)
        OnSignalChanged(args);

      autoScaleNow();
      Invalidate();
    }

    /// <summary>
    /// Renders the whole control into a temporary bitmap and copies the requested area into a new
    /// bitmap of that size, which the caller owns and must dispose; the temporary bitmap is
    /// disposed here.
    /// </summary>
    private Bitmap Capture(Rectangle rectangle)
    {
      using (Bitmap bitmap = new Bitmap(Size.Width, Size.Height))
      {
        DrawToBitmap(bitmap, ClientRectangle);

        Bitmap result = new Bitmap(rectangle.Width, rectangle.Height);
        using (Graphics g = Graphics.FromImage(result))
        {
          g.DrawImageUnscaled(bitmap, -rectangle.X - 1, -rectangle.Y - 1);
        }
        return result;
      }
    }

    #endregion

    #region event invokers

    /// <summary>
    /// Runs for every change to rangeX, including those made by autoscaling, and clears autoScaleX
    /// each time; autoScaleXNow restores the flag after its own change. It pushes the range to the
    /// x axis, invalidates each channel and rescales y for the new visible data before raising
    /// RangeXChanged.
    /// </summary>
    protected virtual void OnRangeXChanged(object sender, EventArgs args)
    {
      autoScaleX = false;
      xAxis.control.Range.Set(rangeX);

      for (int i = 0; i < channel.Count; i++)
        channel[i].Invalidate();

      autoScaleYNow();

      try
      {
        if (RangeXChanged != null)
          RangeXChanged(this, args);
      }
      catch (Exception) { }
    }

    protected void OnSignalChanged(EventArgs args)
    {
      Invalidate();

      try
      {
        if (SignalChanged != null)
          SignalChanged(this, args);
      }
      catch (Exception) { }
    }

    protected virtual void OnMouseModeUserPaint(MouseModeUserPaintEventArgs args)
    {
      if (MouseModeUserPaint != null)
        MouseModeUserPaint(this, args);
    }

    #endregion

    #region mouse handling

    /// <summary>
    /// Only a left press inside the channel area starts a possible drag. The snapshot is taken now,
    /// before any feedback exists, unless the mode in effect is None.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs args)
    {
      mouseDownPos = args.Location;

      if (channelRectangle.Contains(mouseDownPos) && args.Button == MouseButtons.Left)
      {
        if (mouseMode != MouseModes.None)
          capture = Capture(channelRectangle);
        mouseDownInChannelRect = true;
      }
      else
      {
        mouseDownInChannelRect = false;
      }

      base.OnMouseDown(args);
    }

    /// <summary>
    /// Three cases: a drag that began in the channel area, hovering over the channel area, and
    /// hovering elsewhere. Hovering picks the marker or axis under the pointer and sets the cursor;
    /// dragging draws feedback or moves the active marker. Pan draws nothing while dragging.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs args)
    {
      mouseMovePos = args.Location;
      bool cursorMoved = false;

      if (mouseDownInChannelRect)
      {
        if (mouseMode != MouseModes.None)
        {
          if (!inMouseOperation)
          {
            // Cursor mode starts on the first move; other modes wait until the pointer has left
            // the threshold box. The move that starts the operation draws nothing.
            if (mouseMode == MouseModes.Cursor ||
              Math.Abs(args.X - mouseDownPos.X) > mouseZoomingTreshold ||
              Math.Abs(args.Y - mouseDownPos.Y) > mouseZoomingTreshold)
            {
              inMouseOperation = true;
              cancelMouseClickEvent = true;
            }
          }
          else if (mouseMode == MouseModes.Zoom && mouseZooming != ScrollBars.None)
          {
            // Zoom feedback is drawn on a copy of the snapshot and put straight onto the screen,
            // leaving the control's content untouched; each move starts again from the clean
            // snapshot, so earlier feedback does not pile up.
            using (Graphics g = CreateGraphics())
            {
              using (Bitmap bitmap = new Bitmap(capture))
              {
                using (Graphics bg = Graphics.FromImage(bitmap))
                {
                  Pen pen = new Pen(SystemColors.Highlight);
                  // Positions relative to the channel area, since the snapshot's origin is its
                  // top-left corner.
                  Point downPos = new Point(mouseDownPos.X - channelRectangle.X, mouseDownPos.Y - channelRectangle.Y);
                  Point movePos = new Point(args.X - channelRectangle.X, args.Y - channelRectangle.Y);
                  Point start, end;

                  switch (mouseZooming)
                  {
                    // Horizontal zoom: a line at the pointer's height from the press x to the
                    // current x, with short ticks at both ends.
                    case ScrollBars.Horizontal:
                      start = new Point(downPos.X, movePos.Y);
                      end = new Point(movePos.X, movePos.Y);
                      bg.DrawLine(pen, start.X, start.Y - 3, start.X, start.Y + 3);
                      bg.DrawLine(pen, end.X, end.Y - 3, end.X, end.Y + 3);
                      bg.DrawLine(pen, start, end);
                      break;
                    // Vertical zoom: the same turned upright, a line at the pointer's x from the
                    // press y to the current y.
                    case ScrollBars.Vertical:
                      start = new Point(movePos.X, downPos.Y);
                      end = new Point(movePos.X, movePos.Y);
                      bg.DrawLine(pen, start.X - 3, start.Y, start.X + 3, start.Y);
                      bg.DrawLine(pen, end.X - 3, end.Y, end.X + 3, end.Y);
                      bg.DrawLine(pen, start, end);
                      break;
                    case ScrollBars.Both:
                      // The rectangle is normalised so dragging up or left works. Example: a press
                      // at (50, 40) and the pointer at (20, 10) give origin (20, 10) and size
                      // 30×30.
                      start = new Point(Math.Min(downPos.X, movePos.X), Math.Min(downPos.Y, movePos.Y));
                      Size size = new Size(Math.Abs(downPos.X - movePos.X), Math.Abs(downPos.Y - movePos.Y));
                      Rectangle zoomRect = new Rectangle(start, size);
                      // Translucent fill with alpha 50 under a solid outline, so the plot stays
                      // visible through the selection.
                      Brush brush = new SolidBrush(Color.FromArgb(50, SystemColors.Highlight));
                      bg.FillRectangle(brush, zoomRect);
                      bg.DrawRectangle(pen, zoomRect);
                      break;
                  }
                }

                g.DrawImageUnscaledAndClipped(bitmap, channelRectangle);
              }
            }
          }
          else if (mouseMode == MouseModes.Cursor)
          {
            // Moves the active marker to the pointer, clamped into the channel area so the marker
            // canvas can convert it. activeMarker was set while hovering, which is what switched
            // the mode to Cursor.
            activeMarker.Moved(mouseMovePos, activeMarker.Canvas.ScreenToSignal(LimitToScreen(mouseMovePos)));
            cursorMoved = true;
          }
          else if (mouseMode == MouseModes.User)
          {
            using (Graphics g = CreateGraphics())
            {
              using (Bitmap bitmap = new Bitmap(capture))
              {
                using (Graphics bg = Graphics.FromImage(bitmap))
                {
                  Point downPos = new Point(mouseDownPos.X - channelRectangle.X, mouseDownPos.Y - channelRectangle.Y);
                  Point movePos = new Point(args.X - channelRectangle.X, args.Y - channelRectangle.Y);

                  // User mode leaves drawing to MouseModeUserPaint handlers: they get graphics on
                  // a copy of the snapshot, its area, both positions relative to the channel area
                  // and both positions in channel 0's signal units. Only the current point needs
                  // clamping, since the press was inside the channel area.
                  OnMouseModeUserPaint(new MouseModeUserPaintEventArgs(
                    bg,
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    downPos,
                    movePos,
                    ScreenToSignal(0, mouseDownPos),
                    ScreenToSignal(0, LimitToScreen(args.Location))));
                }

                g.DrawImageUnscaledAndClipped(bitmap, channelRectangle);
              }
            }
          }
        }
      }
      else if (channelRectangle.Contains(args.Location))
      {
        // Hovering over a marker shows its cursor and, when it can move, switches to Cursor mode
        // so the next drag moves it.
        activeMarker = FindMarkerFromScreen(args.Location);
        if (activeMarker != null)
        {
          Cursor.Current = activeMarker.Cursor;
          if (activeMarker.CanMove)
            mouseMode = MouseModes.Cursor;
        }
        else
        {
          Cursor.Current = Cursor;
          // Moving over empty channel space goes back to the mode set through MouseMode.
          mouseMode = nextMouseMode;
        }
        activeAxis = null;
      }
      else
      {
        // Outside the channel area the pointer may be over an axis, marked by the hand cursor; the
        // active marker is dropped, so a right-click can only open the axis menu.
        activeAxis = FindAxisFromScreen(args.Location);
        if (activeAxis != null)
          Cursor.Current = Cursors.Hand;
        else
          Cursor.Current = Cursor;
        activeMarker = null;
      }

      base.OnMouseMove(args);

      // Refresh paints at once, so the moved marker shows before CursorMoved handlers run.
      if (cursorMoved)
      {
        Refresh();
        if (CursorMoved != null)
          CursorMoved(this, null);
      }
    }

    protected override void OnMouseClick(MouseEventArgs args)
    {
      // WinForms raises the click before OnMouseUp, so after a drag the flag is still set here and
      // the click is swallowed; OnMouseUp clears it afterwards.
      if (!cancelMouseClickEvent)
        base.OnMouseClick(args);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      if (!cancelMouseClickEvent)
        base.OnMouseDoubleClick(e);
    }

    /// <summary>
    /// A right-click opens the context menu of the axis under the pointer, or else of the marker. A
    /// finished Zoom or Pan drag restores the clean snapshot, then turns the press and release
    /// points into new ranges; every finished drag resets the drag state and returns to the
    /// requested mode.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs args)
    {
      bool zoomed = false;

      if (args.Button == MouseButtons.Right)
      {
        mouseUpPos = args.Location;
        if (activeAxis != null && activeAxis.contextMenu != null)
          activeAxis.ContextMenu.Show(this, args.Location);
        else if (activeMarker != null && activeMarker.ContextMenu != null)
          activeMarker.ContextMenu.Show(this, args.Location);
      }

      if (inMouseOperation)
      {
        if (mouseMode == MouseModes.Zoom || mouseMode == MouseModes.Pan)
        {
          using (Graphics g = CreateGraphics())
          {
            g.DrawImageUnscaled(capture, channelRectangle.Location);
          }
          capture.Dispose();
          capture = null;

          mouseUpPos = args.Location;
          // The release point is clamped because the conversions below throw for points outside
          // the channel area.
          if (mouseUpPos.X < channelRectangle.Left)
            mouseUpPos.X = channelRectangle.Left;
          if (mouseUpPos.X > channelRectangle.Right)
            mouseUpPos.X = channelRectangle.Right;
          if (mouseUpPos.Y < channelRectangle.Top)
            mouseUpPos.Y = channelRectangle.Top;
          if (mouseUpPos.Y > channelRectangle.Bottom)
            mouseUpPos.Y = channelRectangle.Bottom;

          // The x values come from the view's conversion through channel 0; each channel converts
          // y with its own range.
          PointD downSignal = ScreenToSignal(0, mouseDownPos);
          PointD upSignal = ScreenToSignal(0, mouseUpPos);
          RangeD newRangeX = new RangeD(downSignal.X, upSignal.X);
          RangeD[] newRangesY = new RangeD[channel.Count];

          for (int i = 0; i < channel.Count; i++)
            newRangesY[i] = new RangeD(channel[i].ScreenToSignal(mouseDownPos).Y, channel[i].ScreenToSignal(mouseUpPos).Y);

          if (mouseMode == MouseModes.Pan)
          {
            // The ranges move by the distance dragged, so the point under the mouse follows it.
            // The Y ranges are taken before RangeX changes, since that may autoscale them.
            for (int i = 0; i < channel.Count; i++)
              newRangesY[i] = channel[i].rangeY + (channel[i].ScreenToSignal(mouseDownPos).Y - channel[i].ScreenToSignal(mouseUpPos).Y);
            // Moving the view by the difference keeps the data under the pointer. Example:
            // dragging from x = 60 to x = 50 adds 10, so 0..100 becomes 10..110.
            rangeX.Set(rangeX + (downSignal.X - upSignal.X));
            for (int i = 0; i < channel.Count; i++)
              channel[i].rangeY.Set(newRangesY[i]);
          }
          else if (mouseZooming == ScrollBars.Horizontal || mouseZooming == ScrollBars.Both)
            rangeX.Set(newRangeX);

          if (mouseZooming == ScrollBars.Vertical || mouseZooming == ScrollBars.Both)
            for (int i = 0; i < channel.Count; i++)
              channel[i].rangeY.Set(newRangesY[i]);

          zoomed = mouseMode == MouseModes.Zoom;
        }

        cancelMouseClickEvent = false;
        inMouseOperation = false;
        // After a drag, marker drags included, the view goes back to the mode set through
        // MouseMode.
        mouseMode = nextMouseMode;
      }

      mouseDownInChannelRect = false;

      base.OnMouseUp(args);

      // MouseZoomed is raised only after a Zoom drag, and after the base MouseUp event.
      if (zoomed && MouseZoomed != null)
        MouseZoomed(this, null);
    }

    #endregion

    #region overridden events

    protected override void OnBackColorChanged(EventArgs e)
    {
      penBackground = new Pen(BackColor);
      brushBackground = new SolidBrush(BackColor);
      base.OnBackColorChanged(e);
    }

    protected override void OnForeColorChanged(EventArgs e)
    {
      penForeground = new Pen(ForeColor);
      brushForeground = new SolidBrush(ForeColor);
      base.OnForeColorChanged(e);
    }

    protected override void OnResize(EventArgs args)
    {
      // Client area less Padding. Example: a 300×200 client area with padding 5 gives (5, 5, 290,
      // 190). Layout runs separately through OnLayout.
      contentRectangle = new Rectangle(
        ClientRectangle.X + Padding.Left,
        ClientRectangle.Y + Padding.Top,
        ClientRectangle.Width - Padding.Horizontal,
        ClientRectangle.Height - Padding.Vertical);
      Invalidate();
      base.OnResize(args);
    }

    protected override void OnPaddingChanged(EventArgs args)
    {
      contentRectangle = new Rectangle(
        ClientRectangle.X + Padding.Left,
        ClientRectangle.Y + Padding.Top,
        ClientRectangle.Width - Padding.Horizontal,
        ClientRectangle.Height - Padding.Vertical);
      Invalidate();
      base.OnPaddingChanged(args);
    }

    protected override void OnLayout(LayoutEventArgs args)
    {
      // DoLayout on the content rectangle takes the place of the base layout logic.
      DoLayout();
    }

    /// <summary>
    /// Paint order: background and grid, then the visible entries of the paint list in order, then
    /// markers clipped to the channel area, then the frame. During a drag a fresh snapshot is taken
    /// after painting and the feedback is drawn again over it, because the repaint erased it.
    /// </summary>
    protected override void OnPaint(PaintEventArgs args)
    {
      base.OnPaint(args);

      OnPaintBackground(args);

      // paint any child controls like titles, axis and channels
      foreach (SimpleControls.SimpleControl control in controls)
        if (control.Visible)
          control.Paint(args);

      if (channelRectangle.Width > 0 && channelRectangle.Height > 0)
      {
        // The graphics state is saved and restored so markers cannot draw outside the channel area
        // while later drawing is unaffected by the clip.
        GraphicsState state = args.Graphics.Save();
        args.Graphics.SetClip(new Rectangle(channelRectangle.Location, new Size(channelRectangle.Width, channelRectangle.Height)));
        paintMarkers(args);
        args.Graphics.DrawRectangle(new Pen(ForeColor), channelRectangle.X, channelRectangle.Y, channelRectangle.Width - 1, channelRectangle.Height - 1);
        args.Graphics.Restore(state);
      }

      args.Graphics.DrawRectangle(new Pen(ForeColor), channelRectangle.X, channelRectangle.Y, channelRectangle.Width - 1, channelRectangle.Height - 1);

      if (mouseDownInChannelRect && !inCapture)
      {
        inCapture = true;
        try
        {
          capture = Capture(channelRectangle);
          // A synthetic move with no button replays the drag handling for the last pointer
          // position; mouseDownInChannelRect is still set, so the drag branch runs.
          OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, mouseMovePos.X, mouseMovePos.Y, 0));
        }
        finally
        {
          inCapture = false;
        }
      }

      if (PaintCompleted != null)
        PaintCompleted(this, args);
    }

    /// <summary>
    /// Channel markers paint first, then axis markers, then view-level markers, each over the
    /// previous ones. View-level markers are painted only when their x range overlaps the view and
    /// their y range is unbounded at both ends, as for lines or bands that span the whole height.
    /// </summary>
    protected void paintMarkers(PaintEventArgs args)
    {
      MarkerScreenArgs marg = new MarkerScreenArgs(channelRectangle, rangeX, RangeD.NaN);

      foreach (SignalViewChannel c in channel)
        c.PaintMarkers(args);

      foreach (SignalViewYAxis axis in AxesY)
        axis.PaintMarkers(args);

      XAxis.PaintMarkers(args);

      foreach (Marker m in marker)
        if (m != null && rangeX.Intersects(m.RangeX) &&
          double.IsNegativeInfinity(m.RangeY.Low) && double.IsPositiveInfinity(m.RangeY.High))
          m.Paint(args, marg);
    }

    /// <summary>
    /// Fills only the clip area. The grid uses the master Y axis's range (the first channel's when
    /// there is no Y axis), so it runs only when the channel is part of the clip.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs args)
    {
      Graphics g = args.Graphics;
      Rectangle clipRect = args.ClipRectangle;
      Rectangle channelClipRect = args.ClipRectangle;
      channelClipRect.Intersect(channelRectangle);

      // The whole clip area gets the control background, then the part inside the channel area
      // gets the channel background.
      g.FillRectangle(brushBackground, clipRect);
      g.FillRectangle(brushChannelBackground, channelClipRect);

      if (channelClipRect.Width > 0 && channelClipRect.Height > 0 && grid != null)
        grid.Draw(g, channelRectangle, rangeX, yAxis.Count == 0 ? channel[0].RangeY : yAxis[MasterYAxis].RangeY, clipRect);
    }

    #endregion

    #region decimation

    /// <summary>
    /// Picks the overload for the signal's element type; other signal types give null.
    /// </summary>
    protected RangeD[] decimateData(BrivaVik.Signals.Signal s, int numPoints)
    {
      if (s is SignalS)
        return decimateData((SignalS)s, numPoints);
      if (s is SignalD)
        return decimateData((SignalD)s, numPoints);
      return null;
    }

    /// <summary>
    /// Splits the samples into numPoints consecutive buckets and stores what ArrayTools.Range
    /// returns for each; neighbouring buckets share their boundary sample. Example: 10 samples into
    /// 4 points gives ratio 2.5 and buckets 0..2, 2..5, 5..7 and 7..9. Other drawing methods leave
    /// every entry null.
    /// </summary>
    protected RangeD[] decimateData(SignalS s, int numPoints)
    {
      RangeD[] data = new RangeD[numPoints];
      double ratio = (double)s.Data.Length / numPoints;

      if (drawingMethod == DrawingMethods.MinMax)
      {
        int low;
        int high = 0;
        for (int i = 0; i < numPoints; i++)
        {
          low = high;
          high = Math.Min((int)((i + 1) * ratio), s.Data.Length - 1);
          data[i] = (RangeD)ArrayTools.Range(s.Data, low, high);
        }
      }

      return data;
    }

    /// <summary>
    /// Same bucketing for double samples.
    /// </summary>
    protected RangeD[] decimateData(SignalD s, int numPoints)
    {
      RangeD[] data = new RangeD[numPoints];
      double ratio = (double)s.Data.Length / numPoints;

      if (drawingMethod == DrawingMethods.MinMax)
      {
        int low;
        int high = 0;
        for (int i = 0; i < numPoints; i++)
        {
          low = high;
          high = Math.Min((int)((i + 1) * ratio), s.Data.Length - 1);
          data[i] = ArrayTools.Range(s.Data, low, high);
        }
      }

      return data;
    }

    protected GraphicsPath paintDecimatedData(RangeD[] data, PaintEventArgs args)
    {
      if (data.Length < ClientRectangle.Width)
        throw new Exception("Decimated data too small");

      GraphicsPath gp = new GraphicsPath();
      Rectangle clientRect = new Rectangle(ClientRectangle.Location, ClientRectangle.Size);
      double ratio = (double)data.Length / clientRect.Width;

      if (drawingMethod == DrawingMethods.MinMax)
      {
        int low;
        int high = 0;
        for (int x = 0; x < clientRect.Width; x++)
        {
          low = high;
          high = Math.Min((int)((x + 1) * ratio), data.Length - 1);
          RangeD range = offset + ArrayTools.Range(data, low, high) * scale;
          int yLow = (int)range.Low;
          int yHigh = (int)range.High;

          if (yHigh - yLow < 2 && yHigh - yLow > -1)
          {
            gp.StartFigure();
            gp.AddLine(clientRect.Left + x, yLow, clientRect.Left + x + 1, yLow);
          }
          else
          {
            gp.StartFigure();
            gp.AddLine(clientRect.Left + x, yLow, clientRect.Left + x, yHigh);
          }
        }
      }

      return gp;
    }

    #endregion

    #region ISimpleContainer Members

    /// <summary>
    /// The view is the root container, so its coordinates are already root coordinates.
    /// </summary>
    Point ISimpleContainer.PointToRoot(Point p)
    {
      return p;
    }

    void ISimpleContainer.InvalidateLayout()
    {
      DoLayout();
    }

    /// <summary>
    /// A layout change in any child lays the whole view out again.
    /// </summary>
    void ISimpleContainer.InvalidateLayout(SimpleControls.SimpleControl control)
    {
      DoLayout();
    }

    ICollection<SimpleControls.SimpleControl> ISimpleContainer.Controls
    {
      get { return controls; }
    }

    void ISimpleContainer.Invalidate()
    {
      Invalidate();
    }

    void ISimpleContainer.Invalidate(Rectangle d)
    {
      Invalidate(d);
    }

    Graphics ISimpleContainer.CreateGraphics()
    {
      return this.CreateGraphics();
    }

    #endregion

    #region class SignalViewChannel

    /// <summary>
    /// One plotted signal. It is a SimpleControl laid over the channel rectangle that owns a y
    /// range (its own, or one kept in step with the channels on its axis), markers, a pen and a
    /// cached path, and as an IMarkerCanvas it converts between signal values and pixels for its
    /// markers. Settings without a per-channel meaning, such as x scaling, delegate to the view.
    /// </summary>
    protected class SignalViewChannel : SimpleControl, ISignalViewChannel, IMarkerCanvas, IChangeable
    {
      #region fields

      #region Text

      internal string text = null;

      public string Text
      {
        get
        {
          return text;
        }
        set
        {
          text = value;
        }
      }

      #endregion

      #region Pen

      internal Pen pen = null;

      public Pen Pen
      {
        get
        {
          return pen;
        }
        set
        {
          // Marker pens follow the signal pen.
          penMarkerX = penMarkerY = pen = value;
        }
      }

      internal Pen penMarkerX = null, penMarkerY = null;

      #endregion

      #region DrawingMethod

      BrivaVik.Signals.DrawingMethods drawingMethod;

      public BrivaVik.Signals.DrawingMethods DrawingMethod
      {
        get { return drawingMethod; }
        set { drawingMethod = value; }
      }

      #endregion

      #region AutoScaleX

      [Obsolete()]
      public bool AutoScale
      {
        get
        {
          return signalView.autoScaleX && autoScaleY;
        }
        set
        {
          ;
        }
      }

      #endregion

      #region SeparateRangeX

      public bool SeparateRangeX
      {
        get { return false; }
        set { throw new NotSupportedException(); }
      }

      #endregion

      #region AutoScaleX

      public bool AutoScaleX
      {
        get
        {
          return signalView.autoScaleX;
        }
        set
        {
          // Forwards to the view, so the flag is shared by all channels.
          signalView.AutoScaleX = value;
        }
      }

      #endregion

      #region RangeX

      public RangeD RangeX
      {
        get
        {
          return signalView.rangeX;
        }
        // Goes through the view's RangeX, which copies the bounds into the shared x range and
        // turns off x autoscaling.
        set
        {
          double scale = value.Length;

          signalView.RangeX = value;
        }
      }

      #endregion

      #region SeparateRangeY

      [Obsolete]
      public bool SeparateRangeY
      {
        get
        {
          return yAxis == null;
        }
        set
        {
          ;
        }
      }

      #endregion

      #region AutoScaleY

      /// <summary>
      /// The y range in use; its Changed event invalidates the channel. Channels on the same axis
      /// can end up holding the same object through the RangeY setter or AxisYIndex, and a Set on
      /// it then changes all of them.
      /// </summary>
      internal RangeD rangeY = new RangeD();

      internal bool autoScaleY = false;

      public bool AutoScaleY
      {
        get
        {
          return autoScaleY;
        }
        // Applies the flag to every channel with the same axis as this one; with no axis that
        // means every channel without an axis. Turning it on rescales this channel, or its whole
        // axis group.
        set
        {
          autoScaleY = value;
          for (int i = 0; i < signalView.channel.Count; i++)
            if (signalView.channel[i].yAxis == yAxis)
              signalView.channel[i].autoScaleY = autoScaleY;

          if (autoScaleY)
          {
            autoScaleYNow();
          }
        }
      }

      #endregion

      #region AutoScaleYMode

      internal AutoScaleYModes autoScaleYMode = AutoScaleYModes.Free;

      [System.ComponentModel.DefaultValue(AutoScaleYModes.Free)]
      public AutoScaleYModes AutoScaleYMode
      {
        get { return autoScaleYMode; }
        set 
        {
          if (autoScaleYMode != value)
          {
            autoScaleYMode = value;
            autoScaleYNow();
          }
        }
      }

      #endregion

      #region AutoScaleYRange

      internal AutoScaleYRanges autoScaleYRange = AutoScaleYRanges.Visible;

      [System.ComponentModel.DefaultValue(AutoScaleYRanges.Visible)]
      public AutoScaleYRanges AutoScaleYRange
      {
        get { return autoScaleYRange; }
        set 
        {
          if (autoScaleYRange != value)
          {
            autoScaleYRange = value;
            autoScaleYNow();
          }
        }
      }

      #endregion

      #region AxisY

      internal SignalViewYAxis yAxis = null;

      public SignalViewYAxis AxisY
      {
        get
        {
          return yAxis;
        }
        // Null detaches the channel from its axis. Otherwise only axes that belong to this view
        // and are still in its list are accepted.
        set
        {
          if (yAxis != value)
          {
            if (value != null && value.signalView != signalView)
              throw new Exception("The axis does not belong to this " + signalView.GetType().Name);
            if (value != null && !signalView.yAxis.Contains(value))
              throw new Exception("Axis has been removed from this " + signalView.GetType().Name);
            yAxis = value;
            OnAxisYChanged(null);
          }
        }
      }

      #endregion

      [Obsolete()]
      public int AxisYIndex
      {
        get
        {
          if (yAxis == null)
            return -1;

          return signalView.yAxis.IndexOf(yAxis);
        }
        // Rebinding by index also swaps the range object: −1 gives the channel a copy of its
        // current range, while an axis index makes it use that axis control's range object
        // directly, so channel and axis move together. The change handler moves with the object.
        set
        {
          if (value < -1)
            throw new ArgumentOutOfRangeException("AxisYIndex");
          if (value >= signalView.yAxis.Count)
            throw new ArgumentOutOfRangeException("AxisYIndex");
          if (signalView.yAxis.IndexOf(yAxis) != value)
          {
            if (rangeY != null)
              rangeY.Changed -= rangeY_ChangedHandler;
            if (value == -1)
            {
              yAxis = null;
              rangeY = new RangeD(rangeY);
              rangeY.Changed += rangeY_ChangedHandler;

              if (autoScaleY)
              {
                autoScaleYNow();
              }
            }
            else
            {
              yAxis = signalView.yAxis[value];
              rangeY = yAxis.control.Range;
              rangeY.Changed += rangeY_ChangedHandler;
            }
          }
        }
      }

      #region RangeY

      public RangeD RangeY
      {
        get
        {
          return rangeY;
        }
        // Copies the bounds into the current range object and turns off autoscaling for this
        // channel. On an axis, every channel on it is pointed at this channel's object and loses
        // autoscaling, and the axis control gets the value.
        set
        {
          rangeY.Set(value);
          autoScaleY = false;

          if (yAxis != null)
          {
            // Synchronize range of all signals using this axis.
            for (int i = 0; i < signalView.channel.Count; i++)
              if (signalView.channel[i] != null)
                if (signalView.channel[i].yAxis == yAxis)
                {
                  signalView.channel[i].rangeY = rangeY;
                  signalView.channel[i].autoScaleY = false;
                }

            // The y-axis uses this visible range
            yAxis.control.Range = value;
          }
        }
      }

      #endregion

      #region Signal

      internal BrivaVik.Signals.Signal signal;

      public Signal Signal
      {
        get
        {
          return signal;
        }
        // For a different signal: moves the Changed subscription, drops the cached path, raises
        // SignalChanged (the view rescales in response), rescales x and y where enabled and shows
        // the signal's y unit on the axis, or none without a signal. Assigning the current signal
        // again does nothing.
        set
        {
          if (signal != value)
          {
            if (signal != null)
              signal.Changed -= signal_ChangedHandler;
            signal = value;
            drawingCache.Valid = false;
            if (signal != null)
              signal.Changed += signal_ChangedHandler;

            OnSignalChanged(null);

            if (signalView.autoScaleX)
              signalView.autoScaleXNow();

            if (autoScaleY)
              autoScaleYNow();

            if (yAxis != null)
            {
              if (signal == null)
                yAxis.control.Unit = null;
              else
                yAxis.control.Unit = signal.UnitY;
            }

            Invalidate();
          }
        }
      }

      #endregion

      #region Marker

      /// <summary>
      /// Markers drawn in this channel; the list's Changed event invalidates the channel, so adding
      /// or removing through Marker redraws it.
      /// </summary>
      internal ChangeableList<Marker> marker;
      private MarkerCollection markerCollection;

      public MarkerCollection Marker
      {
        get
        {
          return markerCollection;
        }
      }

      System.Collections.Generic.IList<Marker> ISignalViewChannel.Marker
      {
        get
        {
          return markerCollection;
        }
      }

      #endregion

      private EventHandler signal_ChangedHandler;
      private EventHandler rangeY_ChangedHandler;

      #endregion

      #region events

      #region Changed

      public event EventHandler Changed;

      #endregion

      #region SignalChanged

      public event EventHandler SignalChanged;

      #endregion

      #region RangeXChanged

      public event EventHandler RangeXChanged;

      #endregion

      #region RangeYChanged

      public event EventHandler RangeYChanged;

      #endregion

      #region AxisYChanged

      public event EventHandler AxisYChanged;

      #endregion

      #endregion

      #region constructors and destructors

      SignalView signalView;

      /// <summary>
      /// The marker list is created before the MarkerCollection, which takes a reference to it. The
      /// rangeY handler is kept in a field so AxisYIndex can detach it when swapping range objects.
      /// </summary>
      public SignalViewChannel(SignalView signalView)
        : base(signalView)
      {
        this.signalView = signalView;
        Margin = new Padding(0);
        Padding = new Padding(0);

        // Init collections
        marker = new ChangeableList<Marker>();
        marker.Changed += marker_Changed;
        this.markerCollection = new MarkerCollection(this);

        // Register event handlers
        signal_ChangedHandler = new System.EventHandler(signal_Changed);
        rangeY.Changed += rangeY_ChangedHandler = new EventHandler(OnRangeYChanged);

        pen = penMarkerX = penMarkerY = new Pen(Color.Black);
      }

      public SignalViewChannel(SignalView signalView, Color color)
        : this(signalView)
      {
        pen = penMarkerX = penMarkerY = new Pen(color);
      }

      #endregion

      #region methods

      public void ClearMarkers()
      {
        marker.Clear();
        Invalidate();
      }

      #region conversion methods

      public PointD ScreenToSignal(Point p)
      {
        return ScreenToSignal(p.X, p.Y);
      }

      /// <summary>
      /// Same mapping as SignalView.ScreenToSignal, using this channel's y range; points outside
      /// the channel rectangle throw.
      /// </summary>
      public PointD ScreenToSignal(int x, int y)
      {
        Rectangle clientRect = signalView.channelRectangle;
        RangeD rangeX = signalView.rangeX;

        if (x < clientRect.Left || clientRect.Right < x)
          throw new ArgumentOutOfRangeException("x");
        if (y < clientRect.Top || clientRect.Bottom < y)
          throw new ArgumentOutOfRangeException("y");

        return new PointD(
          rangeX.Low + (x - clientRect.Left) * rangeX.Length / clientRect.Width,
          rangeY.Low + (y - clientRect.Bottom) * rangeY.Length / (clientRect.Top - clientRect.Bottom));
      }

      #endregion

      #region painting methods

      #region signal painting

      /// <summary>
      /// Draws the cached path when it is valid; it stays valid until the channel is invalidated.
      /// Otherwise a typed painter builds a path for the signal's element type and caches it, while
      /// other signal types draw themselves without caching. A null path means no part of the
      /// signal is visible and leaves the cache invalid.
      /// </summary>
      public void paintSignal(PaintEventArgs args)
      {
        if (signal == null)
          return;

        if (signal.Data == null)
          return;

        if (drawingCache.Valid)
        {
          try
          {
            args.Graphics.DrawPath(Pen, drawingCache.Data);
            return;
          }
          catch (Exception err)
          {
            drawingCache.Valid = false;
          }
        }

        // Offset and scale are NaN when computed without a signal, and the scale is not finite
        // when the y range has zero length; nothing is drawn in either case.
        if (double.IsNaN(drawingDataOffset) || double.IsInfinity(drawingDataOffset))
          return;
        if (double.IsNaN(drawingDataScale) || double.IsInfinity(drawingDataScale))
          return;

        if (double.IsNaN(signal.RangeY.Low) || double.IsNaN(signal.RangeY.High) || double.IsNaN(signal.RangeY.Length))
          return;

        if (signal is Signal1)
        {
          if (signal.Length > 0)
          {
            if (signal is SignalUS)
            {
              drawingCache.Data = paintSignal((SignalUS)signal, args, drawingDataOffset, drawingDataScale);

              drawingCache.Valid = (drawingCache.Data != null);

              if (drawingCache.Valid)
                args.Graphics.DrawPath(pen, drawingCache.Data);
            }
            else if (signal is SignalS)
            {
              drawingCache.Data = paintSignal((SignalS)signal, args, drawingDataOffset, drawingDataScale);

              drawingCache.Valid = (drawingCache.Data != null);

              if (drawingCache.Valid)
                args.Graphics.DrawPath(pen, drawingCache.Data);
            }
            else if (signal is SignalSB)
            {
              drawingCache.Data = paintSignal((SignalSB)signal, args, drawingDataOffset, drawingDataScale);

              drawingCache.Valid = (drawingCache.Data != null);

              if (drawingCache.Valid)
                args.Graphics.DrawPath(pen, drawingCache.Data);
            }
            else if (signal is SignalI)
            {
              drawingCache.Data = paintSignal((SignalI)signal, args, drawingDataOffset, drawingDataScale);
              if (drawingCache.Data != null)
              {
                drawingCache.Valid = (drawingCache.Data != null);
                args.Graphics.DrawPath(pen, drawingCache.Data);
              }
              else
              {
                drawingCache.Valid = false;
              }
            }
            else if (signal is SignalF)
            {
              drawingCache.Data = paintSignal((SignalF)signal, args, drawingDataOffset, drawingDataScale);
              if (drawingCache.Data != null)
              {
                drawingCache.Valid = true;
                args.Graphics.DrawPath(pen, drawingCache.Data);
              }
              else
              {
                drawingCache.Valid = false;
              }
            }
            else if (signal is SignalD)
            {
              drawingCache.Data = paintSignal((SignalD)signal, args, drawingDataOffset, drawingDataScale);
              if (drawingCache.Data != null)
              {
                drawingCache.Valid = true;
                args.Graphics.DrawPath(pen, drawingCache.Data);
              }
              else
              {
                drawingCache.Valid = false;
              }
            }
            else
            {
              try
              {
                signal.Draw(args.Graphics, ClientRectangle, signalView.rangeX, rangeY, args.ClipRectangle, pen, drawingMethod);
              }
              catch (Exception err)
              {
                // Errors from the signal's own drawing are shown as text in the channel instead of
                // being raised.
                args.Graphics.DrawString(
                  err.ToString(),
                  new Font(FontFamily.GenericMonospace, 10),
                  new SolidBrush(pen.Color),
                  ClientRectangle);
              }
            }
          }
        }
        else if (signal is XYSignalD)
        {
          drawingCache.Data = paintSignal((XYSignalD)signal, args, drawingDataOffset, drawingDataScale);
          if (drawingCache.Data != null)
          {
            drawingCache.Valid = true;
            args.Graphics.DrawPath(pen, drawingCache.Data);
          }
          else
          {
            drawingCache.Valid = false;
          }
        }
        else
        {
          try
          {
            signal.Draw(args.Graphics, ClientRectangle, signalView.rangeX, rangeY, args.ClipRectangle, pen, drawingMethod);
          }
          catch (Exception err)
          {
            args.Graphics.DrawString(
              err.GetType().Name + ": " + err.Message,
              new Font(FontFamily.GenericMonospace, 10),
              new SolidBrush(pen.Color),
              0f, 0f);
          }
        }
      }

      #endregion

      public void PaintMarkers(PaintEventArgs args)
      {
        paintMarkers(args);
      }

      #region autoscale

      [Obsolete()]
      public void AutoScaleXNow()
      {
        if (signalView.autoScaleX)
          signalView.autoScaleXNow();
      }

      public void AutoScaleYNow()
      {
        if (autoScaleY)
          autoScaleYNow();
      }

      #endregion

      #endregion

      #endregion

      public override string ToString()
      {
        return this.GetType().Name + " { Name: " + Name + 
          ",Color: " + pen.Color.ToString() + 
          ",Signal: " + (signal == null ? "null" : signal.ToString()) + 
          " }";
      }

      #region EventHandler invokers

      protected void OnAxisYChanged(EventArgs args)
      {
        try
        {
          if (AxisYChanged != null)
            AxisYChanged(this, args);
        }
        catch (Exception err) { ; }
      }

      protected void OnRangeXChanged(object sender, EventArgs args)
      {
        OnResize(null);

        try
        {
          if (RangeXChanged != null)
            RangeXChanged(this, args);
        }
        catch (Exception err) { ; }
      }

      protected void OnRangeYChanged(object sender, EventArgs args)
      {
        OnResize(null);

        try
        {
          if (RangeYChanged != null)
            RangeYChanged(this, args);
        }
        catch (Exception err) { ; }
      }

      #endregion

      #region private methods

      /// <summary>
      /// Y extent of the data inside the visible x window. Signal1 and XYSignal compute it for that
      /// window; other signals give their whole y range. A NaN pair means no signal, no samples or
      /// no overlap with the view's x range, and callers test for it.
      /// </summary>
      internal RangeD GetVisibleRangeY()
      {
        RangeD rangeX = signalView.rangeX;

        if (signal != null)
          if (signal.Length > 0)
            if (rangeX.Intersects(signal.RangeX))
            {
              RangeD visRangeX = rangeX.Intersection(signal.RangeX);
              RangeD visRangeY;

              if (signal is Signal1)
                visRangeY = ((Signal1)signal).GetRangeY(visRangeX);
              else if (signal is XYSignal)
                visRangeY = ((XYSignal)signal).GetRangeY(visRangeX);
              else
                visRangeY = signal.RangeY;

              return visRangeY;
            }

        return new RangeD(double.NaN, double.NaN);
      }

      /// <summary>
      /// Without an axis, the channel's own range is set from its visible data with margin, or to
      /// 0..1 without data; flat data at 5 gives 4.5..5.5. On an axis, the visible ranges of all
      /// channels on it are united, given a margin unless the span is infinite, set on the axis
      /// control and copied into each of those channels' ranges.
      /// </summary>
      protected void autoScaleYNow()
      {
        RangeD rangeY;
        double l;

        if (yAxis == null)
        {
          rangeY = GetVisibleRangeY();
          if (double.IsNaN(rangeY.Low) || double.IsNaN(rangeY.High))
          {
            this.rangeY.Set(0, 1);
            return;
          }
          l = rangeY.Length / 2;
          if (l == 0)
          {
            this.rangeY.Set(rangeY.Low - 0.5, rangeY.Low + 0.5);
            return;
          }
          this.rangeY.Set(
            rangeY.Low - signalView.signal1RangeYMargin * l,
            rangeY.High + signalView.signal1RangeYMargin * l);
        }
        else
        {
          RangeD r = null;

          for (int i = 0; i < signalView.channel.Count; i++)
            if (signalView.channel[i].yAxis == yAxis)
            {
              RangeD visRangeY = signalView.channel[i].GetVisibleRangeY();
              if (!double.IsNaN(visRangeY.Low) && !double.IsNaN(visRangeY.High))
              {
                if (r == null)
                  r = visRangeY.Clone();
                else
                  r = r.Union(visRangeY, false);
              }
            }

          if (r == null || double.IsNaN(r.Low) || double.IsNaN(r.High))
            r = new RangeD(0, 1);
          else if (!double.IsInfinity(r.Length))
          {
            l = r.Length / 2;
            if (l == 0)
              r.Set(r.Low - 0.5, r.Low + 0.5);
            else
              r.Set(
                r.Low - signalView.signal1RangeYMargin * l,
                r.High + signalView.signal1RangeYMargin * l);
          }

          yAxis.control.Range = r;

          for (int i = 0; i < signalView.channel.Count; i++)
            if (signalView.channel[i].yAxis == yAxis)
              signalView.channel[i].rangeY.Set(r);
        }
      }

      #endregion

      #region overridden events

      /// <summary>
      /// On invalidation the cached path and the offset and scale are dropped, so the next paint
      /// recomputes both from the current ranges and size.
      /// </summary>
      protected override void OnInvalidate(EventArgs args)
      {
        drawingCache.Valid = false;
        drawingOffsetScaleValid = false;
      }

      /// <summary>
      /// Cached mapping from values to pixels, rebuilt lazily by CalcDrawingOffsetScale.
      /// </summary>
      bool drawingOffsetScaleValid = false;

      double drawingOffset, drawingScale;
      double drawingDataOffset, drawingDataScale;

      struct DrawingCache
      {
        public bool Valid;
        public GraphicsPath Data;
      }

      DrawingCache drawingCache;

      /// <summary>
      /// Pixels per y unit are negative because screen y grows downwards. Example: top 0, bottom
      /// 100 and y range 0..10 give scale −10 and offset 100, so y = 5 lands at 50. The data offset
      /// and scale fold in the signal's OffsetY and ScaleY, so a raw sample r lands at Bottom +
      /// (OffsetY + r·ScaleY − Low)·scale. Offsets are truncated to whole pixels.
      /// </summary>
      protected void CalcDrawingOffsetScale()
      {
        Rectangle clientRectangle = ClientRectangle;

        drawingScale = ((double)clientRectangle.Top - (double)clientRectangle.Bottom) / rangeY.Length;
        drawingOffset = (int)((double)clientRectangle.Bottom - rangeY.Low * drawingScale);

        if (signal != null)
        {
          drawingDataScale = signal.ScaleY * drawingScale;
          drawingDataOffset = (int)((double)clientRectangle.Bottom - (rangeY.Low - signal.OffsetY) * drawingScale);
        }
        else
        {
          drawingDataScale = double.NaN;
          drawingDataOffset = double.NaN;
        }

        drawingOffsetScaleValid = true;
      }

      /// <summary>
      /// Resizing is handled as a full invalidation.
      /// </summary>
      protected override void OnResize(EventArgs e)
      {
        Invalidate();
      }

      #endregion

      #region event invokers

      protected virtual void OnChanged(EventArgs args)
      {
        try
        {
          if (Changed != null)
            Changed(this, args);
        }
        catch (Exception err) { ; }
      }

      /// <summary>
      /// A data change in the signal takes the same route as assigning a new signal: unit update,
      /// invalidation and the SignalChanged event the view rescales on.
      /// </summary>
      protected void signal_Changed(object sender, EventArgs args)
      {
        OnSignalChanged(null);
      }

      protected virtual void OnSignalChanged(EventArgs args)
      {
        if (signal != null)
          if (yAxis != null)
            yAxis.control.Unit = signal.UnitY;

        OnResize(null);

        try
        {
          if (SignalChanged != null)
            SignalChanged(this, args);
        }
        catch (Exception err) { ; }
      }

      #endregion

      #region overridden events

      /// <summary>
      /// Offset and scale are recomputed only after an invalidation, then the signal is drawn.
      /// </summary>
      protected override void OnPaint(PaintEventArgs args)
      {
        try
        {
          if (!drawingOffsetScaleValid)
            CalcDrawingOffsetScale();

          paintSignal(args);
        }
        catch (Exception err)
        {
          ;
        }
      }

      protected override void OnPaintBackground(PaintEventArgs args)
      {
        args.Graphics.FillRectangle(
          new SolidBrush(BackColor), args.ClipRectangle);
      }

      #endregion

      #region protected methods

      #region signal drawing methods

      /// <summary>
      /// Paints a signal of int16 type.
      /// </summary>

      protected GraphicsPath paintSignal(SignalS s, PaintEventArgs args, double offset, double scale)
      {
        Graphics g = args.Graphics;
        Rectangle clipRectangle = args.ClipRectangle;
        Rectangle clientRect;
        clientRect = ClientRectangle;
        // The drawing area is shifted one pixel to the right; the x positions below are computed
        // from it.
        clientRect = new Rectangle(clientRect.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
        GraphicsPath gp = new GraphicsPath();

        // Builds the path in screen coordinates. The visible part of the signal is found in x
        // units, sample indexes and pixel columns; with more samples than columns each column is
        // reduced to a min-max bar or an average, otherwise consecutive samples are joined by
        // lines. Null means no part of the signal is visible.
        RangeD viewRangeX = signalView.rangeX;
        RangeD signalRangeX = s.RangeX;

        if (!signalRangeX.Intersects(viewRangeX))
          return null;

        RangeD visibleRangeX = signalRangeX.Intersection(viewRangeX);
        // Visible window as sample indexes and as pixel columns. Example: view 0..10 over a
        // 200-pixel-wide area starting at 1, with the signal at 5..20, gives columns 1 + 0.5·200 =
        // 101 to 201.
        RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
        RangeI visibleScreenRangeX = new RangeI(
          (int)(clientRect.Left + (visibleRangeX.Low - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)),
          (int)(clientRect.Left + (visibleRangeX.High - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)));

        if (visibleScreenRangeX.Length == 0)
          return null;

        RangeI visibleScreenRangeX2 = visibleScreenRangeX;

        // Dense case: more samples than pixel columns. Example: 10 000 samples across 500 columns
        // take this branch, while 300 samples across 500 columns draw lines.
        if (visibleSignalRangeX.Length > visibleScreenRangeX.Length)
        {
          int low0, high1, low1;

          float visibleSignalScreenRatio = (float)visibleSignalRangeX.Length / (visibleScreenRangeX.Length + 1);

          if (drawingMethod == DrawingMethods.MinMax)
          {
            // Both screen ranges are the same here, so the fraction is 0 and high1 starts one
            // before the first visible sample; the first column then starts at that sample.
            high1 = (int)(visibleSignalRangeX.Low + (double)(visibleScreenRangeX2.Low - visibleScreenRangeX.Low) / visibleScreenRangeX2.Length * visibleSignalRangeX.Length) - 1;

            RangeI range = new RangeI();
            // The first sample stands in for the previous column when joining the first column.
            RangeI range0 = RangeI.Round(offset + ArrayTools.Range(s.Data, high1 + 1, high1 + 1) * scale);
            for (int x = visibleScreenRangeX2.Low; x <= visibleScreenRangeX2.High; x++)
            {
              low1 = high1 + 1;
              // Column x ends at sample Low + (x + 1 − first column)·N/(Length + 1) and starts
              // after the previous column's end. Example: samples from 0, N = 1000 and Length + 1
              // = 100 give column 0 samples 0..10 and column 1 samples 11..20.
              high1 = (int)(visibleSignalRangeX.Low + (double)(x + 1 - visibleScreenRangeX.Low) * visibleSignalRangeX.Length / (visibleScreenRangeX2.Length + 1));
              // Minimum and maximum of the column's samples, mapped to pixels and rounded.
              range = RangeI.Round(offset + ArrayTools.Range(s.Data, low1, high1) * scale);

              // make lines continous
              if (!range.Intersects(range0))
              {
                // The gap between non-overlapping columns is split at its middle: the previous
                // column is extended to the midpoint and this one starts from there. Example:
                // previous 60..70 and current 40..50 give mid 55, a line at x − 1 from 60 to 55
                // and one at x from 56 to 50.
                if (range0.Low > range.High)
                {
                  int mid1 = (range0.Low + range.High) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.Low + 0, x - 1, mid1);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid1 + 1, x - 0, range.High + 0);
                }
                else if (range0.High < range.Low)
                {
                  int mid2 = (range0.High + range.Low) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.High + 0, x - 1, mid2);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid2 - 1, x - 0, range.Low + 0);
                }
              }
              else if (range.Length == 0)
              {
                gp.StartFigure();
                gp.AddLine(x - 1, range.Low, x - 0, range.Low);
              }

              // Vertical bar from the column's minimum to its maximum pixel.
              if (range.Length > 0)
              {
                gp.StartFigure();
                gp.AddLine(x, range.Low, x, range.High);
              }
              range0 = range;
            }
          }
          else if (drawingMethod == DrawingMethods.Average)
          {
            // Average: a polyline through the mean of each window of about ratio samples. The
            // first point averages the first half window; each following window runs from the
            // previous end to Low + (x + 0.5)·ratio, clamped to the last sample.
            high1 = visibleSignalRangeX.Low + (int)(visibleSignalScreenRatio / 2);
            int minNew, minOld = (int)(offset + ArrayTools.Average(s.Data, visibleSignalRangeX.Low, high1) * scale);

            for (int x = 1; x <= visibleScreenRangeX.Length; x++)
            {
              low0 = Math.Min(high1, s.Data.Length - 1);
              high1 = Math.Min(visibleSignalRangeX.Low + (int)((x + 0.5f) * visibleSignalScreenRatio), s.Data.Length - 1);

              minNew = minOld;
              minOld = (int)(offset + ArrayTools.Average(s.Data, low0, high1) * scale);

              gp.AddLine(visibleScreenRangeX2.Low + x - 1, minNew, visibleScreenRangeX2.Low + x, minOld);
            }
          }
          else
          {
            throw new BrivaVikException("Unknown drawing method.");
          }
        }
        else
        {
          // Sparse case: w is pixels per x unit and wt pixels per sample step, so sample ti is
          // placed at x1 + ti·wt.
          double w = clientRect.Width / viewRangeX.Length;
          float wt = (float)(w * s.ScaleX);

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          // If the first visible sample is not at the left edge, one earlier sample is included so
          // the line enters from the edge; one later sample is added at the right end while the
          // data has one.
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x0, x2, y2, yo;

          x2 = x1;
          yo = (int)(offset + s.Data[visibleSignalRangeX.Low] * scale);

          // Each segment joins the previous sample's point to the current one; the int casts keep
          // positions on whole pixels.
          for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x0 = x2;
            x2 = x1 + (int)(ti * wt);

            y2 = yo;
            yo = (int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale);

            gp.AddLine(x0, y2, x2, yo);
          }
        }

        return gp;
      }

      /// <summary>
      /// Paints a signal of sign int8 type.
      /// </summary>

      protected GraphicsPath paintSignal(SignalSB s, PaintEventArgs args, double offset, double scale)
      {
        Graphics g = args.Graphics;
        Rectangle clipRectangle = args.ClipRectangle;
        Rectangle clientRect;
        clientRect = ClientRectangle;
        clientRect = new Rectangle(clientRect.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
        GraphicsPath gp = new GraphicsPath();

        // Same steps as the int16 painter for 8-bit samples, plus the Dots method.
        RangeD viewRangeX = signalView.rangeX;
        RangeD signalRangeX = s.RangeX;

        if (!signalRangeX.Intersects(viewRangeX))
          return null;

        RangeD visibleRangeX = signalRangeX.Intersection(viewRangeX);
        RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
        RangeI visibleScreenRangeX = new RangeI(
          (int)(clientRect.Left + (visibleRangeX.Low - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)),
          (int)(clientRect.Left + (visibleRangeX.High - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)));

        if (visibleScreenRangeX.Length == 0)
          return null;

        RangeI visibleScreenRangeX2 = visibleScreenRangeX;

        // Dots draws every sample in the window as a zero-size ellipse, whatever the density; the
        // other methods work as in the int16 painter.
        if (drawingMethod == DrawingMethods.Dots)
        {
          double w = clientRect.Width / viewRangeX.Length;
          float wt = (float)(w * s.ScaleX);

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x2, y2;

          for (int ti = 0; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x2 = x1 + (int)(ti * wt);
            y2 = (int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale);
            gp.AddEllipse(x2, y2, 0, 0);
          }
        }
        else if (visibleSignalRangeX.Length > visibleScreenRangeX.Length)
        {
          int low0, high1, low1;

          float visibleSignalScreenRatio = (float)visibleSignalRangeX.Length / (visibleScreenRangeX.Length + 1);

          if (drawingMethod == DrawingMethods.MinMax)
          {
            high1 = (int)(visibleSignalRangeX.Low + (double)(visibleScreenRangeX2.Low - visibleScreenRangeX.Low) / visibleScreenRangeX2.Length * visibleSignalRangeX.Length) - 1;

            RangeI range = new RangeI();
            RangeI range0 = RangeI.Round(offset + ArrayTools.Range(s.Data, high1 + 1, high1 + 1) * scale);
            for (int x = visibleScreenRangeX2.Low; x <= visibleScreenRangeX2.High; x++)
            {
              low1 = high1 + 1;
              high1 = (int)(visibleSignalRangeX.Low + (double)(x + 1 - visibleScreenRangeX.Low) * visibleSignalRangeX.Length / (visibleScreenRangeX2.Length + 1));
              range = RangeI.Round(offset + ArrayTools.Range(s.Data, low1, high1) * scale);

              // make lines continous
              if (!range.Intersects(range0))
              {
                if (range0.Low > range.High)
                {
                  int mid1 = (range0.Low + range.High) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.Low + 0, x - 1, mid1);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid1 + 1, x - 0, range.High + 0);
                }
                else if (range0.High < range.Low)
                {
                  int mid2 = (range0.High + range.Low) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.High + 0, x - 1, mid2);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid2 - 1, x - 0, range.Low + 0);
                }
              }
              else if (range.Length == 0)
              {
                gp.StartFigure();
                gp.AddLine(x - 1, range.Low, x - 0, range.Low);
              }

              if (range.Length > 0)
              {
                gp.StartFigure();
                gp.AddLine(x, range.Low, x, range.High);
              }
              range0 = range;
            }
          }
          else if (drawingMethod == DrawingMethods.Average)
          {
            high1 = visibleSignalRangeX.Low + (int)(visibleSignalScreenRatio / 2);
            int minNew, minOld = (int)(offset + ArrayTools.Average(s.Data, visibleSignalRangeX.Low, high1) * scale);

            for (int x = 1; x <= visibleScreenRangeX2.Length; x++)
            {
              low0 = Math.Min(high1, s.Data.Length - 1);
              high1 = Math.Min(visibleSignalRangeX.Low + (int)((x + 0.5f) * visibleSignalScreenRatio), s.Data.Length - 1);

              minNew = minOld;
              minOld = (int)(offset + ArrayTools.Average(s.Data, low0, high1) * scale);

              gp.AddLine(visibleScreenRangeX2.Low + x - 1, minNew, visibleScreenRangeX2.Low + x, minOld);
            }
          }
          else
          {
            throw new BrivaVikException("Unknown drawing method.");
          }
        }
        else
        {
          double w = clientRect.Width / viewRangeX.Length;
          float wt = (float)(w * s.ScaleX);

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x0, x2, y2, yo;

          x2 = x1;
          yo = (int)(offset + s.Data[visibleSignalRangeX.Low] * scale);

          for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x0 = x2;
            x2 = x1 + (int)(ti * wt);

            y2 = yo;
            yo = (int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale);

            gp.AddLine(x0, y2, x2, yo);
          }
        }

        return gp;
      }

      protected GraphicsPath paintSignal(XYSignalD s, PaintEventArgs args, double offset, double scale)
      {
        Graphics g = args.Graphics;
        Rectangle clipRectangle = args.ClipRectangle;
        Rectangle clientRect;
        clientRect = ClientRectangle;
        clientRect = new Rectangle(clientRect.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
        GraphicsPath gp = new GraphicsPath();

        // Each sample is placed by its own x value through ConvertX rather than by a fixed step,
        // and only its Y is plotted. There is no dense reduction: Dots draws points and any other
        // method joins the samples with lines.
        RangeD viewRangeX = signalView.rangeX;
        RangeD signalRangeX = s.RangeX;

        if (!signalRangeX.Intersects(viewRangeX))
          return null;

        RangeD visibleRangeX = signalRangeX.Intersection(viewRangeX);
        RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
        RangeI visibleScreenRangeX = new RangeI(
          (int)(clientRect.Left + (visibleRangeX.Low - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)),
          (int)(clientRect.Left + (visibleRangeX.High - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)));

        if (visibleScreenRangeX.Length == 0)
          return null;

        if (drawingMethod == DrawingMethods.Dots)
        {
          double w = clientRect.Width / viewRangeX.Length;
          double wt = w * s.ScaleX;

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x2, y2;

          for (int ti = 0; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x2 = (int)(clientRect.Left + Math.Round((s.ConvertX(visibleSignalRangeX.Low + ti) - viewRangeX.Low) * w));
            y2 = (int)(offset + s.Data[visibleSignalRangeX.Low + ti].Y * scale);
            gp.AddEllipse(x2, y2, 0, 0);
          }
        }
        else
        {
          double w = clientRect.Width / viewRangeX.Length;
          double wt = w * s.ScaleX;

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x0, x2, y2, yo;

          x2 = x1;
          yo = (int)(offset + s.Data[visibleSignalRangeX.Low].Y * scale);

          for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x0 = x2;
            x2 = (int)(clientRect.Left + Math.Round((s.ConvertX(visibleSignalRangeX.Low + ti) - viewRangeX.Low) * w));

            y2 = yo;
            yo = (int)(offset + s.Data[visibleSignalRangeX.Low + ti].Y * scale);

            gp.AddLine(x0, y2, x2, yo);
          }
        }

        return gp;
      }

      /// <summary>
      /// Paints a signal of uint16 type.
      /// </summary>
      /// <param name="s">Signal.</param>
      /// <param name="args">Paint Event Arguments.</param>
      /// <param name="offset">Offset in pixels, of y value zero.</param>
      /// <param name="scale">Scale in pixels of y values.</param>
      /// <returns></returns>
      protected GraphicsPath paintSignal(SignalUS s, PaintEventArgs args, double offset, double scale)
      {
        Graphics g = args.Graphics;
        Rectangle clipRectangle = args.ClipRectangle;
        Rectangle clientRect;
        clientRect = ClientRectangle;
        clientRect = new Rectangle(clientRect.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
        GraphicsPath gp = new GraphicsPath();

        // Same steps as the int16 painter, for 16-bit unsigned samples.
        RangeD viewRangeX = signalView.rangeX;
        RangeD signalRangeX = s.RangeX;

        if (!signalRangeX.Intersects(viewRangeX))
          return null;

        RangeD visibleRangeX = signalRangeX.Intersection(viewRangeX);
        RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
        RangeI visibleScreenRangeX = new RangeI(
          (int)(clientRect.Left + (visibleRangeX.Low - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)),
          (int)(clientRect.Left + (visibleRangeX.High - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)));

        if (visibleScreenRangeX.Length == 0)
          return null;

        RangeI visibleScreenRangeX2 = visibleScreenRangeX;

        if (visibleSignalRangeX.Length > visibleScreenRangeX.Length)
        {
          int low0, high1, low1;

          float visibleSignalScreenRatio = (float)visibleSignalRangeX.Length / (visibleScreenRangeX.Length + 1);

          if (drawingMethod == DrawingMethods.MinMax)
          {
            high1 = (int)(visibleSignalRangeX.Low + (double)(visibleScreenRangeX2.Low - visibleScreenRangeX.Low) / visibleScreenRangeX2.Length * visibleSignalRangeX.Length) - 1;

            RangeI range = new RangeI();
            RangeI range0 = RangeI.Round(offset + ArrayTools.Range(s.Data, high1 + 1, high1 + 1) * scale);
            for (int x = visibleScreenRangeX2.Low; x <= visibleScreenRangeX2.High; x++)
            {
              low1 = high1 + 1;
              high1 = (int)(visibleSignalRangeX.Low + (double)(x + 1 - visibleScreenRangeX.Low) * visibleSignalRangeX.Length / (visibleScreenRangeX2.Length + 1));
              range = RangeI.Round(offset + ArrayTools.Range(s.Data, low1, high1) * scale);

              // make lines continous
              if (!range.Intersects(range0))
              {
                if (range0.Low > range.High)
                {
                  int mid1 = (range0.Low + range.High) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.Low + 0, x - 1, mid1);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid1 + 1, x - 0, range.High + 0);
                }
                else if (range0.High < range.Low)
                {
                  int mid2 = (range0.High + range.Low) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.High + 0, x - 1, mid2);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid2 - 1, x - 0, range.Low + 0);
                }
              }
              else if (range.Length == 0)
              {
                gp.StartFigure();
                gp.AddLine(x - 1, range.Low, x - 0, range.Low);
              }

              if (range.Length > 0)
              {
                gp.StartFigure();
                gp.AddLine(x, range.Low, x, range.High);
              }
              range0 = range;
            }
          }
          else if (drawingMethod == DrawingMethods.Average)
          {
            high1 = visibleSignalRangeX.Low + (int)(visibleSignalScreenRatio / 2);
            int minNew, minOld = (int)(offset + ArrayTools.Average(s.Data, visibleSignalRangeX.Low, high1) * scale);

            for (int x = 1; x <= visibleScreenRangeX2.Length; x++)
            {
              low0 = Math.Min(high1, s.Data.Length - 1);
              high1 = Math.Min(visibleSignalRangeX.Low + (int)((x + 0.5f) * visibleSignalScreenRatio), s.Data.Length - 1);

              minNew = minOld;
              minOld = (int)(offset + ArrayTools.Average(s.Data, low0, high1) * scale);

              gp.AddLine(visibleScreenRangeX2.Low + x - 1, minNew, visibleScreenRangeX2.Low + x, minOld);
            }
          }
          else
          {
            throw new BrivaVikException("Unknown drawing method.");
          }
        }
        else
        {
          double w = clientRect.Width / viewRangeX.Length;
          float wt = (float)(w * s.ScaleX);

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x0, x2, y2, yo;

          x2 = x1;
          yo = (int)(offset + s.Data[visibleSignalRangeX.Low] * scale);

          for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x0 = x2;
            x2 = x1 + (int)(ti * wt);

            y2 = yo;
            yo = (int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale);

            gp.AddLine(x0, y2, x2, yo);
          }
        }

        return gp;
      }

      /// <summary>
      /// Paints an int32 signal.
      /// </summary>
      /// <param name="s"></param>
      /// <param name="args"></param>
      /// <param name="offset"></param>
      /// <param name="scale"></param>
      /// <returns></returns>
      protected GraphicsPath paintSignal(BrivaVik.Signals.SignalI s, PaintEventArgs args, double offset, double scale)
      {
        Graphics g = args.Graphics;
        Rectangle clipRectangle = args.ClipRectangle;
        Rectangle clientRect;
        clientRect = ClientRectangle;
        clientRect = new Rectangle(clientRect.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
        GraphicsPath gp = new GraphicsPath();

        // Same steps as the int16 painter, for 32-bit integer samples.
        RangeD viewRangeX = signalView.rangeX;
        RangeD signalRangeX = s.RangeX;

        if (!signalRangeX.Intersects(viewRangeX))
          return null;

        RangeD visibleRangeX = signalRangeX.Intersection(viewRangeX);
        RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
        RangeI visibleScreenRangeX = new RangeI(
          (int)(clientRect.Left + (visibleRangeX.Low - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)),
          (int)(clientRect.Left + (visibleRangeX.High - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)));

        if (visibleScreenRangeX.Length == 0)
          return null;

        RangeI visibleScreenRangeX2 = visibleScreenRangeX;

        if (visibleSignalRangeX.Length > visibleScreenRangeX.Length)
        {
          int low0, high1, low1;

          float visibleSignalScreenRatio = (float)visibleSignalRangeX.Length / (visibleScreenRangeX.Length + 1);

          if (drawingMethod == DrawingMethods.MinMax)
          {
            high1 = (int)(visibleSignalRangeX.Low + (double)(visibleScreenRangeX2.Low - visibleScreenRangeX.Low) / visibleScreenRangeX2.Length * visibleSignalRangeX.Length) - 1;

            RangeI range = new RangeI();
            RangeI range0 = RangeI.Round(offset + ArrayTools.Range(s.Data, high1 + 1, high1 + 1) * scale);
            for (int x = visibleScreenRangeX2.Low; x <= visibleScreenRangeX2.High; x++)
            {
              low1 = high1 + 1;
              high1 = (int)(visibleSignalRangeX.Low + (double)(x + 1 - visibleScreenRangeX.Low) * visibleSignalRangeX.Length / (visibleScreenRangeX2.Length + 1));
              range = RangeI.Round(offset + ArrayTools.Range(s.Data, low1, high1) * scale);

              // make lines continous
              if (!range.Intersects(range0))
              {
                if (range0.Low > range.High)
                {
                  int mid1 = (range0.Low + range.High) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.Low + 0, x - 1, mid1);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid1 + 1, x - 0, range.High + 0);
                }
                else if (range0.High < range.Low)
                {
                  int mid2 = (range0.High + range.Low) / 2;
                  gp.StartFigure();
                  gp.AddLine(x - 1, range0.High + 0, x - 1, mid2);
                  gp.StartFigure();
                  gp.AddLine(x - 0, mid2 - 1, x - 0, range.Low + 0);
                }
              }
              else if (range.Length == 0)
              {
                gp.StartFigure();
                gp.AddLine(x - 1, range.Low, x - 0, range.Low);
              }

              if (range.Length > 0)
              {
                gp.StartFigure();
                gp.AddLine(x, range.Low, x, range.High);
              }
              range0 = range;
            }
          }
          else if (drawingMethod == DrawingMethods.Average)
          {
            high1 = visibleSignalRangeX.Low + (int)(visibleSignalScreenRatio / 2);
            int minNew, minOld = (int)(offset + ArrayTools.Average(s.Data, visibleSignalRangeX.Low, high1) * scale);

            for (int x = 1; x <= visibleScreenRangeX2.Length; x++)
            {
              low0 = Math.Min(high1, s.Data.Length - 1);
              high1 = Math.Min(visibleSignalRangeX.Low + (int)((x + 0.5f) * visibleSignalScreenRatio), s.Data.Length - 1);

              minNew = minOld;
              minOld = (int)(offset + ArrayTools.Average(s.Data, low0, high1) * scale);

              gp.AddLine(visibleScreenRangeX2.Low + x - 1, minNew, visibleScreenRangeX2.Low + x, minOld);
            }
          }
          else
          {
            throw new BrivaVikException("Unknown drawing method.");
          }
        }
        else
        {
          double w = clientRect.Width / viewRangeX.Length;
          float wt = (float)(w * s.ScaleX);

          int x1;
          x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
          {
            visibleSignalRangeX.Low -= 1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
          }
          visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

          int x0, x2, y2, yo;

          x2 = x1;
          yo = (int)(offset + s.Data[visibleSignalRangeX.Low] * scale);

          for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
          {
            x0 = x2;
            x2 = x1 + (int)(ti * wt);

            y2 = yo;
            yo = (int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale);

            gp.AddLine(x0, y2, x2, yo);
          }
        }

        return gp;
      }

      /// <summary>
      /// Paints a signal of float type.
      /// </summary>

      protected GraphicsPath paintSignal(SignalF s, PaintEventArgs args, double offset, double scale)
      {
        // The signal is locked for the whole build, so code that locks the same signal object
        // while changing it waits until the path is done.
        lock (s)
        {
          Graphics g = args.Graphics;
          Rectangle clipRectangle = args.ClipRectangle;
          Rectangle clientRectangle = ClientRectangle;
          Rectangle clientRect = new Rectangle(clientRectangle.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
          // Bounds used to clamp the points of the line drawing into the drawing area.
          RangeI clientRectRangeY = new RangeI(clientRect.Top, clientRect.Bottom);
          RangeI clientRectRangeX = new RangeI(clientRect.Left, clientRect.Right);
          GraphicsPath path = new GraphicsPath();

          RangeD visibleRangeX1 = signalView.rangeX;
          RangeD signalRangeX = s.RangeX;

          if (!signalRangeX.Intersects(visibleRangeX1))
            return null;

          RangeD visibleRangeX = signalRangeX.Intersection(visibleRangeX1);
          RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
          RangeI visibleScreenRangeX = new RangeI(
            (int)(clientRect.Left + (visibleRangeX.Low - visibleRangeX1.Low) * clientRect.Width / visibleRangeX1.Length),
            (int)(clientRect.Left + (visibleRangeX.High - visibleRangeX1.Low) * clientRect.Width / visibleRangeX1.Length));

          if (visibleScreenRangeX.Length == 0)
            return null;

          RangeI visibleScreenRangeX2 = visibleScreenRangeX;

          if (visibleSignalRangeX.Length > visibleScreenRangeX.Length)
          {
            int low0, high1, low1;

            float visibleSignalScreenRatio = (float)visibleSignalRangeX.Length / (visibleScreenRangeX.Length + 1);

            if (drawingMethod == DrawingMethods.MinMax)
            {
              high1 = (int)(visibleSignalRangeX.Low + (double)(visibleScreenRangeX2.Low - visibleScreenRangeX.Low) / visibleScreenRangeX2.Length * visibleSignalRangeX.Length) - 1;

              RangeI range = new RangeI();
              RangeI range0 = RangeI.Round(offset + ArrayTools.Range(s.Data, high1 + 1, high1 + 1) * scale);
              for (int x = visibleScreenRangeX2.Low; x <= visibleScreenRangeX2.High; x++)
              {
                low1 = high1 + 1;
                high1 = (int)(visibleSignalRangeX.Low + (double)(x + 1 - visibleScreenRangeX.Low) * visibleSignalRangeX.Length / (visibleScreenRangeX2.Length + 1));
                range = RangeI.Round(offset + ArrayTools.Range(s.Data, low1, high1) * scale);

                // make lines continous
                if (!range.Intersects(range0))
                {
                  if (range0.Low > range.High)
                  {
                    int mid1 = (range0.Low + range.High) / 2;
                    path.StartFigure();
                    path.AddLine(x - 1, range0.Low + 0, x - 1, mid1);
                    path.StartFigure();
                    path.AddLine(x - 0, mid1 + 1, x - 0, range.High + 0);
                  }
                  else if (range0.High < range.Low)
                  {
                    int mid2 = (range0.High + range.Low) / 2;
                    path.StartFigure();
                    path.AddLine(x - 1, range0.High + 0, x - 1, mid2);
                    path.StartFigure();
                    path.AddLine(x - 0, mid2 - 1, x - 0, range.Low + 0);
                  }
                }
                else if (range.Length == 0)
                {
                  path.StartFigure();
                  path.AddLine(x - 1, range.Low, x - 0, range.Low);
                }

                if (range.Length > 0)
                {
                  path.StartFigure();
                  path.AddLine(x, range.Low, x, range.High);
                }
                range0 = range;
              }
            }
            else if (drawingMethod == DrawingMethods.Average)
            {
              high1 = visibleSignalRangeX.Low + (int)(visibleSignalScreenRatio / 2);
              int minNew, minOld = (int)(offset + ArrayTools.Average(s.Data, visibleSignalRangeX.Low, high1) * scale);

              for (int x = 1; x <= visibleScreenRangeX2.Length; x++)
              {
                low0 = Math.Min(high1, s.Data.Length - 1);
                high1 = Math.Min(visibleSignalRangeX.Low + (int)((x + 0.5f) * visibleSignalScreenRatio), s.Data.Length - 1);

                minNew = minOld;
                minOld = (int)(offset + ArrayTools.Average(s.Data, low0, high1) * scale);

                path.AddLine(visibleScreenRangeX2.Low + x - 1, minNew, visibleScreenRangeX2.Low + x, minOld);
              }
            }
            else
            {
              throw new BrivaVikException("Unknown drawing method.");
            }
          }
          else
          {
            double w = clientRect.Width / visibleRangeX1.Length;
            float wt = (float)(w * s.ScaleX);

            int x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - visibleRangeX1.Low) * w);
            if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
            {
              visibleSignalRangeX.Low -= 1;
              x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - visibleRangeX1.Low) * w);
            }
            visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

            // Unlike the other painters, the sparse case clamps each point to the drawing area, so
            // out-of-range values run along its edge.
            int x2x = clientRectRangeX.Limit(x1);
            int y2x = clientRectRangeY.Limit((int)(offset + s.Data[visibleSignalRangeX.Low] * scale));

            for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
            {
              int x1x = x2x;
              x2x = clientRectRangeX.Limit(x1 + (int)(ti * wt));

              int y1x = y2x;
              y2x = clientRectRangeY.Limit((int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale));

              path.AddLine(x1x, y1x, x2x, y2x);
            }
          }

          return path;
        }
      }

      /// <summary>
      /// Paints a signal of double type.
      /// </summary>

      protected GraphicsPath paintSignal(SignalD s, PaintEventArgs args, double offset, double scale)
      {
        // Locked like the float painter; otherwise the same steps as the int16 painter, without
        // clamping.
        lock (s)
        {
          Graphics g = args.Graphics;
          Rectangle clipRectangle = args.ClipRectangle;
          Rectangle clientRectangle = ClientRectangle;
          Rectangle clientRect = new Rectangle(clientRectangle.X + 1, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
          GraphicsPath gp = new GraphicsPath();

          RangeD viewRangeX = signalView.rangeX;
          RangeD signalRangeX = s.RangeX;

          if (!signalRangeX.Intersects(viewRangeX))
            return null;

          RangeD visibleRangeX = signalRangeX.Intersection(viewRangeX);
          RangeI visibleSignalRangeX = new RangeI(s.ConvertX(visibleRangeX.Low), s.ConvertX(visibleRangeX.High));
          RangeI visibleScreenRangeX = new RangeI(
            (int)(clientRect.Left + (visibleRangeX.Low - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)),
            (int)(clientRect.Left + (visibleRangeX.High - viewRangeX.Low) / viewRangeX.Length * (clientRect.Right - clientRect.Left)));

          if (visibleScreenRangeX.Length == 0)
            return null;

          RangeI visibleScreenRangeX2 = visibleScreenRangeX;

          if (visibleSignalRangeX.Length > visibleScreenRangeX.Length)
          {
            int low0, high1, low1;

            float visibleSignalScreenRatio = (float)visibleSignalRangeX.Length / (visibleScreenRangeX.Length + 1);

            if (drawingMethod == DrawingMethods.MinMax)
            {
              high1 = (int)(visibleSignalRangeX.Low + (double)(visibleScreenRangeX2.Low - visibleScreenRangeX.Low) / visibleScreenRangeX2.Length * visibleSignalRangeX.Length) - 1;

              RangeI range = new RangeI();
              RangeI range0 = RangeI.Round(offset + ArrayTools.Range(s.Data, high1 + 1, high1 + 1) * scale);
              for (int x = visibleScreenRangeX2.Low; x <= visibleScreenRangeX2.High; x++)
              {
                low1 = high1 + 1;
                high1 = (int)(visibleSignalRangeX.Low + (double)(x + 1 - visibleScreenRangeX.Low) * visibleSignalRangeX.Length / (visibleScreenRangeX2.Length + 1));
                range = RangeI.Round(offset + ArrayTools.Range(s.Data, low1, high1) * scale);

                // make lines continous
                if (!range.Intersects(range0))
                {
                  if (range0.Low > range.High)
                  {
                    int mid1 = (range0.Low + range.High) / 2;
                    gp.StartFigure();
                    gp.AddLine(x - 1, range0.Low + 0, x - 1, mid1);
                    gp.StartFigure();
                    gp.AddLine(x - 0, mid1 + 1, x - 0, range.High + 0);
                  }
                  else if (range0.High < range.Low)
                  {
                    int mid2 = (range0.High + range.Low) / 2;
                    gp.StartFigure();
                    gp.AddLine(x - 1, range0.High + 0, x - 1, mid2);
                    gp.StartFigure();
                    gp.AddLine(x - 0, mid2 - 1, x - 0, range.Low + 0);
                  }
                }
                else if (range.Length == 0)
                {
                  gp.StartFigure();
                  gp.AddLine(x - 1, range.Low, x - 0, range.Low);
                }

                if (range.Length > 0)
                {
                  gp.StartFigure();
                  gp.AddLine(x, range.Low, x, range.High);
                }
                range0 = range;
              }
            }
            else if (drawingMethod == DrawingMethods.Average)
            {
              high1 = visibleSignalRangeX.Low + (int)(visibleSignalScreenRatio / 2);
              int minNew, minOld = (int)(offset + ArrayTools.Average(s.Data, visibleSignalRangeX.Low, high1) * scale);

              for (int x = 1; x <= visibleScreenRangeX2.Length; x++)
              {
                low0 = Math.Min(high1, s.Data.Length - 1);
                high1 = Math.Min(visibleSignalRangeX.Low + (int)((x + 0.5f) * visibleSignalScreenRatio), s.Data.Length - 1);

                minNew = minOld;
                minOld = (int)(offset + ArrayTools.Average(s.Data, low0, high1) * scale);

                gp.AddLine(visibleScreenRangeX2.Low + x - 1, minNew, visibleScreenRangeX2.Low + x, minOld);
              }
            }
            else
            {
              throw new BrivaVikException("Unknown drawing method.");
            }
          }
          else
          {
            double w = clientRect.Width / viewRangeX.Length;
            float wt = (float)(w * s.ScaleX);

            int x1;
            x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
            if (x1 > clientRect.Left && visibleSignalRangeX.Low > 0)
            {
              visibleSignalRangeX.Low -= 1;
              x1 = clientRect.Left + (int)Math.Round((s.ConvertX(visibleSignalRangeX.Low) - viewRangeX.Low) * w);
            }
            visibleSignalRangeX.High = Math.Min(s.Data.Length - 1, visibleSignalRangeX.High + 1);

            int x0, x2, y2, yo;

            x2 = x1;
            yo = (int)(offset + s.Data[visibleSignalRangeX.Low] * scale);

            for (int ti = 1; ti < visibleSignalRangeX.Length + 1; ti++)
            {
              x0 = x2;
              x2 = x1 + (int)(ti * wt);

              y2 = yo;
              yo = (int)(offset + s.Data[visibleSignalRangeX.Low + ti] * scale);

              gp.AddLine(x0, y2, x2, yo);
            }
          }

          return gp;
        }
      }

      /// <summary>
      /// Paints Markers.
      /// </summary>

      protected void paintMarkers(PaintEventArgs args)
      {
        MarkerScreenArgs marg = new MarkerScreenArgs(ClientRectangle, signalView.rangeX, rangeY);

        foreach (Marker m in marker)
          if (m != null)
            if (signalView.rangeX.Intersects(m.RangeX))
              if (rangeY.Intersects(m.RangeY))
                m.Paint(args, marg);
      }

      #endregion

      #endregion

      #region event handlers

      private void markerX_Changed(object sender, EventArgs e)
      {
        Invalidate();
      }

      private void markerY_Changed(object sender, EventArgs e)
      {
        Invalidate();
      }

      private void marker_Changed(object sender, EventArgs e)
      {
        Invalidate();
      }

      #endregion

      System.Drawing.Rectangle IMarkerCanvas.DisplayRectangle
      {
        get { return this.ClientRectangle; }
      }

      public Point SignalToScreen(PointD p)
      {
        return new Point(
          SignalToScreenX(p.X),
          SignalToScreenY(p.Y));
      }

      /// <summary>
      /// Normalised so the rectangle has positive size whichever corner maps higher; y is flipped,
      /// so rangeY.High gives the top edge.
      /// </summary>
      public Rectangle SignalToScreen(RangeD rangeX, RangeD rangeY)
      {
        Point p1 = SignalToScreen(new PointD(rangeX.Low, rangeY.Low));
        Point p2 = SignalToScreen(new PointD(rangeX.High, rangeY.High));

        return new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p1.X - p2.X), Math.Abs(p1.Y - p2.Y));
      }

      /// <summary>
      /// Clamps into the view x range and rounds. Example: range 0..10 over a rectangle 200 wide at
      /// left 5 maps 2.5 to 55 and 12 to 205.
      /// </summary>
      public int SignalToScreenX(double x)
      {
        Rectangle clientRect = signalView.channelRectangle;
        RangeD rangeX = RangeX;

        x = rangeX.Limit(x);
        return (int)Math.Round((x - rangeX.Low) * clientRect.Width / rangeX.Length + clientRect.Left);
      }

      public RangeI SignalToScreenX(RangeD rangeX)
      {
        return new RangeI(SignalToScreenX(rangeX.Low), SignalToScreenX(rangeX.High));
      }

      /// <summary>
      /// Uses the cached offset and scale, computed first if needed, so it agrees with the drawn
      /// signal; values are clamped into the y range. Example: with scale −10 and offset 100, y = 5
      /// gives 50.
      /// </summary>
      public int SignalToScreenY(double y)
      {
        if (!drawingOffsetScaleValid)
          CalcDrawingOffsetScale();

        y = RangeY.Limit(y);
        return (int)Math.Round(drawingOffset + y * drawingScale);
      }

      public RangeI SignalToScreenY(RangeD rangeY)
      {
        return new RangeI(SignalToScreenY(rangeY.Low), SignalToScreenY(rangeY.High));
      }

      /// <summary>
      /// Unlike ScreenToSignal there is no bounds check, so pixels outside the rectangle give
      /// values outside the x range.
      /// </summary>
      public double ScreenToSignalX(int x)
      {
        Rectangle clientRect = signalView.channelRectangle;
        RangeD rangeX = RangeX;

        return rangeX.Low + (double)(x - clientRect.Left) / clientRect.Width * rangeX.Length;
      }

      public RangeD ScreenToSignalX(RangeI rangeX)
      {
        return new RangeD(ScreenToSignalX(rangeX.Low), ScreenToSignalX(rangeX.High));
      }

      /// <summary>
      /// Inverse of SignalToScreenY without clamping. Example: with offset 100 and scale −10, pixel
      /// 50 gives 5.
      /// </summary>
      public double ScreenToSignalY(int y)
      {
        if (!drawingOffsetScaleValid)
          CalcDrawingOffsetScale();

        return (y - drawingOffset) / drawingScale;
      }

      public RangeD ScreenToSignalY(RangeI rangeY)
      {
        return new RangeD(ScreenToSignalY(rangeY.Low), ScreenToSignalY(rangeY.High));
      }

      bool ISignalViewChannel.Visible
      {
        get { return base.Visible; }
        set { base.Visible = value; }
      }
    }

    #endregion

    #region class ChannelCollection

    public sealed class ChannelCollection : IList<ISignalViewChannel>
    {
      private SignalView signalView;

      internal ChannelCollection(SignalView signalView)
      {
        this.signalView = signalView;
      }

      #region IList<ISignalViewChannel> Members

      public int IndexOf(ISignalViewChannel item)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public void Insert(int index, ISignalViewChannel item)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public void RemoveAt(int index)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public ISignalViewChannel this[int index]
      {
        get
        {
          throw new Exception("The method or operation is not implemented.");
        }
        set
        {
          throw new Exception("The method or operation is not implemented.");
        }
      }

      #endregion

      #region ICollection<ISignalViewChannel> Members

      public void Add(ISignalViewChannel item)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public void Clear()
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public bool Contains(ISignalViewChannel item)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public void CopyTo(ISignalViewChannel[] array, int arrayIndex)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      public int Count
      {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      public bool IsReadOnly
      {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      public bool Remove(ISignalViewChannel item)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      #endregion

      #region IEnumerable<ISignalViewChannel> Members

      public IEnumerator<ISignalViewChannel> GetEnumerator()
      {
        throw new Exception("The method or operation is not implemented.");
      }

      #endregion

      #region IEnumerable Members

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        throw new Exception("The method or operation is not implemented.");
      }

      #endregion
    }

    #endregion

    #region class MarkerCollection

    /// <summary>
    /// List view over the marker list of a view, channel or axis. It holds a reference to that
    /// owner's list, so changes made through it are what the owner paints; a channel's list also
    /// raises Changed, which redraws the channel.
    /// </summary>
    public sealed class MarkerCollection : IList<Marker>
    {
      private object parent;
      private IList<Marker> marker;

      #region Count

      public int Count
      {
        get { return marker.Count; }
      }

      #endregion

      #region this[int index]

      public Marker this[int index]
      {
        get
        {
          return marker[index];
        }
        set
        {
          throw new Exception("The method or operation is not implemented.");
        }
      }

      #endregion

      #region constructors

      /// <summary>
      /// The owner's type chooses which list is wrapped; any other owner is rejected.
      /// </summary>
      internal MarkerCollection(object parent)
      {
        this.parent = parent;

        if (parent is SignalView)
          this.marker = ((SignalView)parent).marker;
        else if (parent is SignalViewChannel)
          marker = ((SignalViewChannel)parent).marker;
        else if (parent is SignalView.SignalViewAxis)
          marker = ((SignalView.SignalViewAxis)parent).marker;
        else
          throw new ArgumentException("Unsupported argument value");
      }

      #endregion

      #region AddArea

      /// <summary>
      /// Adds an area marker.
      /// </summary>
      /// <param name="rangeX">X axis range of canvas</param>
      /// <param name="rangeY">Y axis range of canvas</param>

      public void AddArea(RangeD rangeX, RangeD rangeY)
      {
        // Builds an Area marker from the two ranges and adds it through Add, so it gets the same
        // canvas handling.
        Add(new Area(rangeX, rangeY));
      }

      #endregion

      #region AddVerticalBand

      public void AddVerticalBand(RangeD rangeX)
      {
        Add(new VerticalBand(rangeX));
      }

      #endregion

      #region AddHorisontalBand

      public void AddHorisontalBand(RangeD rangeY)
      {
        Add(new HorisontalBand(rangeY));
      }

      #endregion

      #region IndexOf

      public int IndexOf(Marker item)
      {
        return marker.IndexOf(item);
      }

      #endregion

      #region Insert

      public void Insert(int index, Marker item)
      {
        // Same canvas rule as Add.
        item.Canvas = parent as IMarkerCanvas ?? item.Canvas;
        marker.Insert(index, item);
      }

      #endregion

      #region RemoveAt

      public void RemoveAt(int index)
      {
        marker.RemoveAt(index);
      }

      #endregion

      #region Add

      /// <summary>
      /// A channel or axis owner becomes the marker's canvas, which places it on screen.
      /// </summary>
      public void Add(Marker item)
      {
        // An owner that is not an IMarkerCanvas leaves the marker's canvas as it was.
        item.Canvas = parent as IMarkerCanvas ?? item.Canvas;
        marker.Add(item);
      }

      #endregion

      #region Clear

      public void Clear()
      {
        marker.Clear();
      }

      #endregion

      #region Contains

      public bool Contains(Marker item)
      {
        return marker.Contains(item);
      }

      #endregion

      #region CopyTo

      public void CopyTo(Marker[] array, int arrayIndex)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      #endregion

      #region IsReadOnly

      public bool IsReadOnly
      {
        get { return false; }
      }

      #endregion

      #region Remove

      public bool Remove(Marker item)
      {
        return marker.Remove(item);
      }

      #endregion

      #region GetEnumerator

      public IEnumerator<Marker> GetEnumerator()
      {
        return marker.GetEnumerator();
      }

      #endregion

      #region IEnumerable.GetEnumerator

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return marker.GetEnumerator();
      }

      #endregion
    }

    #endregion
  }
}
