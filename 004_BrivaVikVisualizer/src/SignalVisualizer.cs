/*
 * Shows a debugged Signal in a Visual Studio debugger dialog, where it can be inspected, compared
 * with signals from files and saved. The debugger calls SignalVisualizer.Show, which builds a
 * SignalVisualizerForm from the object provider. The form's constructor puts the inspected signal
 * on channel 0 of a SignalView and autoscales it. The toolbar handlers then switch the mouse
 * between zoom and pan, or load and save files. The file handlers share lastDirectory, so each
 * dialog opens in the folder last used by any of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using BrivaVik.Controls;
using BrivaVik.Ranges;
using BrivaVik.Signals;

[assembly: System.Diagnostics.DebuggerVisualizer(typeof(BrivaVik.Visualizer.SignalVisualizer), Target = typeof(BrivaVik.Signals.Signal), Description = "Signal Visualizer")]

namespace BrivaVik.Visualizer
{
	/// <summary>
	/// SignalVisualizerForm.
	/// </summary>
	public partial class SignalVisualizerForm : System.Windows.Forms.Form
	{
		private IVisualizerObjectProvider objectProvider;
		/// <summary>
		/// Starts as the process's current directory and is replaced by the folder of each file
		/// picked in any open or save dialog.
		/// </summary>
		private string lastDirectory;

		/// <summary>
		/// Initializes a new instance of the SignalVisualizerForm class.
		/// </summary>
		public SignalVisualizerForm()
		{
			// Must run first because every following line reads signalView, which
			// InitializeComponent creates.
			InitializeComponent();
			lastDirectory = Environment.CurrentDirectory;
			signalView.Title.Visible = false;
			signalView.LabelX.Visible = false;
			signalView.LabelY.Visible = false;
			signalView.ChannelCount = 1;
			// The designer leaves YAxisCount at 0, so this black left-hand axis becomes index 0,
			// the only axis channel 0 and any loaded channels are drawn against.
			signalView.AxesY.Add(LeftRightAlignment.Left, System.Drawing.Color.Black);
			signalView.Channel[0].AxisYIndex = 0;
		}

		/// <summary>
		/// Initializes a new instance of the SignalVisualizerForm class.
		/// </summary>
		/// <param name="objectProvider">IVisualizerObjectProvider.</param>
		public SignalVisualizerForm(IVisualizerObjectProvider objectProvider)
			: this()
		{
			this.objectProvider = objectProvider;

			// If the returned object is not a Signal, the view keeps one empty channel and the
			// designer's 0 to 1 ranges.
			object obj = objectProvider.GetObject();

			if (obj is Signal)
			{
				signalView.Channel[0].Signal = (Signal)obj;
				// Replaces the designer's fixed 0 to 1 ranges with ranges fitted to the signal's
				// data.
				signalView.AutoScale = true;
			}
		}

		private void buttonZoom_Click(object sender, EventArgs e)
		{
			// Lets zoom act on both axes.
			signalView.MouseZooming = ScrollBars.Both;
			signalView.MouseMode = SignalView.MouseModes.Zoom;
		}

		private void buttonPan_Click(object sender, EventArgs e)
		{
			signalView.MouseMode = SignalView.MouseModes.Pan;
		}

		private void buttonZoomFull_Click(object sender, EventArgs e)
		{
			// Autoscaling both axes shows the whole of every signal again.
			signalView.AutoScale = true;
		}

		private void signalView_OnMouseModeChanged(object sender, EventArgs e)
		{
			// Runs on every mode change, including those made by the Zoom and Pan handlers, so the
			// button's checked state follows the view.
			buttonZoom.Checked = (signalView.MouseMode == SignalView.MouseModes.Zoom);
		}

		private void buttonOpen_Click(object sender, EventArgs args)
		{
			// Saved before the dialog opens so the finally block restores it on every path,
			// including the early returns.
			Cursor saveCursor = Cursor;

			try
			{
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.Filter = "Signal (*.Signal)|*.Signal|CSV (*.csv)|*.csv|All Files (*.*)|*.*";

				if (lastDirectory != "")
				{
					openDialog.InitialDirectory = lastDirectory;
				}

				if (openDialog.ShowDialog(this) == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;

					string path = openDialog.FileName;

					FileInfo file = new FileInfo(path);
					lastDirectory = file.DirectoryName;

					Signal[] signals = null;

					try
					{
						// The extension is lowercased, so the filter's "*.Signal" files match
						// ".signal". A single loaded signal is wrapped in a one-element array so
						// every format reaches the channel loop in the same shape.
						switch (file.Extension.ToLower())
						{
							case ".signal":
								signals = new Signal[] { Signal.LoadOne(path) };
								break;
							case ".signals":
								signals = Signal.Load(path);
								break;
							case ".csv":
								signals = SignalImport.FromCSV(path);
								break;
							default:
								MessageBox.Show(this, "File type \"" + file.Extension + "\" is not supported.", this.Text);
								// Returning here still runs the outer finally, which restores the
								// cursor.
								return;
						}
					}
					catch (IOException)
					{
						MessageBox.Show(this, "Could not read from file.\n" + path, this.Text);
					}

					if ((signals == null) || (signals.Length == 0))
					{
						MessageBox.Show(this, "There are no signals in this file.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}

					// Channel 0 always keeps the inspected signal, so loaded signals fill channels
					// 1 to n. Setting the count replaces any signals loaded earlier; loading 3
					// signals gives 4 channels. As channel 0, they are read on axis 0 and scaled to fit.
					signalView.ChannelCount = signals.Length + 1;
					for (int i = 0; i < signals.Length; i++)
					{
						signalView.Channel[i + 1].Signal = signals[i];
						signalView.Channel[i + 1].AxisYIndex = 0;
					}
					signalView.AutoScale = true;
				}
			}
			catch (Exception ex)
			{
				// Reports any exception other than IOException from the inner blocks, using its
				// type name and message, for example "FormatException thrown, ...".
				MessageBox.Show(this, string.Format("{0} thrown, {1}", ex.GetType().Name, ex.Message), this.Text);
			}
			finally
			{
				Cursor = saveCursor;
			}
		}

		private void buttonSave_Click(object sender, EventArgs args)
		{
			Cursor saveCursor = Cursor;

			try
			{
				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = "Signal (*.Signal)|*.Signal|CSV (*.csv)|*.csv|All Files (*.*)|*.*";

				if (lastDirectory != "")
				{
					saveDialog.InitialDirectory = lastDirectory;
				}

				if (saveDialog.ShowDialog(this) == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;

					string path = saveDialog.FileName;

					FileInfo file = new FileInfo(path);
					lastDirectory = file.DirectoryName;

					// Only channel 0, the inspected signal, is written. Signals loaded into later
					// channels are not included.
					Signal signal = signalView.Channel[0].Signal;

					try
					{
						switch (file.Extension.ToLower())
						{
							case ".signal":
								Signal.Save(path, signal);
								break;
							case ".csv":
								// CSV export accepts only Signal1 arrays, so other signal types
								// get a message and nothing is written.
								if (signal is Signal1)
								{
									SignalExport.ToCSV(path, new Signal1[] { (Signal1)signal });
								}
								else
								{
									MessageBox.Show(this, string.Format("Can not save signal type {0} to CVS.", signal.GetType().Name), this.Text);
								}
								break;
							default:
								MessageBox.Show(this, "File type \"" + file.Extension + "\" is not supported.", this.Text);
								break;
						}
					}
					catch (IOException)
					{
						MessageBox.Show(this, "Could not write to file.\n" + path, this.Text);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, string.Format("{0} thrown, {1}", ex.GetType().Name, ex.Message), this.Text);
			}
			finally
			{
				Cursor = saveCursor;
			}
		}

		private void buttonSaveAll_Click(object sender, EventArgs args)
		{
			Cursor saveCursor = Cursor;

			try
			{
				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = "Signals (*.Signals)|*.Signals|CSV (*.csv)|*.csv|All Files (*.*)|*.*";

				if (lastDirectory != "")
				{
					saveDialog.InitialDirectory = lastDirectory;
				}

				if (saveDialog.ShowDialog(this) == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;

					string path = saveDialog.FileName;

					FileInfo file = new FileInfo(path);
					lastDirectory = file.DirectoryName;

					List<Signal1> signals = new List<Signal1>();

					// Visits every channel in order, channel 0 included, and skips empty ones.
					// With the inspected signal plus 3 loaded signals, the list holds 4 entries in
					// channel order.
					for (int i = 0; i < signalView.Channel.Count; i++)
					{
						if (signalView.Channel[i].Signal != null)
						{
							// The direct cast throws InvalidCastException for any signal that is
							// not a Signal1. The outer catch reports it, and no file is written.
							signals.Add((Signal1)signalView.Channel[i].Signal);
						}
					}

					try
					{
						switch (file.Extension.ToLower())
						{
							case ".signals":
								Signal.Save(path, signals);
								break;
							case ".csv":
								SignalExport.ToCSV(path, signals);
								break;
							default:
								MessageBox.Show(this, "File type \"" + file.Extension + "\" is not supported.", this.Text);
								break;
						}
					}
					catch (IOException)
					{
						MessageBox.Show(this, "Could not write to file.\n" + path, this.Text);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, string.Format("{0} thrown, {1}", ex.GetType().Name, ex.Message), this.Text);
			}
			finally
			{
				Cursor = saveCursor;
			}
		}
	}

	/// <summary>
	/// SignalVisualizer.
	/// </summary>
	public class SignalVisualizer : DialogDebuggerVisualizer
	{
		/// <summary>
		/// Initializes a new instance of the SignalVisualizer class.
		/// </summary>
		public SignalVisualizer()
		{
		}

		/// <summary>
		/// Test harness for when we're debugging outside of the VSIDE.
		/// </summary>
		/// <param name="objectToVisualize">The object to visualize.</param>
		public static void TestShowVisualizer(object objectToVisualize)
		{
			// The development host hands the object to SignalVisualizer and calls its Show, as the
			// debugger would, so the form can be tried from a normal program.
			VisualizerDevelopmentHost visualizerHost = new VisualizerDevelopmentHost(objectToVisualize, typeof(SignalVisualizer));
			visualizerHost.ShowVisualizer();
		}

		/// <summary>
		/// Visualizer entrypoint, evoked when the visual studio debugger wants to visualize an object.
		/// </summary>
		/// <param name="windowService">IDialogVisualizerService.</param>
		/// <param name="objectProvider">IVisualizerObjectProvider.</param>
		protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
		{
			// A new form is built for each call, and its constructor reads the object from the
			// provider. ShowDialog blocks until the user closes the form.
			windowService.ShowDialog(new SignalVisualizerForm(objectProvider));
		}
	}
}
