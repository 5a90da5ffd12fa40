/*
 * Computes element-wise subtraction, multiplication and division over runs of numeric arrays,
 * overriding members of ArrayToolsImpl with pointer loops. Each method pins its arrays with fixed,
 * takes a pointer to the element at each offset, and walks count elements in lockstep, writing one
 * result per step into dest2. Overloads take two array runs, an array run and a trailing scalar,
 * or a leading scalar and an array run, so the scalar can sit on either side of the
 * non-commutative operators. The methods share no state; each call uses only its arguments and
 * locals.
 */
namespace BrivaVik
{
	public static partial class ArrayTools // Mathematical Operations
	{
		/// <summary>
		/// Implementation of fast mathematical operations on arrays.
		/// </summary>
		public partial class ArrayToolsUnsafeImpl : ArrayToolsImpl
		{
			#region Subtract

			/// <summary>
			/// Writes dest2[offset2 + i] = src0[offset0 + i] - src1[offset1 + i] for i from 0 to
			/// count - 1. Only each starting element is bounds-checked, by the &amp;array[offset]
			/// expressions; the loop checks nothing, so callers must keep offset + count within
			/// every array's length. A null array throws NullReferenceException when it is pinned.
			/// Unless checked arithmetic is enabled for the build, int results wrap: int.MinValue -
			/// 1 stores int.MaxValue.
			/// </summary>
			public override unsafe void Subtract(
				int[] src0,
				int offset0,
				int[] src1,
				int offset1,
				int[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					// Pinning keeps the garbage collector from moving the arrays while raw
					// pointers into them are live. The element address is taken even when count is
					// 0, so an offset equal to the array's length throws IndexOutOfRangeException
					// before any work happens. This includes offset 0 on an empty array.
					fixed (int* x = &src0[offset0])
					fixed (int* y = &src1[offset1])
					fixed (int* z = &dest2[offset2])
					{
						// The stop pointer comes from the first run only, and py and pz advance in
						// step with px, so every run must hold at least count elements. Example:
						// count 3 puts end three ints past x, giving exactly three iterations. A
						// zero or negative count leaves px >= end, so nothing is written.
						int* end = x + count;
						// Separate walking pointers are needed because variables declared by a
						// fixed statement are read-only and cannot be incremented.
						int* px = x;
						int* py = y;
						int* pz = z;
						// Each step reads both operands before it stores. Passing the same array
						// and offset as a source and as dest2 therefore updates that run in place.
						// If dest2 starts ahead of a source within the same array, later steps
						// read values that earlier steps have already written.
						while (px < end)
						{
							*pz++ = *px++ - *py++;
						}
					}
				}
			}

