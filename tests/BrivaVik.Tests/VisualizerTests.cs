using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BrivaVik.Controls;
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
            Exception failure = null;
            bool checkedForm = false;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                if (Application.OpenForms.Count == 0) return;
                timer.Stop();
                Form form = Application.OpenForms[0];
                try
                {
                    SignalView view = (SignalView)form.Controls.Find("signalView", true)[0];
                    check(form, view);
                    checkedForm = true;
                }
                catch (Exception e) { failure = e; }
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
            return (ToolStripButton)((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items[name];
        }

        [Fact]
        public void ShowsTheInspectedSignalInChannelZero()
        {
            SignalD sine = SignalD.Generate(StandardSignalTypes.SineWave, 2.0, 50.0, 1000);
            WithShownForm(sine, (form, view) =>
            {
                Signal shown = view.Channel[0].Signal;
                Assert.IsType<SignalD>(shown);
                Assert.NotSame(sine, shown);
                Assert.Equal(sine.Data, ((SignalD)shown).Data);
                Assert.Equal(sine.RangeX.Low, view.RangeX.Low, 9);
                Assert.Equal(sine.RangeX.High, view.RangeX.High, 9);
            });
        }

        [Fact]
        public void AnObjectThatIsNoSignalLeavesTheViewEmpty()
        {
            WithShownForm("not a signal", (form, view) => Assert.Null(view.Channel[0].Signal));
        }

        [Fact]
        public void ZoomPanAndFullButtonsDriveTheView()
        {
            WithShownForm(SignalD.Generate(StandardSignalTypes.SineWave, 2.0, 50.0, 1000), (form, view) =>
            {
                double low = view.RangeX.Low, high = view.RangeX.High;

                Button(form, "buttonZoom").PerformClick();
                Assert.Equal(SignalView.MouseModes.Zoom, view.MouseMode);
                Assert.True(Button(form, "buttonZoom").Checked);

                Button(form, "buttonPan").PerformClick();
                Assert.Equal(SignalView.MouseModes.Pan, view.MouseMode);
                Assert.False(Button(form, "buttonZoom").Checked);

                view.ZoomX(2, false);
                Assert.True(view.RangeX.Length < high - low);

                Button(form, "buttonZoomFull").PerformClick();
                Assert.Equal(low, view.RangeX.Low, 9);
                Assert.Equal(high, view.RangeX.High, 9);
            });
        }
    }
}
