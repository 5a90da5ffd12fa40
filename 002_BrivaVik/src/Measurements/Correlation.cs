namespace BrivaVik.Measurements
{
    using System;

    using BrivaVik.Signals;

    /// <summary>
    /// Correlation of sampled signals as sums of products over a window that does not wrap.
    /// </summary>
    public static class Correlation
    {
        /// <summary>
        /// The window is half the length of s0. With 8 samples each, the window is 4 and the result
        /// holds 5 values for lags 0 to 4.
        /// </summary>
        public static SignalF CrossCorrelation(SignalF s0, SignalF s1)
        {
            SignalF result = s0.CloneEmpty();
            result.Data = CrossCorrelation(s0.Data, s1.Data, s0.Data.Length / 2);
            result.Invalidate();
            return result;
        }

        /// <summary>
        /// Output i is the sum of a0[k]*a1[i+k] for k from 0 to length-1. a0 and a1 need at least
        /// length samples.
        /// </summary>
        public static float[] CrossCorrelation(float[] a0, float[] a1, int length)
        {
            float[] result = new float[a1.Length - length + 1];
            for (int i = 0; i < result.Length; i++)
            {
                try
                {
                    result[i] = CrossCorrelation(a0, a1, i, length);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            return result;
        }

        private static float CrossCorrelation(float[] a0, float[] a1, int x, int length)
        {
            float result = 0;
            // x may equal a1.Length-length. The last read is then a1[a1.Length-1].
            if (x > a1.Length - length) throw new ArgumentException("x>a1.Length-length");
            for (int i = 0; i < length; i++)
            {
                result += a0[i] * a1[x + i];
            }
            return result;
        }

        private static float Convolution(float[] a0, float[] a1, int x)
        {
            if (a0.Length != a1.Length) throw new ArgumentException("Length of arrays a0 and a1 must be the same.");
            float result = 0;
            int start = Math.Max(0, x - a1.Length);
            int end = Math.Min(a0.Length, x);
            for (int i = start; i < end; i++)
            {
                result += a0[i] * a1[x - i];
            }
            return result;
        }

        /// <summary>
        /// Lag 0 gives the sum of squares of the first half of the samples.
        /// </summary>
        public static SignalF AutoCorrelation(SignalF s)
        {
            SignalF result = s.CloneEmpty();
            result.Data = CrossCorrelation(s.Data, s.Data, s.Data.Length / 2);
            result.Invalidate();
            return result;
        }
    }

}
