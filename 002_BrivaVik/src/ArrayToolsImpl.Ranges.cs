/*
 * Finds the smallest and largest value in whole arrays or in inclusive index spans, and merges
 * arrays of range pairs into one enclosing range. The nested implementation class also rescales
 * arrays linearly into a target interval, computes a root of mean squared deviation, builds ZF or
 * ZD arrays from separate parts, and locates level crossings. It reorders elements by an index
 * sequence from BitRevNumber_Table, and finds runs of elements a range accepts or rejects.
 * NormaliseI calls Range(a) for the bounds it rescales from. The InRange and OutRange runs and the
 * crossing midpoints are returned as index arrays.
 */
using System;
using System.Collections.Generic;

using BrivaVik.Ranges;

namespace BrivaVik
{
	public static partial class ArrayTools
	{
		public partial class ArrayToolsImpl
		{
			/// <summary>
			/// Seeds both bounds from a[0] and scans the rest once, so an empty array throws
			/// IndexOutOfRangeException and a single element yields a range with Low equal to High.
			/// </summary>
			public virtual RangeB Range(byte[] a)
			{
				byte min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					// The else is sound because both bounds start at the same value and min never
					// exceeds max, so a value below min cannot also be above max.
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeB(min, max);
			}

			/// <summary>
			/// start and end are both inclusive; for a = {4, 9, 2, 7}, start 1 and end 3 gives Low
			/// 2 and High 9. start equal to end is allowed and returns that one element as both
			/// bounds.
			/// </summary>
			public virtual RangeB Range(byte[] a, int start, int end)
			{
				if (start < 0) { throw new ArgumentOutOfRangeException("start<0", "start"); }
				if (end >= a.Length) { throw new ArgumentOutOfRangeException("end>=a.Length", "end"); }
				if (start > end) { throw new ArgumentException("start>end"); }

				byte max;
				byte min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeB(min, max);
			}

			/// <summary>
			/// Same single pass as the byte overload, with the same failure on an empty array.
			/// </summary>
			public virtual RangeS Range(short[] a)
			{
				short min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeS(min, max);
			}

			public virtual RangeS Range(short[] a, int start, int end)
			{
				if (start < 0) { throw new ArgumentOutOfRangeException("start<0", "start"); }
				if (end >= a.Length) { throw new ArgumentOutOfRangeException("end>=a.Length", "end"); }
				if (start > end) { throw new ArgumentException("start>end"); }

				short max;
				short min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeS(min, max);
			}

			public virtual RangeUS Range(ushort[] a)
			{
				ushort min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeUS(min, max);
			}

			public virtual RangeUS Range(ushort[] a, int start, int end)
			{
				if (start < 0) { throw new ArgumentOutOfRangeException("start<0", "start"); }
				if (end >= a.Length) { throw new ArgumentOutOfRangeException("end>=a.Length", "end"); }
				if (start > end) { throw new ArgumentException("start>end"); }

				ushort max;
				ushort min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeUS(min, max);
			}

			public virtual RangeI Range(int[] a)
			{
				int min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeI(min, max);
			}

			/// <summary>
			/// Unlike the byte, short, ushort, float and double span overloads, the indexes are not
			/// checked first. A negative start or an end past the array throws
			/// IndexOutOfRangeException from the access, and start greater than end returns
			/// a[start] as both bounds.
			/// </summary>
			public virtual RangeI Range(int[] a, int start, int end)
			{
				int max;
				int min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeI(min, max);
			}

			public virtual RangeUI Range(uint[] a)
			{
				uint min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeUI(min, max);
			}

			public virtual RangeUI Range(uint[] a, int start, int end)
			{
				uint max;
				uint min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeUI(min, max);
			}

			public virtual RangeL Range(long[] a)
			{
				long min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeL(min, max);
			}

			public virtual RangeL Range(long[] a, int start, int end)
			{
				long max;
				long min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeL(min, max);
			}

			public virtual RangeUL Range(ulong[] a)
			{
				ulong min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeUL(min, max);
			}

			public virtual RangeUL Range(ulong[] a, int start, int end)
			{
				ulong max;
				ulong min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeUL(min, max);
			}

