/*
 * Wraps Collection<T> so every insert, remove, set and clear first changes the items through the
 * base and then raises Changed, so handlers already see the new contents.
 */
using System;
using System.Collections.ObjectModel;

namespace BrivaVik.Controls
{
	/// <summary>
	/// A list that raises Changed after each insertion, removal, replacement or clearing.
	/// </summary>
	public class ChangeableList<T> : Collection<T>, IChangeable
	{
		public event EventHandler Changed;

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			OnChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnChanged();
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, item);
			OnChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnChanged();
		}

		protected virtual void OnChanged()
		{
			// Changed stays null until a handler subscribes, so the check skips raising the event
			// when nobody listens.
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}
