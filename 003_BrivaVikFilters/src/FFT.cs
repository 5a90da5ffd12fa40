/*
 * Creates real discrete Fourier transform objects and provides related helpers: rounding a size up
 * to a power of two and converting amplitudes to decibels. The ToDecibelI methods change their
 * array or signal in place. ToDecibel first clones its input and then applies the in-place
 * conversion to the clone, so the original signal is left unchanged.
 */
using System;
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;
using BrivaVik.Filters.Exocortex;
using Math = System.Math;
namespace BrivaVik.Filters
{
    public static class FFT
    {
        /// <summary>
        /// This is 2^30, the largest power of two an int can hold.
        /// </summary>
        private const int maxNum = 1073741824;
        public static RDFTF RDFTF(int length)
        { 
            var cfg = Config.Implementation;
            // Returns an Exocortex-backed transform of the given length.
            return new RDFTF_Exocortex(length);
        }
        public static RDFTD RDFTD(int length)
        {
            var cfg = Config.Implementation;
            return new RDFTD_Exocortex(length);
        }
        #region Nearest power 2
        /// <summary>
        /// Returns the smallest power of two that is at least num. For example, 5 goes 1, 2, 4, 8
        /// and returns 8. Any num of 1 or less returns 1. Inputs above 2^30 are rejected because
        /// the next power would not fit in an int.
        /// </summary>
        public static int GetNearestPow2(int num)
        {
            if (num > maxNum)
            {
                throw new ArgumentOutOfRangeException("num");
            }
            int res = 1;
            while (res < num)
            {
                res = res << 1;
            }
            return res;
        }
        #endregion
        #region ToDecibel
        private static float Log10_float(float n)
        {
            return (float)Math.Log10(n);
        }
        public static void ToDecibelI(SignalF s, float vRef)
        {
            ToDecibelI(s.Data, vRef);
        }
        /// <summary>
        /// Replaces each value v with 20·log10(v/vRef). For example, 10 with vRef 1 becomes 20. A
        /// value of zero gives negative infinity and a negative value gives NaN.
        /// </summary>
        public static void ToDecibelI(float[] values, float vRef)
        {
            if (vRef == 0)
            {
                throw new ArgumentException("vRef must not be zero.", "vRef");
            }
            // The division is skipped when vRef is 1, where it would change nothing.
            if (vRef != 1.0f)
            {
                values.MultiplyI(1.0f / vRef);
            }
            values.ForEach(Log10_float);
            values.MultiplyI(20.0f);
        }
        public static void ToDecibelI(SignalD s, double vRef)
        {
            ToDecibelI(s.Data, vRef);
        }
        public static void ToDecibelI(double[] values, double vRef)
        {
            if (vRef == 0)
            {
                throw new ArgumentException("vRef must not be zero.", "vRef");
            }
            if (vRef != 1.0)
            {
                values.MultiplyI(1.0 / vRef);
            }
            values.ForEach(Math.Log10);
            values.MultiplyI(20.0);
        }
        public static SignalF ToDecibel(SignalF s, float reference)
        {
            if (reference == 0)
            {
                throw new ArgumentException("reference must not be zero.", "reference");
            }
            var res = s.Clone();
            ToDecibelI(res.Data, reference);
            return res;
        }
        public static SignalD ToDecibel(SignalD s, double reference)
        {
            if (reference == 0)
            {
                throw new ArgumentException("reference must not be zero.", "reference");
            }
            var res = s.Clone();
            ToDecibelI(res.Data, reference);
            return res;
        }
        #endregion
    }
}