			/// <summary>
			/// Comparisons with NaN are false, so NaN elements after a[0] never change a bound; if
			/// a[0] is NaN, both bounds stay NaN.
			/// </summary>
			public virtual RangeF Range(float[] a)
			{
				float min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeF(min, max);
			}

			public virtual RangeF Range(float[] a, int start, int end)
			{
				if (start < 0)
				{
					throw new ArgumentOutOfRangeException("start", "start<0");
				}
				if (end >= a.Length)
				{
					throw new ArgumentOutOfRangeException("end", "end>=a.Length");
				}
				// Only end below start is rejected, so a one-element span is valid.
				if (end < start)
				{
					throw new ArgumentException("end<start");
				}

				float max;
				float min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeF(min, max);
			}

			public virtual RangeD Range(double[] a)
			{
				double min, max;
				min = max = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeD(min, max);
			}

			public virtual RangeD Range(double[] a, int start, int end)
			{
				if (start < 0)
				{
					throw new ArgumentOutOfRangeException("start", "start<0");
				}
				if (end >= a.Length)
				{
					throw new ArgumentOutOfRangeException("end", "end>=a.Length");
				}
				if (end < start)
				{
					throw new ArgumentException("end<start");
				}

				double max;
				double min = max = a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < min) { min = a[i]; }
					else if (a[i] > max) { max = a[i]; }
				}
				return new RangeD(min, max);
			}

			/// <summary>
			/// Covers the whole array by passing the last index as x1; an empty array makes x1
			/// equal to -1, and reading a[x1] throws.
			/// </summary>
			public virtual RangeD Range(PointD[] a)
			{
				return Range(a, 0, a.Length - 1);
			}

			/// <summary>
			/// Only the Y values are considered. The seed is a[x1] and the loop stops before x1, so
			/// the span x0..x1 is inclusive at both ends.
			/// </summary>
			public virtual RangeD Range(PointD[] a, int x0, int x1)
			{
				double high, low;
				high = low = a[x1].Y;
				for (int i = x0; i < x1; i++)
				{
					double v = a[i].Y;
					if (v > high) { high = v; }
					else if (v < low) { low = v; }
				}
				return new RangeD(low, high);
			}

			public virtual RangeSB Range(RangeSB[] a)
			{
				return Range(a, 0, a.Length - 1);
			}

			/// <summary>
			/// Merges pairs into one enclosing range: High is the largest High and Low the smallest
			/// Low over x0..x1 inclusive. The two tests are independent because each element
			/// carries its own pair.
			/// </summary>
			public virtual RangeSB Range(RangeSB[] a, int x0, int x1)
			{
				sbyte high, low;
				high = a[x1].High;
				low = a[x1].Low;
				for (int i = x0; i < x1; i++)
				{
					if (a[i].High > high) { high = a[i].High; }
					if (a[i].Low < low) { low = a[i].Low; }
				}
				return new RangeSB(low, high);
			}

			public virtual RangeS Range(RangeS[] a)
			{
				return Range(a, 0, a.Length - 1);
			}

			public virtual RangeS Range(RangeS[] a, int x0, int x1)
			{
				short high, low;
				high = a[x1].High;
				low = a[x1].Low;
				for (int i = x0; i < x1; i++)
				{
					if (a[i].High > high) { high = a[i].High; }
					if (a[i].Low < low) { low = a[i].Low; }
				}
				return new RangeS(low, high);
			}

			public virtual RangeF Range(RangeF[] a)
			{
				return Range(a, 0, a.Length - 1);
			}

			public virtual RangeF Range(RangeF[] a, int x0, int x1)
			{
				float high, low;
				high = a[x1].High;
				low = a[x1].Low;
				for (int i = x0; i < x1; i++)
				{
					if (a[i].High > high) { high = a[i].High; }
					if (a[i].Low < low) { low = a[i].Low; }
				}
				return new RangeF(low, high);
			}

			public virtual RangeD Range(RangeD[] a)
			{
				return Range(a, 0, a.Length - 1);
			}

			public virtual RangeD Range(RangeD[] a, int x0, int x1)
			{
				double high, low;
				high = a[x1].High;
				low = a[x1].Low;
				for (int i = x0; i < x1; i++)
				{
					if (a[i].High > high) { high = a[i].High; }
					if (a[i].Low < low) { low = a[i].Low; }
				}
				return new RangeD(low, high);
			}

