/*
 * Computes statistics over whole arrays or inclusive index ranges a[x0..x1]: averages, sliding
 * averages, sums, medians, minima, maxima and value ranges, plus an in-place quicksort and
 * comparison-based sorts. Each public Average overload rejects null and x0 > x1, then hands the
 * range to a protected virtual average worker, so overriding a worker changes every entry point
 * for that element type. The uint, float, double and point workers sum directly below 10000
 * elements and the range-struct workers below 32768; longer ranges split in half recursively, and
 * the halves' means are recombined weighted by their lengths. The long and ulong workers never
 * split. Every member is virtual and no fields are shared.
 */
using System;
using BrivaVik;
using BrivaVik.Ranges;
using System.Collections.Generic;


namespace BrivaVik
{
    /// <summary>
    /// Arrays tools class
    /// </summary>
    public static partial class ArrayTools
    {
        /// <summary>
        /// Base case of the ArrayTools class
        /// </summary>
        public partial class ArrayToolsImpl
        {
            #region Average
            
            #region Long
            /// <summary>
            /// realisiert und berechnet den Durchschnittswert
            /// </summary>
            /// <param name="a"></param>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <returns></returns>
            protected virtual double average(uint[] a, int x0, int x1)
            {
                // n counts the elements of the inclusive range; x0 = 3, x1 = 7 gives n = 5.
                int n = x1 - x0 + 1;

                if (n == 1)
                {
                    // A single element is its own mean, so it is returned without a division.
                    return a[x0];
                }
                else if(n==2)
                {
                    // Both values are added in double, which holds the sum of two uints exactly.
                    return (((double)a[x0]) + ((double)a[x1]))/2;
                }
                else if (n < 10000)
                {
                    // A ulong accumulator cannot overflow here: at most 9999 values of at most
                    // uint.MaxValue (about 4.29e9) add up to about 4.3e13, far below
                    // ulong.MaxValue.
                    ulong sum = 0;
                    for (int i = x0; i <= x1; i++)
                    {
                        sum += a[i];
                    }
                    // An all-zero range returns 0 without dividing; sum / n would give the same 0.
                    if (sum == 0)
                        return 0;
                    return (double)sum / (double)n;
                }
                else 
                {
                    // Ranges of 10000 or more are split at the midpoint and each half is averaged
                    // recursively. For x0 = 0, x1 = 19999, half = 9999 and each half holds 10000
                    // elements, so each splits again into 5000 + 5000 before it is summed
                    // directly.
                    int half = (x1 + x0) / 2;
                    // Each half's mean is multiplied by its own element count to get back its sum.
                    // The two sums are added and divided by the full count, which gives the same
                    // mean a single direct sum would.
                    return (average(a, x0, half) * (half - x0 + 1) + average(a, half + 1, x1) * (x1 - (half + 1) + 1)) / (x1 - x0 + 1);
                }
            }
            
            /// <summary>
            /// Averages the whole array through the range overload. An empty array passes x1 = -1,
            /// so the x0 &gt; x1 check there throws ArgumentOutOfRangeException before any division
            /// by zero.
            /// </summary>
            public virtual double Average(long[] a)
            {
                if (a == null) throw new ArgumentNullException();
                return Average(a, 0, a.Length - 1);
            }

            /// <summary>
            /// Validates only null and order. Indices outside the array surface as
            /// IndexOutOfRangeException from the worker's element reads.
            /// </summary>
            public virtual double Average(long[] a, int x0, int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");

                return average(a, x0, x1);
            }

            /// <summary>
            /// Same delegation as the long overload, with the same empty-array behaviour.
            /// </summary>
            public virtual double Average(ulong[] a)
            {
                if (a == null) throw new ArgumentNullException();
                return Average(a, 0, a.Length - 1);
            }

            public virtual double Average(ulong[] a, int x0, int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");

                return average( a, x0, x1);
            }

            /// <summary>
            /// Sums in double, so a run of large long or ulong values cannot overflow the sum.
            /// </summary>
            protected virtual double average(long[] a, int x0, int x1)
            {
                // Unlike the uint worker, this loop has no size threshold and no recursive split;
                // it walks the range once.
                double sum = 0;
                for (int i = x0; i <= x1; i++)
                    sum += a[i];
                return sum / (x1 - x0 + 1);
            }

            /// <summary>
            /// Mirrors the long worker for ulong elements: one pass, no split, division by the
            /// element count.
            /// </summary>
            protected virtual double average(ulong[] a, int x0, int x1)
            {
                double sum = 0;
                for (int i = x0; i <= x1; i++)
                    sum += a[i];
                return sum / (x1 - x0 + 1);
            }
            #endregion

            #region Float
            /// <summary>
            /// computes the average value
            /// </summary>
            /// <param name="a"></param>
            /// <returns></returns>
            public virtual double Average(float[] a) 
            {
                // Null is rejected before a.Length is read, so the caller gets
                // ArgumentNullException rather than NullReferenceException.
                if (a == null)
                    throw new ArgumentNullException("a==null");
                return Average(a, 0, a.Length - 1); 
            }
            
