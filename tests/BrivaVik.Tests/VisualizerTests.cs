using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrivaVik.Controls;
using BrivaVik.Ranges;
using BrivaVik.Signals;
using BrivaVik.Visualizer;
using Microsoft.VisualStudio.DebuggerVisualizers;
using Xunit;

namespace BrivaVik.Tests
{
    public class VisualizerTests
    {
        /// <summary>
        /// Runs the visualizer through the debugger's stand-in host and hands the open form to
        /// check before closing it.
        /// </summary>
        static void WithShownForm(object inspected, Action<Form, SignalView> check)
        {
            // Exceptions from the check are caught inside Tick and thrown again, wrapped, after
            // ShowVisualizer returns; checkedForm proves the check ran at all.
            Exception failure = null;
            bool checkedForm = false;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Polls every 200 ms until the visualizer's form is open.
                if (Application.OpenForms.Count == 0) return;
                // Stopped first, so the check runs once.
                timer.Stop();
                Form form = Application.OpenForms[0];
                try
                {
                    SignalView view = (SignalView)form.Controls.Find("signalView", true)[0];
                    check(form, view);
                    checkedForm = true;
                }
                catch (Exception e) { failure = e; }
                // Closing the form ends ShowDialog, so ShowVisualizer returns.
                form.Close();
            };
            timer.Start();
            new VisualizerDevelopmentHost(inspected, typeof(SignalVisualizer)).ShowVisualizer();
            timer.Dispose();
            if (failure != null) throw new Exception("check failed", failure);
            Assert.True(checkedForm);
        }