			/// <summary>
			/// Known primitive element types are routed to their typed overloads through object
			/// casts, and their typed range is turned into a Range&lt;T&gt;. Any other T goes to the
			/// Number&lt;T&gt; comparison path.
			/// </summary>
			public virtual Range<T> Range<T>(T[] a, int start, int end) where T : IComparable, IComparable<T>, IEquatable<T>
			{
				// typeof(T) equality matches exactly one primitive, so the cast of a through
				// object to that array type succeeds. The typed bounds are boxed back to T.
				if (typeof(T) == typeof(sbyte)) { RangeSB r = Range(((object)a as sbyte[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(byte)) { RangeB r = Range(((object)a as byte[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(short)) { RangeS r = Range(((object)a as short[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(ushort)) { RangeUS r = Range(((object)a as ushort[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(int)) { RangeI r = Range(((object)a as int[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(uint)) { RangeUI r = Range(((object)a as uint[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(long)) { RangeL r = Range(((object)a as long[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(ulong)) { RangeUL r = Range(((object)a as ulong[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(float)) { RangeF r = Range(((object)a as float[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				if (typeof(T) == typeof(double)) { RangeD r = Range(((object)a as double[]), start, end); return new Range<T>((T)(object)r.Low, (T)(object)r.High); }
				// Any other T, such as a user type with the required interfaces, is scanned
				// through Number<T> conversions and comparisons.
				return Range_NumberImpl(a, start, end);
			}

			/// <summary>
			/// Has no interface constraint on T, and it reports both bounds through out parameters
			/// instead of a Range&lt;T&gt;; a null array throws ArgumentNullException before
			/// anything is read.
			/// </summary>
			public virtual void Range<T>(T[] a, int start, int end, out T min, out T max)
			{
				if (a == null) { throw new ArgumentNullException("a"); }

				Number<T> low, high;
				// Both start and end are inclusive, matching the typed span overloads.
				low = high = (Number<T>)a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < low) { low = (Number<T>)a[i]; }
					else if (a[i] > high) { high = (Number<T>)a[i]; }
				}
				min = (T)low;
				max = (T)high;
			}

			/// <summary>
			/// Reached from the generic Range&lt;T&gt; for element types other than the listed
			/// primitives.
			/// </summary>
			private Range<T> Range_NumberImpl<T>(T[] a, int start, int end) where T : IComparable, IComparable<T>, IEquatable<T>
			{
				if (a == null) { throw new ArgumentNullException("a"); }

				Number<T> low, high;
				low = high = (Number<T>)a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < low) { low = (Number<T>)a[i]; }
					else if (a[i] > high) { high = (Number<T>)a[i]; }
				}
				return new Range<T>((T)low, (T)high);
			}

			private void Range_NumberImpl<T>(T[] a, int start, int end, out T min, out T max)
			{
				if (a == null) { throw new ArgumentNullException("a"); }

				Number<T> low, high;
				low = high = (Number<T>)a[start];
				for (int i = start + 1; i <= end; i++)
				{
					if (a[i] < low) { low = (Number<T>)a[i]; }
					else if (a[i] > high) { high = (Number<T>)a[i]; }
				}
				min = (T)low;
				max = (T)high;
			}

			/// <summary>
			/// Sums squared deviations from the value average returns for the inclusive span
			/// offset..offset+count-1, then divides by count and takes the root. If that value is
			/// the mean, {1, 3} gives 2, deviations 1 and 1, n = 2 and a result of 1.
			/// </summary>
			public float Rms(short[] a, int offset, int count)
			{
				double average = this.average(a, offset, offset + count - 1);
				double n = 0;
				for (int i = offset; i < offset + count; i++)
				{
					n += Math.Pow(a[i] - average, 2);
				}
				// The double result is narrowed to float on return.
				return (float)Math.Sqrt(n / count);
			}

			public float Rms(int[] a, int offset, int count)
			{
				double average = this.average(a, offset, offset + count - 1);
				double n = 0;
				for (int i = offset; i < offset + count; i++)
				{
					n += Math.Pow(a[i] - average, 2);
				}
				return (float)Math.Sqrt(n / count);
			}

			public float Rms(long[] a, int offset, int count)
			{
				double average = this.average(a, offset, offset + count - 1);
				double n = 0;
				for (int i = offset; i < offset + count; i++)
				{
					n += Math.Pow(a[i] - average, 2);
				}
				return (float)Math.Sqrt(n / count);
			}

			public float Rms(float[] a, int offset, int count)
			{
				double average = this.average(a, offset, offset + count - 1);
				double n = 0;
				for (int i = offset; i < offset + count; i++)
				{
					n += Math.Pow(a[i] - average, 2);
				}
				return (float)Math.Sqrt(n / count);
			}

			/// <summary>
			/// The double overload keeps full precision and returns double.
			/// </summary>
			public double Rms(double[] a, int offset, int count)
			{
				double average = this.average(a, offset, offset + count - 1);
				double n = 0;
				for (int i = offset; i < offset + count; i++)
				{
					n += Math.Pow(a[i] - average, 2);
				}
				return Math.Sqrt(n / count);
			}

			/// <summary>
			/// Picks the typed in-place overload from the run-time array type; any other array type
			/// throws NotSupportedException.
			/// </summary>
			public virtual void NormaliseI(Array a, double min, double max)
			{
				// short and int need the exact array type, and their bounds are cast, dropping any
				// fraction: min 0.9 becomes 0.
				if (a.GetType() == typeof(short[])) { NormaliseI((short[])a, (short)min, (short)max); }
				else if (a.GetType() == typeof(int[])) { NormaliseI((int[])a, (int)min, (int)max); }
				else if (a is float[]) { NormaliseI((float[])a, (float)min, (float)max); }
				else if (a is double[]) { NormaliseI((double[])a, min, max); }
				else { throw new NotSupportedException(); }
			}

			public virtual void NormaliseI(short[] a, short min, short max)
			{
				RangeS aR = Range(a);
				// Maps [Low, High] linearly onto [min, max]; k is computed in float so the short
				// difference cannot overflow.
				float k = ((float)max - (float)min) / ((float)aR.High - (float)aR.Low);
				for (int i = 0; i < a.Length; i++)
				{
					// The cast truncates: a = {0, 10, 20} onto 0..100 gives k = 5, so 10 becomes
					// 50.
					a[i] = (short)(min + (a[i] - aR.Low) * k);
				}
			}

			public virtual void NormaliseI(int[] a, int min, int max)
			{
				RangeI aR = Range(a);
				float k = ((float)max - (float)min) / ((float)aR.High - (float)aR.Low);
				for (int i = 0; i < a.Length; i++)
				{
					a[i] = (int)(min + (a[i] - aR.Low) * k);
				}
			}

			public virtual void NormaliseI(float[] a, float min, float max)
			{
				RangeF aR = Range(a);
				// With a = {2, 4, 6} onto 0..1, k = 0.25 and the values become 0, 0.5 and 1.
				float k = (max - min) / (aR.High - aR.Low);
				for (int i = 0; i < a.Length; i++)
				{
					a[i] = min + (a[i] - aR.Low) * k;
				}
			}

			/// <summary>
			/// Leaves the array unchanged and returns the mapping instead, so that x * scale +
			/// offset equals what the in-place overload would store.
			/// </summary>
			public virtual void NormaliseI(float[] a, float min, float max, out float offset, out float scale)
			{
				RangeF aR = Range(a);
				scale = (max - min) / (aR.High - aR.Low);
				// Expanding min + (x - Low) * scale gives x * scale + (min - Low * scale), which
				// is this offset.
				offset = min - aR.Low * scale;
			}

			public virtual void NormaliseI(double[] a, double min, double max)
			{
				RangeD aR = Range(a);
				// If every element is equal, High - Low is zero, so k is infinite or NaN and each
				// element becomes NaN.
				double k = (max - min) / (aR.High - aR.Low);
				for (int i = 0; i < a.Length; i++)
				{
					a[i] = min + (a[i] - aR.Low) * k;
				}
			}

			public virtual void NormaliseI(double[] a, double min, double max, out double offset, out double scale)
			{
				RangeD aR = Range(a);
				scale = (max - min) / (aR.High - aR.Low);
				offset = min - aR.Low * scale;
			}

			public virtual void Copy(float[] src, float[] dst)
			{
				// The count comes from dst, so src must have at least dst.Length elements.
				Copy(src, dst, dst.Length);
			}

			public virtual void Copy(float[] src, float[] dst, int len)
			{
				// Array.Copy throws ArgumentException if len exceeds either array's length.
				Array.Copy(src, dst, len);
			}

			public virtual void Copy(float[] src, ZF[] dst)
			{
				Copy(src, dst, dst.Length);
			}

			/// <summary>
			/// Only Re of each of the first count elements is written; other members of each dst
			/// element keep their values.
			/// </summary>
			public virtual void Copy(float[] src, ZF[] dst, int count)
			{
				for (int i = 0; i < count; i++)
				{
					dst[i].Re = src[i];
				}
			}

			public virtual void Copy(double[] src, double[] dst)
			{
				Copy(src, dst, dst.Length);
			}

			public virtual void Copy(double[] src, double[] dst, int len)
			{
				Array.Copy(src, dst, len);
			}

			public virtual void Copy(double[] src, ZD[] dst)
			{
				Copy(src, dst, dst.Length);
			}

			public virtual void Copy(double[] src, ZD[] dst, int count)
			{
				for (int i = 0; i < count; i++)
				{
					dst[i].Re = src[i];
				}
			}

			/// <summary>
			/// Either part may be null but not both; the missing part is filled with 0 for every
			/// index.
			/// </summary>
			public virtual ZF[] ToComplexArray(float[] re, float[] im)
			{
				if (re == null && im == null) { throw new ArgumentNullException("re and im"); }
				// Lengths are compared only when both parts are present.
				if (re != null && im != null && re.Length != im.Length)
				{
					throw new ArgumentException("re and im are not the same length.");
				}

				ZF[] z = null;
				if (im == null)
				{
					z = new ZF[re.Length];
					for (int i = 0; i < re.Length; i++)
					{
						z[i] = new ZF(re[i], 0);
					}
				}
				else if (re == null)
				{
					z = new ZF[im.Length];
					for (int i = 0; i < im.Length; i++)
					{
						z[i] = new ZF(0, im[i]);
					}
				}
				else
				{
					z = new ZF[re.Length];
					for (int i = 0; i < re.Length; i++)
					{
						z[i] = new ZF(re[i], im[i]);
					}
				}
				return z;
			}

			public virtual ZF[] ToComplexArray(float[] re)
			{
				return ToComplexArray(re, null);
			}

			public virtual ZD[] ToComplexArray(double[] re, double[] im)
			{
				if (re == null && im == null) { throw new ArgumentNullException("re and im"); }
				if (re != null && im != null && re.Length != im.Length)
				{
					throw new ArgumentException("re and im are not the same length.");
				}

				ZD[] z = null;
				if (im == null)
				{
					z = new ZD[re.Length];
					for (int i = 0; i < re.Length; i++)
					{
						z[i] = new ZD(re[i], 0);
					}
				}
				else if (re == null)
				{
					z = new ZD[im.Length];
					for (int i = 0; i < im.Length; i++)
					{
						z[i] = new ZD(0, im[i]);
					}
				}
				else
				{
					z = new ZD[re.Length];
					for (int i = 0; i < re.Length; i++)
					{
						z[i] = new ZD(re[i], im[i]);
					}
				}
				return z;
			}

			public virtual ZD[] ToComplexArray(double[] re)
			{
				return ToComplexArray(re, null);
			}

			/// <summary>
			/// Records one index per change of side about value, placed halfway between the last
			/// sample on the old side and the first on the new side. types selects whether falls
			/// below value, rises above it, or both are recorded.
			/// </summary>
			public virtual int[] Crossings(float[] a, float value, CrossingTypes types)
			{
				int posLast = -1, negLast = -1;
				List<int> indexes = new List<int>();
				for (int i = 0; i < a.Length; i++)
				{
					// Samples equal to value fall into neither branch, so they neither record a
					// crossing nor move posLast or negLast.
					if (a[i] < value)
					{
						if ((types & CrossingTypes.Negative) == CrossingTypes.Negative)
						{
							if (posLast > negLast)
							{
								// With value 0 and a = {2, 0, 0, -1}, posLast is 0 when i reaches
								// 3, so (3 + 0) / 2 = 1 is added. Integer division rounds down.
								indexes.Add((i + posLast) / 2);
							}
						}
						negLast = i;
					}
					else if (a[i] > value)
					{
						if ((types & CrossingTypes.Positive) == CrossingTypes.Positive)
						{
							if (negLast > posLast)
							{
								indexes.Add((i + negLast) / 2);
							}
						}
						posLast = i;
					}
				}
				return indexes.ToArray();
			}

			public virtual void Rearrange(byte[] src, byte[] dst, int count)
			{
				Rearrange<byte>(src, dst, count);
			}

			public virtual void Rearrange(sbyte[] src, sbyte[] dst, int count)
			{
				Rearrange<sbyte>(src, dst, count);
			}

			public virtual void Rearrange(short[] src, short[] dst, int count)
			{
				Rearrange<short>(src, dst, count);
			}

			public virtual void Rearrange(ushort[] src, ushort[] dst, int count)
			{
				Rearrange<ushort>(src, dst, count);
			}

			public virtual void Rearrange(int[] src, int[] dst, int count)
			{
				Rearrange<int>(src, dst, count);
			}

			public virtual void Rearrange(uint[] src, uint[] dst, int count)
			{
				Rearrange<uint>(src, dst, count);
			}

			public virtual void Rearrange(long[] src, long[] dst, int count)
			{
				Rearrange<long>(src, dst, count);
			}

			public virtual void Rearrange(ulong[] src, ulong[] dst, int count)
			{
				Rearrange<ulong>(src, dst, count);
			}

			public virtual void Rearrange(float[] src, float[] dst, int count)
			{
				Rearrange<float>(src, dst, count);
			}

			public virtual void Rearrange(double[] src, double[] dst, int count)
			{
				Rearrange<double>(src, dst, count);
			}

			public virtual void Rearrange(ZF[] src, ZF[] dst, int count)
			{
				Rearrange<ZF>(src, dst, count);
			}

			public virtual void Rearrange(ZD[] src, ZD[] dst, int count)
			{
				Rearrange<ZD>(src, dst, count);
			}

			/// <summary>
			/// Element i goes to the index tb holds for step i. tb is built for count and advanced
			/// once per element.
			/// </summary>
			public virtual void Rearrange<T>(T[] src, T[] dst, int count)
			{
				BitRevNumber_Table tb = new BitRevNumber_Table((uint)count);
				// Separate arrays take a plain scatter copy; the same array needs swaps so no
				// element is overwritten before it is moved.
				if (src != dst)
				{
					for (uint i = 0; i < count; i++, tb++)
					{
						dst[(uint)tb] = src[i];
					}
				}
				else
				{
					for (uint i = 0; i < count; i++, tb++)
					{
						// Swapping only when the target index lies above i moves each pair once,
						// from its lower index; an index mapped to itself or to an earlier
						// position is left alone.
						if ((uint)tb > i)
						{
							T tmp = dst[(uint)tb];
							dst[(uint)tb] = src[i];
							src[i] = tmp;
						}
					}
				}
			}

			/// <summary>
			/// Rearrange&lt;T&gt; for an array whose element type is known only at run time.
			/// </summary>
			public virtual void Rearrange(Array src, Array dst, int count)
			{
				// The same reordering through GetValue and SetValue. The check for the same array
				// is made on every step rather than once before the loop.
				BitRevNumber_Table tb = new BitRevNumber_Table((uint)count);
				for (uint i = 0; i < count; i++, tb++)
				{
					if (src != dst)
						dst.SetValue(src.GetValue(i), (uint)tb);
					else if ((uint)tb > i)
					{
						object tmp = dst.GetValue((uint)tb);
						dst.SetValue(src.GetValue(i), (uint)tb);
						src.SetValue(tmp, i);
					}
				}
			}

			/// <summary>
			/// Returns half-open runs [start, end) of elements Includes accepts. A run closes at
			/// the first element Excludes accepts, or at a.Length if it is still open at the end.
			/// </summary>
			public virtual RangeI[] InRange(short[] a, RangeS range)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					// If Includes accepts 1, 2 and 3 and Excludes accepts 5 and 7, then {5, 1, 2,
					// 7, 3} yields runs (1, 3) and (4, 5).
					if (start < 0 && range.Includes(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && range.Excludes(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;	
					}
				}
				// The final run is closed at a.Length, one past the last index, matching the
				// half-open runs above.
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			public virtual RangeI[] InRange(ushort[] a, RangeUS range)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					if (start < 0 && range.Includes(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && range.Excludes(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			public virtual RangeI[] InRange(int[] a, RangeI range)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					if (start < 0 && range.Includes(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && range.Excludes(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			public virtual RangeI[] InRange(float[] a, RangeF range)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					if (start < 0 && range.Includes(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && range.Excludes(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			public virtual RangeI[] InRange(double[] a, RangeD range)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					if (start < 0 && range.Includes(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && range.Excludes(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			/// <summary>
			/// Each element is itself a range, and it counts as inside while it intersects rangeY;
			/// one test and its negation decide both opening and closing.
			/// </summary>
			public virtual RangeI[] InRange(RangeS[] a, RangeS rangeY)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					if (start < 0 && rangeY.Intersects(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && !rangeY.Intersects(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			public virtual RangeI[] InRange(RangeS[] a, RangeS rangeY, RangeI rangeX)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				// Only indexes in [rangeX.Low, rangeX.High) are scanned, and a run still open at
				// the end is closed at rangeX.High.
				for (int i = rangeX.Low; i < rangeX.High; i++)
				{
					if (start < 0 && rangeY.Intersects(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && !rangeY.Intersects(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, rangeX.High));
				}
				return ranges.ToArray();
			}

			/// <summary>
			/// The mirror of InRange: runs open at an element Excludes accepts and close at the
			/// next one Includes accepts.
			/// </summary>
			public virtual RangeI[] OutRange(float[] a, RangeF range)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					if (start < 0 && range.Excludes(a[i]))
					{
						start = i;
					}
					else if (start >= 0 && range.Includes(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
				{
					ranges.Add(new RangeI(start, a.Length));
				}
				return ranges.ToArray();
			}

			/// <summary>
			/// These overloads swap the predicate pair to choose between accepted and rejected
			/// runs.
			/// </summary>
			public virtual RangeI[] InRange(sbyte[] a, RangeSB range) { return runs(a, range.Includes, range.Excludes); }
			public virtual RangeI[] InRange(byte[] a, RangeB range) { return runs(a, range.Includes, range.Excludes); }
			public virtual RangeI[] OutRange(short[] a, RangeS range) { return runs(a, range.Excludes, range.Includes); }
			public virtual RangeI[] OutRange(int[] a, RangeI range) { return runs(a, range.Excludes, range.Includes); }
			public virtual RangeI[] OutRange(double[] a, RangeD range) { return runs(a, range.Excludes, range.Includes); }

			/// <summary>
			/// The loop of InRange and OutRange: a run opens at an element that begins accepts and
			/// closes, half-open, at the next one that ends accepts, or at a.Length.
			/// </summary>
			private static RangeI[] runs<T>(T[] a, Predicate<T> begins, Predicate<T> ends)
			{
				List<RangeI> ranges = new List<RangeI>();
				int start = -1;
				for (int i = 0; i < a.Length; i++)
				{
					// Opening and closing use two predicates rather than one and its negation, so
					// an element neither accepts leaves the current state unchanged.
					if (start < 0 && begins(a[i]))
						start = i;
					else if (start >= 0 && ends(a[i]))
					{
						ranges.Add(new RangeI(start, i));
						start = -1;
					}
				}
				if (start >= 0)
					ranges.Add(new RangeI(start, a.Length));
				return ranges.ToArray();
			}

			/// <summary>
			/// Replaces each element in place with what process returns for it, from index 0
			/// upward.
			/// </summary>
			public virtual void ForEach<T>(T[] a, ForEachProcessFunction<T> process)
			{
				for (int i = 0; i < a.Length; i++)
				{
					a[i] = process(a[i]);
				}
			}
		}

		public partial class ArrayToolsUnsafeImpl : ArrayToolsImpl
		{
			/// <summary>
			/// Hands all five arguments unchanged to Convert_32.
			/// </summary>
			public override void Convert(sbyte[] src, int srcOffset, short[] dest, int destOffset, int count)
			{
				Convert_32(src, srcOffset, dest, destOffset, count);
			}
		}
	}
}