            /// <summary>
            /// computes the average value
            /// </summary>
            /// <param name="a"></param>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <returns></returns>
            public virtual double Average(float[] a, int x0, int x1)
            {
                // Once past these checks x0 <= x1, so the worker always sees n of at least 1.
                if (a == null)
                    throw new ArgumentNullException("a==null");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");
                return average(a, x0, x1);
            }

            protected virtual double average(float[] a, int x0, int x1)
            {
                int n = x1 - x0 + 1;

                if (n == 1)
                {
                    return a[x0];
                }
                else if (n == 2)
                {
                    // The two elements are added and halved in float arithmetic, and the float
                    // result is widened to double on return.
                    return (a[x0] + a[x1]) / 2;
                }
                else if (n < 10000)
                {
                    // The accumulator is a double, which holds more precision than the float
                    // elements being added.
                    double sum = 0;
                    int i;
                    for (i = x0; i <= x1; i++)
                    {
                        sum += a[i];
                    }
                    if (sum == 0)
                        return 0;
                    // The quotient is cast to float before it is returned as double, so this
                    // branch yields float precision, like the n == 1 and n == 2 branches, which
                    // also produce float values.
                    return (float)(sum / n);
                }
                else 
                {
                    // Same halving and length-weighted recombination as the uint worker; each
                    // half's mean comes back at float precision from the direct-sum branch.
                    int half = (x1 + x0) / 2;
                    return (average(a, x0, half) * (half - x0 + 1) + average(a, half + 1, x1) * (x1 - (half + 1) + 1)) / (x1 - x0 + 1);
                }
            }
            #endregion

            #region Double           
            /// <summary>
            /// returns the average of the array a
            /// </summary>
            /// <param name="a"></param>
            /// <returns></returns>
            public virtual double Average(double[] a) 
            {
                if (a == null)
                    throw new ArgumentNullException("a==null");
                // Delegates to the range overload; an empty array fails its x0 > x1 check.
                return Average(a, 0, a.Length - 1); 
            }

            /// <summary>
            /// returns the average of a[x0:x1]
            /// </summary>
            /// <param name="a"></param>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <returns></returns>
            public virtual double Average(double[] a, int x0, int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a==null");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");

                return average(a, x0, x1);
            }

            /// <summary>
            /// realisiert und berechnet den Durchschnittswert
            /// </summary>
            /// <param name="a"></param>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <returns></returns>
            protected virtual double average(double[] a, int x0, int x1)
            {
                int n = x1 - x0 + 1;

                if (n == 1)
                {
                    return a[x0];
                }
                else if(n==2)
                {
                    // Dividing by 2.0 keeps the halving in double.
                    return (a[x0] + a[x1]) / 2.0;
                }
                else if (n < 10000)
                {
                    double sum = 0;
                    for (int i = x0; i <= x1; i++)
                    {
                        sum += a[i];
                    }
                    if (sum == 0)
                        return 0;
                    // Returns the full double quotient, with no float cast as in the float worker.
                    return sum / n;
                }
                else
                {
                    // Same split rule as the other scalar workers. For x0 = 5, x1 = 10004 (n =
                    // 10000), half = 5004, giving halves 5..5004 and 5005..10004 of 5000 elements
                    // each.
                    int half = (x1 + x0) / 2;
                    return (average(a, x0, half) * (half - x0 + 1) + average(a, half + 1, x1) * (x1 - (half + 1) + 1)) / (x1 - x0 + 1);
                }
            }
            #endregion

            #region Double, Double2d
            /// <summary>
            /// returns the average of the complete array (doesnt returns the 2d)
            /// </summary>
            /// <param name="a"></param>
            /// <returns></returns>
            public virtual double Average(PointD[] a) 
            {
                if (a == null)
                    throw new ArgumentNullException("a==null");
                // Delegates to the range overload; an empty array fails its x0 > x1 check.
                return Average(a, 0, a.Length - 1); 
            }

            /// <summary>
            /// computes the average a[x0:x1] (doesnt returns the 2d)
            /// </summary>
            /// <param name="a"></param>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <returns></returns>
            public virtual double Average(PointD[] a, int x0, int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a==null");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");
                return average(a, x0, x1);
            }

            /// <summary>
            /// computes the average a[x0:x1] (doesnt returns the 2d)
            /// </summary>
            /// <param name="a"></param>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <returns></returns>
            protected virtual double average(PointD[] a, int x0, int x1)
            {
                // Averages only the Y member of each point; X plays no part in the result.
                int n = x1 - x0 + 1;

                if (n == 1)
                {
                    // A single point yields its Y unchanged.
                    return a[x0].Y;
                }
                else if (n == 2)
                {
                    return (a[x0].Y + a[x1].Y) / 2.0;
                }
                else if (n < 10000)
                {
                    // Y values are summed into a double accumulator.
                    double sum = 0;
                    int i;
                    for (i = x0; i <= x1; i++)
                    {
                        sum += a[i].Y;
                    }
                    if (sum == 0)
                        return 0;
                    // As in the float worker, the direct-sum result is cast to float, so it keeps
                    // only float precision.
                    return (float)(sum / n);
                }
                else 
                {
                    // Ranges of 10000 or more split like the scalar workers, and the halves' Y
                    // means are recombined by length.
                    int half = (x1 + x0) / 2;
                    return (average(a, x0, half) * (half - x0 + 1) + average(a, half + 1, x1) * (x1 - (half + 1) + 1)) / (x1 - x0 + 1);
                }
            }
            #endregion

