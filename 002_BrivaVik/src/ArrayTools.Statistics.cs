/*
 * Gathers the public static entry points of ArrayTools for filling, searching, averaging, summing,
 * sorting, finding extremes and ranges, RMS, normalising, copying and scanning arrays, with one
 * overload per element type. Nearly every method passes its arguments unchanged to the
 * implemetation member and returns what it returns, so the real behaviour depends on the object
 * that member holds. The only bodies with logic of their own are the two-value Max and Min, the
 * Copy overloads that work out a count, and the whole-array Range and Rms overloads that supply
 * bounds. Range's whole-array forms pass an inclusive end index, while Rms and Copy pass an offset
 * and a count. The nested ArrayToolsImpl adds virtual Abs methods that write the magnitude of each
 * element in a span of one array into another.
 */
using System;
using System.Collections.Generic;

namespace BrivaVik
{
    public static partial class ArrayTools
    {
        /// <summary>
        /// a is passed by ref, so the call is able to assign a different array to the caller's
        /// variable; if that happens, any other variable still holding the old array keeps seeing
        /// the old one.
        /// </summary>
        public static void TruncateLeft<T>(ref T[] a, int numSamples)
        {
            implemetation.TruncateLeft<T>(ref a, numSamples);
        }

        /// <summary>
        /// Same ref contract as TruncateLeft: only the variable passed in sees a replacement array,
        /// not other references to the original.
        /// </summary>
        public static void TruncateRight<T>(ref T[] a, int numSamples)
        {
            implemetation.TruncateRight<T>(ref a, numSamples);
        }

        #region SetValue

        /// <summary>
        /// Generic fill over the whole array; the element-specific overloads below are chosen ahead
        /// of this one for short, int, float and double arrays, because C# prefers a non-generic
        /// method when both match equally well.
        /// </summary>
        public static void SetValue<T>(T[] a, T value)
        {
            implemetation.SetValue(a, value);
        }

        /// <summary>
        /// Takes a start and end index rather than an offset and count; both go to implemetation
        /// unchanged.
        /// </summary>
        public static void SetValue<T>(T[] a, int start, int end, T value)
        {
            implemetation.SetValue(a, start, end, value);
        }

        /// <summary>
        /// Takes System.Array, so arrays of any element type or rank compile against it, and the
        /// fill value always arrives as a double whatever the element type.
        /// </summary>
        public static void SetValue(Array a, double value)
        {
            implemetation.SetValue(a, value);
        }

        /// <summary>
        /// Bounded form of the System.Array fill; start and end are forwarded untouched.
        /// </summary>
        public static void SetValue(Array a, int start, int end, double value)
        {
            implemetation.SetValue(a, start, end, value);
        }

        /// <summary>
        /// Typed fill for short arrays, preferred over the generic and Array overloads when a is a
        /// short[].
        /// </summary>
        public static void SetValue(short[] a, short value)
        {
            implemetation.SetValue(a, value);
        }

        public static void SetValue(short[] a, int start, int end, short value)
        {
            implemetation.SetValue(a, start, end, value);
        }

        public static void SetValue(int[] a, int value)
        {
            implemetation.SetValue(a, value);
        }

        public static void SetValue(int[] a, int start, int end, int value)
        {
            implemetation.SetValue(a, start, end, value);
        }

        public static void SetValue(float[] a, float value)
        {
            implemetation.SetValue(a, value);
        }

        public static void SetValue(float[] a, int start, int end, float value)
        {
            implemetation.SetValue(a, start, end, value);
        }

        public static void SetValue(double[] a, double value)
        {
            implemetation.SetValue(a, value);
        }

        public static void SetValue(double[] a, int start, int end, double value)
        {
            implemetation.SetValue(a, start, end, value);
        }

        #endregion

        #region Find

        /// <summary>
        /// Returns the index that implemetation.Find reports; the value is compared by that method,
        /// not here.
        /// </summary>
        public static int Find(short[] a, short value)
        {
            return implemetation.Find(a, value);
        }

        public static int Find(int[] a, int value)
        {
            return implemetation.Find(a, value);
        }

