using System;
using BrivaVik;
using BrivaVik.Ranges;
using System.Collections.Generic;

namespace BrivaVik
{
    /// <summary>
    /// Provides extensions to the Array/IList/ICollection types
    /// </summary>
    public static partial class ArrayTools
    {
        #region Subtract

        /// <summary>
        /// Subtracts the values in one array from the values in another array in elementwise fashion.
        /// </summary>
        /// <param name="srcdest">Source and destination array.</param>
        /// <param name="src">Source array (to be subtracted from the destination).</param>
        public static ushort[] SubtractI(ushort[] srcdest, ushort[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Scalar form: the six-argument shape (array, offset 0, scalar, destination, offset 0,
        /// count) selects the scalar overload of implemetation.Subtract, while the array form below
        /// adds a second offset. srcdest.Length is evaluated as an argument before the call, so a
        /// null srcdest throws NullReferenceException here rather than inside implemetation.
        /// </summary>
        public static int[] SubtractI(int[] srcdest, int src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Array form: the only count handed on is srcdest.Length, and src is passed with start
        /// index 0 and no count of its own. This differs from the allocating Multiply and Divide
        /// forms, which size their work from both inputs.
        /// </summary>
        public static int[] SubtractI(int[] srcdest, int[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static uint[] SubtractI(uint[] srcdest, uint src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static uint[] SubtractI(uint[] srcdest, uint[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static long[] SubtractI(long[] srcdest, long src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static long[] SubtractI(long[] srcdest, long[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static ulong[] SubtractI(ulong[] srcdest, ulong src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static ulong[] SubtractI(ulong[] srcdest, ulong[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static float[] SubtractI(float[] srcdest, float src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static float[] SubtractI(float[] srcdest, float[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static double[] SubtractI(double[] srcdest, double src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static double[] SubtractI(double[] srcdest, double[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }

        /// <summary>
        /// Mixed-type overloads give both arrays straight to implemetation.SubtractI with no
        /// offsets or count, so the span covered and any conversion between ushort and int are
        /// decided there. The value returned is still the first array.
        /// </summary>
        public static ushort[] SubtractI(ushort[] srcdest, int[] src) { implemetation.SubtractI(srcdest, src); return srcdest; }
        public static int[] SubtractI(int[] srcdest, ushort[] src) { implemetation.SubtractI(srcdest, src); return srcdest; }
        /// <summary>
        /// Explicit-range form: the caller supplies both start indices and the count in place of
        /// the 0, 0 and srcdest.Length used above. The returned reference is srcdest0 whatever
        /// range was given.
        /// </summary>
        public static float[] SubtractI(float[] srcdest0, int index0, float[] src1, int index1, int length) { implemetation.SubtractI(srcdest0, index0, src1, index1, length); return srcdest0; }
        public static double[] SubtractI(double[] srcdest0, int index0, double[] src1, int index1, int length) { implemetation.SubtractI(srcdest0, index0, src1, index1, length); return srcdest0; }

        /// <summary>
        /// Generic forms put no constraint on T, so whether a given element type can be subtracted
        /// is settled by implemetation and not checked here.
        /// </summary>
        public static T[] SubtractI<T>(T[] srcdest, T src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static T[] SubtractI<T>(T[] srcdest, T[] src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Untyped Array forms receive the scalar as object, so a value-type operand is boxed.
        /// srcdest.Length counts every element of a multi-dimensional array, for example 6 for a 2
        /// by 3 array.
        /// </summary>
        public static Array SubtractI<T>(Array srcdest, object src) { implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static Array SubtractI<T>(Array srcdest, Array src) { implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }

        #endregion
        #region Multiply

        /// <summary>
        /// Scalar product into a new array sized to src0. For example, Multiply(new sbyte[4], 3)
        /// allocates 4 elements and passes count 4, and an empty src0 gives an empty result with
        /// count 0. What happens when a product leaves the sbyte range is decided by implemetation.
        /// </summary>
        public static sbyte[] Multiply(sbyte[] src0, sbyte src1) { var dest = new sbyte[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// Two-array product: the result length comes from Min over both input lengths, and that
        /// same value is the count handed on. Both inputs appear only in source positions, so
        /// neither is overwritten as the destination.
        /// </summary>
        public static sbyte[] Multiply(sbyte[] src0, sbyte[] src1) { var dest = new sbyte[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static byte[] Multiply(byte[] src0, byte src1) { var dest = new byte[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static byte[] Multiply(byte[] src0, byte[] src1) { var dest = new byte[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static short[] Multiply(short[] src0, short src1) { var dest = new short[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static short[] Multiply(short[] src0, short[] src1) { var dest = new short[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static ushort[] Multiply(ushort[] src0, ushort src1) { var dest = new ushort[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static ushort[] Multiply(ushort[] src0, ushort[] src1) { var dest = new ushort[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static int[] Multiply(int[] src0, int src1) { var dest = new int[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static int[] Multiply(int[] src0, int[] src1) { var dest = new int[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static uint[] Multiply(uint[] src0, uint src1) { var dest = new uint[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static uint[] Multiply(uint[] src0, uint[] src1) { var dest = new uint[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static long[] Multiply(long[] src0, long src1) { var dest = new long[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static long[] Multiply(long[] src0, long[] src1) { var dest = new long[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static ulong[] Multiply(ulong[] src0, ulong src1) { var dest = new ulong[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static ulong[] Multiply(ulong[] src0, ulong[] src1) { var dest = new ulong[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static float[] Multiply(float[] src0, float src1) { var dest = new float[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static float[] Multiply(float[] src0, float[] src1) { var dest = new float[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static double[] Multiply(double[] src0, double src1) { var dest = new double[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static double[] Multiply(double[] src0, double[] src1) { var dest = new double[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        
        /// <summary>
        /// Generic allocating forms build the destination with new T[...], so the result is a plain
        /// one-dimensional T array holding default(T) until implemetation writes it.
        /// </summary>
        public static T[] Multiply<T>(T[] src0, T src1) { var dest = new T[src0.Length]; implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static T[] Multiply<T>(T[] src0, T[] src1) { var dest = new T[Min(src0.Length, src1.Length)]; implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// The result element type is read from src0 at run time through GetElementType, so an int
        /// array multiplied by a boxed double still gets an int[] destination.
        /// Array.CreateInstance(Type, int) always builds a one-dimensional array, so a 2 by 3 src0
        /// gives a 6-element result.
        /// </summary>
        public static Array Multiply(Array src0, object src1) { var dest = Array.CreateInstance(src0.GetType().GetElementType(), src0.Length); implemetation.Multiply(src0, 0, src1, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// Same element-type rule, with the length taken from Min over both Lengths. The element
        /// type of src1 plays no part in the type of the result.
        /// </summary>
        public static Array Multiply(Array src0, Array src1) { var dest = Array.CreateInstance(src0.GetType().GetElementType(), Min(src0.Length, src1.Length)); implemetation.Multiply(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }

        /// <summary>
        /// In-place product: srcdest is the first operand and the destination at the same offset 0,
        /// so each element is read and overwritten at one index. The caller's array is changed and
        /// then returned.
        /// </summary>
        public static sbyte[] MultiplyI(sbyte[] srcdest, sbyte src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static sbyte[] MultiplyI(sbyte[] srcdest, sbyte[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static byte[] MultiplyI(byte[] srcdest, byte src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static byte[] MultiplyI(byte[] srcdest, byte[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static short[] MultiplyI(short[] srcdest, short src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static short[] MultiplyI(short[] srcdest, short[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static ushort[] MultiplyI(ushort[] srcdest, ushort src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static ushort[] MultiplyI(ushort[] srcdest, ushort[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static int[] MultiplyI(int[] srcdest, int src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static int[] MultiplyI(int[] srcdest, int[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static uint[] MultiplyI(uint[] srcdest, uint src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static uint[] MultiplyI(uint[] srcdest, uint[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static long[] MultiplyI(long[] srcdest, long src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static long[] MultiplyI(long[] srcdest, long[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static ulong[] MultiplyI(ulong[] srcdest, ulong src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static ulong[] MultiplyI(ulong[] srcdest, ulong[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Declared with this, so it can also be called as values.MultiplyI(2f). In this file only
        /// this overload and the double scalar overload below are extension methods.
        /// </summary>
        public static float[] MultiplyI(this float[] srcdest, float src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static float[] MultiplyI(float[] srcdest, float[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static double[] MultiplyI(this double[] srcdest, double src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static double[] MultiplyI(double[] srcdest, double[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }

        /// <summary>
        /// RangeF elements are scaled by a float, and because the two element types differ, no
        /// same-type overload fits. The casts to Array and object make the call bind to the untyped
        /// Multiply that the Array overloads also use, and the float is boxed on the way.
        /// </summary>
        public static RangeF[] MultiplyI(RangeF[] srcdest, float src) { implemetation.Multiply((Array)srcdest, 0, (object)src, (Array)srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Same untyped route, with a float array as the per-element factor. The count is
        /// srcdest.Length, and the result is the same RangeF array that was passed in.
        /// </summary>
        public static RangeF[] MultiplyI(RangeF[] srcdest, float[] src) { implemetation.Multiply((Array)srcdest, 0, (Array)src, 0, (Array)srcdest, 0, srcdest.Length); return srcdest; }
        public static RangeD[] MultiplyI(RangeD[] srcdest, double src) { implemetation.Multiply((Array)srcdest, 0, (object)src, (Array)srcdest, 0, srcdest.Length); return srcdest; }
        public static RangeD[] MultiplyI(RangeD[] srcdest, double[] src) { implemetation.Multiply((Array)srcdest, 0, (Array)src, 0, (Array)srcdest, 0, srcdest.Length); return srcdest; }

        /// <summary>
        /// Generic in-place forms have no constraint on T, so whether the element type can be
        /// multiplied is left to implemetation.
        /// </summary>
        public static T[] MultiplyI<T>(T[] srcdest, T src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static T[] MultiplyI<T>(T[] srcdest, T[] src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Untyped in-place forms accept any Array, and the count passed is its total Length across
        /// all dimensions.
        /// </summary>
        public static Array MultiplyI<T>(Array srcdest, object src) { implemetation.Multiply(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static Array MultiplyI<T>(Array srcdest, Array src) { implemetation.Multiply(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }

        #endregion
        #region Divide

        /// <summary>
        /// Array divided by a scalar into a new array sized to src0. Nothing here tests src1 for
        /// zero, so the outcome of a zero divisor for integer types is decided by implemetation.
        /// </summary>
        public static sbyte[] Divide(sbyte[] src0, sbyte src1) { var dest = new sbyte[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// Scalar-first form: the scalar is the first operand and the array the second, and the
        /// destination is sized from src1 because src0 has no length. The Multiply region has no
        /// such form.
        /// </summary>
        public static sbyte[] Divide(sbyte src0, sbyte[] src1) { var dest = new sbyte[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// Elementwise quotient of two arrays into a new array whose length, and count, come from
        /// Min over both lengths.
        /// </summary>
        public static sbyte[] Divide(sbyte[] src0, sbyte[] src1) { var dest = new sbyte[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static byte[] Divide(byte[] src0, byte src1) { var dest = new byte[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static byte[] Divide(byte src0, byte[] src1) { var dest = new byte[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static byte[] Divide(byte[] src0, byte[] src1) { var dest = new byte[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static short[] Divide(short[] src0, short src1) { var dest = new short[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static short[] Divide(short src0, short[] src1) { var dest = new short[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static short[] Divide(short[] src0, short[] src1) { var dest = new short[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static ushort[] Divide(ushort[] src0, ushort src1) { var dest = new ushort[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static ushort[] Divide(ushort src0, ushort[] src1) { var dest = new ushort[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static ushort[] Divide(ushort[] src0, ushort[] src1) { var dest = new ushort[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static int[] Divide(int[] src0, int src1) { var dest = new int[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// For example, Divide(12, new int[3]) allocates 3 elements and passes count 3. An empty
        /// src1 gives an empty result.
        /// </summary>
        public static int[] Divide(int src0, int[] src1) { var dest = new int[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static int[] Divide(int[] src0, int[] src1) { var dest = new int[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static uint[] Divide(uint[] src0, uint src1) { var dest = new uint[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static uint[] Divide(uint src0, uint[] src1) { var dest = new uint[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static uint[] Divide(uint[] src0, uint[] src1) { var dest = new uint[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static long[] Divide(long[] src0, long src1) { var dest = new long[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static long[] Divide(long src0, long[] src1) { var dest = new long[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static long[] Divide(long[] src0, long[] src1) { var dest = new long[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static ulong[] Divide(ulong[] src0, ulong src1) { var dest = new ulong[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static ulong[] Divide(ulong src0, ulong[] src1) { var dest = new ulong[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static ulong[] Divide(ulong[] src0, ulong[] src1) { var dest = new ulong[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static float[] Divide(float[] src0, float src1) { var dest = new float[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static float[] Divide(float src0, float[] src1) { var dest = new float[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static float[] Divide(float[] src0, float[] src1) { var dest = new float[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        public static double[] Divide(double[] src0, double src1) { var dest = new double[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static double[] Divide(double src0, double[] src1) { var dest = new double[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static double[] Divide(double[] src0, double[] src1) { var dest = new double[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }

        /// <summary>
        /// Generic allocating division has no constraint on T, so support for the element type and
        /// the handling of zero divisors both belong to implemetation.
        /// </summary>
        public static T[] Divide<T>(T[] src0, T src1) { var dest = new T[src0.Length]; implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        public static T[] Divide<T>(T src0, T[] src1) { var dest = new T[src1.Length]; implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static T[] Divide<T>(T[] src0, T[] src1) { var dest = new T[Min(src0.Length, src1.Length)]; implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// Untyped array-by-scalar division; the destination takes src0's element type and total
        /// element count as a one-dimensional array.
        /// </summary>
        public static Array Divide(Array src0, object src1) { var dest = Array.CreateInstance(src0.GetType().GetElementType(), src0.Length); implemetation.Divide(src0, 0, src1, dest, 0, dest.Length); return dest; }
        /// <summary>
        /// Untyped scalar-first form takes both its element type and its length from src1, because
        /// src0 is an object with no element type. A null src1 throws NullReferenceException at
        /// GetType before implemetation is reached.
        /// </summary>
        public static Array Divide(object src0, Array src1) { var dest = Array.CreateInstance(src1.GetType().GetElementType(), src1.Length); implemetation.Divide(src0, src1, 0, dest, 0, dest.Length); return dest; }
        public static Array Divide(Array src0, Array src1) { var dest = Array.CreateInstance(src0.GetType().GetElementType(), Min(src0.Length, src1.Length)); implemetation.Divide(src0, 0, src1, 0, dest, 0, dest.Length); return dest; }

        /// <summary>
        /// In-place quotient by a scalar: srcdest is overwritten and returned, so copy it first if
        /// the original values are still needed.
        /// </summary>
        public static sbyte[] DivideI(sbyte[] srcdest, sbyte src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// In-place quotient by another array; the count is srcdest.Length, and src is passed with
        /// start index 0.
        /// </summary>
        public static sbyte[] DivideI(sbyte[] srcdest, sbyte[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static byte[] DivideI(byte[] srcdest, byte src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static byte[] DivideI(byte[] srcdest, byte[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static short[] DivideI(short[] srcdest, short src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static short[] DivideI(short[] srcdest, short[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static ushort[] DivideI(ushort[] srcdest, ushort src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static ushort[] DivideI(ushort[] srcdest, ushort[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static int[] DivideI(int[] srcdest, int src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static int[] DivideI(int[] srcdest, int[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static uint[] DivideI(uint[] srcdest, uint src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static uint[] DivideI(uint[] srcdest, uint[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static long[] DivideI(long[] srcdest, long src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static long[] DivideI(long[] srcdest, long[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static ulong[] DivideI(ulong[] srcdest, ulong src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static ulong[] DivideI(ulong[] srcdest, ulong[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static float[] DivideI(float[] srcdest, float src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static float[] DivideI(float[] srcdest, float[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        public static double[] DivideI(double[] srcdest, double src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static double[] DivideI(double[] srcdest, double[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }

        /// <summary>
        /// Generic in-place division, following the same pattern as the typed overloads: srcdest is
        /// both operand and destination, and it is the reference returned.
        /// </summary>
        public static T[] DivideI<T>(T[] srcdest, T src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static T[] DivideI<T>(T[] srcdest, T[] src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        /// <summary>
        /// Untyped in-place division; as with the other Array overloads, Length counts every
        /// element regardless of rank.
        /// </summary>
        public static Array DivideI<T>(Array srcdest, object src) { implemetation.Divide(srcdest, 0, src, srcdest, 0, srcdest.Length); return srcdest; }
        public static Array DivideI<T>(Array srcdest, Array src) { implemetation.Divide(srcdest, 0, src, 0, srcdest, 0, srcdest.Length); return srcdest; }
        #endregion Divide
        #region Magnitude
        /// <summary>
        /// Buffer form: results go into the caller's dst and count is passed through unchanged. dst
        /// is not allocated or resized here, and the method returns nothing.
        /// </summary>
        public static void Magnitude(ZF[] src, float[] dst, int count) { implemetation.Magnitude(src, dst, count); }
        /// <summary>
        /// Allocating form: the returned array is whatever implemetation.Magnitude produces, not
        /// one created by this method.
        /// </summary>
        public static float[] Magnitude(ZF[] src) { return implemetation.Magnitude(src); }
        /// <summary>
        /// count is passed through with no check against src.Length at this level.
        /// </summary>
        public static float[] Magnitude(ZF[] src, int count) { return implemetation.Magnitude(src, count); }

        /// <summary>
        /// Buffer form for ZD input with a double[] destination; like the ZF version, nothing is
        /// allocated here.
        /// </summary>
        public static void Magnitude(ZD[] src, double[] dst, int count) { implemetation.Magnitude(src, dst, count); }
        public static double[] Magnitude(ZD[] src) { return implemetation.Magnitude(src); }

        /// <summary>
        /// Generic form over an IComplex&lt;T&gt; array, returning the T array that
        /// implemetation.Magnitude produces.
        /// </summary>
        public static T[] Magnitude<T>(IComplex<T>[] src) { return implemetation.Magnitude(src); }
        #endregion Magnitude
        #region Diff

        /// <summary>
        /// Returns the array built by implemetation.Diff, with the input array as its only
        /// argument.
        /// </summary>
        public static short[] Diff(short[] src) { return implemetation.Diff(src); }
        /// <summary>
        /// x0 and x1 are passed through unchecked, so their meaning as bounds and any range
        /// validation belong to implemetation.Diff.
        /// </summary>
        public static short[] Diff(short[] src, int x0, int x1) { return implemetation.Diff(src, x0, x1); }
        public static int[] Diff(int[] src) { return implemetation.Diff(src); }
        public static int[] Diff(int[] src, int x0, int x1) { return implemetation.Diff(src, x0, x1); }
        public static float[] Diff(float[] src) { return implemetation.Diff(src); }
        public static float[] Diff(float[] src, int x0, int x1) { return implemetation.Diff(src, x0, x1); }
        public static double[] Diff(double[] src) { return implemetation.Diff(src); }
        public static double[] Diff(double[] src, int x0, int x1) { return implemetation.Diff(src, x0, x1); }

        /// <summary>
        /// Unlike SubtractI, MultiplyI and DivideI, which return the reference they were given,
        /// DiffI returns what implemetation.DiffI returns. Callers should keep the returned
        /// reference rather than assume srcdest holds the result.
        /// </summary>
        public static short[] DiffI(short[] srcdest) { return implemetation.DiffI(srcdest); }
        public static int[] DiffI(int[] srcdest) { return implemetation.DiffI(srcdest); }
        public static float[] DiffI(float[] srcdest) { return implemetation.DiffI(srcdest); }
        public static double[] DiffI(double[] srcdest) { return implemetation.DiffI(srcdest); }

        #endregion
        #region Extend methods

        /// <summary>
        /// a is passed by ref, so implemetation can replace the caller's variable with a different
        /// array. Other variables still referring to the old array are not updated by such a
        /// replacement. numSamples and value are passed on unchanged.
        /// </summary>
        public static void ExtendLeft(ref short[] a, int numSamples, short value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref ushort[] a, int numSamples, ushort value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref int[] a, int numSamples, int value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref uint[] a, int numSamples, uint value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref long[] a, int numSamples, long value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref ulong[] a, int numSamples, ulong value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref float[] a, int numSamples, float value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        public static void ExtendLeft(ref double[] a, int numSamples, double value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        /// <summary>
        /// RangeS has its own ExtendLeft overload here; element types without one, such as sbyte
        /// and byte, bind to the generic ExtendLeft&lt;T&gt; below.
        /// </summary>
        public static void ExtendLeft(ref RangeS[] a, int numSamples, RangeS value) { implemetation.ExtendLeft(ref a, numSamples, value); }
        /// <summary>
        /// Generic fallback for any element type, with the same ref contract as the typed
        /// overloads.
        /// </summary>
        public static void ExtendLeft<T>(ref T[] a, int numSamples, T value) { implemetation.ExtendLeft(ref a, numSamples, value); }

        /// <summary>
        /// Same ref contract as ExtendLeft. ExtendRight has no RangeS overload, so a RangeS[]
        /// argument binds to the generic ExtendRight&lt;T&gt;.
        /// </summary>
        public static void ExtendRight(ref short[] a, int numSamples, short value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref ushort[] a, int numSamples, ushort value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref int[] a, int numSamples, int value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref uint[] a, int numSamples, uint value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref long[] a, int numSamples, long value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref ulong[] a, int numSamples, ulong value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref float[] a, int numSamples, float value) { implemetation.ExtendRight(ref a, numSamples, value); }
        public static void ExtendRight(ref double[] a, int numSamples, double value) { implemetation.ExtendRight(ref a, numSamples, value); }
        /// <summary>
        /// Generic fallback, also reached by element types with no typed ExtendRight overload
        /// above, such as sbyte, byte and RangeS.
        /// </summary>
        public static void ExtendRight<T>(ref T[] a, int numSamples, T value) { implemetation.ExtendRight(ref a, numSamples, value); }

        #endregion
    }
}