            #region Ranges
            /// <summary>
            /// Range-struct averages return the mean midpoint, meaning the average of (Low + High)
            /// / 2 over the elements.
            /// </summary>
            public virtual double Average(RangeSB[] a)
            {
                if (a == null)
                    throw new ArgumentNullException();
                return Average(a, 0, a.Length - 1);
            }
            public virtual double Average(RangeSB[] a,int x0,int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");
                return average(a, x0, x1);
            }
            protected virtual double average(RangeSB[] a, int x0, int x1)
            {
                int n = x1 - x0 + 1;
                int sum, i;

                // One element returns its own midpoint; both bounds are converted to float before
                // they are added.
                if (n == 1)
                    return ((((float)a[x0].Low) + ((float)a[x0].High))/2);
                else if (n < 32768)
                {
                    // sum collects Low and High of every element, so it holds twice the sum of
                    // midpoints. n is below 32768 in this branch.
                    sum = 0;
                    for (i = x0; i <= x1;i++ )
                    {
                        sum += a[i].Low;
                        sum += a[i].High;
                    }
                    // Dividing by n and then by 2 gives the mean midpoint. Ranges (1, 3) and (2,
                    // 6) give sum = 12 and 12 / 2 / 2 = 3, the mean of the midpoints 2 and 4.
                    return ((float)sum / (float)n) / 2;
                }
                else
                {
                    // Ranges of 32768 or more split at the midpoint. For x0 = 0, x1 = 40000, half
                    // = 20000, giving halves of 20001 and 20000 elements that are both summed
                    // directly.
                    int half = (x1 + x0) / 2;
                    return (average(a, x0, half) * (half - x0 + 1) + average(a, half + 1, x1) * (x1 - (half + 1) + 1)) / (x1 - x0 + 1);
                }
            }

            /// <summary>
            /// Delegates to the range overload; an empty array fails its x0 &gt; x1 check.
            /// </summary>
            public virtual double Average(RangeS[] a)
            {
                if (a == null)
                    throw new ArgumentNullException();
                return Average(a, 0, a.Length - 1);
            }
            public virtual double Average(RangeS[] a, int x0, int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");
                return average(a, x0, x1);
            }
            protected virtual double average(RangeS[] a, int x0, int x1)
            {
                int n = x1 - x0 + 1;
                int sum, i;

                if (n == 1)
                    return ((((float)a[x0].Low) + ((float)a[x0].High)) / 2);
                else if (n < 32768)
                {
                    // Same Low-plus-High accumulation as the RangeSB worker, kept in an int.
                    sum = 0;
                    for (i = x0; i <= x1; i++)
                    {
                        sum += a[i].Low;
                        sum += a[i].High;
                    }
                    // The division happens in double here, whereas the RangeSB worker divides in
                    // float.
                    return ((double)sum / (double)n) / 2;
                }
                else
                {
                    // Halves are recombined weighted by their lengths, as in the RangeSB worker.
                    int half = (x1 + x0) / 2;
                    return ((average(a, x0, half) * (half - x0 + 1)) + (average(a, half + 1, x1) * (x1 - (half + 1) + 1))) / (x1 - x0 + 1);
                }
            }

            public virtual double Average(RangeF[] a)
            {
                if (a == null)
                    throw new ArgumentNullException();
                return Average(a, 0, a.Length - 1);
            }
            public virtual double Average(RangeF[] a,int x0,int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");
                return average(a, x0, x1);
            }
            protected virtual double average(RangeF[] a, int x0, int x1)
            {
                int n = x1 - x0 + 1;
                double sum;
                int i;

                // A single element's midpoint is computed after both bounds are converted to
                // float.
                if (n == 1)
                    return ((((float)a[x0].Low) + ((float)a[x0].High))/2f);
                else if (n < 32768)
                {
                    // The accumulator is a double here rather than an int.
                    sum = 0;
                    for (i = x0; i <= x1; i++)
                    {
                        sum += a[i].Low;
                        sum += a[i].High;
                    }
                    // Same divide-by-n-then-by-2 step as the other range workers, giving the mean
                    // midpoint.
                    return (sum / (double)n) / 2f;
                }
                else
                {
                    // Ranges of 32768 or more split and recombine the same way as the other range
                    // workers.
                    int half = (x1 + x0) / 2;
                    return ((average(a, x0, half) * (half - x0 + 1)) + (average(a, half + 1, x1) * (x1 - (half + 1) + 1))) / (x1 - x0 + 1);
                }
            }

