/*
 * Wraps a non-null value with optional display text. Equality and hashing use only the wrapped
 * value, so an item equals another item or a bare value holding an equal value, while ToString
 * prefers the text.
 */
using System;

namespace BrivaVik
{
	public class ListItem<T>: IEquatable<ListItem<T>>, IEquatable<T>
	{
		T value = default(T);
		private string text;

		public T Value { get { return value; } }

		public ListItem(T value): this(value, null) { }
		public ListItem(T value, string text)
		{
			// Null is rejected because Equals and GetHashCode call into the value without checking
			// it.
			if(ReferenceEquals(value, null))
				throw new ArgumentNullException("value");

			this.value = value;
			this.text = text;
		}

		public bool Equals(T other) { return value.Equals(other); }
		public bool Equals(ListItem<T> other) { return value.Equals(other.value); }
		public override bool Equals(object obj)
		{
			if(obj is T) return Equals((T)obj);
			if(obj is ListItem<T>) return Equals((ListItem<T>)obj);
			return base.Equals(obj);
		}
		public override int GetHashCode() { return value.GetHashCode(); }
		public sealed override string ToString()
		{
			if(text != null) return text;
			return ValueToString();
		}
		protected virtual string ValueToString() { return value.ToString(); }

	}
}