        /// <summary>
        /// Float lookup with no tolerance argument; use FindAprox when values come from arithmetic
        /// and may differ in the last bits.
        /// </summary>
        public static int Find(float[] a, float value)
        {
            return implemetation.Find(a, value);
        }

        public static int Find(double[] a, double value)
        {
            return implemetation.Find(a, value);
        }

        /// <summary>
        /// margin is the tolerance passed to implemetation; the float and double versions each also
        /// accept a List, so callers need not convert a list to an array first.
        /// </summary>
        public static int FindAprox(float[] a, float value, float margin)
        {
            return implemetation.FindAprox(a, value, margin);
        }

        /// <summary>
        /// List&lt;float&gt; form of the tolerant search; the list is handed over as is, not copied
        /// to an array here.
        /// </summary>
        public static int FindAprox(List<float> a, float value, float margin)
        {
            return implemetation.FindAprox(a, value, margin);
        }

        public static int FindAprox(double[] a, double value, double margin)
        {
            return implemetation.FindAprox(a, value, margin);
        }

        public static int FindAprox(List<double> a, double value, double margin)
        {
            return implemetation.FindAprox(a, value, margin);
        }

        #endregion

        #region Average

        /// <summary>
        /// Every Average overload returns double, whatever the element type, so a byte or int
        /// caller gets a floating-point result type.
        /// </summary>
        public static double Average(sbyte[] a)
        {
            return implemetation.Average(a);
        }