            public virtual double Average(RangeD[] a)
            {
                if (a == null)
                    throw new ArgumentNullException();
                return Average(a, 0, a.Length - 1);
            }
            public virtual double Average(RangeD[] a, int x0, int x1)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                if (x0 > x1)
                    throw new ArgumentOutOfRangeException("x0 > x1");
                return average(a, x0, x1);
            }
            protected virtual double average(RangeD[] a, int x0, int x1)
            {
                int n = x1 - x0 + 1;
                double sum;
                int i;

                // A single element's midpoint is computed without any float conversion.
                if (n == 1)
                    return (((a[x0].Low) + (a[x0].High))/ 2d);
                else if (n < 32768)
                {
                    sum = 0;
                    for (i = x0; i <= x1; i++)
                    {
                        sum += a[i].Low;
                        sum += a[i].High;
                    }
                    // Mean of Low + High over n elements, halved, which gives the mean midpoint in
                    // double.
                    return (sum / (double)n) / 2d;
                }
                else
                {
                    // Same 32768 split threshold and length weighting as the other range workers.
                    int half = (x1 + x0) / 2;
                    return ((average(a, x0, half) * (half - x0 + 1)) + (average(a, half + 1, x1) * (x1 - (half + 1) + 1))) / (x1 - x0 + 1);
                }
            }
            #endregion
            #endregion

            #region Sliding-Average
            /// <summary>
            /// maked a sliding average of a over avgCount samples
            /// </summary>
            /// <param name="a"></param>
            /// <param name="avgCount"></param>
            /// <returns></returns>
            public virtual short[] SlidingAverage(short[] a, int avgCount)
            {
                // n is how many samples before position i join its window and m how many after, so
                // the window is a[i - n .. i + m] with n + m + 1 = avgCount. avgCount = 5 gives n
                // = 2, m = 2. An even avgCount = 4 gives n = 1, m = 2, so an even window reaches
                // one sample further forward.
                int n = ((avgCount - 1) / 2);
                int m = (avgCount - 1 - n);
                // The result holds one averaged value per input sample, in the same order.
                short[] array = new short[a.Length];
                // The running window total is kept in an int, wider than the short samples.
                int sum = 0;
                // Starting i at -m lets the first loop prime sum with a[0..m-1], the samples ahead
                // of output position 0. Together with the next loop this reads a[0..avgCount-2],
                // so for avgCount >= 2 a shorter array throws IndexOutOfRangeException.
                int i = -m;
                for (; i < 0; i++)
                {
                    sum += a[i + m];
                }
                // Near the start the window is cut off on the left, so the divisor is the count
                // actually summed, i + 1 + m. With avgCount = 5, position 0 averages a[0..2] over
                // 3 and position 1 averages a[0..3] over 4.
                for (; i < n; i++)//Werte im Übergang Anfang
                {
                    sum += a[i + m];
                    array[i] = (short)Math.Round((double)sum / (double)(i + 1 + m));
                }
                // In the middle the window is full. The sample m ahead is added, the average over
                // avgCount is stored, then the sample n behind is dropped so sum is ready for i +
                // 1. Math.Round rounds halves to even by default, so a mean of 2.5 becomes 2.
                for (; i < a.Length - m; i++)//Werte in der Mitte
                {
                    sum += a[i + m];
                    array[i] = (short)Math.Round((double)sum / avgCount);
                    sum -= a[i - n];
                }
                // At the end no samples are added, only dropped, so the window shrinks on the
                // right to a.Length - i + n samples. With avgCount = 5, position a.Length - 2
                // averages the last 4 samples and a.Length - 1 the last 3.
                for (; i < a.Length; i++)//Werte im Übergang Ende
                {
                    array[i] = (short)Math.Round((double)sum / (a.Length - i + n));
                    sum -= a[i - n];
                }
                return array;
            }
            /// <summary>
            /// maked a sliding average of a over avgCount samples
            /// </summary>
            /// <param name="a"></param>
            /// <param name="avgCount"></param>
            /// <returns></returns>
            public virtual int[] SlidingAverage(int[] a, int avgCount)
            {
                // Same window layout and four phases as the short overload, returning int results.
                int n = ((avgCount - 1) / 2);
                int m = (avgCount - 1 - n);
                int[] array = new int[a.Length];
                // The running sum is a long. Even a window as long as the largest array of extreme
                // int values stays within long's range.
                long sum = 0;
                int i = -m;
                for (; i < 0; i++)
                {
                    sum += a[i + m];
                }
                for (; i < n; i++)//Werte im Übergang Anfang
                {
                    sum += a[i + m];
                    // The division is done in double and rounded half-to-even before the cast back
                    // to int.
                    array[i] = (int)Math.Round((double)sum / (double)(i + 1 + m));
                }
                for (; i < a.Length - m; i++)//Werte in der Mitte
                {
                    sum += a[i + m];
                    array[i] = (int)Math.Round((double)sum / (double)avgCount);
                    sum -= a[i - n];
                }
                for (; i < a.Length; i++)//Werte im Übergang Ende
                {
                    array[i] = (int)Math.Round((double)sum / (double)(a.Length - i + n));
                    sum -= a[i - n];
                }
                return array;
            }
            /// <summary>
            /// maked a sliding average of a over avgCount samples
            /// </summary>
            /// <param name="a"></param>
            /// <param name="avgCount"></param>
            /// <returns></returns>
            public virtual float[] SlidingAverage(float[] a, int avgCount)
            {
                // Same layout again, with a double sum. Results are cast to float and not rounded
                // to integers.
                int n = ((avgCount - 1) / 2);
                int m = (avgCount - 1 - n);
                float[] array = new float[a.Length];
                double sum = 0;
                int i = -m;
                for (; i < 0; i++)
                {
                    sum += a[i + m];
                }
                for (; i < n; i++)//Werte im Übergang Anfang
                {
                    sum += a[i + m];
                    array[i] = (float)(sum / (i + 1 + m));
                }
                for (; i < a.Length - m; i++)//Werte in der Mitte
                {
                    sum += a[i + m];
                    array[i] = (float)(sum / avgCount);
                    sum -= a[i - n];
                }
                for (; i < a.Length; i++)//Werte im Übergang Ende
                {
                    array[i] = (float)(sum / (a.Length - i + n));
                    sum -= a[i - n];
                }
                return array;
            }
            /// <summary>
            /// maked a sliding average of a over avgCount samples
            /// </summary>
            /// <param name="a"></param>
            /// <param name="avgCount"></param>
            /// <returns></returns>
            public virtual double[] SlidingAverage(double[] a, int avgCount)
            {
                // avgCount = 0 would give n = (0 - 1) / 2 = 0 under C# truncating division and m =
                // -1. This check stops the window layout from running with a negative forward
                // extent.
                if (avgCount < 1)
                    throw new ArgumentOutOfRangeException("avgCount");

                int n = ((avgCount - 1) / 2);
                int m = (avgCount - 1 - n);
                double[] array = new double[a.Length];
                double sum = 0;
                int i = -m;
                for (; i < 0; i++)
                {
                    sum += a[i + m];
                }
                for (; i < n; i++)//Werte im Übergang Anfang
                {
                    sum += a[i + m];
                    // No rounding here: each output is the exact double quotient of the window sum
                    // over the samples it covers.
                    array[i] = (sum / (i + 1 + m));
                }
                for (; i < a.Length - m; i++)//Werte in der Mitte
                {
                    sum += a[i + m];
                    // Full windows divide by avgCount, then the sample n behind leaves the sum.
                    array[i] = (sum / avgCount);
                    sum -= a[i - n];
                }
                for (; i < a.Length; i++)//Werte im Übergang Ende
                {
                    // The divisor shrinks by one per step as the window runs off the end of the
                    // array.
                    array[i] = (sum / (a.Length - i + n));
                    sum -= a[i - n];
                }
                return array;
            }
            #endregion

            #region Sum

            /// <summary>
            /// Sums the whole array through the range overload. An empty array gives x1 = -1 &lt;
            /// x0, which throws ArgumentOutOfRangeException.
            /// </summary>
            public virtual double Sum(short[] a)
            {
                return this.Sum(a, 0, a.Length - 1);
            }
            public virtual double Sum(short[] a, int x0, int x1)
            {
                // Unlike Average, this overload also checks both ends against the array bounds.
                if (x1 < x0 || x1 >= a.Length || x0 < 0)
                    throw new ArgumentOutOfRangeException();

                // Accumulating into a double means adding short values can never wrap around as an
                // integer sum would.
                double sum = 0;
                for (int i = x0; i <= x1; i++)
                    sum += a[i];
                return sum;
            }
            public virtual double Sum(int[] a)
            {
                // Whole-array sum through the range overload, with the same empty-array behaviour.
                return this.Sum(a, 0, a.Length - 1);
            }
            public virtual double Sum(int[] a, int x0, int x1)
            {
                if (x1 < x0 || x1 >= a.Length || x0 < 0)
                    throw new ArgumentOutOfRangeException();

                // int values are widened to double as they are added, so no integer overflow can
                // occur.
                double sum = 0;
                for (int i = x0; i <= x1; i++)
                    sum += a[i];
                return sum;
            }
            public virtual double Sum(float[] a)
            {
                return this.Sum(a, 0, a.Length - 1);
            }
            public virtual double Sum(float[] a, int x0, int x1)
            {
                if (x1 < x0 || x1 >= a.Length || x0 < 0)
                    throw new ArgumentOutOfRangeException();

                // float values are widened to double as they are added.
                double sum = 0;
                for (int i = x0; i <= x1; i++)
                    sum += a[i];
                return sum;
            }
            public virtual double Sum(double[] a)
            {
                return this.Sum(a, 0, a.Length - 1);
            }
            /// <summary>
            /// Same bounds check and single pass as the other Sum overloads.
            /// </summary>
            public virtual double Sum(double[] a, int x0, int x1)
            {
                if (x1 < x0 || x1 >= a.Length || x0 < 0)
                    throw new ArgumentOutOfRangeException();

                double sum = 0;
                for (int i = x0; i <= x1; i++)
                    sum += a[i];
                return sum;
            }
            #endregion

            #region Mittelwert, Standardabweichung etc.

            #region Median

            /// <summary>
            /// Null and empty arrays are rejected before the range overload computes a.Length - 1.
            /// </summary>
            public virtual T Median<T>(T[] a)
            {
                if (object.ReferenceEquals(a, null))
                    throw new ArgumentNullException("a");
                if (a.Length == 0)
                    throw new ArgumentException("Array is empty (a.Length==0)", "a");
                return Median<T>(a, 0, a.Length - 1);
            }
            /// <summary>
            /// Copies a[x0..x1] into a scratch array and sorts the copy, so the caller's array
            /// keeps its order.
            /// </summary>
            public virtual T Median<T>(T[] a, int x0, int x1)
            {
                if (object.ReferenceEquals(a, null))
                    throw new ArgumentNullException("a");
                if (a.Length == 0)
                    throw new ArgumentException("Array is empty (a.Length==0)", "a");

                T[] tmp = new T[x1 - x0 + 1];
                for (int i = x0, j = 0; i <= x1; i++)
                    tmp[j++] = a[i];
                // Array.Sort uses T's default comparer, so T must be comparable; otherwise it
                // throws InvalidOperationException.
                Array.Sort(tmp);
                // Index (x1 - x0) / 2 is the middle element for an odd count and the lower of the
                // two middle elements for an even count. The sorted values {1, 4, 6, 9} give index
                // 1, value 4.
                return tmp[(x1 - x0) / 2];
            }
            #endregion

            #region Sort
            /// <summary>
            /// Sorts a in place by copying it into a List, sorting that with the comparison and
            /// copying the result back over the original elements. List.Sort is not stable, so
            /// equal elements may change their relative order.
            /// </summary>
            public virtual void SortI<T>(T[] a, Comparison<T> comparison)
            {
                List<T> liste = new List<T>(a);
                liste.Sort(comparison);
                liste.CopyTo(a);
            }
            /// <summary>
            /// Returns a sorted copy and leaves a untouched, with the same unstable ordering of
            /// equal elements as SortI.
            /// </summary>
            public virtual T[] Sort<T>(T[] a, Comparison<T> comparison)
            {
                List<T> liste = new List<T>(a);
                liste.Sort(comparison);
                return liste.ToArray();
            }

            /// <summary>
            /// Sorts the whole short array in place with the quicksort below.
            /// </summary>
            protected virtual void sort(short[] a)
            {
                this.sort(a, 0, a.Length - 1);
            }
            /// <summary>
            /// Quicksort on the inclusive range: partition around the middle element, then recurse
            /// on both sides of the pivot's final position. Ranges of zero or one element end the
            /// recursion.
            /// </summary>
            protected virtual void sort(short[] a, int x0, int x1)
            {
                if (x0 < x1)
                {
                    // The pivot is taken at the midpoint index; x0 = 0, x1 = 6 picks index 3.
                    int xPiv = this._sortPartition(a, x0, x1, (x1 + x0) / 2);
                    this.sort(a, x0, xPiv - 1);
                    this.sort(a, xPiv + 1, x1);
                }
            }
            /// <summary>
            /// Partitions by moving the pivot value to x1, then swapping every element &lt;= pivot
            /// into a front block that ends before xSave. Finally the pivot is swapped into xSave,
            /// its sorted position, which is returned. Elements equal to the pivot land on its
            /// left.
            /// </summary>
            protected virtual int _sortPartition(short[] a, int x0, int x1, int xPiv)
            {
                short vPiv = a[xPiv];
                this._sortSwap(a, xPiv, x1);
                int xSave = x0;
                for (int i = x0; i < x1; i++)
                {
                    if (a[i] <= vPiv)
                    {
                        this._sortSwap(a, xSave++, i);
                    }
                }
                // Example: {5, 1, 4, 2, 3} with pivot index 2 becomes {1, 3, 2, 4, 5} and returns
                // 3, with all smaller values left of the pivot 4.
                this._sortSwap(a, x1, xSave);
                return xSave;
            }
            protected virtual void _sortSwap(short[] a, int x0, int x1)
            {
                short temp = a[x0];
                a[x0] = a[x1];
                a[x1] = temp;
            }

            /// <summary>
            /// Sorts the whole double array in place with the quicksort below.
            /// </summary>
            protected virtual void sort(double[] a)
            {
                this.sort(a, 0, a.Length - 1);
            }
            /// <summary>
            /// Same quicksort recursion as the short version, on double values.
            /// </summary>
            protected virtual void sort(double[] a, int x0, int x1)
            {
                if (x0 < x1)
                {
                    int xPiv = this._sortPartition(a, x0, x1, (x1 + x0) / 2);
                    this.sort(a, x0, xPiv - 1);
                    this.sort(a, xPiv + 1, x1);
                }
            }
            /// <summary>
            /// Same partition scheme as the short version. A NaN compares false with &lt;=, so the
            /// test never moves it into the front block.
            /// </summary>
            protected virtual int _sortPartition(double[] a, int x0, int x1, int xPiv)
            {
                double vPiv = a[xPiv];
                this._sortSwap(a, xPiv, x1);
                int xSave = x0;
                for (int i = x0; i < x1; i++)
                {
                    if (a[i] <= vPiv)
                    {
                        this._sortSwap(a, xSave++, i);
                    }
                }
                this._sortSwap(a, x1, xSave);
                return xSave;
            }
            protected virtual void _sortSwap(double[] a, int x0, int x1)
            {
                double temp = a[x0];
                a[x0] = a[x1];
                a[x1] = temp;
            }
            #endregion

            #region Min,Max
            /// <summary>
            /// Returns v1 when the values are equal.
            /// </summary>
            public virtual short Min(short v0,short v1)
            {
                if (v0 < v1)
                    return v0;
                else
                    return v1;
            }
            /// <summary>
            /// Linear scan seeded with a[0]; an empty array throws IndexOutOfRangeException there.
            /// </summary>
            public virtual short Min(short[] a)
            {
                short min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            /// <summary>
            /// Checks the inclusive range start..end against the array before scanning it.
            /// </summary>
            public virtual short Min(short[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                short min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            /// <summary>
            /// The strict &lt; keeps the first index of the minimum when it occurs more than once:
            /// {3, 1, 1} gives index 1.
            /// </summary>
            public virtual short Min(short[] a, out int index)
            {
                index = 0;
                short min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }
            /// <summary>
            /// start is the first candidate, so ties resolve to the earliest position in the range.
            /// </summary>
            public virtual short Min(short[] a, int start, int end, out int index)
            {
                index = start;
                short min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }

            /// <summary>
            /// Returns v1 when the values are equal.
            /// </summary>
            public virtual int Min(int v0,int v1)
            {
                if (v0 < v1)
                    return v0;
                else
                    return v1;
            }
            /// <summary>
            /// Linear scan seeded with a[0]; an empty array throws there.
            /// </summary>
            public virtual int Min(int[] a)
            {
                int min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            public virtual int Min(int[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                int min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            /// <summary>
            /// The strict &lt; keeps the first index of a repeated minimum.
            /// </summary>
            public virtual int Min(int[] a, out int index)
            {
                index = 0;
                int min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }
            public virtual int Min(int[] a, int start, int end, out int index)
            {
                index = start;
                int min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }
            /// <summary>
            /// Returns v1 when the values are equal, and also when either value is NaN, since &lt;
            /// is then false.
            /// </summary>
            public virtual float Min(float v0,float v1)
            {
                if (v0 < v1)
                    return v0;
                else
                    return v1;
            }
            /// <summary>
            /// A NaN in a[0] stays the result, because no value compares below it. A later NaN is
            /// never chosen.
            /// </summary>
            public virtual float Min(float[] a)
            {
                float min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            public virtual float Min(float[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                float min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            /// <summary>
            /// Keeps the first index of a repeated minimum, as in the other index overloads.
            /// </summary>
            public virtual float Min(float[] a, out int index)
            {
                index = 0;
                float min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }
            public virtual float Min(float[] a, int start, int end, out int index)
            {
                index = start;
                float min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }

            /// <summary>
            /// Returns v1 when the values are equal or when either is NaN.
            /// </summary>
            public virtual double Min(double v0,double v1)
            {
                if (v0 < v1)
                    return v0;
                else
                    return v1;
            }
            public virtual double Min(double[] a)
            {
                double min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            public virtual double Min(double[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                double min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return min;
            }
            public virtual double Min(double[] a, out int index)
            {
                index = 0;
                double min = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }
            /// <summary>
            /// Starts from a[end] and scans start..end-1, so an earlier value equal to a[end] does
            /// not replace it. {1, 3, 1} with start 0 and end 2 returns index 2, where the other
            /// index overloads return the first occurrence.
            /// </summary>
            public virtual double Min(double[] a, int start, int end, out int index)
            {
                double min = 0;
                index = end;
                min = a[index];
                for (int i = start; i < end; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return min;
            }

            /// <summary>
            /// The comparison goes through Number&lt;T&gt;: converting n1 lets the &lt; operator of
            /// that type compare the two values. n1 is returned on ties. For a value-type T the
            /// null checks never fire.
            /// </summary>
            public virtual T Min<T>(T n0, T n1)
            {
                if (object.ReferenceEquals(n0, null))
                    throw new ArgumentNullException("a0");
                if (object.ReferenceEquals(n1, null))
                    throw new ArgumentNullException("a1");
                if (n0 < (Number<T>)n1)
                    return n0;
                else
                    return n1;
            }
            /// <summary>
            /// Element-wise minimum of two arrays, cut to the shorter length. {1, 5, 3} and {2, 4}
            /// give {1, 4}; on ties the a1 element is taken.
            /// </summary>
            public virtual T[] Min<T>(T[] a0, T[] a1)
            {
                if (a0 == null)
                    throw new ArgumentNullException("a0");
                if (a1 == null)
                    throw new ArgumentNullException("a1");
                int len = this.Min(a0.Length, a1.Length);

                T[] a = new T[len];
                for (int i = 0; i < len; i++)
                {
                    a[i] = a0[i] < (Number<T>)a1[i] ? a0[i] : a1[i];
                }
                return a;
            }
            public virtual T Min<T>(T[] a, int start, int end)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                // The running minimum is held as Number<T> so that a[i] < min can use its
                // comparison, and it is converted back to T on return.
                Number<T> min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                }
                return (T)min;
            }
            /// <summary>
            /// Same scan as the overload above, also recording where the first minimum was found.
            /// </summary>
            public virtual T Min<T>(T[] a, int start, int end, out int index)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                index = start;
                Number<T> min = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                    {
                        index = i;
                        min = a[i];
                    }
                }
                return (T)min;
            }

            /// <summary>
            /// Returns v1 when the values are equal.
            /// </summary>
            public virtual short Max(short v0, short v1)
            {
                if (v0 > v1)
                    return v0;
                else
                    return v1;
            }
            /// <summary>
            /// Linear scan seeded with a[0]; an empty array throws there.
            /// </summary>
            public virtual short Max(short[] a)
            {
                short max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            public virtual short Max(short[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                short max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            /// <summary>
            /// The strict &gt; keeps the first index of a repeated maximum.
            /// </summary>
            public virtual short Max(short[] a, out int index)
            {
                index = 0;
                short max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }
            /// <summary>
            /// Validates the range first, then keeps the earliest index of the maximum.
            /// </summary>
            public virtual short Max(short[] a, int start, int end,  out int index)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                index = start;
                short max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }

            /// <summary>
            /// Returns v1 when the values are equal.
            /// </summary>
            public virtual int Max(int v0,int v1)
            {
                if (v0 > v1)
                    return v0;
                else
                    return v1;
            }
            public virtual int Max(int[] a)
            {
                int max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            public virtual int Max(int[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                int max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            /// <summary>
            /// Keeps the first index of a repeated maximum, seeded with a[0].
            /// </summary>
            public virtual int Max(int[] a, out int index)
            {
                int max = 0;
                index = 0;
                max = a[index];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }
            public virtual int Max(int[] a, int start, int end, out int index)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                index = start;
                int max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }
            /// <summary>
            /// Returns v1 when the values are equal or when either is NaN.
            /// </summary>
            public virtual float Max(float v0,float v1)
            {
                if (v0 > v1)
                    return v0;
                else
                    return v1;
            }
            /// <summary>
            /// A NaN in a[0] stays the result, since nothing compares above it.
            /// </summary>
            public virtual float Max(float[] a)
            {
                float max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            public virtual float Max(float[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                float max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            public virtual float Max(float[] a, out int index)
            {
                index = 0;
                float max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }
            public virtual float Max(float[] a, int start, int end, out int index)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                index = start;
                float max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }

            /// <summary>
            /// Returns v1 when the values are equal or when either is NaN.
            /// </summary>
            public virtual double Max(double v0,double v1)
            {
                if (v0 > v1)
                    return v0;
                else
                    return v1;
            }
            public virtual double Max(double[] a)
            {
                double max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            public virtual double Max(double[] a, int start, int end)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                double max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return max;
            }
            public virtual double Max(double[] a, out int index)
            {
                index = 0;
                double max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }
            public virtual double Max(double[] a, int start, int end, out int index)
            {
                if (end < start || end >= a.Length || start < 0)
                    throw new ArgumentOutOfRangeException();
                index = start;
                double max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return max;
            }

            /// <summary>
            /// Compares through Number&lt;T&gt; as Min does, returning n1 on ties.
            /// </summary>
            public virtual T Max<T>(T n0, T n1)
            {
                if (object.ReferenceEquals(n0, null))
                    throw new ArgumentNullException("a0");
                if (object.ReferenceEquals(n1, null))
                    throw new ArgumentNullException("a1");
                if (n0 > (Number<T>)n1)
                    return n0;
                else
                    return n1;
            }
            /// <summary>
            /// Element-wise maximum cut to the shorter array, using the int Min overload for the
            /// length. {1, 5, 3} and {2, 4} give {2, 5}.
            /// </summary>
            public virtual T[] Max<T>(T[] a0, T[] a1)
            {
                if (a0 == null)
                    throw new ArgumentNullException("a0");
                if (a1 == null)
                    throw new ArgumentNullException("a1");
                int len = this.Min(a0.Length, a1.Length);

                T[] a = new T[len];
                for (int i = 0; i < len; i++)
                {
                    a[i] = a0[i] > (Number<T>)a1[i] ? a0[i] : a1[i];
                }
                return a;
            }
            public virtual T Max<T>(T[] a, int start, int end)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                // The running maximum is held as Number<T> for the > comparison and converted back
                // to T on return.
                Number<T> max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                        max = a[i];
                }
                return (T)max;
            }
            /// <summary>
            /// Records the first index of the maximum within start..end.
            /// </summary>
            public virtual T Max<T>(T[] a, int start, int end, out int index)
            {
                if (a == null)
                    throw new ArgumentNullException("a");
                index = start;
                Number<T> max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] > max)
                    {
                        index = i;
                        max = a[i];
                    }
                }
                return (T)max;
            }
            #endregion

            #region Range
            /// <summary>
            /// Finds the minimum and maximum in one pass. The else-if skips the max test once an
            /// element falls below min; because min &lt;= max holds throughout, such an element
            /// cannot also exceed max.
            /// </summary>
            public virtual RangeSB Range(sbyte[] a)
            {
                sbyte min, max;
                // Both bounds start at a[0], so an empty array throws here.
                min = max = a[0];
                for (int i = 1; i < a.Length; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                    else if (a[i] > max)
                        max = a[i];
                }
                // {3, -2, 7} gives min -2 and max 7, passed to the RangeSB constructor in that
                // order.
                return new RangeSB(min, max);
            }
            /// <summary>
            /// Checks start, end and their order, then runs the same one-pass scan over
            /// a[start..end].
            /// </summary>
            public virtual RangeSB Range(sbyte[] a, int start, int end)
            {
                if (start < 0)
                    throw new ArgumentOutOfRangeException("start<0", "start");
                if (end >= a.Length)
                    throw new ArgumentOutOfRangeException("end>=a.Length", "end");
                if (start > end)
                    throw new ArgumentException("start>end");
                sbyte min, max;
                min = max = a[start];
                for (int i = start + 1; i <= end; i++)
                {
                    if (a[i] < min)
                        min = a[i];
                    else if (a[i] > max)
                        max = a[i];
                }
                return new RangeSB(min, max);
            }
            #endregion
            #endregion
        }
    }
}
