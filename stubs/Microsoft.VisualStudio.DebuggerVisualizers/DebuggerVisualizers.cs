// Stand-in: a plain replacement for the Visual Studio debugger-visualizer API, which only the
// debugger itself hosts and no registry serves. It holds just the members that the visualizer
// calls, written from its callers. VisualizerDevelopmentHost plays the debugger's part: it makes
// the visualizer, hands it a copy of the object sent through a BinaryFormatter (the debugger's
// transport) and shows its form modally.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.DebuggerVisualizers
{
	public interface IVisualizerObjectProvider
	{
		object GetObject();
	}

	public interface IDialogVisualizerService
	{
		DialogResult ShowDialog(Form form);
	}

	public abstract class DialogDebuggerVisualizer
	{
		protected internal abstract void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider);
	}

	public class VisualizerDevelopmentHost : IVisualizerObjectProvider, IDialogVisualizerService
	{
		private readonly object objectToVisualize;
		private readonly Type visualizer;

		public VisualizerDevelopmentHost(object objectToVisualize, Type visualizer)
		{
			this.objectToVisualize = objectToVisualize;
			this.visualizer = visualizer;
		}

		public void ShowVisualizer()
		{
			((DialogDebuggerVisualizer)Activator.CreateInstance(visualizer)).Show(this, this);
		}

		object IVisualizerObjectProvider.GetObject()
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, objectToVisualize);
				stream.Position = 0;
				return formatter.Deserialize(stream);
			}
		}

		DialogResult IDialogVisualizerService.ShowDialog(Form form)
		{
			return form.ShowDialog();
		}
	}
}
