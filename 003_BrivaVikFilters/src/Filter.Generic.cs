/*
 * Typed filter base: subclasses run signals whose samples are T.
 */
using System;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public abstract class Filter<T> : Filter where T : IComparable<T>, IEquatable<T>, IComparable
	{
		public abstract Signal1<T> Run(Signal1<T> signal);
	}
}
