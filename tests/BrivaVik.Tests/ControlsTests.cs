/*
 * Drives a SignalView hosted in a 400×300 form through its drawing and mouse paths. The
 * constructor builds one auto-scaled channel holding a 0 to 1 ramp, and xUnit makes a fresh
 * instance per test and calls Dispose after it, so every test starts from that layout. The nested
 * View exposes the protected mouse handlers, layout and printing, so tests can replay drags and
 * find which pixels a signal point lands on. Two further tests cover the axis labels and the
 * unit-aware numeric box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrivaVik.Controls;
using BrivaVik.Ranges;
using BrivaVik.Signals;
using BrivaVik.Units;
using SimpleControls;
using Xunit;

// The forms of these tests and the visualizer's modal dialog share one UI thread under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrivaVik.Tests
{
    public class ControlsTests : IDisposable
    {
        /// <summary>A SignalView whose mouse handlers a test can call as the form would.</summary>
        class View : SignalView
        {
            public void Mouse(string what, Point p)
            {
                // Only "move" has no button. "down", "up" and "drag" carry the left button, so a
                // "drag" reaches OnMouseMove with the button held.
                MouseEventArgs args = new MouseEventArgs(what == "move" ? MouseButtons.None : MouseButtons.Left, 1, p.X, p.Y, 0);
                if (what == "down") OnMouseDown(args);
                else if (what == "up") OnMouseUp(args);
                else OnMouseMove(args);
            }

            public void Drag(Point from, Point to)
            {
                // Example: from (100,100) to (300,200) presses at the start, moves with the button
                // held through (200,150), then to (300,200), and releases there.
                Mouse("move", from);
                Mouse("down", from);
                Mouse("drag", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
                Mouse("drag", to);
                Mouse("up", to);
            }

            /// <summary>Prints into rect and gives the pixels of the points in that print.</summary>
            public Point[] Print(Graphics g, Rectangle rect, params PointD[] points)
            {
                // The layout is redone for rect before the points are mapped, so the pixels belong
                // to the print rather than the on-screen control. The parameterless DoLayout then
                // lays the view out for its own size again.
                PrintToGraphics(g, rect);
                DoLayout(rect);
                // Every point is mapped through channel 0's scaling.
                Point[] pixels = points.Select(p => SignalToScreen(0, p.X, p.Y)).ToArray();
                DoLayout();
                return pixels;
            }
        }

        readonly Form form = new Form { ClientSize = new Size(400, 300) };
        readonly View view = new View { Dock = DockStyle.Fill };

        /// <summary>
        /// The ramp has 101 samples at ScaleX 0.01, so it runs from 0 to 1 in X (time) and in Y
        /// (voltage). Showing the form and pumping events lets the view lay out before tests read
        /// ChannelRectangle.
        /// </summary>
        public ControlsTests()
        {
            form.Controls.Add(view);
            view.ChannelCount = 1;
            view.AxesY.Add(LeftRightAlignment.Left, Color.Black);
            view.Channel[0].AxisYIndex = 0;
            view.Channel[0].Signal = new SignalD(Enumerable.Range(0, 101).Select(i => i / 100.0).ToArray()) { ScaleX = 0.01, UnitX = StaticUnits.Time, UnitY = StaticUnits.Voltage };
            view.AutoScale = true;
            form.Show();
            Application.DoEvents();
        }

        public void Dispose() { form.Close(); form.Dispose(); }

        Point Inside(double fx, double fy)
        {
            // Example: with Left 40 and Width 300, fx 0.25 gives 40 + 75 = 115. The int cast
            // truncates.
            Rectangle r = view.ChannelRectangle;
            return new Point(r.Left + (int)(fx * r.Width), r.Top + (int)(fy * r.Height));
        }

        [Fact]
        public void ChannelsAreDrawnWhereTheDataPutsThem()
        {
            // The three channels (ramp, two-point SignalF and XY diagonal) must auto-scale to a
            // common X range of 0 to 1.
            view.ChannelCount = 3;
            view.Channel[1].Signal = new SignalF(new[] { 0f, 1f });
            view.Channel[2].Signal = new XYSignalD { Data = new[] { new PointD(0, 0), new PointD(1, 1) }, DataLength = 2 };
            view.AutoScale = true;
            Assert.Equal(0.0, view.RangeX.Low, 9);
            Assert.Equal(1.0, view.RangeX.High, 9);

            using (Bitmap bitmap = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                Point[] pixels = view.Print(g, new Rectangle(0, 0, 400, 300), new PointD(0.25, 0.25), new PointD(0.75, 0.75), new PointD(0.25, 0.75));
                // A point counts as drawn if any of the five pixels from two rows above to two
                // below is darker than half brightness, which absorbs rounding of line positions.
                // Points on the diagonal must be dark, and (0.25, 0.75) off it must stay light.
                Func<Point, bool> dark = p => Enumerable.Range(-2, 5).Any(d => bitmap.GetPixel(p.X, p.Y + d).GetBrightness() < 0.5f);
                Assert.True(dark(pixels[0]));
                Assert.True(dark(pixels[1]));
                Assert.False(dark(pixels[2]));
            }

            // A step from -1 to +1 at X 1000, drawn by averages, lies where its samples are at any zoom.
            view.ChannelCount = 1;
            view.Channel[0].DrawingMethod = DrawingMethods.Average;
            // Samples 0–999 are -1 and the rest +1. The unsigned copy is shifted up by 1 and given
            // OffsetY -1, and the long copy is scaled by 1000 with ScaleY 0.001, so every type
            // reads -1 or +1 in signal units.
            int[] step = Enumerable.Range(0, 2000).Select(i => i < 1000 ? -1 : 1).ToArray();
            foreach (Signal s in new Signal[] { new SignalD(step.Select(v => (double)v).ToArray()), new SignalF(step.Select(v => (float)v).ToArray()),
                new SignalS(step.Select(v => (short)v).ToArray()), new SignalSB(step.Select(v => (sbyte)v).ToArray()),
                new SignalUS(step.Select(v => (ushort)(v + 1)).ToArray()) { OffsetY = -1 }, new SignalI(step),
                new SignalL(step.Select(v => v * 1000L).ToArray()) { ScaleY = 0.001 } })
            {
                view.Channel[0].Signal = s;
                view.Channel[0].RangeY = new RangeD(-1.5, 1.5);
                // The first range shows 4000 X units over the plot, so many samples share a pixel;
                // the second zooms into the +1 half. The first two entries are the range, the rest
                // are probe Xs.
                foreach (double[] xs in new[] { new double[] { -2000, 2000, 250, 750, 1250, 1750 }, new double[] { 1200, 1800, 1210, 1790 } })
                    using (Bitmap bitmap = new Bitmap(400, 300))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        view.RangeX = new RangeD(xs[0], xs[1]);
                        g.Clear(Color.White);
                        // Each probe yields its true level at an even index, which must be dark,
                        // and the opposite level at an odd index, which must stay light. Example:
                        // X 250 gives (250, -1) dark and (250, 1) light.
                        PointD[] points = xs.Skip(2).SelectMany(x => new[] { new PointD(x, x < 1000 ? -1 : 1), new PointD(x, x < 1000 ? 1 : -1) }).ToArray();
                        Point[] pixels = view.Print(g, new Rectangle(0, 0, 400, 300), points);
                        for (int i = 0; i < pixels.Length; i++)
                            Assert.True(Enumerable.Range(-2, 5).Any(d => bitmap.GetPixel(pixels[i].X, pixels[i].Y + d).GetBrightness() < 0.5f) == (i % 2 == 0),
                                s.GetType().Name + " at " + points[i]);
                    }
            }

            // Removing the only axis leaves the channel pointing at no axis, -1.
            view.AxesY.RemoveAt(0);
            Assert.Equal(0, view.AxesY.Count);
            Assert.Equal(-1, view.Channel[0].AxisYIndex);

            // With the first of two axes hidden, the master axis is 1, which is no channel's index:
            // the grid takes that axis's range.
            view.AxesY.Add(LeftRightAlignment.Left, Color.Black);
            view.AxesY.Add(LeftRightAlignment.Left, Color.Black);
            view.Channel[0].AxisYIndex = 1;
            view.Channel[0].RangeY = new RangeD(-3, 3);
            view.AxesY[0].Visible = false;
            using (Bitmap bitmap = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(bitmap))
                view.Print(g, new Rectangle(0, 0, 400, 300));
            Assert.Equal(1, view.MasterYAxis);
#pragma warning disable 612
            // The master axis's range comes from the channel's -3 to 3 range.
            Assert.Equal(-3.0, view.RangeY.Low, 9);
#pragma warning restore 612
        }

        [Fact]
        public void ZoomDragNarrowsTheRangesToTheDraggedArea()
        {
            bool zoomed = false;
            view.MouseZoomed += delegate { zoomed = true; };
            view.MouseZooming = ScrollBars.Both;
            view.MouseMode = SignalView.MouseModes.Zoom;

            Point from = Inside(0.25, 0.25), to = Inside(0.75, 0.75);
            // Signal positions are read before the drag, because the drag changes the mapping.
            double xFrom = view.ScreenToSignal(0, from).X, xTo = view.ScreenToSignal(0, to).X;
            double yFrom = view.ScreenToSignal(0, from).Y, yTo = view.ScreenToSignal(0, to).Y;
            view.Drag(from, to);

            Assert.True(zoomed);
            Assert.Equal(xFrom, view.RangeX.Low, 6);
            Assert.Equal(xTo, view.RangeX.High, 6);
            // Screen Y grows downward, so the lower signal value can belong to either end; min and
            // max sort them.
            Assert.Equal(Math.Min(yFrom, yTo), view.Channel[0].RangeY.Low, 6);
            Assert.Equal(Math.Max(yFrom, yTo), view.Channel[0].RangeY.High, 6);
            Assert.Equal(SignalView.MouseModes.Zoom, view.MouseMode);

            // Zooming X by 2 halves the range length just set by the drag.
            view.ZoomX(2, false);
            Assert.Equal((xTo - xFrom) / 2, view.RangeX.Length, 6);
        }

        [Fact]
        public void PanDragShiftsTheRangesByTheDistanceDragged()
        {
            bool zoomed = false, modeChanged = false;
            view.MouseZoomed += delegate { zoomed = true; };
            view.MouseModeChanged += delegate { modeChanged = true; };
            view.MouseMode = SignalView.MouseModes.Pan;
            Assert.True(modeChanged);

            RangeD x = new RangeD(view.RangeX), y = new RangeD(view.Channel[0].RangeY);
            Point from = Inside(0.6, 0.4), to = Inside(0.4, 0.6);
            // a and b are read before the drag changes the ranges.
            PointD a = view.ScreenToSignal(0, from), b = view.ScreenToSignal(0, to);
            view.Drag(from, to);

            Assert.False(zoomed);
            // The range shifts by a minus b, so the point grabbed at a ends up under the cursor at
            // b; the length stays the same and MouseZoomed is not raised.
            Assert.Equal(x.Low + a.X - b.X, view.RangeX.Low, 6);
            Assert.Equal(x.Length, view.RangeX.Length, 6);
            Assert.Equal(y.Low + a.Y - b.Y, view.Channel[0].RangeY.Low, 6);
            // Moving over empty channel space keeps the mode the caller set.
            view.Mouse("move", Inside(0.5, 0.5));
            Assert.Equal(SignalView.MouseModes.Pan, view.MouseMode);
        }

        [Fact]
        public void UserModeDragHandsTheOverlayBothEnds()
        {
            MouseModeUserPaintEventArgs last = null;
            view.MouseModeUserPaint += (sender, args) => last = (MouseModeUserPaintEventArgs)args;
            view.MouseMode = SignalView.MouseModes.User;

            // The drag ends right of the channel: the signal end is taken at its edge.
            Point from = Inside(0.25, 0.5), to = new Point(view.ChannelRectangle.Right + 30, Inside(0.5, 0.5).Y);
            view.Drag(from, to);

            Rectangle r = view.ChannelRectangle;
            // The screen end is relative to the channel rectangle and is not held inside it, while
            // the signal end is held at RangeX.High.
            Assert.Equal(new Point(to.X - r.X, to.Y - r.Y), last.MouseMoveScreen);
            Assert.Equal(view.ScreenToSignal(0, from).X, last.MouseDownSignal.X, 6);
            Assert.Equal(view.RangeX.High, last.MouseMoveSignal.X, 6);
        }

        [Fact]
        public void MovableMarkerFollowsTheMouse()
        {
            bool moved = false;
            view.CursorMoved += delegate { moved = true; };
            view.MouseMode = SignalView.MouseModes.Zoom;
            // One on the channel's marker list, one on the X axis's.
            foreach (IList<Marker> markers in new[] { view.Channel[0].Marker, view.XAxis.Marker })
            {
                moved = false;
                VerticalLine cursor = new VerticalLine(0.5) { CanMove = true };
                markers.Add(cursor);
                Application.DoEvents();

                // The marker is grabbed at its own X pixel with a Y inside the channel.
                Point on = new Point(view.SignalToScreen(0, 0.5, 0.5).X, Inside(0.5, 0.5).Y);
                Point to = Inside(0.8, 0.5);
                double target = view.ScreenToSignal(0, to).X;
                view.Drag(on, to);

                Assert.True(moved);
                // Two decimals allow for the marker landing on a whole pixel rather than exactly
                // on target.
                Assert.Equal(target, cursor.X, 2);
                // Dragging a marker leaves the caller's mouse mode unchanged.
                Assert.Equal(SignalView.MouseModes.Zoom, view.MouseMode);
                markers.Remove(cursor);
            }

            // A horizontal line made without a Y paints with the black pen.
            view.Channel[0].Marker.Add(new HorizontalLine());
            // Nothing is asserted; printing must only finish without an exception.
            using (Bitmap bitmap = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(bitmap))
                view.Print(g, new Rectangle(0, 0, 400, 300));
        }

        [Fact]
        public void AxisTicksCarryTheUnitWithAnSIPrefix()
        {
            // The axis measures its labels with graphics of the control it is bound to.
            AxisView axis = new AxisView(new RootControl(form));
            axis.Font = SystemFonts.DefaultFont;
            axis.Unit = StaticUnits.Time;
            axis.Range = new RangeD(0, 0.02);
            axis.Size = new Size(300, 60);
            axis.Layout();

            double[] values = axis.Values;
            Assert.True(values.Length >= 2);
            Assert.Equal(0.0, values[0], 9);
            // The label strings are read by reflection from the private numberSet field's Number
            // array, each element's String field.
            object numberSet = typeof(AxisView).GetField("numberSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(axis);
            Array numbers = (Array)numberSet.GetType().GetField("Number").GetValue(numberSet);
            string[] texts = numbers.Cast<object>().Select(n => (string)n.GetType().GetField("String").GetValue(n)).ToArray();
            Assert.All(texts, t => Assert.EndsWith("ms", t));
            Assert.Equal("0ms", texts[0].Replace(" ", ""));
        }

        [Fact]
        public void UnitNumericUpDownShowsAndParsesItsUnit()
        {
            UnitNumericUpDown box = new UnitNumericUpDown { DecimalPlaces = 4, Minimum = -10, Maximum = 10 };
            form.Controls.Add(box);
            box.Unit = StaticUnits.Voltage;
            box.Value = 0.002m;
            // The value 0.002 V is shown with the milli prefix as 2.00 mV; spaces are stripped
            // before comparing.
            Assert.Equal("2.00mV", box.Text.Replace(" ", ""));

            box.Text = "3 mV";
            // Text set to "3 mV" is parsed back into volts once the box is validated, giving
            // 0.003.
            box.Validate();
            Assert.Equal(0.003m, box.Value);
        }
    }
}