        static ToolStripButton Button(Form form, string name)
        {
            // Finds a toolbar button by name inside toolStrip1.
            return (ToolStripButton)((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items[name];
        }

        [Fact]
        public void ShowsTheInspectedSignalInChannelZero()
        {
            SignalD sine = SignalD.Generate(StandardSignalTypes.SineWave, 1.0, 50.0, 1000);
            WithShownForm(sine, (form, view) =>
            {
                Signal shown = view.Channel[0].Signal;
                Assert.IsType<SignalD>(shown);
                // The host hands over a serialized copy, so the view holds an equal but separate
                // signal.
                Assert.NotSame(sine, shown);
                Assert.Equal(sine.Data, ((SignalD)shown).Data);
                Assert.Equal(sine.RangeX.Low, view.RangeX.Low, 9);
                Assert.Equal(sine.RangeX.High, view.RangeX.High, 9);

                // Every Y label is drawn whole inside its axis.
                BindingFlags inside = BindingFlags.NonPublic | BindingFlags.Instance;
                // Reads private fields by reflection down to the axis's number labels; each
                // label's x must be non-negative, with its text as the failure message.
                object axis = view.AxesY[0].GetType().GetField("control", inside).GetValue(view.AxesY[0]);
                object numberSet = axis.GetType().GetField("numberSet", inside).GetValue(axis);
                Array labels = (Array)numberSet.GetType().GetField("Number").GetValue(numberSet);
                Assert.NotEmpty(labels);
                foreach (object label in labels)
                    Assert.True((int)label.GetType().GetField("x").GetValue(label) >= 0, (string)label.GetType().GetField("String").GetValue(label));
            });
        }

        [Fact]
        public void OpenShowsTheFilesSignalsAtOnceOnTheLeftAxisScaledToFit()
        {
            // The file's signals lie within the shown one's ranges, so opening them moves no axis.
            SignalD sine = SignalD.Generate(StandardSignalTypes.SineWave, 2.0, 50.0, 1000);
            // A unique temporary name keeps runs apart; the finally block deletes both files.
            string file = Path.Combine(Path.GetTempPath(), "brivavik-" + Guid.NewGuid().ToString("N") + ".Signals");
            string one = Path.ChangeExtension(file, ".Signal");
            // The .Signals file holds a unit sine and a flat 1.5 line, and the .Signal file a flat
            // −1.5 line, all with the sine's X scale.
            Signal.Save(file, new List<Signal1> { SignalD.Generate(StandardSignalTypes.SineWave, 1.0, 50.0, 1000), new SignalD(Enumerable.Repeat(1.5, 1000).ToArray()) { ScaleX = sine.ScaleX } });
            Signal.Save(one, new SignalD(Enumerable.Repeat(-1.5, 1000).ToArray()) { ScaleX = sine.ScaleX });
            try
            {
                WithShownForm(sine, (form, view) =>
                {
                    // Answers the open dialog with the path, as a user would, and closes any
                    // message box that follows.
                    Action<string> open = path =>
                    {
                        bool answered = false;
                        Timer answer = new Timer { Interval = 200 };
                        answer.Tick += delegate
                        {
                            // Any open form other than the visualizer is the dialog.
                            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                            if (dialog == null) return;
                            // After answering once, a later form is a message box and is closed.
                            if (answered) { dialog.Close(); return; }
                            answered = true;
                            // The editable combo box takes the file name.
                            dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                            dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                        };
                        answer.Start();
                        Button(form, "buttonOpen").PerformClick();
                        answer.Dispose();
                    };
                    // Counts the channel's columns with a dark pixel on the row of level.
                    Func<double, int> darkColumns = level =>
                    {
                        using (Bitmap bitmap = new Bitmap(view.Width, view.Height))
                        {
                            view.DrawToBitmap(bitmap, new Rectangle(Point.Empty, view.Size));
                            Rectangle r = view.ChannelRectangle;
                            // SignalToScreen gives the level's row; rows row−1 to row+1 are
                            // scanned over the columns from Left+2 across Width−4.
                            int row = view.SignalToScreen(0, 0, level).Y;
                            return Enumerable.Range(r.Left + 2, r.Width - 4).Count(x => Enumerable.Range(-1, 3).Any(d => bitmap.GetPixel(x, row + d).GetBrightness() < 0.5f));
                        }
                    };
                    open(file);

                    // The shown signal plus the file's two.
                    Assert.Equal(3, view.ChannelCount);
                    for (int i = 1; i < 3; i++)
                    {
                        Assert.Equal(0, view.Channel[i].AxisYIndex);
                        // Each added channel is on axis 0, and its Y range covers −2 to 2.
                        Assert.True(view.Channel[i].RangeY.Includes(new RangeD(-2, 2)));
                    }
                    // The view paints itself as laid out: the flat 1.5 V line runs across the channel.
                    Assert.True(darkColumns(1.5) > view.ChannelRectangle.Width * 0.9, darkColumns(1.5) + " of " + view.ChannelRectangle.Width + " columns");

                    // A later Open with one signal replaces both, and the 1.5 V line is gone.
                    open(one);
                    // Channel 0 and the one signal from the .Signal file.
                    Assert.Equal(2, view.ChannelCount);
                    Assert.True(darkColumns(-1.5) > view.ChannelRectangle.Width * 0.9);
                    // Fewer than half the columns still show the 1.5 line.
                    Assert.True(darkColumns(1.5) < view.ChannelRectangle.Width * 0.5, darkColumns(1.5) + " of " + view.ChannelRectangle.Width + " columns");
                });
            }
            finally { File.Delete(file); File.Delete(one); }
        }

        [Fact]
        public void AnObjectThatIsNoSignalLeavesTheViewEmpty()
        {
            // A string is no signal, so channel 0 holds none.
            WithShownForm("not a signal", (form, view) => Assert.Null(view.Channel[0].Signal));
        }

        [Fact]
        public void ZoomPanAndFullButtonsDriveTheView()
        {
            WithShownForm(SignalD.Generate(StandardSignalTypes.SineWave, 2.0, 50.0, 1000), (form, view) =>
            {
                // Kept so the Full button's result can be compared.
                double low = view.RangeX.Low, high = view.RangeX.High;

                Button(form, "buttonZoom").PerformClick();
                Assert.Equal(SignalView.MouseModes.Zoom, view.MouseMode);
                Assert.True(Button(form, "buttonZoom").Checked);

                Button(form, "buttonPan").PerformClick();
                Assert.Equal(SignalView.MouseModes.Pan, view.MouseMode);
                // Choosing Pan unchecks Zoom.
                Assert.False(Button(form, "buttonZoom").Checked);

                // Zooming by 2 narrows the X range.
                view.ZoomX(2, false);
                Assert.True(view.RangeX.Length < high - low);

                // Full restores the range shown on opening.
                Button(form, "buttonZoomFull").PerformClick();
                Assert.Equal(low, view.RangeX.Low, 9);
                Assert.Equal(high, view.RangeX.High, 9);
            });
        }
    }
}
