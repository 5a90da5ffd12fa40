/*
 * Computes element-wise absolute value, addition and subtraction over ranges of arrays and writes
 * the results into a destination array. Each typed overload walks count elements from a start
 * offset in every operand at once, reading the source elements and storing each result at the
 * matching position of dest. There are overloads for each primitive element type, generic
 * overloads that hand the arithmetic to an ICalculator from Calculator.Create, and System.Array
 * entry points that test the runtime array type and forward to the typed overload. Every method is
 * virtual, and the System.Array forms call the typed ones through virtual dispatch, so an override
 * of a typed overload is also reached from the untyped entry points. No argument is validated, so
 * bad offsets or lengths surface as the runtime's own array exceptions.
 */
namespace BrivaVik
{
    public static partial class ArrayTools
    {
        public partial class ArrayToolsImpl
        {
            /// <summary>
            /// Picks the typed Abs overload from the runtime type of src0 and casts both src0 and
            /// dest1 to that array type. A dest1 of another array type therefore throws
            /// InvalidCastException before any element is touched. Only signed integer and
            /// floating-point arrays have a branch, so byte[] and the other unsigned arrays fall
            /// through to NotSupportedException.
            /// </summary>
            public virtual void Abs(System.Array src0, int offset0, System.Array dest1, int offset1, int count)
            {
                if (src0.GetType() == typeof(sbyte[]))
                {
                    Abs((sbyte[])src0, offset0, (sbyte[])dest1, offset1, count);
                    return;
                }
                if (src0.GetType() == typeof(short[]))
                {
                    Abs((short[])src0, offset0, (short[])dest1, offset1, count);
                    return;
                }
                if (src0.GetType() == typeof(int[]))
                {
                    Abs((int[])src0, offset0, (int[])dest1, offset1, count);
                    return;
                }
                if (src0.GetType() == typeof(long[]))
                {
                    Abs((long[])src0, offset0, (long[])dest1, offset1, count);
                    return;
                }
                // The runtime pairs only same-size integer arrays with each other, so a plain is
                // test cannot mistake any other array for a float[] or a double[].
                if (src0 is float[])
                {
                    Abs((float[])src0, offset0, (float[])dest1, offset1, count);
                    return;
                }
                if (src0 is double[])
                {
                    Abs((double[])src0, offset0, (double[])dest1, offset1, count);
                    return;
                }
                // The signed types are matched exactly, as the runtime lets a byte[] pass as an
                // sbyte[]. A null src0 throws NullReferenceException from the first GetType.
                throw new System.NotSupportedException("Array type \"" + src0.GetType().Name + "\" is not supported");
            }

            /// <summary>
            /// Adds the scalar src1 to count elements of src0 from offset0 and stores them in dest2
            /// from offset2. C# promotes both sbyte operands to int, and the cast back keeps only
            /// the low 8 bits unless checked arithmetic is enabled. So 100 + 50 = 150 is stored as
            /// -106.
            /// </summary>
            public virtual void Add(sbyte[] src0, int offset0, sbyte src1, sbyte[] dest2, int offset2, int count)
            {
                // The bound comes from offset0 alone. dest2 must also hold count elements past
                // offset2, or the loop throws IndexOutOfRangeException partway, after the earlier
                // results are already stored. A count of zero or less writes nothing.
                int end = offset0 + count;
                // With equal offsets one index serves both arrays, and the values stored match
                // those of the two-index loop below. This is also the in-place case when dest2 is
                // src0, where each element is read before it is overwritten.
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (sbyte)(src0[i] + src1);
                    return;
                }
                // The indices advance together in ascending order. When dest2 is the same array as
                // src0, offset2 is greater than offset0 and the ranges overlap, later steps read
                // elements that earlier steps have already replaced.
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (sbyte)(src0[i] + src1);
            }

            /// <summary>
            /// Pairs src0[offset0 + n] with src1[offset1 + n] for n from 0 to count - 1. It has the
            /// same sbyte wrap-around as the scalar form, so -128 + -1 becomes 127.
            /// </summary>
            public virtual void Add(sbyte[] src0, int offset0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                // The single-index path needs all three offsets equal. If any one differs, the
                // general loop runs even when two of them match.
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (sbyte)(src0[i] + src1[i]);
                    return;
                }
                // Only the src0 range sets the bound, so src1 and dest2 must each hold count
                // elements past their offsets.
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (sbyte)(src0[i] + src1[j]);
            }