        /// <summary>
        /// x0 and x1 bound the averaged span and reach implemetation as given.
        /// </summary>
        public static double Average(sbyte[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(byte[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(byte[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(short[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(short[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(ushort[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(ushort[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(int[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(int[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(uint[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(uint[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(long[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(long[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(ulong[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(ulong[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(float[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(float[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(double[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(double[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        /// <summary>
        /// PointD and the Ranges struct arrays still yield a single double; the reduction is
        /// decided by implemetation.
        /// </summary>
        public static double Average(PointD[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(PointD[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(Ranges.RangeSB[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(Ranges.RangeSB[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(Ranges.RangeS[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(Ranges.RangeS[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(Ranges.RangeF[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(Ranges.RangeF[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        public static double Average(Ranges.RangeD[] a)
        {
            return implemetation.Average(a);
        }

        public static double Average(Ranges.RangeD[] a, int x0, int x1)
        {
            return implemetation.Average(a, x0, x1);
        }

        /// <summary>
        /// Unlike Average, the result keeps the input's element type, so the short and int versions
        /// hand back integer arrays; avgCount is passed on without checks.
        /// </summary>
        public static short[] SlidingAverage(short[] a, int avgCount)
        {
            return implemetation.SlidingAverage(a, avgCount);
        }

        public static int[] SlidingAverage(int[] a, int avgCount)
        {
            return implemetation.SlidingAverage(a, avgCount);
        }

        public static float[] SlidingAverage(float[] a, int avgCount)
        {
            return implemetation.SlidingAverage(a, avgCount);
        }

        public static double[] SlidingAverage(double[] a, int avgCount)
        {
            return implemetation.SlidingAverage(a, avgCount);
        }

        #endregion

        #region Sum

        /// <summary>
        /// All four Sum overloads report the total as a double, whatever the element type.
        /// </summary>
        public static double Sum(short[] a)
        {
            return implemetation.Sum(a);
        }

        /// <summary>
        /// x0 and x1 are forwarded unchanged to implemetation.Sum.
        /// </summary>
        public static double Sum(short[] a, int x0, int x1)
        {
            return implemetation.Sum(a, x0, x1);
        }

        public static double Sum(int[] a)
        {
            return implemetation.Sum(a);
        }

        public static double Sum(int[] a, int x0, int x1)
        {
            return implemetation.Sum(a, x0, x1);
        }

        public static double Sum(float[] a)
        {
            return implemetation.Sum(a);
        }

        public static double Sum(float[] a, int x0, int x1)
        {
            return implemetation.Sum(a, x0, x1);
        }

        public static double Sum(double[] a)
        {
            return implemetation.Sum(a);
        }

        public static double Sum(double[] a, int x0, int x1)
        {
            return implemetation.Sum(a, x0, x1);
        }

        #endregion

        #region Median

        /// <summary>
        /// Unconstrained generic, so any element type compiles; the element returned is type T
        /// itself, not a double.
        /// </summary>
        public static T Median<T>(T[] a)
        {
            return implemetation.Median<T>(a);
        }

        public static T Median<T>(T[] a, int x0, int x1)
        {
            return implemetation.Median<T>(a, x0, x1);
        }

        #endregion

        #region Sort

        /// <summary>
        /// The comparison follows the Comparison&lt;T&gt; convention: a negative result places the
        /// first argument earlier, zero treats the two as equal, positive places it later. This
        /// method returns nothing.
        /// </summary>
        public static void SortI<T>(T[] a, Comparison<T> comparison)
        {
            implemetation.SortI<T>(a, comparison);
        }

        /// <summary>
        /// Same comparison rule as SortI, but this one returns a T[] to the caller.
        /// </summary>
        public static T[] Sort<T>(T[] a, Comparison<T> comparison)
        {
            return implemetation.Sort<T>(a, comparison);
        }

        #endregion

        #region Max

        /// <summary>
        /// Returns v1 when the two are equal; either choice gives the same value for integers.
        /// </summary>
        public static short Max(short v0, short v1)
        {
            return (v0 > v1) ? v0 : v1;
        }

        /// <summary>
        /// Whole-array maximum with no index; the out overloads below also report where it was
        /// found.
        /// </summary>
        public static short Max(short[] a)
        {
            return implemetation.Max(a);
        }

        public static short Max(short[] a, int start, int end)
        {
            return implemetation.Max(a, start, end);
        }

        /// <summary>
        /// index is an out parameter, so it is always assigned once the call returns normally.
        /// </summary>
        public static short Max(short[] a, out int index)
        {
            return implemetation.Max(a, out index);
        }

        /// <summary>
        /// Combines the start/end bounds with the out index; whether index counts from 0 or from
        /// start is decided by implemetation.
        /// </summary>
        public static short Max(short[] a, int start, int end, out int index)
        {
            return implemetation.Max(a, start, end, out index);
        }

        public static int Max(int v0, int v1)
        {
            return (v0 > v1) ? v0 : v1;
        }

        public static int Max(int[] a)
        {
            return implemetation.Max(a);
        }

        public static int Max(int[] a, int start, int end)
        {
            return implemetation.Max(a, start, end);
        }

        public static int Max(int[] a, out int index)
        {
            return implemetation.Max(a, out index);
        }

        public static int Max(int[] a, int start, int end, out int index)
        {
            return implemetation.Max(a, start, end, out index);
        }

        /// <summary>
        /// Any comparison with NaN is false, so the result depends on argument order: Max(NaN, 2f)
        /// is 2, while Max(2f, NaN) is NaN.
        /// </summary>
        public static float Max(float v0, float v1)
        {
            return (v0 > v1) ? v0 : v1;
        }

        public static float Max(float[] a)
        {
            return implemetation.Max(a);
        }

        public static float Max(float[] a, int start, int end)
        {
            return implemetation.Max(a, start, end);
        }

        public static float Max(float[] a, out int index)
        {
            return implemetation.Max(a, out index);
        }

        public static float Max(float[] a, int start, int end, out int index)
        {
            return implemetation.Max(a, start, end, out index);
        }

        /// <summary>
        /// Same order rule as the float form: a NaN in v0 is dropped, a NaN in v1 is returned.
        /// </summary>
        public static double Max(double v0, double v1)
        {
            return (v0 > v1) ? v0 : v1;
        }

        public static double Max(double[] a)
        {
            return implemetation.Max(a);
        }

        public static double Max(double[] a, int start, int end)
        {
            return implemetation.Max(a, start, end);
        }

        public static double Max(double[] a, out int index)
        {
            return implemetation.Max(a, out index);
        }

        public static double Max(double[] a, int start, int end, out int index)
        {
            return implemetation.Max(a, start, end, out index);
        }

        #endregion

        #region Min

        /// <summary>
        /// Returns v1 when the values are equal.
        /// </summary>
        public static short Min(short v0, short v1)
        {
            return (v0 < v1) ? v0 : v1;
        }

        public static short Min(short[] a)
        {
            return implemetation.Min(a);
        }

        public static short Min(short[] a, int start, int end)
        {
            return implemetation.Min(a, start, end);
        }

        public static short Min(short[] a, out int index)
        {
            return implemetation.Min(a, out index);
        }

        public static short Min(short[] a, int start, int end, out int index)
        {
            return implemetation.Min(a, start, end, out index);
        }

        public static int Min(int v0, int v1)
        {
            return (v0 < v1) ? v0 : v1;
        }

        public static int Min(int[] a)
        {
            return implemetation.Min(a);
        }

        public static int Min(int[] a, int start, int end)
        {
            return implemetation.Min(a, start, end);
        }

        public static int Min(int[] a, out int index)
        {
            return implemetation.Min(a, out index);
        }

        public static int Min(int[] a, int start, int end, out int index)
        {
            return implemetation.Min(a, start, end, out index);
        }

        /// <summary>
        /// A comparison with NaN is false, so Min(NaN, 2f) returns 2 and Min(2f, NaN) returns NaN.
        /// </summary>
        public static float Min(float v0, float v1)
        {
            return (v0 < v1) ? v0 : v1;
        }

        public static float Min(float[] a)
        {
            return implemetation.Min(a);
        }

        public static float Min(float[] a, int start, int end)
        {
            return implemetation.Min(a, start, end);
        }

        public static float Min(float[] a, out int index)
        {
            return implemetation.Min(a, out index);
        }

        public static float Min(float[] a, int start, int end, out int index)
        {
            return implemetation.Min(a, start, end, out index);
        }

        /// <summary>
        /// Same NaN order rule as the float Min.
        /// </summary>
        public static double Min(double v0, double v1)
        {
            return (v0 < v1) ? v0 : v1;
        }

        public static double Min(double[] a)
        {
            return implemetation.Min(a);
        }

        public static double Min(double[] a, int start, int end)
        {
            return implemetation.Min(a, start, end);
        }

        /// <summary>
        /// index is an out parameter and is therefore assigned whenever the call returns normally.
        /// </summary>
        public static double Min(double[] a, out int index)
        {
            return implemetation.Min(a, out index);
        }

        public static double Min(double[] a, int start, int end, out int index)
        {
            return implemetation.Min(a, start, end, out index);
        }

        #endregion

        #region Range

        /// <summary>
        /// Each element type maps to its own Ranges struct, e.g. sbyte to RangeSB and ushort to
        /// RangeUS, so the bounds keep the element type.
        /// </summary>
        public static Ranges.RangeSB Range(sbyte[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeSB Range(sbyte[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeB Range(byte[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeB Range(byte[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeS Range(short[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeS Range(short[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeUS Range(ushort[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeUS Range(ushort[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeI Range(int[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeI Range(int[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeUI Range(uint[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeUI Range(uint[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeL Range(long[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeL Range(long[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeUL Range(ulong[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeUL Range(ulong[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeF Range(float[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeF Range(float[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeD Range(double[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeD Range(double[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        /// <summary>
        /// PointD and RangeD input both produce a RangeD.
        /// </summary>
        public static Ranges.RangeD Range(PointD[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeD Range(PointD[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        /// <summary>
        /// The Ranges struct arrays return a Range of their own kind, so many ranges fold into a
        /// single one of the same type.
        /// </summary>
        public static Ranges.RangeSB Range(Ranges.RangeSB[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeSB Range(Ranges.RangeSB[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeS Range(Ranges.RangeS[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeS Range(Ranges.RangeS[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeF Range(Ranges.RangeF[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeF Range(Ranges.RangeF[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        public static Ranges.RangeD Range(Ranges.RangeD[] a)
        {
            return implemetation.Range(a);
        }

        public static Ranges.RangeD Range(Ranges.RangeD[] a, int start, int end)
        {
            return implemetation.Range(a, start, end);
        }

        /// <summary>
        /// Unconstrained generic that reports both extremes through out parameters, which are
        /// always assigned on a normal return.
        /// </summary>
        public static void Range<T>(T[] a, out T min, out T max)
        {
            // a.Length - 1 is the index of the last element, so this overload treats end as
            // inclusive: a 5-element array is scanned as 0..4, and an empty one gives end -1. A
            // null a throws here, when Length is read.
            implemetation.Range(a, 0, a.Length - 1, out min, out max);
        }

        /// <summary>
        /// end follows the same inclusive meaning that the whole-array overload above relies on.
        /// </summary>
        public static void Range<T>(T[] a, int start, int end, out T min, out T max)
        {
            implemetation.Range(a, start, end, out min, out max);
        }

        /// <summary>
        /// The constraints make T comparable and equatable. For int[] and the other types above,
        /// the non-generic overloads win resolution, so this one serves remaining types such as
        /// decimal.
        /// </summary>
        public static Ranges.Range<T> Range<T>(T[] a) where T : IComparable<T>, IEquatable<T>, IComparable
        {
            // Inclusive end again: 0 and a.Length - 1, e.g. 0..2 for three elements.
            return implemetation.Range(a, 0, a.Length - 1);
        }

        public static Ranges.Range<T> Range<T>(T[] a, int start, int end) where T : IComparable<T>, IEquatable<T>, IComparable
        {
            return implemetation.Range(a, start, end);
        }

        #endregion

        #region RMS

        /// <summary>
        /// Uses offset and count rather than start and end: a 4-element array is passed as (0, 4),
        /// whereas Range's whole-array form would pass (0, 3). Reading a.Length throws first if a
        /// is null.
        /// </summary>
        public static double Rms(short[] a)
        {
            return implemetation.Rms(a, 0, a.Length);
        }

        /// <summary>
        /// offset and count reach implemetation unchanged, so keeping offset + count within the
        /// array is left to that method.
        /// </summary>
        public static double Rms(short[] a, int offset, int count)
        {
            return implemetation.Rms(a, offset, count);
        }

        public static double Rms(int[] a)
        {
            return implemetation.Rms(a, 0, a.Length);
        }

        public static double Rms(int[] a, int offset, int count)
        {
            return implemetation.Rms(a, offset, count);
        }

        /// <summary>
        /// long input also goes through the offset/count form, with a count of a.Length.
        /// </summary>
        public static double Rms(long[] a)
        {
            return implemetation.Rms(a, 0, a.Length);
        }

        public static double Rms(long[] a, int offset, int count)
        {
            return implemetation.Rms(a, offset, count);
        }

        public static double Rms(float[] a)
        {
            return implemetation.Rms(a, 0, a.Length);
        }

        public static double Rms(float[] a, int offset, int count)
        {
            return implemetation.Rms(a, offset, count);
        }

        public static double Rms(double[] a)
        {
            return implemetation.Rms(a, 0, a.Length);
        }

        public static double Rms(double[] a, int offset, int count)
        {
            return implemetation.Rms(a, offset, count);
        }

        #endregion

        #region Normalise

        /// <summary>
        /// Like the System.Array SetValue, this accepts any array and carries min and max as
        /// doubles whatever the element type.
        /// </summary>
        public static void NormaliseI(Array a, double min, double max)
        {
            implemetation.NormaliseI(a, min, max);
        }

        /// <summary>
        /// The typed overloads take bounds of the element type, so short bounds must fit in short.
        /// </summary>
        public static void NormaliseI(short[] a, short min, short max)
        {
            implemetation.NormaliseI(a, min, max);
        }

        public static void NormaliseI(int[] a, int min, int max)
        {
            implemetation.NormaliseI(a, min, max);
        }

        public static void NormaliseI(float[] a, float min, float max)
        {
            implemetation.NormaliseI(a, min, max);
        }

        /// <summary>
        /// offset and scale are out parameters, so both hold values whenever the call returns
        /// normally; their meaning is set by implemetation.
        /// </summary>
        public static void NormaliseI(float[] a, float min, float max, out float offset, out float scale)
        {
            implemetation.NormaliseI(a, min, max, out offset, out scale);
        }

        public static void NormaliseI(double[] a, double min, double max)
        {
            implemetation.NormaliseI(a, min, max);
        }

        /// <summary>
        /// Double counterpart that also reports offset and scale through out parameters.
        /// </summary>
        public static void NormaliseI(double[] a, double min, double max, out double offset, out double scale)
        {
            implemetation.NormaliseI(a, min, max, out offset, out scale);
        }
        #endregion


        #region Copy

        /// <summary>
        /// Copies from index 0 of both arrays as many elements as the shorter one holds: 10 source
        /// into 6 destination copies 6, leaving source elements 6..9 uncopied. This goes through
        /// the five-argument overload below.
        /// </summary>
        public static void Copy(sbyte[] src0, sbyte[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(sbyte[] src0, sbyte[] dst1, int count)
        {
            // count is clamped to 0..min(lengths): with lengths 10 and 6, a count of 8 becomes 6,
            // 4 stays 4, and -3 becomes 0, so a negative count copies nothing.
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        /// <summary>
        /// Unlike the two shorter forms, nothing is clamped here; both offsets and count go
        /// straight to implemetation.
        /// </summary>
        public static void Copy(sbyte[] src0, int offset0, sbyte[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// byte copy; the same shorter-length rule applies as for sbyte.
        /// </summary>
        public static void Copy(byte[] src0, byte[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(byte[] src0, byte[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(byte[] src0, int offset0, byte[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// short copy; the length rule and the route through the five-argument overload are the
        /// same as for sbyte.
        /// </summary>
        public static void Copy(short[] src0, short[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(short[] src0, short[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(short[] src0, int offset0, short[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        public static void Copy(ushort[] src0, ushort[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(ushort[] src0, ushort[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(ushort[] src0, int offset0, ushort[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// int copy; the count is the shorter of the two lengths and the call goes through the
        /// five-argument int overload.
        /// </summary>
        public static void Copy(int[] src0, int[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(int[] src0, int[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(int[] src0, int offset0, int[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        public static void Copy(uint[] src0, uint[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(uint[] src0, uint[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(uint[] src0, int offset0, uint[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        public static void Copy(long[] src0, long[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(long[] src0, long[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(long[] src0, int offset0, long[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        public static void Copy(ulong[] src0, ulong[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(ulong[] src0, ulong[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(ulong[] src0, int offset0, ulong[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// float copy; reading Length on either array throws before anything is copied if that
        /// array is null.
        /// </summary>
        public static void Copy(float[] src0, float[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(float[] src0, float[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(float[] src0, int offset0, float[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        public static void Copy(double[] src0, double[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(double[] src0, double[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(double[] src0, int offset0, double[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// Same shorter-length rule for ZF arrays.
        /// </summary>
        public static void Copy(ZF[] src0, ZF[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(ZF[] src0, ZF[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(ZF[] src0, int offset0, ZF[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// Same shorter-length rule for ZD arrays.
        /// </summary>
        public static void Copy(ZD[] src0, ZD[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(ZD[] src0, ZD[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(ZD[] src0, int offset0, ZD[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// Used for element types with no dedicated overload; for the listed types, overload
        /// resolution picks the non-generic versions, which match just as well.
        /// </summary>
        public static void Copy<T>(T[] src0, T[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        /// <summary>
        /// The generic version clamps the same way: Max(0, Min(count, Min(src0.Length,
        /// dst1.Length))).
        /// </summary>
        public static void Copy<T>(T[] src0, T[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        /// <summary>
        /// Generic offset/count form; it does no clamping and forwards to implemetation.
        /// </summary>
        public static void Copy<T>(T[] src0, int offset0, T[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// Source and destination types differ here; the three-part call at 1021 resolves to the
        /// (float[], int, ZF[], int, int) overload below, not to the generic one.
        /// </summary>
        public static void Copy(float[] src0, ZF[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        /// <summary>
        /// Same clamp as the other count overloads, applied across the float-to-ZF pair.
        /// </summary>
        public static void Copy(float[] src0, ZF[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(float[] src0, int offset0, ZF[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        /// <summary>
        /// double-to-ZD pair; the count rule matches the float-to-ZF set.
        /// </summary>
        public static void Copy(double[] src0, ZD[] dst1)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Min(src0.Length, dst1.Length));
        }
        public static void Copy(double[] src0, ZD[] dst1, int count)
        {
            ArrayTools.Copy(src0, 0, dst1, 0, Math.Max(0, Math.Min(count, Math.Min(src0.Length, dst1.Length))));
        }
        public static void Copy(double[] src0, int offset0, ZD[] dst1, int offset1, int count)
        {
            implemetation.Copy(src0, offset0, dst1, offset1, count);
        }

        #endregion

        #region ToComplex

        /// <summary>
        /// re and im are handed to implemetation together; the result is a new ZF array returned by
        /// that call.
        /// </summary>
        public static ZF[] ToComplexArray(float[] re, float[] im)
        {
            return implemetation.ToComplexArray(re, im);
        }
        /// <summary>
        /// Takes only re; no im array is passed.
        /// </summary>
        public static ZF[] ToComplexArray(float[] re)
        {
            return implemetation.ToComplexArray(re);
        }
        /// <summary>
        /// double counterpart of the two-array form, returning ZD.
        /// </summary>
        public static ZD[] ToComplexArray(double[] re, double[] im)
        {
            return implemetation.ToComplexArray(re, im);
        }
        public static ZD[] ToComplexArray(double[] re)
        {
            return implemetation.ToComplexArray(re);
        }

        #endregion

        #region Crossings

        /// <summary>
        /// Returns indices as int[]; types chooses which kinds of crossing of value are reported,
        /// and is forwarded unchanged.
        /// </summary>
        public static int[] Crossings(float[] a, float value, CrossingTypes types)
        {
            return implemetation.Crossings(a, value, types);
        }

        #endregion

        #region InRange

        /// <summary>
        /// The range argument matches the element type (RangeSB for sbyte), while the result is
        /// always an array of RangeI, i.e. int-valued ranges.
        /// </summary>
        public static Ranges.RangeI[] InRange(sbyte[] a, Ranges.RangeSB range)
        {
            return implemetation.InRange(a, range);
        }

        public static Ranges.RangeI[] InRange(byte[] a, Ranges.RangeB range)
        {
            return implemetation.InRange(a, range);
        }

        public static Ranges.RangeI[] InRange(short[] a, Ranges.RangeS range)
        {
            return implemetation.InRange(a, range);
        }

        public static Ranges.RangeI[] InRange(ushort[] a, Ranges.RangeUS range)
        {
            return implemetation.InRange(a, range);
        }

        public static Ranges.RangeI[] InRange(int[] a, Ranges.RangeI range)
        {
            return implemetation.InRange(a, range);
        }

        public static Ranges.RangeI[] InRange(float[] a, Ranges.RangeF range)
        {
            return implemetation.InRange(a, range);
        }

        public static Ranges.RangeI[] InRange(double[] a, Ranges.RangeD range)
        {
            return implemetation.InRange(a, range);
        }

        /// <summary>
        /// For arrays of RangeS, rangeY is the filter on the stored values.
        /// </summary>
        public static Ranges.RangeI[] InRange(Ranges.RangeS[] a, Ranges.RangeS rangeY)
        {
            return implemetation.InRange(a, rangeY);
        }

        /// <summary>
        /// Adds a RangeI rangeX next to rangeY; both are forwarded together.
        /// </summary>
        public static Ranges.RangeI[] InRange(Ranges.RangeS[] a, Ranges.RangeS rangeY, Ranges.RangeI rangeX)
        {
            return implemetation.InRange(a, rangeY, rangeX);
        }

        #endregion

        #region OutRange

        /// <summary>
        /// Mirror of InRange for four element types; the result is again an array of RangeI.
        /// </summary>
        public static Ranges.RangeI[] OutRange(short[] a, Ranges.RangeS range)
        {
            return implemetation.OutRange(a, range);
        }

        public static Ranges.RangeI[] OutRange(int[] a, Ranges.RangeI range)
        {
            return implemetation.OutRange(a, range);
        }

        public static Ranges.RangeI[] OutRange(float[] a, Ranges.RangeF range)
        {
            return implemetation.OutRange(a, range);
        }

        public static Ranges.RangeI[] OutRange(double[] a, Ranges.RangeD range)
        {
            return implemetation.OutRange(a, range);
        }

        #endregion

        #region forEach

        /// <summary>
        /// Declared with this inside a static class, so it is an extension method and can be called
        /// as values.ForEach(process) on any array; process is passed on as is.
        /// </summary>
        public static void ForEach<T>(this T[] a, ForEachProcessFunction<T> process)
        {
            implemetation.ForEach(a, process);
        }

        #endregion

        public partial class ArrayToolsImpl
        {
            /// <summary>
            /// Writes the magnitude of count elements of src0, starting at offset0, into dest1 from
            /// offset1, with both indices moving together. When src0 and dest1 are the same array
            /// with equal offsets it works in place, since each slot is read before it is written.
            /// </summary>
            public virtual void Abs(sbyte[] src0, int offset0, sbyte[] dest1, int offset1, int count)
            {
                // end is exclusive; when count is 0 or negative, p0 already starts at or past end
                // and nothing is written.
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    if ( src0[p0] < 0 ) {
                        // -128 has no positive sbyte counterpart: -src0[p0] is int 128, which the
                        // sbyte cast would wrap back to -128, so the result is pinned to 127
                        // instead.
                        if ( src0[p0] == -128 )
                            dest1[p1] = 127;
                        else
                            dest1[p1] = (sbyte) -src0[p0];
                    }
                    else
                        dest1[p1] = src0[p0];
                }
            }

            /// <summary>
            /// Same loop as the sbyte version, over shorts.
            /// </summary>
            public virtual void Abs(short[] src0, int offset0, short[] dest1, int offset1, int count)
            {
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    if ( src0[p0] < 0 ) {
                        // -32768 is the one short without a positive partner; negation would give
                        // int 32768, which the cast wraps back, so it is set to 32767.
                        if ( src0[p0] == -0x8000 )
                            dest1[p1] = 0x7fff;
                        else
                            dest1[p1] = (short) -src0[p0];
                    }
                    else
                        dest1[p1] = src0[p0];
                }
            }

            /// <summary>
            /// Same loop shape as the narrower types.
            /// </summary>
            public virtual void Abs(int[] src0, int offset0, int[] dest1, int offset1, int count)
            {
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    if ( src0[p0] < 0 )
                        dest1[p1] = -src0[p0];
                    else
                        dest1[p1] = src0[p0];
                }
            }

            /// <summary>
            /// long version of the same element-by-element loop.
            /// </summary>
            public virtual void Abs(long[] src0, int offset0, long[] dest1, int offset1, int count)
            {
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    if ( src0[p0] < 0 )
                        dest1[p1] = -src0[p0];
                    else
                        dest1[p1] = src0[p0];
                }
            }

            /// <summary>
            /// Same loop shape for floats.
            /// </summary>
            public virtual void Abs(float[] src0, int offset0, float[] dest1, int offset1, int count)
            {
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    // NaN < 0 and -0.0 < 0 are both false, so NaN and negative zero are copied
                    // unchanged.
                    if ( src0[p0] < 0 )
                        dest1[p1] = -src0[p0];
                    else
                        dest1[p1] = src0[p0];
                }
            }

            /// <summary>
            /// Double version; the same comparison rule applies, so NaN and negative zero pass
            /// through unchanged.
            /// </summary>
            public virtual void Abs(double[] src0, int offset0, double[] dest1, int offset1, int count)
            {
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    if ( src0[p0] < 0 )
                        dest1[p1] = -src0[p0];
                    else
                        dest1[p1] = src0[p0];
                }
            }

            /// <summary>
            /// Generic fallback for types without a dedicated overload; all arithmetic on T goes
            /// through a calculator object.
            /// </summary>
            public virtual void Abs<T>(T[] src0, int offset0, T[] dest1, int offset1, int count)
            {
                // The calculator is created once per call, not per element, and gives the compare,
                // subtract and convert operations used below.
                ICalculator<T> calc = Calculator.Create<T>();
                // Zero is produced from the int 0 through ConvertFrom, because a generic T has no
                // literal zero.
                T zero = calc.ConvertFrom(0);
                int end = offset0 + count;
                for ( int p0 = offset0, p1 = offset1; p0 < end; p0++, p1++ ) {
                    // Negative values are negated as zero minus the value, e.g. -5 becomes 0 -
                    // (-5) = 5; values that compare equal to or above zero are copied unchanged.
                    if ( calc.Compare(src0[p0], zero) < 0 )
                        dest1[p1] = calc.Subtract(zero, src0[p0]);
                    else
                        dest1[p1] = src0[p0];
                }
            }
        }
    }
}
