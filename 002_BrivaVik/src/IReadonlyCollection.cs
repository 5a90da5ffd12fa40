using System;
using System.Collections.Generic;

namespace BrivaVik
{
	/// <summary>
	/// Represents a collection whose items can be read but not modified.
	/// </summary>
	/// <typeparam name="T">Type of the items.</typeparam>
	public interface IReadonlyCollection<T> : IEnumerable<T>
	{
		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		int Count { get; }
		/// <summary>
		/// Determines whether the collection holds an item.
		/// </summary>
		/// <param name="item">Item to look for.</param>
		/// <returns>true if <paramref name="item" /> is in the collection, false otherwise.</returns>
		bool Contains(T item);
		/// <summary>
		/// Copies the items of the collection into an array.
		/// </summary>
		/// <param name="array">Destination array.</param>
		/// <param name="arrayIndex">Position in <paramref name="array" /> where copying starts.</param>
		void CopyTo(T[] array, int arrayIndex);
	}
	/// <summary>
	/// Represents a list whose items can be read but not modified.
	/// </summary>
	/// <typeparam name="T">Type of the items.</typeparam>
	public interface IReadonlyList<T> : IReadonlyCollection<T>
	{
		/// <summary>
		/// Gets the item at a position.
		/// </summary>
		/// <param name="index">Position of the item.</param>
		/// <returns>The item at <paramref name="index" />.</returns>
		T this[int index] { get; }
		/// <summary>
		/// Gets the position of an item.
		/// </summary>
		/// <param name="item">Item to look for.</param>
		/// <returns>The position of <paramref name="item" />, or -1 if it is not in the list.</returns>
		int IndexOf(T item);
	}
}