            /// <summary>
            /// Byte sums are computed as int and cut to 8 bits, so 200 + 100 = 300 is stored as 44
            /// (300 - 256).
            /// </summary>
            public virtual void Add(byte[] src0, int offset0, byte src1, byte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (byte)(src0[i] + src1);
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (byte)(src0[i] + src1);
            }

            /// <summary>
            /// Steps like the sbyte array-array version, but wraps modulo 256, so 255 + 1 stores 0.
            /// </summary>
            public virtual void Add(byte[] src0, int offset0, byte[] src1, int offset1, byte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (byte)(src0[i] + src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (byte)(src0[i] + src1[j]);
            }

            /// <summary>
            /// Short sums wrap modulo 65536 after promotion to int, so 30000 + 10000 = 40000 is
            /// stored as -25536.
            /// </summary>
            public virtual void Add(short[] src0, int offset0, short src1, short[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (short)(src0[i] + src1);
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (short)(src0[i] + src1);
            }

            /// <summary>
            /// Follows the sbyte array-array layout for short, and the fast path again requires
            /// offset0, offset1 and offset2 to be equal.
            /// </summary>
            public virtual void Add(short[] src0, int offset0, short[] src1, int offset1, short[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (short)(src0[i] + src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (short)(src0[i] + src1[j]);
            }

            /// <summary>
            /// Ushort sums wrap at 65536, so 65535 + 2 stores 1.
            /// </summary>
            public virtual void Add(ushort[] src0, int offset0, ushort src1, ushort[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (ushort)(src0[i] + src1);
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (ushort)(src0[i] + src1);
            }

            /// <summary>
            /// Same pairing and fast path as the other array-array forms, with the ushort wrap of
            /// the scalar version.
            /// </summary>
            public virtual void Add(ushort[] src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (ushort)(src0[i] + src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (ushort)(src0[i] + src1[j]);
            }

            /// <summary>
            /// No cast is needed for int because the sum itself overflows. With unchecked
            /// arithmetic, int.MaxValue + 1 yields int.MinValue.
            /// </summary>
            public virtual void Add(int[] src0, int offset0, int src1, int[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1;
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] + src1;
            }

            /// <summary>
            /// Uses the shared three-index stepping and leaves overflow to int arithmetic, as in
            /// the scalar form.
            /// </summary>
            public virtual void Add(int[] src0, int offset0, int[] src1, int offset1, int[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] + src1[j];
            }

            /// <summary>
            /// Unsigned int sums wrap modulo 2^32, so uint.MaxValue + 5 stores 4.
            /// </summary>
            public virtual void Add(uint[] src0, int offset0, uint src1, uint[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1;
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] + src1;
            }

            public virtual void Add(uint[] src0, int offset0, uint[] src1, int offset1, uint[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] + src1[j];
            }

            /// <summary>
            /// Long sums follow the int pattern at 64 bits, so long.MaxValue + 1 gives
            /// long.MinValue when unchecked.
            /// </summary>
            public virtual void Add(long[] src0, int offset0, long src1, long[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1;
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] + src1;
            }

            public virtual void Add(long[] src0, int offset0, long[] src1, int offset1, long[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] + src1[j];
            }

            /// <summary>
            /// ulong.MaxValue + 1 stores 0 under unchecked arithmetic.
            /// </summary>
            public virtual void Add(ulong[] src0, int offset0, ulong src1, ulong[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1;
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] + src1;
            }

            public virtual void Add(ulong[] src0, int offset0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] + src1[j];
            }

            /// <summary>
            /// Float addition follows IEEE 754 rather than wrapping. A NaN in either operand gives
            /// NaN, and sums beyond float range become infinity.
            /// </summary>
            public virtual void Add(float[] src0, int offset0, float src1, float[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1;
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] + src1;
            }

            public virtual void Add(float[] src0, int offset0, float[] src1, int offset1, float[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] + src1[j];
            }

            /// <summary>
            /// Each sum is rounded to double precision, so 0.1 + 0.2 stores 0.30000000000000004.
            /// </summary>
            public virtual void Add(double[] src0, int offset0, double src1, double[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1;
                    return;
                }
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] + src1;
            }

            public virtual void Add(double[] src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] + src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] + src1[j];
            }

            /// <summary>
            /// The generic form has no equal-offset shortcut and passes each pair to the
            /// calculator's Add. When a call also fits a typed overload equally well, C# prefers
            /// the non-generic method, so int[] arguments reach the int version and not this one.
            /// </summary>
            public virtual void Add<T>(T[] src0, int offset0, T src1, T[] dest2, int offset2, int count)
            {
                // The calculator is fetched before the loop, so this call happens even when count
                // is zero and nothing is written.
                ICalculator<T> calculator = Calculator.Create<T>();
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = calculator.Add(src0[i], src1);
            }

            /// <summary>
            /// Generic array-array version. It uses the same stepping as the typed loops and
            /// combines each pair as calculator.Add(src0[i], src1[j]), in that operand order.
            /// </summary>
            public virtual void Add<T>(T[] src0, int offset0, T[] src1, int offset1, T[] dest2, int offset2, int count)
            {
                ICalculator<T> calculator = Calculator.Create<T>();
                int end = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = calculator.Add(src0[i], src1[j]);
            }

            /// <summary>
            /// Untyped entry point for array plus scalar. src1 is unboxed to the element type,
            /// which needs a boxed value of exactly that type. The literal 5 (a boxed int) with a
            /// byte[] throws InvalidCastException, so the caller must pass (byte)5, and a null src1
            /// throws NullReferenceException. Only src0 is inspected, and dest2 must cast to the
            /// same array type.
            /// </summary>
            public virtual void Add(System.Array src0, int offset0, object src1, System.Array dest2, int offset2, int count)
            {
                // Each signed type is tested with an exact GetType comparison, and its unsigned
                // twin with is, after it. The runtime treats sbyte[] and byte[] as convertible,
                // and likewise the 16-, 32- and 64-bit pairs, so an sbyte[] also passes is byte[].
                // The sbyte[] branch must therefore come first.
                if (src0.GetType() == typeof(sbyte[]))
                {
                    Add((sbyte[])src0, offset0, (sbyte)src1, (sbyte[])dest2, offset2, count);
                    return;
                }
                // Only a byte[] gets here, because an sbyte[] has already returned above.
                if (src0 is byte[])
                {
                    Add((byte[])src0, offset0, (byte)src1, (byte[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(short[]))
                {
                    Add((short[])src0, offset0, (short)src1, (short[])dest2, offset2, count);
                    return;
                }
                // The exact short[] test above has already taken short arrays, so this branch
                // serves ushort[].
                if (src0 is ushort[])
                {
                    Add((ushort[])src0, offset0, (ushort)src1, (ushort[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(int[]))
                {
                    Add((int[])src0, offset0, (int)src1, (int[])dest2, offset2, count);
                    return;
                }
                if (src0 is uint[])
                {
                    Add((uint[])src0, offset0, (uint)src1, (uint[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(long[]))
                {
                    Add((long[])src0, offset0, (long)src1, (long[])dest2, offset2, count);
                    return;
                }
                // Reached by ulong[] arrays, with long[] handled by the exact test just above.
                if (src0 is ulong[])
                {
                    Add((ulong[])src0, offset0, (ulong)src1, (ulong[])dest2, offset2, count);
                    return;
                }
                // For float and double the order of tests makes no difference.
                if (src0 is float[])
                {
                    Add((float[])src0, offset0, (float)src1, (float[])dest2, offset2, count);
                    return;
                }
                if (src0 is double[])
                {
                    Add((double[])src0, offset0, (double)src1, (double[])dest2, offset2, count);
                    return;
                }
                // Types without a branch above, including arrays of any other element type, end
                // here. A null src0 throws NullReferenceException from the first GetType.
                throw new System.NotSupportedException("Array type \"" + src0.GetType().Name + "\" is not supported");
            }

            /// <summary>
            /// Untyped array-array entry point. Only the runtime type of src0 selects the branch,
            /// and src1 and dest2 are cast to the same array type. So an int[] src1 next to a
            /// double[] src0 throws InvalidCastException. The type tests run in the same order, for
            /// the same reason, as in the array-scalar form.
            /// </summary>
            public virtual void Add(System.Array src0, int offset0, System.Array src1, int offset1, System.Array dest2, int offset2, int count)
            {
                if (src0.GetType() == typeof(sbyte[]))
                {
                    Add((sbyte[])src0, offset0, (sbyte[])src1, offset1, (sbyte[])dest2, offset2, count);
                    return;
                }
                if (src0 is byte[])
                {
                    Add((byte[])src0, offset0, (byte[])src1, offset1, (byte[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(short[]))
                {
                    Add((short[])src0, offset0, (short[])src1, offset1, (short[])dest2, offset2, count);
                    return;
                }
                if (src0 is ushort[])
                {
                    Add((ushort[])src0, offset0, (ushort[])src1, offset1, (ushort[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(int[]))
                {
                    Add((int[])src0, offset0, (int[])src1, offset1, (int[])dest2, offset2, count);
                    return;
                }
                if (src0 is uint[])
                {
                    Add((uint[])src0, offset0, (uint[])src1, offset1, (uint[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(long[]))
                {
                    Add((long[])src0, offset0, (long[])src1, offset1, (long[])dest2, offset2, count);
                    return;
                }
                if (src0 is ulong[])
                {
                    Add((ulong[])src0, offset0, (ulong[])src1, offset1, (ulong[])dest2, offset2, count);
                    return;
                }
                if (src0 is float[])
                {
                    Add((float[])src0, offset0, (float[])src1, offset1, (float[])dest2, offset2, count);
                    return;
                }
                if (src0 is double[])
                {
                    Add((double[])src0, offset0, (double[])src1, offset1, (double[])dest2, offset2, count);
                    return;
                }
                // Unmatched types, such as decimal[] or an array of a user type, throw here and
                // are not forwarded to the generic Add<T>.
                throw new System.NotSupportedException("Array type \"" + src0.GetType().Name + "\" is not supported");
            }

            /// <summary>
            /// Subtracts the scalar src1 from each element in the range of src0. Unlike Add there
            /// is no equal-offset shortcut, only the two-index loop, which gives the same results.
            /// sbyte differences wrap like sums, so -100 - 50 = -150 is stored as 106.
            /// </summary>
            public virtual void Subtract(sbyte[] src0, int offset0, sbyte src1, sbyte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (sbyte)(src0[i] - src1);
            }

            /// <summary>
            /// Reversed form, where the scalar is the minuend and each result is src0 - src1[j].
            /// The bound comes from offset1, since src1 is the only array read.
            /// </summary>
            public virtual void Subtract(sbyte src0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = (sbyte)(src0 - src1[j]);
            }

            /// <summary>
            /// Array-array subtraction keeps the operand order src0 minus src1, and it has the
            /// equal-offset shortcut that Add has.
            /// </summary>
            public virtual void Subtract(sbyte[] src0, int offset0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (sbyte)(src0[i] - src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (sbyte)(src0[i] - src1[j]);
            }

            /// <summary>
            /// Byte results below zero wrap modulo 256, so 5 - 10 stores 251.
            /// </summary>
            public virtual void Subtract(byte[] src0, int offset0, byte src1, byte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (byte)(src0[i] - src1);
            }

            /// <summary>
            /// With src0 = 10 and src1 = {3, 20}, dest2 becomes {7, 246}, where 246 is -10 wrapped
            /// into a byte.
            /// </summary>
            public virtual void Subtract(byte src0, byte[] src1, int offset1, byte[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = (byte)(src0 - src1[j]);
            }

            public virtual void Subtract(byte[] src0, int offset0, byte[] src1, int offset1, byte[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (byte)(src0[i] - src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (byte)(src0[i] - src1[j]);
            }

            /// <summary>
            /// Short differences wrap, so -30000 - 10000 = -40000 is stored as 25536.
            /// </summary>
            public virtual void Subtract(short[] src0, int offset0, short src1, short[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (short)(src0[i] - src1);
            }

            /// <summary>
            /// The bound is offset1 + count, as in the other scalar-first forms.
            /// </summary>
            public virtual void Subtract(short src0, short[] src1, int offset1, short[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = (short)(src0 - src1[j]);
            }

            public virtual void Subtract(short[] src0, int offset0, short[] src1, int offset1, short[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (short)(src0[i] - src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (short)(src0[i] - src1[j]);
            }

            /// <summary>
            /// Ushort differences below zero wrap, so 0 - 1 stores 65535.
            /// </summary>
            public virtual void Subtract(ushort[] src0, int offset0, ushort src1, ushort[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = (ushort)(src0[i] - src1);
            }

            public virtual void Subtract(ushort src0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = (ushort)(src0 - src1[j]);
            }

            public virtual void Subtract(ushort[] src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = (ushort)(src0[i] - src1[i]);
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = (ushort)(src0[i] - src1[j]);
            }

            /// <summary>
            /// With unchecked arithmetic, int.MinValue - 1 gives int.MaxValue.
            /// </summary>
            public virtual void Subtract(int[] src0, int offset0, int src1, int[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] - src1;
            }

            /// <summary>
            /// Calling this with src0 = 0 stores the negation of each element. int.MinValue stays
            /// int.MinValue, because 0 - int.MinValue overflows back to itself when unchecked.
            /// </summary>
            public virtual void Subtract(int src0, int[] src1, int offset1, int[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = src0 - src1[j];
            }

            public virtual void Subtract(int[] src0, int offset0, int[] src1, int offset1, int[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] - src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] - src1[j];
            }

            /// <summary>
            /// Unsigned differences wrap modulo 2^32, so 3 - 5 stores 4294967294 (2^32 - 2).
            /// </summary>
            public virtual void Subtract(uint[] src0, int offset0, uint src1, uint[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] - src1;
            }

            /// <summary>
            /// For uint this form computes src0 - src1[j] modulo 2^32, so src0 = 0 gives the
            /// two's-complement negation of each element.
            /// </summary>
            public virtual void Subtract(uint src0, uint[] src1, int offset1, uint[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = src0 - src1[j];
            }

            public virtual void Subtract(uint[] src0, int offset0, uint[] src1, int offset1, uint[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] - src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] - src1[j];
            }

            public virtual void Subtract(long[] src0, int offset0, long src1, long[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] - src1;
            }

            public virtual void Subtract(long src0, long[] src1, int offset1, long[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = src0 - src1[j];
            }

            /// <summary>
            /// Long differences wrap at 64 bits, so long.MinValue - 1 stores long.MaxValue when
            /// unchecked.
            /// </summary>
            public virtual void Subtract(long[] src0, int offset0, long[] src1, int offset1, long[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] - src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] - src1[j];
            }

            /// <summary>
            /// 0 - 1 stores ulong.MaxValue under unchecked arithmetic.
            /// </summary>
            public virtual void Subtract(ulong[] src0, int offset0, ulong src1, ulong[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] - src1;
            }

            public virtual void Subtract(ulong src0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = src0 - src1[j];
            }

            public virtual void Subtract(ulong[] src0, int offset0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] - src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] - src1[j];
            }

            /// <summary>
            /// Float differences follow IEEE 754, so infinity minus infinity yields NaN instead of
            /// zero.
            /// </summary>
            public virtual void Subtract(float[] src0, int offset0, float src1, float[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] - src1;
            }

            /// <summary>
            /// Scalar-first float form, where each stored value is src0 - src1[j] rounded to float.
            /// </summary>
            public virtual void Subtract(float src0, float[] src1, int offset1, float[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = src0 - src1[j];
            }

            public virtual void Subtract(float[] src0, int offset0, float[] src1, int offset1, float[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] - src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] - src1[j];
            }

            public virtual void Subtract(double[] src0, int offset0, double src1, double[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = src0[i] - src1;
            }

            public virtual void Subtract(double src0, double[] src1, int offset1, double[] dest2, int offset2, int count)
            {
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = src0 - src1[j];
            }

            /// <summary>
            /// x - x gives 0 for finite doubles but NaN when x is infinite or NaN.
            /// </summary>
            public virtual void Subtract(double[] src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count)
            {
                int end = offset0 + count;
                if (offset0 == offset1 && offset1 == offset2)
                {
                    for (int i = offset0; i < end; i++)
                        dest2[i] = src0[i] - src1[i];
                    return;
                }
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = src0[i] - src1[j];
            }

            /// <summary>
            /// Generic array-minus-scalar form. calculator.Subtract receives the array element
            /// first and src1 second.
            /// </summary>
            public virtual void Subtract<T>(T[] src0, int offset0, T src1, T[] dest2, int offset2, int count)
            {
                ICalculator<T> calculator = Calculator.Create<T>();
                int end = offset0 + count;
                for (int i = offset0, k = offset2; i < end; i++, k++)
                    dest2[k] = calculator.Subtract(src0[i], src1);
            }

            /// <summary>
            /// Generic scalar-minus-array form. The scalar is the first argument to
            /// calculator.Subtract, and the bound comes from offset1.
            /// </summary>
            public virtual void Subtract<T>(T src0, T[] src1, int offset1, T[] dest2, int offset2, int count)
            {
                ICalculator<T> calculator = Calculator.Create<T>();
                int end = offset1 + count;
                for (int j = offset1, k = offset2; j < end; j++, k++)
                    dest2[k] = calculator.Subtract(src0, src1[j]);
            }

            /// <summary>
            /// Generic array-array form, without the equal-offset shortcut of the typed overloads.
            /// </summary>
            public virtual void Subtract<T>(T[] src0, int offset0, T[] src1, int offset1, T[] dest2, int offset2, int count)
            {
                ICalculator<T> calculator = Calculator.Create<T>();
                int end = offset0 + count;
                for (int i = offset0, j = offset1, k = offset2; i < end; i++, j++, k++)
                    dest2[k] = calculator.Subtract(src0[i], src1[j]);
            }

            /// <summary>
            /// Untyped entry point for array minus scalar, forwarding only to the
            /// array-minus-scalar overloads. src1 follows the same exact-type unboxing rule as in
            /// Add, and the tests keep the same signed-before-unsigned order.
            /// </summary>
            public virtual void Subtract(System.Array src0, int offset0, object src1, System.Array dest2, int offset2, int count)
            {
                if (src0.GetType() == typeof(sbyte[]))
                {
                    Subtract((sbyte[])src0, offset0, (sbyte)src1, (sbyte[])dest2, offset2, count);
                    return;
                }
                // A byte[] arrives here only after the exact sbyte[] test above has declined it.
                if (src0 is byte[])
                {
                    Subtract((byte[])src0, offset0, (byte)src1, (byte[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(short[]))
                {
                    Subtract((short[])src0, offset0, (short)src1, (short[])dest2, offset2, count);
                    return;
                }
                if (src0 is ushort[])
                {
                    Subtract((ushort[])src0, offset0, (ushort)src1, (ushort[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(int[]))
                {
                    Subtract((int[])src0, offset0, (int)src1, (int[])dest2, offset2, count);
                    return;
                }
                if (src0 is uint[])
                {
                    Subtract((uint[])src0, offset0, (uint)src1, (uint[])dest2, offset2, count);
                    return;
                }
                if (src0.GetType() == typeof(long[]))
                {
                    Subtract((long[])src0, offset0, (long)src1, (long[])dest2, offset2, count);
                    return;
                }
                if (src0 is ulong[])
                {
                    Subtract((ulong[])src0, offset0, (ulong)src1, (ulong[])dest2, offset2, count);
                    return;
                }
                if (src0 is float[])
                {
                    Subtract((float[])src0, offset0, (float)src1, (float[])dest2, offset2, count);
                    return;
                }
                if (src0 is double[])
                {
                    Subtract((double[])src0, offset0, (double)src1, (double[])dest2, offset2, count);
                    return;
                }
                // A null src0 throws NullReferenceException from the first GetType.
                throw new System.NotSupportedException("Array type \"" + src0.GetType().Name + "\" is not supported");
            }
        }
    }
}
