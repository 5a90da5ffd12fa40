using System;

namespace BrivaVik
{
	/// <summary>
	/// Event handler specific for a type.
	/// </summary>
	/// <typeparam name="T">Type of the event arguments.</typeparam>
	/// <param name="sender">Object sending the event.</param>
	/// <param name="args">Event arguments.</param>
	public delegate void ItemEventHandler<T>(object sender, ItemEventArgs<T> args);
}
