/*
 * Performs element-wise multiplication and division, and dispatches subtraction, over ranges of
 * one-dimensional numeric arrays, writing each result into a destination array. The untyped entry
 * points test the runtime array type against ten primitive numeric types. They cast the arrays,
 * and unbox any scalar, to that exact type, then forward to the matching typed overload. Each
 * typed overload walks count elements from the given offsets in lockstep and uses the language's
 * own arithmetic, so narrowing casts, wrap-around and division rules come from C#. The generic
 * overloads instead get a calculator from Calculator.Create<T>() and call it for every element. No
 * state is shared between calls.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace BrivaVik
{
    public static partial class ArrayTools
    {
        #region ArrayToolsImpl class

        public partial class ArrayToolsImpl
        {
            #region Subtrahend

            /// <summary>
            /// Dispatches on src1, the array, because src0 is a lone scalar. src0 is unboxed to the
            /// exact element type, so a boxed int passed with a short[] throws
            /// InvalidCastException; the caller must pass (short)value. The signed types are tested
            /// with an exact GetType comparison, and before the unsigned `is` tests, because the
            /// runtime lets an sbyte[] pass `is Byte[]`. Likewise Int16[] passes `is UInt16[]`,
            /// Int32[] passes `is UInt32[]` and Int64[] passes `is UInt64[]`. Reordering these
            /// branches would send signed arrays to the unsigned overloads. A null src1 throws
            /// NullReferenceException from GetType.
            /// </summary>
            public virtual void Subtract(
                object src0, Array src1, int offset1, Array dest2, int offset2, int count)
            {
                // 配列の型によって振り分ける
                if(src1.GetType() == typeof(sbyte[]))
                    Subtract((sbyte)src0, (sbyte[])src1, offset1, (sbyte[])dest2, offset2, count);
                else
                if(src1 is Byte[])
                    Subtract((Byte)src0, (Byte[])src1, offset1, (Byte[])dest2, offset2, count);

                else
                if(src1.GetType() == typeof(Int16[]))
                    Subtract((Int16)src0, (Int16[])src1, offset1, (Int16[])dest2, offset2, count);
                else
                if(src1 is UInt16[])
                    Subtract((UInt16)src0, (UInt16[])src1, offset1, (UInt16[])dest2, offset2, count);

                else
                if(src1.GetType() == typeof(Int32[]))
                    Subtract((Int32)src0, (Int32[])src1, offset1, (Int32[])dest2, offset2, count);
                else
                if(src1 is UInt32[])
                    Subtract((UInt32)src0, (UInt32[])src1, offset1, (UInt32[])dest2, offset2, count);

                else
                if(src1.GetType() == typeof(Int64[]))
                    Subtract((Int64)src0, (Int64[])src1, offset1, (Int64[])dest2, offset2, count);
                else
                if(src1 is UInt64[])
                    Subtract((UInt64)src0, (UInt64[])src1, offset1, (UInt64[])dest2, offset2, count);

                else
                if(src1 is Single[])
                    Subtract((Single)src0, (Single[])src1, offset1, (Single[])dest2, offset2, count);
                else
                if(src1 is Double[])
                    Subtract((Double)src0, (Double[])src1, offset1, (Double[])dest2, offset2, count);

                // 未知の数値型なら例外
                else
                    throw new NotSupportedException(string.Format(
                        "Array type \"{0}\" is not supported", src1.GetType().Name));
            }

            /// <summary>
            /// Dispatches array-minus-array by the type of src0 alone. src1 and dest2 are cast to
            /// that same array type, so mixing element types throws InvalidCastException instead of
            /// converting. A null src0 makes the first GetType call throw
            /// NullReferenceException rather than NotSupportedException.
            /// </summary>
            public virtual void Subtract(
                Array src0, int offset0, Array src1, int offset1, Array dest2, int offset2, int count)
            {
                // 配列の型によって振り分ける
                if(src0.GetType() == typeof(sbyte[]))
                    Subtract((sbyte[])src0, offset0, (sbyte[])src1, offset1, (sbyte[])dest2, offset2, count);
                else
                if(src0 is Byte[])
                    Subtract((Byte[])src0, offset0, (Byte[])src1, offset1, (Byte[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int16[]))
                    Subtract((Int16[])src0, offset0, (Int16[])src1, offset1, (Int16[])dest2, offset2, count);
                else
                if(src0 is UInt16[])
                    Subtract((UInt16[])src0, offset0, (UInt16[])src1, offset1, (UInt16[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int32[]))
                    Subtract((Int32[])src0, offset0, (Int32[])src1, offset1, (Int32[])dest2, offset2, count);
                else
                if(src0 is UInt32[])
                    Subtract((UInt32[])src0, offset0, (UInt32[])src1, offset1, (UInt32[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int64[]))
                    Subtract((Int64[])src0, offset0, (Int64[])src1, offset1, (Int64[])dest2, offset2, count);
                else
                if(src0 is UInt64[])
                    Subtract((UInt64[])src0, offset0, (UInt64[])src1, offset1, (UInt64[])dest2, offset2, count);

                else
                if(src0 is Single[])
                    Subtract((Single[])src0, offset0, (Single[])src1, offset1, (Single[])dest2, offset2, count);
                else
                if(src0 is Double[])
                    Subtract((Double[])src0, offset0, (Double[])src1, offset1, (Double[])dest2, offset2, count);

                // 未知の数値型なら例外
                else
                    throw new NotSupportedException(string.Format(
                        "Array type \"{0}\" is not supported", src0.GetType().Name));
            }

            #endregion

            #region Multiplier

            /// <summary>
            /// Works like the other dispatchers, but src0 picks the type and the scalar src1 is
            /// unboxed to match it. Multiply(short[], 0, 3, dest, 0, n) with a boxed int 3
            /// therefore throws InvalidCastException. Array types outside the ten listed, such as
            /// decimal[], throw NotSupportedException, so the generic overloads are never reached
            /// from here. Offsets and count are forwarded unchanged and are not checked at this
            /// level.
            /// </summary>
            public virtual void Multiply(
                Array src0, int offset0, object src1, Array dest2, int offset2, int count)
            {
                // 配列の型によって振り分ける
                if(src0.GetType() == typeof(sbyte[]))
                    Multiply((sbyte[])src0, offset0, (sbyte)src1, (sbyte[])dest2, offset2, count);
                else
                if(src0 is Byte[])
                    Multiply((Byte[])src0, offset0, (Byte)src1, (Byte[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int16[]))
                    Multiply((Int16[])src0, offset0, (Int16)src1, (Int16[])dest2, offset2, count);
                else
                if(src0 is UInt16[])
                    Multiply((UInt16[])src0, offset0, (UInt16)src1, (UInt16[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int32[]))
                    Multiply((Int32[])src0, offset0, (Int32)src1, (Int32[])dest2, offset2, count);
                else
                if(src0 is UInt32[])
                    Multiply((UInt32[])src0, offset0, (UInt32)src1, (UInt32[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int64[]))
                    Multiply((Int64[])src0, offset0, (Int64)src1, (Int64[])dest2, offset2, count);
                else
                if(src0 is UInt64[])
                    Multiply((UInt64[])src0, offset0, (UInt64)src1, (UInt64[])dest2, offset2, count);

                else
                if(src0 is Single[])
                    Multiply((Single[])src0, offset0, (Single)src1, (Single[])dest2, offset2, count);
                else
                if(src0 is Double[])
                    Multiply((Double[])src0, offset0, (Double)src1, (Double[])dest2, offset2, count);

                // 未知の数値型なら例外
                else
                    throw new NotSupportedException(string.Format(
                        "Array type \"{0}\" is not supported", src0.GetType().Name));
            }

            /// <summary>
            /// Dispatches on src0 alone, with the same order of exact signed tests before unsigned
            /// `is` tests as the other dispatchers. Only src0 is inspected. src1 and dest2 are cast
            /// blindly to src0's array type, and all offsets and count are forwarded unchecked.
            /// </summary>
            public virtual void Multiply(
                Array src0, int offset0, Array src1, int offset1, Array dest2, int offset2, int count)
            {
                // 配列の型によって振り分ける
                if(src0.GetType() == typeof(sbyte[]))
                    Multiply((sbyte[])src0, offset0, (sbyte[])src1, offset1, (sbyte[])dest2, offset2, count);
                else
                if(src0 is Byte[])
                    Multiply((Byte[])src0, offset0, (Byte[])src1, offset1, (Byte[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int16[]))
                    Multiply((Int16[])src0, offset0, (Int16[])src1, offset1, (Int16[])dest2, offset2, count);
                else
                if(src0 is UInt16[])
                    Multiply((UInt16[])src0, offset0, (UInt16[])src1, offset1, (UInt16[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int32[]))
                    Multiply((Int32[])src0, offset0, (Int32[])src1, offset1, (Int32[])dest2, offset2, count);
                else
                if(src0 is UInt32[])
                    Multiply((UInt32[])src0, offset0, (UInt32[])src1, offset1, (UInt32[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int64[]))
                    Multiply((Int64[])src0, offset0, (Int64[])src1, offset1, (Int64[])dest2, offset2, count);
                else
                if(src0 is UInt64[])
                    Multiply((UInt64[])src0, offset0, (UInt64[])src1, offset1, (UInt64[])dest2, offset2, count);

                else
                if(src0 is Single[])
                    Multiply((Single[])src0, offset0, (Single[])src1, offset1, (Single[])dest2, offset2, count);
                else
                if(src0 is Double[])
                    Multiply((Double[])src0, offset0, (Double[])src1, offset1, (Double[])dest2, offset2, count);

                // 未知の数値型なら例外
                else
                    throw new NotSupportedException(string.Format(
                        "Array type \"{0}\" is not supported", src0.GetType().Name));
            }

            #region Signed Integer

            /// <summary>
            /// The loop runs from offset0 to offset0 + count on src0, while j walks dest2 from
            /// offset2. Both ranges must hold count elements. A count of zero or less writes
            /// nothing. An index past either array throws IndexOutOfRangeException after the
            /// earlier elements have already been written.
            /// </summary>
            public virtual void Multiply(sbyte[] src0, int offset0, sbyte src1,
                sbyte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // sbyte * sbyte is computed as int, and in the default unchecked context the
                    // cast keeps only the low 8 bits. For example, 100 * 2 = 200 is stored as -56.
                    dest2[j] = (sbyte)(src0[i] * src1);
                }
            }
            /// <summary>
            /// Three cursors advance together from their own offsets, but only src0's range decides
            /// when the loop stops. src1 from offset1 and dest2 from offset2 must each hold at
            /// least count elements.
            /// </summary>
            public virtual void Multiply(sbyte[] src0, int offset0, sbyte[] src1, int offset1,
                sbyte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                // dest2 may be the same array as src0 or src1 with an equal offset, since each
                // element is read before that slot is written. If dest2's offset is ahead of a
                // source offset within the same array, later reads pick up values that were
                // already overwritten.
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // -128 * -1 = 128 in int, which the cast wraps back to -128.
                    dest2[k] = (sbyte)(src0[i] * src1[j]);
                }
            }

            /// <summary>
            /// Short scalar product. The rules on range, count and partial writes are the same as
            /// for the sbyte version.
            /// </summary>
            public virtual void Multiply(Int16[] src0, int offset0, Int16 src1,
                Int16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // short * short is computed as int and then truncated. For example, 300 * 200
                    // = 60000 is stored as 60000 - 65536 = -5536.
                    dest2[j] = (Int16)(src0[i] * src1);
                }
            }
            public virtual void Multiply(Int16[] src0, int offset0, Int16[] src1, int offset1,
                Int16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // Same truncation as the scalar case. Each pair is multiplied as int, and only
                    // the low 16 bits are kept.
                    dest2[k] = (Int16)(src0[i] * src1[j]);
                }
            }

            /// <summary>
            /// No cast is needed because int * int stays int. Overflow wraps in an unchecked
            /// context: 65536 * 65536 = 2^32 wraps to 0.
            /// </summary>
            public virtual void Multiply(Int32[] src0, int offset0, Int32 src1,
                Int32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // Under a checked build setting this line would throw OverflowException
                    // instead of wrapping. The default build wraps.
                    dest2[j] = src0[i] * src1;
                }
            }
            public virtual void Multiply(Int32[] src0, int offset0, Int32[] src1, int offset1,
                Int32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // Pairwise int product. An overflowing pair wraps the same way as in the
                    // scalar version.
                    dest2[k] = src0[i] * src1[j];
                }
            }

            /// <summary>
            /// long * long stays long and wraps modulo 2^64 when unchecked. For example, 2^32 *
            /// 2^32 gives 0.
            /// </summary>
            public virtual void Multiply(Int64[] src0, int offset0, Int64 src1,
                Int64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] * src1;
                }
            }
            /// <summary>
            /// Pairwise long product, following the same lockstep cursor rules as the other
            /// array-times-array loops.
            /// </summary>
            public virtual void Multiply(Int64[] src0, int offset0, Int64[] src1, int offset1,
                Int64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] * src1[j];
                }
            }

            #endregion

            #region 符号なし整数

            /// <summary>
            /// byte * byte is computed as int, so the cast is what trims the result to 8 bits. For
            /// example, 20 * 13 = 260 is stored as 4.
            /// </summary>
            public virtual void Multiply(Byte[] src0, int offset0, Byte src1,
                Byte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // The int product of two bytes is at most 255 * 255 = 65025, so it never
                    // overflows before the cast. Only the cast drops bits.
                    dest2[j] = (Byte)(src0[i] * src1);
                }
            }
            public virtual void Multiply(Byte[] src0, int offset0, Byte[] src1, int offset1,
                Byte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // Pairwise byte product, truncated to the low 8 bits just like the scalar
                    // case.
                    dest2[k] = (Byte)(src0[i] * src1[j]);
                }
            }

            /// <summary>
            /// ushort * ushort is computed as int and then truncated. For example, 300 * 300 =
            /// 90000 is stored as 90000 - 65536 = 24464.
            /// </summary>
            public virtual void Multiply(UInt16[] src0, int offset0, UInt16 src1,
                UInt16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // 65535 * 65535 = 4294836225 exceeds int.MaxValue, so that int product itself
                    // wraps negative when unchecked. The cast still keeps the correct low 16 bits,
                    // which here are 1.
                    dest2[j] = (UInt16)(src0[i] * src1);
                }
            }
            public virtual void Multiply(UInt16[] src0, int offset0, UInt16[] src1, int offset1,
                UInt16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // Pairwise ushort product with the same low-16-bit truncation.
                    dest2[k] = (UInt16)(src0[i] * src1[j]);
                }
            }

            /// <summary>
            /// uint * uint stays uint, with no promotion. It wraps modulo 2^32: 3000000000 * 2 =
            /// 6000000000 becomes 1705032704.
            /// </summary>
            public virtual void Multiply(UInt32[] src0, int offset0, UInt32 src1,
                UInt32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] * src1;
                }
            }
            /// <summary>
            /// Pairwise uint product, following the same wrapping rule.
            /// </summary>
            public virtual void Multiply(UInt32[] src0, int offset0, UInt32[] src1, int offset1,
                UInt32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] * src1[j];
                }
            }

            /// <summary>
            /// ulong * ulong stays ulong and wraps modulo 2^64 when unchecked.
            /// </summary>
            public virtual void Multiply(UInt64[] src0, int offset0, UInt64 src1,
                UInt64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] * src1;
                }
            }
            /// <summary>
            /// Pairwise ulong product, following the same lockstep cursor rules.
            /// </summary>
            public virtual void Multiply(UInt64[] src0, int offset0, UInt64[] src1, int offset1,
                UInt64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] * src1[j];
                }
            }

            #endregion

            #region 浮動小数点

            /// <summary>
            /// Float products never throw. Values beyond float range become Infinity (1e30f * 1e10f
            /// gives +Infinity), and a NaN operand yields NaN.
            /// </summary>
            public virtual void Multiply(Single[] src0, int offset0, Single src1,
                Single[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] * src1;
                }
            }
            /// <summary>
            /// Pairwise float product. Infinity times zero yields NaN.
            /// </summary>
            public virtual void Multiply(Single[] src0, int offset0, Single[] src1, int offset1,
                Single[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] * src1[j];
                }
            }

            /// <summary>
            /// Double products never throw. For example, 1e200 * 1e200 gives +Infinity, and NaN
            /// propagates.
            /// </summary>
            public virtual void Multiply(Double[] src0, int offset0, Double src1,
                Double[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] * src1;
                }
            }
            /// <summary>
            /// Pairwise double product, following the same Infinity and NaN rules.
            /// </summary>
            public virtual void Multiply(Double[] src0, int offset0, Double[] src1, int offset1,
                Double[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] * src1[j];
                }
            }
            #endregion

            #region ジェネリック

            /// <summary>
            /// For element types that have a dedicated overload above, C# overload resolution
            /// prefers the non-generic method when argument types match. This generic path is
            /// therefore taken for other types, or when T is explicitly given.
            /// </summary>
            public virtual void Multiply<T>(T[] src0, int offset0, T src1,
                T[] dest2, int offset2, int count)
            {
                // The calculator is obtained once per call and reused for every element. It is
                // created even when count is zero or less. Overflow and other per-element behavior
                // are whatever it implements.
                var calc = Calculator.Create<T>();
                int upper = offset0 + count;
                for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = calc.Multiply(src0[i], src1);
                }
            }
            /// <summary>
            /// Pairwise generic product. It uses the same single calculator instance and the same
            /// lockstep cursors as the typed overloads.
            /// </summary>
            public virtual void Multiply<T>(T[] src0, int offset0, T[] src1, int offset1,
                T[] dest2, int offset2, int count)
            {
                var calc = Calculator.Create<T>();
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = calc.Multiply(src0[i], src1[j]);
                }
            }

            #endregion

            #endregion

            #region Divisor

            /// <summary>
            /// Array divided by scalar. The type of src0 picks the overload, and src1 must be boxed
            /// as exactly that element type or the unbox throws InvalidCastException. Keeping the
            /// exact signed tests before the unsigned `is` tests is what stops an sbyte[] from
            /// reaching the Byte overload.
            /// </summary>
            public virtual void Divide(
                Array src0, int offset0, object src1, Array dest2, int offset2, int count)
            {
                // 配列の型によって振り分ける
                if(src0.GetType() == typeof(sbyte[]))
                    Divide((sbyte[])src0, offset0, (sbyte)src1, (sbyte[])dest2, offset2, count);
                else
                if(src0 is Byte[])
                    Divide((Byte[])src0, offset0, (Byte)src1, (Byte[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int16[]))
                    Divide((Int16[])src0, offset0, (Int16)src1, (Int16[])dest2, offset2, count);
                else
                if(src0 is UInt16[])
                    Divide((UInt16[])src0, offset0, (UInt16)src1, (UInt16[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int32[]))
                    Divide((Int32[])src0, offset0, (Int32)src1, (Int32[])dest2, offset2, count);
                else
                if(src0 is UInt32[])
                    Divide((UInt32[])src0, offset0, (UInt32)src1, (UInt32[])dest2, offset2, count);

                else
                if(src0.GetType() == typeof(Int64[]))
                    Divide((Int64[])src0, offset0, (Int64)src1, (Int64[])dest2, offset2, count);
                else
                if(src0 is UInt64[])
                    Divide((UInt64[])src0, offset0, (UInt64)src1, (UInt64[])dest2, offset2, count);

                else
                if(src0 is Single[])
                    Divide((Single[])src0, offset0, (Single)src1, (Single[])dest2, offset2, count);
                else
                if(src0 is Double[])
                    Divide((Double[])src0, offset0, (Double)src1, (Double[])dest2, offset2, count);

                // 未知の数値型なら例外
                else
                    throw new NotSupportedException(string.Format(
                        "Array type \"{0}\" is not supported", src0.GetType().Name));
            }
            /// <summary>
            /// Scalar divided by array. Because the array is the divisor here, src1 picks the
            /// overload, and src0 is unboxed to its element type. The typed overloads walk src1
            /// from offset1, so offset1 + count bounds the loop.
            /// </summary>
            public virtual void Divide(
                object src0, Array src1, int offset1, Array dest2, int offset2, int count)
            {
                // 配列の型によって振り分ける
                if(src1.GetType() == typeof(sbyte[]))
                    Divide((sbyte)src0, (sbyte[])src1, offset1, (sbyte[])dest2, offset2, count);
                else
                if(src1 is Byte[])
                    Divide((Byte)src0, (Byte[])src1, offset1, (Byte[])dest2, offset2, count);

                else
                if(src1.GetType() == typeof(Int16[]))
                    Divide((Int16)src0, (Int16[])src1, offset1, (Int16[])dest2, offset2, count);
                else
                if(src1 is UInt16[])
                    Divide((UInt16)src0, (UInt16[])src1, offset1, (UInt16[])dest2, offset2, count);

                else
                if(src1.GetType() == typeof(Int32[]))
                    Divide((Int32)src0, (Int32[])src1, offset1, (Int32[])dest2, offset2, count);
                else
                if(src1 is UInt32[])
                    Divide((UInt32)src0, (UInt32[])src1, offset1, (UInt32[])dest2, offset2, count);

                else
                if(src1.GetType() == typeof(Int64[]))
                    Divide((Int64)src0, (Int64[])src1, offset1, (Int64[])dest2, offset2, count);
                else
                if(src1 is UInt64[])
                    Divide((UInt64)src0, (UInt64[])src1, offset1, (UInt64[])dest2, offset2, count);

                else
                if(src1 is Single[])
                    Divide((Single)src0, (Single[])src1, offset1, (Single[])dest2, offset2, count);
                else
                if(src1 is Double[])
                    Divide((Double)src0, (Double[])src1, offset1, (Double[])dest2, offset2, count);

                // 未知の数値型なら例外
                else
                    throw new NotSupportedException(string.Format(
                        "Array type \"{0}\" is not supported", src1.GetType().Name));
            }

            #region Signed Integer

            /// <summary>
            /// Integer division truncates toward zero: -7 / 2 = -3. A zero src1 throws
            /// DivideByZeroException on the first element, before any write. With a count of zero
            /// or less nothing is divided and nothing throws.
            /// </summary>
            public virtual void Divide(sbyte[] src0, int offset0, sbyte src1,
                sbyte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // The division runs in int, so -128 / -1 gives 128 without an exception, and
                    // the cast wraps it to -128.
                    dest2[j] = (sbyte)(src0[i] / src1);
                }
            }
            /// <summary>
            /// Each element of the array is the divisor. For example, 100 / {3, 7, -9} gives {33,
            /// 14, -11}.
            /// </summary>
            public virtual void Divide(sbyte src0, sbyte[] src1, int offset1,
                sbyte[] dest2, int offset2, int count)
            {
                // The bound comes from offset1, because src1 is the only array read here. dest2
                // must hold count elements from offset2.
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    // A zero in src1 throws DivideByZeroException at that element, and results
                    // written for earlier elements remain in dest2.
                    dest2[j] = (sbyte)(src0 / src1[i]);
                }
            }
            public virtual void Divide(sbyte[] src0, int offset0, sbyte[] src1, int offset1,
                sbyte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // Pairwise quotient. A zero in src1 stops the loop partway, with earlier
                    // results already stored.
                    dest2[k] = (sbyte)(src0[i] / src1[j]);
                }
            }

            /// <summary>
            /// Short quotient. It follows the same truncation toward zero and zero-divisor rule as
            /// the sbyte version.
            /// </summary>
            public virtual void Divide(Int16[] src0, int offset0, Int16 src1,
                Int16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    // -32768 / -1 is computed as int, giving 32768, and the cast wraps it back to
                    // -32768.
                    dest2[j] = (Int16)(src0[i] / src1);
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar. For example, 1000 / {3, -4} gives {333, -250}.
            /// </summary>
            public virtual void Divide(Int16 src0, Int16[] src1, int offset1,
                Int16[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = (Int16)(src0 / src1[i]);
                }
            }
            public virtual void Divide(Int16[] src0, int offset0, Int16[] src1, int offset1,
                Int16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    // Pairwise short quotient. The int intermediate means only -32768 / -1 can
                    // exceed the range, and the cast wraps it.
                    dest2[k] = (Int16)(src0[i] / src1[j]);
                }
            }

            /// <summary>
            /// int division has no wider intermediate. int.MinValue / -1 throws OverflowException
            /// at run time instead of wrapping, and 7 / -2 gives -3.
            /// </summary>
            public virtual void Divide(Int32[] src0, int offset0, Int32 src1,
                Int32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] / src1;
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar. A zero element throws DivideByZeroException at
            /// that point.
            /// </summary>
            public virtual void Divide(Int32 src0, Int32[] src1, int offset1,
                Int32[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0 / src1[i];
                }
            }
            /// <summary>
            /// Pairwise int quotient. Both DivideByZeroException and the int.MinValue / -1
            /// OverflowException can interrupt the loop after partial writes.
            /// </summary>
            public virtual void Divide(Int32[] src0, int offset0, Int32[] src1, int offset1,
                Int32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] / src1[j];
                }
            }

            /// <summary>
            /// long division follows the int rules at 64 bits. long.MinValue / -1 throws
            /// OverflowException, and a zero divisor throws DivideByZeroException.
            /// </summary>
            public virtual void Divide(Int64[] src0, int offset0, Int64 src1,
                Int64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] / src1;
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar, walking src1 from offset1.
            /// </summary>
            public virtual void Divide(Int64 src0, Int64[] src1, int offset1,
                Int64[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0 / src1[i];
                }
            }
            /// <summary>
            /// Pairwise long quotient, using the same lockstep cursors as the other array-by-array
            /// loops.
            /// </summary>
            public virtual void Divide(Int64[] src0, int offset0, Int64[] src1, int offset1,
                Int64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] / src1[j];
                }
            }

            #endregion

            #region 符号なし整数

            /// <summary>
            /// An unsigned quotient is never larger than its dividend, so the Byte cast never drops
            /// bits. For example, 200 / 3 gives 66.
            /// </summary>
            public virtual void Divide(Byte[] src0, int offset0, Byte src1,
                Byte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = (Byte)(src0[i] / src1);
                }
            }
            /// <summary>
            /// For example, 255 / {2, 16} gives {127, 15}. A zero element throws
            /// DivideByZeroException.
            /// </summary>
            public virtual void Divide(Byte src0, Byte[] src1, int offset1,
                Byte[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = (Byte)(src0 / src1[i]);
                }
            }
            /// <summary>
            /// Pairwise byte quotient. The cast is lossless here for the same reason as the scalar
            /// case.
            /// </summary>
            public virtual void Divide(Byte[] src0, int offset0, Byte[] src1, int offset1,
                Byte[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = (Byte)(src0[i] / src1[j]);
                }
            }

            /// <summary>
            /// The ushort quotient is computed as int and fits back without loss. For example,
            /// 65535 / 256 gives 255.
            /// </summary>
            public virtual void Divide(UInt16[] src0, int offset0, UInt16 src1,
                UInt16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = (UInt16)(src0[i] / src1);
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar. A zero element throws DivideByZeroException.
            /// </summary>
            public virtual void Divide(UInt16 src0, UInt16[] src1, int offset1,
                UInt16[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = (UInt16)(src0 / src1[i]);
                }
            }
            /// <summary>
            /// Pairwise ushort quotient, following the same lossless cast.
            /// </summary>
            public virtual void Divide(UInt16[] src0, int offset0, UInt16[] src1, int offset1,
                UInt16[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = (UInt16)(src0[i] / src1[j]);
                }
            }

            /// <summary>
            /// uint / uint stays uint, and the remainder is discarded: 7 / 2 gives 3. No input pair
            /// overflows, and only a zero divisor throws.
            /// </summary>
            public virtual void Divide(UInt32[] src0, int offset0, UInt32 src1,
                UInt32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] / src1;
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar, walking src1 from offset1.
            /// </summary>
            public virtual void Divide(UInt32 src0, UInt32[] src1, int offset1,
                UInt32[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0 / src1[i];
                }
            }
            /// <summary>
            /// Pairwise uint quotient, following the same rules.
            /// </summary>
            public virtual void Divide(UInt32[] src0, int offset0, UInt32[] src1, int offset1,
                UInt32[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] / src1[j];
                }
            }

            /// <summary>
            /// ulong division behaves like uint division at 64 bits. A zero divisor is its only
            /// failure.
            /// </summary>
            public virtual void Divide(UInt64[] src0, int offset0, UInt64 src1,
                UInt64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] / src1;
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar. A zero element throws DivideByZeroException.
            /// </summary>
            public virtual void Divide(UInt64 src0, UInt64[] src1, int offset1,
                UInt64[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0 / src1[i];
                }
            }
            /// <summary>
            /// Pairwise ulong quotient, using the same lockstep cursors.
            /// </summary>
            public virtual void Divide(UInt64[] src0, int offset0, UInt64[] src1, int offset1,
                UInt64[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] / src1[j];
                }
            }

            #endregion

            #region 浮動小数点

            /// <summary>
            /// Float division never throws. 1f / 0f gives +Infinity, -1f / 0f gives -Infinity, and
            /// 0f / 0f gives NaN.
            /// </summary>
            public virtual void Divide(Single[] src0, int offset0, Single src1,
                Single[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] / src1;
                }
            }
            /// <summary>
            /// For example, 1f / {2f, 0f} gives {0.5f, +Infinity}, and every element is still
            /// written.
            /// </summary>
            public virtual void Divide(Single src0, Single[] src1, int offset1,
                Single[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0 / src1[i];
                }
            }
            /// <summary>
            /// Pairwise float quotient. Zero divisors yield Infinity or NaN in place instead of
            /// stopping the loop.
            /// </summary>
            public virtual void Divide(Single[] src0, int offset0, Single[] src1, int offset1,
                Single[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] / src1[j];
                }
            }

            /// <summary>
            /// Double division follows the same IEEE rules: a zero divisor yields ±Infinity or NaN,
            /// with no exception.
            /// </summary>
            public virtual void Divide(Double[] src0, int offset0, Double src1,
                Double[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
				for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0[i] / src1;
                }
            }
            /// <summary>
            /// Each src1 element divides the scalar. For example, 1.0 / {4.0, -0.0} gives {0.25,
            /// -Infinity}.
            /// </summary>
            public virtual void Divide(Double src0, Double[] src1, int offset1,
                Double[] dest2, int offset2, int count)
            {
                int upper = offset1 + count;
				for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = src0 / src1[i];
                }
            }
            /// <summary>
            /// Pairwise double quotient, following the same non-throwing rules.
            /// </summary>
            public virtual void Divide(Double[] src0, int offset0, Double[] src1, int offset1,
                Double[] dest2, int offset2, int count)
            {
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = src0[i] / src1[j];
                }
            }

            #endregion

            #region ジェネリック

            /// <summary>
            /// The calculator is created once before the loop, even for a count of zero or less.
            /// How a zero divisor is handled depends on the calculator's Divide.
            /// </summary>
            public virtual void Divide<T>(T[] src0, int offset0, T src1,
                T[] dest2, int offset2, int count)
            {
                var calc = Calculator.Create<T>();
                int upper = offset0 + count;
                for (int i = offset0, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = calc.Divide(src0[i], src1);
                }
            }
            /// <summary>
            /// The scalar is the dividend for each element, and the loop is bounded by offset1 +
            /// count on src1.
            /// </summary>
            public virtual void Divide<T>(T src0, T[] src1, int offset1,
                T[] dest2, int offset2, int count)
            {
                var calc = Calculator.Create<T>();
                int upper = offset1 + count;
                for (int i = offset1, j = offset2; i < upper; i++, j++)
                {
                    dest2[j] = calc.Divide(src0, src1[i]);
                }
            }
            /// <summary>
            /// Pairwise generic quotient. The cursors advance together, and only src0's range
            /// decides when the loop stops.
            /// </summary>
            public virtual void Divide<T>(T[] src0, int offset0, T[] src1, int offset1,
                T[] dest2, int offset2, int count)
            {
                var calc = Calculator.Create<T>();
                int upper = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < upper; i++, j++, k++)
                {
                    dest2[k] = calc.Divide(src0[i], src1[j]);
                }
            }

            #endregion

            #endregion
        }

        #endregion
    }
}
