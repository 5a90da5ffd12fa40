/*
 * Multiplies samples in place by a window shape. The static Apply helpers build a new Window per
 * call. The instance overloads narrow a Signal or Array to SignalF, SignalD, float[] or double[]
 * and end in the two typed loops. Those loops call the window function the constructor chose;
 * where the type has no function the delegate stays null, and applying throws
 * NullReferenceException.
 */
using System;
using BrivaVik.Filters.Interface;
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters
{
	public class Window : IWindow
	{
		private readonly WindowTypes _windowType;

		private readonly WindowFunction<float> _windowFunction;

		public static Window Create(WindowTypes windowType)
		{
			Implementations impl = Config.Implementation;

			return new Window(windowType);
		}

		public static void Apply(WindowTypes windowType, Signal data)
		{
			// Each static helper builds a throwaway Window and applies it once.
			Create(windowType).Apply(data);
		}

		public static void Apply(WindowTypes windowType, Signal data, RangeD rangeX)
		{
			Create(windowType).Apply(data, rangeX);
		}

		public static void Apply(WindowTypes windowType, Array data)
		{
			Create(windowType).Apply(data);
		}

		public static void Apply(WindowTypes windowType, Array data, RangeI range)
		{
			// range.Length is passed straight through as the count, unlike the signal overloads,
			// which add one.
			Create(windowType).Apply(data, range.Low, (int)range.Length);
		}

		public static void Apply(WindowTypes windowType, Array data, int offset, int count)
		{
			Window.Apply(windowType, data, new RangeI(offset, offset + count));
		}

		#region Properties

		/// <summary>
		/// BlackmanHarris, Hamming, Hann and Rectangular get a window function; every other type
		/// leaves it unset.
		/// </summary>
		protected Window(WindowTypes windowType)
		{
			_windowType = windowType;

			switch (windowType)
			{
				case WindowTypes.BlackmanHarris:
					_windowFunction = BlackmanHarris;
					break;

				case WindowTypes.Hamming:
					_windowFunction = Hamming;
					break;

				case WindowTypes.Hann:
					_windowFunction = Hann;
					break;

				case WindowTypes.Rectangular:
					_windowFunction = Rectangular;
					break;

				default:
					return;
			}
		}

		public WindowTypes WindowType
		{
			get { return _windowType; }
		}

		#endregion

		#region IWindow Member

		/// <summary>
		/// Windows the signal's whole x range.
		/// </summary>
		public void Apply(SignalF s)
		{
			Apply(s, s.RangeX);
		}

		public void Apply(SignalF s, RangeD rangeX)
		{
			// Turns the x range into sample indices before the weights are applied. Both ends are
			// included, so the count is one more than the index range's Length.
			RangeI ri = s.ConvertX(rangeX);

			Apply(s.Data, ri.Low, (int)ri.Length + 1);
		}

		public void Apply(SignalD s)
		{
			Apply(s, s.RangeX);
		}

		public void Apply(SignalD s, RangeD rangeX)
		{
			// Same index conversion and inclusive count as the SignalF overload.
			RangeI ri = s.ConvertX(rangeX);

			Apply(s.Data, ri.Low, (int)ri.Length + 1);
		}

		public void Apply(Signal s)
		{
			Apply(s, s.RangeX);
		}

		/// <summary>
		/// Only SignalF and SignalD are accepted; any other signal type throws
		/// NotSupportedException.
		/// </summary>
		public void Apply(Signal s, RangeD rangeX)
		{
			if (s is SignalF)
				Apply((SignalF)s, rangeX);
			else if (s is SignalD)
				Apply((SignalD)s, rangeX);
			else
				throw new NotSupportedException("Signal type \"" + s.GetType().Name + "\" is not supported");
		}

		public void Apply(float[] srcdest)
		{
			Apply(srcdest, 0, srcdest.Length);
		}

		public void Apply(double[] srcdest)
		{
			Apply(srcdest, 0, srcdest.Length);
		}

		public void Apply(Array srcdest)
		{
			Apply(srcdest, 0, srcdest.Length);
		}

		public void Apply(Array srcdest, int offset, int count)
		{
			// Other element types, such as int[], throw NotSupportedException.
			if (srcdest is float[])
				Apply((float[])srcdest, offset, count);
			else if (srcdest is double[])
				Apply((double[])srcdest, offset, count);
			else
				throw new NotSupportedException("Array type \"" + srcdest.GetType().Name + "\" is not supported");
		}

		#endregion

		/// <summary>
		/// Weight for sample n of a window N samples long.
		/// </summary>
		delegate T WindowFunction<T>(T n, T N);

		/// <summary>
		/// Weights samples offset..offset+count-1 with l = count; a count of 1 makes N - 1 zero, so
		/// the cosine windows give 0/0, which is NaN.
		/// </summary>
		public virtual void Apply(float[] srcdest, int offset, int count)
		{
			int l = count;
			// Hann over 5 samples: i = 0 gives 0, i = 2 gives 1, and i = 4 gives 0 again.
			for (int i = 0; i < l; i++)
				srcdest[offset + i] *= _windowFunction(i, l);
		}

		public virtual void Apply(double[] srcdest, int offset, int count)
		{
			int l = count;
			// i and l go through the float delegate, so double data gets weights computed in
			// float.
			for (int i = 0; i < l; i++)
				srcdest[offset + i] *= _windowFunction(i, l);
		}

		#region Window Functions

		private float BlackmanHarris(float n, float N)
		{
			// Four-term sum: n = 0 gives 0.00006, and the centre n = (N-1)/2 gives 1.0.
			return 0.35875f - 0.48829f * (float)Math.Cos(2 * Math.PI * n / (N - 1)) + 0.14128f * (float)Math.Cos(2 * Math.PI * 2 * n / (N - 1)) -
				   0.01168f * (float)Math.Cos(2 * Math.PI * 3 * n / (N - 1));
		}

		private double BlackmanHarris(double n, double N)
		{
			return 0.35875 - 0.48829 * Math.Cos(2 * Math.PI * n / (N - 1)) + 0.14128 * Math.Cos(2 * Math.PI * 2 * n / (N - 1)) -
				   0.01168 * Math.Cos(2 * Math.PI * 3 * n / (N - 1));
		}

		private float Hamming(float n, float N)
		{
			// Ends at 0.08, centre at 1.0.
			return 0.54f - 0.46f * (float)Math.Cos(2 * Math.PI * n / (N - 1));
		}

		private double Hamming(double n, double N)
		{
			return 0.54 - 0.46 * Math.Cos(2 * Math.PI * n / (N - 1));
		}

		private float Hann(float n, float N)
		{
			// Ends at 0, centre at 1.
			return 0.5f - 0.5f * (float)Math.Cos(2 * Math.PI * n / (N - 1));
		}

		private double Hann(double n, double N)
		{
			return 0.5 - 0.5 * Math.Cos(2 * Math.PI * n / (N - 1));
		}

		private float Rectangular(float n, float N)
		{
			// A weight of 1 leaves the data unchanged.
			return 1;
		}

		private double Rectangular(double n, double N)
		{
			return 1;
		}

		#endregion

	}
}
