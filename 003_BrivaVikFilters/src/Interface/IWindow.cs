/*
 * Window contracts that weight the samples of an array or signal, whole, over an offset and
 * length, or over an x range.
 */
using System;
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters.Interface
{
	interface IWindow
	{
		void Apply(Array a);
		void Apply(Array a, int offset, int length);
		void Apply(Signal s);
		void Apply(Signal s, RangeD rangeX);
	}

	interface IWindow<T>
	{
		void Apply(T[] a);
		void Apply(T[] a, int offset, int length);
		void Apply(ISignal1<T> s);
		void Apply(ISignal1<T> s, RangeD rangeX);
	}
}