			/// <summary>
			/// Subtracts the same scalar src1 from every element of the src0 run. uint subtraction
			/// wraps below zero: 3 - 5 stores 4294967294.
			/// </summary>
			public override unsafe void Subtract(
				uint[] src0,
				int offset0,
				uint src1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* x = &src0[offset0])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = x + count;
						uint* px = x;
						uint* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - src1;
						}
					}
				}
			}

			/// <summary>
			/// Computes src0 - element for each element, the operand order that the
			/// array-minus-scalar overload cannot express. The loop end is taken from y because
			/// src1 is the only array input, so count is measured against src1 and dest2.
			/// </summary>
			public override unsafe void Subtract(
				uint src0,
				uint[] src1,
				int offset1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* y = &src1[offset1])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = y + count;
						uint* py = y;
						uint* pz = z;
						while (py < end)
						{
							*pz++ = src0 - *py++;
						}
					}
				}
			}

			/// <summary>
			/// Same lockstep walk as the int version. Each uint difference is reduced modulo 2^32.
			/// </summary>
			public override unsafe void Subtract(
				uint[] src0,
				int offset0,
				uint[] src1,
				int offset1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* x = &src0[offset0])
					fixed (uint* y = &src1[offset1])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = x + count;
						uint* px = x;
						uint* py = y;
						uint* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - *py++;
						}
					}
				}
			}

			/// <summary>
			/// long results wrap the same way as int: long.MinValue - 1 stores long.MaxValue unless
			/// checked arithmetic is enabled.
			/// </summary>
			public override unsafe void Subtract(
				long[] src0,
				int offset0,
				long src1,
				long[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (long* x = &src0[offset0])
					fixed (long* z = &dest2[offset2])
					{
						long* end = x + count;
						long* px = x;
						long* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - src1;
						}
					}
				}
			}

			/// <summary>
			/// Scalar-first long form. The result is src0 minus each element, so src0 = 0 negates
			/// the run, apart from long.MinValue, which stays long.MinValue.
			/// </summary>
			public override unsafe void Subtract(
				long src0,
				long[] src1,
				int offset1,
				long[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (long* y = &src1[offset1])
					fixed (long* z = &dest2[offset2])
					{
						long* end = y + count;
						long* py = y;
						long* pz = z;
						while (py < end)
						{
							*pz++ = src0 - *py++;
						}
					}
				}
			}

			public override unsafe void Subtract(
				long[] src0,
				int offset0,
				long[] src1,
				int offset1,
				long[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (long* x = &src0[offset0])
					fixed (long* y = &src1[offset1])
					fixed (long* z = &dest2[offset2])
					{
						long* end = x + count;
						long* px = x;
						long* py = y;
						long* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - *py++;
						}
					}
				}
			}

			/// <summary>
			/// ulong subtraction wraps modulo 2^64: 0 - 1 stores 18446744073709551615.
			/// </summary>
			public override unsafe void Subtract(
				ulong[] src0,
				int offset0,
				ulong src1,
				ulong[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ulong* x = &src0[offset0])
					fixed (ulong* z = &dest2[offset2])
					{
						ulong* end = x + count;
						ulong* px = x;
						ulong* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - src1;
						}
					}
				}
			}

			public override unsafe void Subtract(
				ulong src0,
				ulong[] src1,
				int offset1,
				ulong[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ulong* y = &src1[offset1])
					fixed (ulong* z = &dest2[offset2])
					{
						ulong* end = y + count;
						ulong* py = y;
						ulong* pz = z;
						while (py < end)
						{
							*pz++ = src0 - *py++;
						}
					}
				}
			}

			public override unsafe void Subtract(
				ulong[] src0,
				int offset0,
				ulong[] src1,
				int offset1,
				ulong[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ulong* x = &src0[offset0])
					fixed (ulong* y = &src1[offset1])
					fixed (ulong* z = &dest2[offset2])
					{
						ulong* end = x + count;
						ulong* px = x;
						ulong* py = y;
						ulong* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - *py++;
						}
					}
				}
			}

			/// <summary>
			/// Floating-point subtraction never throws. A NaN in either operand yields NaN, and a
			/// difference beyond float range becomes an infinity.
			/// </summary>
			public override unsafe void Subtract(
				float[] src0,
				int offset0,
				float src1,
				float[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (float* x = &src0[offset0])
					fixed (float* z = &dest2[offset2])
					{
						float* end = x + count;
						float* px = x;
						float* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - src1;
						}
					}
				}
			}

			/// <summary>
			/// Scalar-first float form, src0 - element. Infinity minus infinity gives NaN.
			/// </summary>
			public override unsafe void Subtract(
				float src0,
				float[] src1,
				int offset1,
				float[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (float* y = &src1[offset1])
					fixed (float* z = &dest2[offset2])
					{
						float* end = y + count;
						float* py = y;
						float* pz = z;
						while (py < end)
						{
							*pz++ = src0 - *py++;
						}
					}
				}
			}

			public override unsafe void Subtract(
				float[] src0,
				int offset0,
				float[] src1,
				int offset1,
				float[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (float* x = &src0[offset0])
					fixed (float* y = &src1[offset1])
					fixed (float* z = &dest2[offset2])
					{
						float* end = x + count;
						float* px = x;
						float* py = y;
						float* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - *py++;
						}
					}
				}
			}

			/// <summary>
			/// double form of the array-minus-scalar loop, with the same IEEE 754 rules as the
			/// float version at double precision.
			/// </summary>
			public override unsafe void Subtract(
				double[] src0,
				int offset0,
				double src1,
				double[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (double* x = &src0[offset0])
					fixed (double* z = &dest2[offset2])
					{
						double* end = x + count;
						double* px = x;
						double* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - src1;
						}
					}
				}
			}

			public override unsafe void Subtract(
				double src0,
				double[] src1,
				int offset1,
				double[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (double* y = &src1[offset1])
					fixed (double* z = &dest2[offset2])
					{
						double* end = y + count;
						double* py = y;
						double* pz = z;
						while (py < end)
						{
							*pz++ = src0 - *py++;
						}
					}
				}
			}

			/// <summary>
			/// double form of the lockstep walk over two runs. The loop end is taken from src0's
			/// run, as in the other two-array overloads.
			/// </summary>
			public override unsafe void Subtract(
				double[] src0,
				int offset0,
				double[] src1,
				int offset1,
				double[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (double* x = &src0[offset0])
					fixed (double* y = &src1[offset1])
					fixed (double* z = &dest2[offset2])
					{
						double* end = x + count;
						double* px = x;
						double* py = y;
						double* pz = z;
						while (px < end)
						{
							*pz++ = *px++ - *py++;
						}
					}
				}
			}

			#endregion

			#region Multiply

			/// <summary>
			/// sbyte operands are promoted to int before multiplying, so the product is exact in
			/// int and the cast keeps only its low 8 bits: 100 * 2 = 200 is stored as -56. The cast
			/// is required because the int product cannot be assigned to sbyte implicitly.
			/// </summary>
			public override unsafe void Multiply(
				sbyte[] src0,
				int offset0,
				sbyte src1,
				sbyte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (sbyte* x = &src0[offset0])
					fixed (sbyte* z = &dest2[offset2])
					{
						sbyte* end = x + count;
						sbyte* px = x;
						sbyte* pz = z;
						while (px < end)
						{
							*pz++ = (sbyte)(*px++ * src1);
						}
					}
				}
			}

			/// <summary>
			/// Element-wise sbyte product with the same int promotion and truncating cast: -128 *
			/// -1 = 128 in int is stored as -128.
			/// </summary>
			public override unsafe void Multiply(
				sbyte[] src0,
				int offset0,
				sbyte[] src1,
				int offset1,
				sbyte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (sbyte* x = &src0[offset0])
					fixed (sbyte* y = &src1[offset1])
					fixed (sbyte* z = &dest2[offset2])
					{
						sbyte* end = x + count;
						sbyte* px = x;
						sbyte* py = y;
						sbyte* pz = z;
						while (px < end)
						{
							*pz++ = (sbyte)(*px++ * *py++);
						}
					}
				}
			}

			/// <summary>
			/// byte products are computed in int and cut to 8 bits: 200 * 2 = 400 stores 400 - 256
			/// = 144.
			/// </summary>
			public override unsafe void Multiply(
				byte[] src0,
				int offset0,
				byte src1,
				byte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (byte* x = &src0[offset0])
					fixed (byte* z = &dest2[offset2])
					{
						byte* end = x + count;
						byte* px = x;
						byte* pz = z;
						while (px < end)
						{
							*pz++ = (byte)(*px++ * src1);
						}
					}
				}
			}

			public override unsafe void Multiply(
				byte[] src0,
				int offset0,
				byte[] src1,
				int offset1,
				byte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (byte* x = &src0[offset0])
					fixed (byte* y = &src1[offset1])
					fixed (byte* z = &dest2[offset2])
					{
						byte* end = x + count;
						byte* px = x;
						byte* py = y;
						byte* pz = z;
						while (px < end)
						{
							*pz++ = (byte)(*px++ * *py++);
						}
					}
				}
			}

			/// <summary>
			/// short products are computed in int and cut to 16 bits: 300 * 300 = 90000 stores
			/// 90000 - 65536 = 24464.
			/// </summary>
			public override unsafe void Multiply(
				short[] src0,
				int offset0,
				short src1,
				short[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (short* x = &src0[offset0])
					fixed (short* z = &dest2[offset2])
					{
						short* end = x + count;
						short* px = x;
						short* pz = z;
						while (px < end)
						{
							*pz++ = (short)(*px++ * src1);
						}
					}
				}
			}

			public override unsafe void Multiply(
				short[] src0,
				int offset0,
				short[] src1,
				int offset1,
				short[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (short* x = &src0[offset0])
					fixed (short* y = &src1[offset1])
					fixed (short* z = &dest2[offset2])
					{
						short* end = x + count;
						short* px = x;
						short* py = y;
						short* pz = z;
						while (px < end)
						{
							*pz++ = (short)(*px++ * *py++);
						}
					}
				}
			}

			/// <summary>
			/// ushort operands also widen to int, so 65535 * 65535 overflows int itself before the
			/// cast. Without checked arithmetic the low 16 bits of that product are 1, so 1 is
			/// stored.
			/// </summary>
			public override unsafe void Multiply(
				ushort[] src0,
				int offset0,
				ushort src1,
				ushort[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ushort* x = &src0[offset0])
					fixed (ushort* z = &dest2[offset2])
					{
						ushort* end = x + count;
						ushort* px = x;
						ushort* pz = z;
						while (px < end)
						{
							*pz++ = (ushort)(*px++ * src1);
						}
					}
				}
			}

			public override unsafe void Multiply(
				ushort[] src0,
				int offset0,
				ushort[] src1,
				int offset1,
				ushort[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ushort* x = &src0[offset0])
					fixed (ushort* y = &src1[offset1])
					fixed (ushort* z = &dest2[offset2])
					{
						ushort* end = x + count;
						ushort* px = x;
						ushort* py = y;
						ushort* pz = z;
						while (px < end)
						{
							*pz++ = (ushort)(*px++ * *py++);
						}
					}
				}
			}

			/// <summary>
			/// int products are computed at int width and wrap: 65536 * 65536 stores 0. If the
			/// build enables checked arithmetic, OverflowException is thrown instead, and earlier
			/// elements of dest2 stay written.
			/// </summary>
			public override unsafe void Multiply(
				int[] src0,
				int offset0,
				int src1,
				int[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (int* x = &src0[offset0])
					fixed (int* z = &dest2[offset2])
					{
						int* end = x + count;
						int* px = x;
						int* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * src1;
						}
					}
				}
			}

			public override unsafe void Multiply(
				int[] src0,
				int offset0,
				int[] src1,
				int offset1,
				int[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (int* x = &src0[offset0])
					fixed (int* y = &src1[offset1])
					fixed (int* z = &dest2[offset2])
					{
						int* end = x + count;
						int* px = x;
						int* py = y;
						int* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * *py++;
						}
					}
				}
			}

			/// <summary>
			/// uint products keep the low 32 bits: 65536 * 65537 = 4295032832, which is stored as
			/// 65536.
			/// </summary>
			public override unsafe void Multiply(
				uint[] src0,
				int offset0,
				uint src1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* x = &src0[offset0])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = x + count;
						uint* px = x;
						uint* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * src1;
						}
					}
				}
			}

			public override unsafe void Multiply(
				uint[] src0,
				int offset0,
				uint[] src1,
				int offset1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* x = &src0[offset0])
					fixed (uint* y = &src1[offset1])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = x + count;
						uint* px = x;
						uint* py = y;
						uint* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * *py++;
						}
					}
				}
			}

			/// <summary>
			/// long products wrap modulo 2^64 in signed form. Multiplying by -1 leaves
			/// long.MinValue unchanged.
			/// </summary>
			public override unsafe void Multiply(
				long[] src0,
				int offset0,
				long src1,
				long[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (long* x = &src0[offset0])
					fixed (long* z = &dest2[offset2])
					{
						long* end = x + count;
						long* px = x;
						long* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * src1;
						}
					}
				}
			}

			public override unsafe void Multiply(
				long[] src0,
				int offset0,
				long[] src1,
				int offset1,
				long[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (long* x = &src0[offset0])
					fixed (long* y = &src1[offset1])
					fixed (long* z = &dest2[offset2])
					{
						long* end = x + count;
						long* px = x;
						long* py = y;
						long* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * *py++;
						}
					}
				}
			}

			/// <summary>
			/// ulong products keep the low 64 bits of the full product.
			/// </summary>
			public override unsafe void Multiply(
				ulong[] src0,
				int offset0,
				ulong src1,
				ulong[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ulong* x = &src0[offset0])
					fixed (ulong* z = &dest2[offset2])
					{
						ulong* end = x + count;
						ulong* px = x;
						ulong* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * src1;
						}
					}
				}
			}

			public override unsafe void Multiply(
				ulong[] src0,
				int offset0,
				ulong[] src1,
				int offset1,
				ulong[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ulong* x = &src0[offset0])
					fixed (ulong* y = &src1[offset1])
					fixed (ulong* z = &dest2[offset2])
					{
						ulong* end = x + count;
						ulong* px = x;
						ulong* py = y;
						ulong* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * *py++;
						}
					}
				}
			}

			/// <summary>
			/// float products round to the nearest float. 1e30f * 1e30f becomes positive infinity,
			/// and 0 * infinity gives NaN, with no exception.
			/// </summary>
			public override unsafe void Multiply(
				float[] src0,
				int offset0,
				float src1,
				float[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (float* x = &src0[offset0])
					fixed (float* z = &dest2[offset2])
					{
						float* end = x + count;
						float* px = x;
						float* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * src1;
						}
					}
				}
			}

			public override unsafe void Multiply(
				float[] src0,
				int offset0,
				float[] src1,
				int offset1,
				float[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (float* x = &src0[offset0])
					fixed (float* y = &src1[offset1])
					fixed (float* z = &dest2[offset2])
					{
						float* end = x + count;
						float* px = x;
						float* py = y;
						float* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * *py++;
						}
					}
				}
			}

			public override unsafe void Multiply(
				double[] src0,
				int offset0,
				double src1,
				double[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (double* x = &src0[offset0])
					fixed (double* z = &dest2[offset2])
					{
						double* end = x + count;
						double* px = x;
						double* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * src1;
						}
					}
				}
			}

			/// <summary>
			/// double form of the lockstep product. Overflow and NaN rules match the float version
			/// at double range.
			/// </summary>
			public override unsafe void Multiply(
				double[] src0,
				int offset0,
				double[] src1,
				int offset1,
				double[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (double* x = &src0[offset0])
					fixed (double* y = &src1[offset1])
					fixed (double* z = &dest2[offset2])
					{
						double* end = x + count;
						double* px = x;
						double* py = y;
						double* pz = z;
						while (px < end)
						{
							*pz++ = *px++ * *py++;
						}
					}
				}
			}

			#endregion

			#region Divide

			/// <summary>
			/// Integer division truncates toward zero: -7 / 2 stores -3. A zero src1 throws
			/// DivideByZeroException on the first element when count is positive, before anything
			/// is written; with count 0 no division runs. Because operands widen to int, -128 / -1
			/// is 128 in int and the cast stores -128 without an exception.
			/// </summary>
			public override unsafe void Divide(
				sbyte[] src0,
				int offset0,
				sbyte src1,
				sbyte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (sbyte* x = &src0[offset0])
					fixed (sbyte* z = &dest2[offset2])
					{
						sbyte* end = x + count;
						sbyte* px = x;
						sbyte* pz = z;
						while (px < end)
						{
							*pz++ = (sbyte)(*px++ / src1);
						}
					}
				}
			}

			/// <summary>
			/// Computes src0 / element. Any zero element in the run throws DivideByZeroException
			/// when it is reached, after the earlier results have already been stored in dest2.
			/// </summary>
			public override unsafe void Divide(
				sbyte src0,
				sbyte[] src1,
				int offset1,
				sbyte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (sbyte* y = &src1[offset1])
					fixed (sbyte* z = &dest2[offset2])
					{
						sbyte* end = y + count;
						sbyte* py = y;
						sbyte* pz = z;
						while (py < end)
						{
							*pz++ = (sbyte)(src0 / *py++);
						}
					}
				}
			}

			/// <summary>
			/// Element-wise quotient with the remainder discarded: 7 / -2 stores -3. A zero
			/// anywhere in the src1 run stops the loop there with DivideByZeroException, leaving
			/// dest2 partly updated.
			/// </summary>
			public override unsafe void Divide(
				sbyte[] src0,
				int offset0,
				sbyte[] src1,
				int offset1,
				sbyte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (sbyte* x = &src0[offset0])
					fixed (sbyte* y = &src1[offset1])
					fixed (sbyte* z = &dest2[offset2])
					{
						sbyte* end = x + count;
						sbyte* px = x;
						sbyte* py = y;
						sbyte* pz = z;
						while (px < end)
						{
							*pz++ = (sbyte)(*px++ / *py++);
						}
					}
				}
			}

			/// <summary>
			/// A byte quotient never exceeds its dividend, so the cast back to byte loses nothing:
			/// 255 / 2 stores 127.
			/// </summary>
			public override unsafe void Divide(
				byte[] src0,
				int offset0,
				byte src1,
				byte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (byte* x = &src0[offset0])
					fixed (byte* z = &dest2[offset2])
					{
						byte* end = x + count;
						byte* px = x;
						byte* pz = z;
						while (px < end)
						{
							*pz++ = (byte)(*px++ / src1);
						}
					}
				}
			}

			/// <summary>
			/// Scalar-first byte form. src0 = 0 stores 0 for every nonzero element.
			/// </summary>
			public override unsafe void Divide(
				byte src0,
				byte[] src1,
				int offset1,
				byte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (byte* y = &src1[offset1])
					fixed (byte* z = &dest2[offset2])
					{
						byte* end = y + count;
						byte* py = y;
						byte* pz = z;
						while (py < end)
						{
							*pz++ = (byte)(src0 / *py++);
						}
					}
				}
			}

			/// <summary>
			/// Element-wise byte quotient, truncated: 9 / 4 stores 2.
			/// </summary>
			public override unsafe void Divide(
				byte[] src0,
				int offset0,
				byte[] src1,
				int offset1,
				byte[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (byte* x = &src0[offset0])
					fixed (byte* y = &src1[offset1])
					fixed (byte* z = &dest2[offset2])
					{
						byte* end = x + count;
						byte* px = x;
						byte* py = y;
						byte* pz = z;
						while (px < end)
						{
							*pz++ = (byte)(*px++ / *py++);
						}
					}
				}
			}

			/// <summary>
			/// short division is done in int, so -32768 / -1 gives 32768, and the cast stores
			/// -32768 without throwing.
			/// </summary>
			public override unsafe void Divide(
				short[] src0,
				int offset0,
				short src1,
				short[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (short* x = &src0[offset0])
					fixed (short* z = &dest2[offset2])
					{
						short* end = x + count;
						short* px = x;
						short* pz = z;
						while (px < end)
						{
							*pz++ = (short)(*px++ / src1);
						}
					}
				}
			}

			/// <summary>
			/// Scalar-first short form, src0 / element, truncating toward zero. A zero element
			/// throws DivideByZeroException.
			/// </summary>
			public override unsafe void Divide(
				short src0,
				short[] src1,
				int offset1,
				short[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (short* y = &src1[offset1])
					fixed (short* z = &dest2[offset2])
					{
						short* end = y + count;
						short* py = y;
						short* pz = z;
						while (py < end)
						{
							*pz++ = (short)(src0 / *py++);
						}
					}
				}
			}

			public override unsafe void Divide(
				short[] src0,
				int offset0,
				short[] src1,
				int offset1,
				short[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (short* x = &src0[offset0])
					fixed (short* y = &src1[offset1])
					fixed (short* z = &dest2[offset2])
					{
						short* end = x + count;
						short* px = x;
						short* py = y;
						short* pz = z;
						while (px < end)
						{
							*pz++ = (short)(*px++ / *py++);
						}
					}
				}
			}

			/// <summary>
			/// ushort quotients, like byte ones, always fit the result type, so the cast only
			/// narrows the int.
			/// </summary>
			public override unsafe void Divide(
				ushort[] src0,
				int offset0,
				ushort src1,
				ushort[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ushort* x = &src0[offset0])
					fixed (ushort* z = &dest2[offset2])
					{
						ushort* end = x + count;
						ushort* px = x;
						ushort* pz = z;
						while (px < end)
						{
							*pz++ = (ushort)(*px++ / src1);
						}
					}
				}
			}

			public override unsafe void Divide(
				ushort src0,
				ushort[] src1,
				int offset1,
				ushort[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ushort* y = &src1[offset1])
					fixed (ushort* z = &dest2[offset2])
					{
						ushort* end = y + count;
						ushort* py = y;
						ushort* pz = z;
						while (py < end)
						{
							*pz++ = (ushort)(src0 / *py++);
						}
					}
				}
			}

			public override unsafe void Divide(
				ushort[] src0,
				int offset0,
				ushort[] src1,
				int offset1,
				ushort[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (ushort* x = &src0[offset0])
					fixed (ushort* y = &src1[offset1])
					fixed (ushort* z = &dest2[offset2])
					{
						ushort* end = x + count;
						ushort* px = x;
						ushort* py = y;
						ushort* pz = z;
						while (px < end)
						{
							*pz++ = (ushort)(*px++ / *py++);
						}
					}
				}
			}

			/// <summary>
			/// Unlike the narrower types, int division runs at int width, so int.MinValue / -1
			/// overflows. C# leaves it implementation-defined whether that throws
			/// ArithmeticException or goes unreported. A zero src1 throws DivideByZeroException.
			/// </summary>
			public override unsafe void Divide(
				int[] src0,
				int offset0,
				int src1,
				int[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (int* x = &src0[offset0])
					fixed (int* z = &dest2[offset2])
					{
						int* end = x + count;
						int* px = x;
						int* pz = z;
						while (px < end)
						{
							*pz++ = *px++ / src1;
						}
					}
				}
			}

			/// <summary>
			/// Scalar-first int form: 7 / element for elements 2 and -3 stores 3 and -2.
			/// </summary>
			public override unsafe void Divide(
				int src0,
				int[] src1,
				int offset1,
				int[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (int* y = &src1[offset1])
					fixed (int* z = &dest2[offset2])
					{
						int* end = y + count;
						int* py = y;
						int* pz = z;
						while (py < end)
						{
							*pz++ = src0 / *py++;
						}
					}
				}
			}

			public override unsafe void Divide(
				int[] src0,
				int offset0,
				int[] src1,
				int offset1,
				int[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (int* x = &src0[offset0])
					fixed (int* y = &src1[offset1])
					fixed (int* z = &dest2[offset2])
					{
						int* end = x + count;
						int* px = x;
						int* py = y;
						int* pz = z;
						while (px < end)
						{
							*pz++ = *px++ / *py++;
						}
					}
				}
			}

			/// <summary>
			/// Unsigned division has no overflow case; only a zero divisor throws.
			/// </summary>
			public override unsafe void Divide(
				uint[] src0,
				int offset0,
				uint src1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* x = &src0[offset0])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = x + count;
						uint* px = x;
						uint* pz = z;
						while (px < end)
						{
							*pz++ = *px++ / src1;
						}
					}
				}
			}

			public override unsafe void Divide(
				uint src0,
				uint[] src1,
				int offset1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* y = &src1[offset1])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = y + count;
						uint* py = y;
						uint* pz = z;
						while (py < end)
						{
							*pz++ = src0 / *py++;
						}
					}
				}
			}

			/// <summary>
			/// Element-wise uint quotient. Elements before the first zero divisor are written
			/// before DivideByZeroException is thrown.
			/// </summary>
			public override unsafe void Divide(
				uint[] src0,
				int offset0,
				uint[] src1,
				int offset1,
				uint[] dest2,
				int offset2,
				int count)
			{
				unsafe
				{
					fixed (uint* x = &src0[offset0])
					fixed (uint* y = &src1[offset1])
					fixed (uint* z = &dest2[offset2])
					{
						uint* end = x + count;
						uint* px = x;
						uint* py = y;
						uint* pz = z;
						while (px < end)
						{
							*pz++ = *px++ / *py++;
						}
					}
				}
			}

			#endregion
		}
	}
}
