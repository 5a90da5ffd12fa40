using System;

namespace BrivaVik
{
	/// <summary>
	/// Defines the changed event handler.
	/// </summary>
	/// <param name="sender">Object calling the event.</param>
	/// <param name="e">Event parameters.</param>
	public delegate void SignalChangedDelegate(object sender, EventArgs e);
	/// <summary>
	/// Implements a changed event handler.
	/// </summary>
	public interface IChangeable
	{
		/// <summary>
		/// Executed when the content of the object changes.
		/// </summary>
		event EventHandler Changed;
	}
}
