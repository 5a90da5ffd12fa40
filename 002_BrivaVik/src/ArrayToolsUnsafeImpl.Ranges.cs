/*
 * Element-wise division, minimum/maximum scans and index-table reordering over primitive and
 * struct arrays, each done by pinning the arrays and walking raw pointers. Each division overload
 * pins its inputs and output at their offsets and writes count quotients through parallel
 * pointers. Each Range pair has a whole-array overload that forwards to the start/end overload,
 * which checks the bounds and then scans the span once. The Rearrange overloads step a
 * BitRevNumber_Table alongside the index and swap element i with the element at the table's index.
 * The Array overload pins the arrays and dispatches by element byte size to a word-width pointer
 * loop.
 */
using System;
using System.Runtime.InteropServices;
using BrivaVik.Ranges;

namespace BrivaVik
{
	/// <summary>
	/// Provides functions related to arrays.
	/// Use as static class.
	/// </summary>
	public static partial class ArrayTools {
		#region Range
		/// <summary>
		/// Specifies where is greater.
		/// </summary>
		[Flags]
		public enum CrossingTypes {
			/// <summary>
			/// a[i - 1] <= 0 < a[i].
			/// </summary>
			Positive = 1,
			/// <summary>
			/// a[i - 1] >= 0 > a[i].
			/// </summary>
			Negative = 2,
			/// <summary>
			/// Equals Positive | Negative, so it matches when a crossing in either direction is
			/// wanted.
			/// </summary>
			Both = 3,
		}

		#region Allies
		/// <summary>
		/// Takes one value and returns a value of the same type.
		/// </summary>
		public delegate T ForEachProcessFunction<T>(T value);
		#endregion

		public partial class ArrayToolsUnsafeImpl : ArrayToolsImpl {
			#region Divide
			/// <summary>
			/// Divides count elements by one scalar. The step &amp;src0[offset0] needs offset0 to
			/// index an existing element, so even count 0 on an empty array throws. For long, a
			/// zero divisor throws DivideByZeroException and long.MinValue / -1 throws
			/// OverflowException.
			/// </summary>
			unsafe public override void Divide(long[] src0, int offset0, long src1, long[] dest2, int offset2, int count) {
				fixed (long* p0 = &src0[offset0], p2 = &dest2[offset2]) {
					// pEnd is one past the last input element, so the loop runs exactly count
					// times and does nothing when count <= 0.
					long* pEnd = p0 + count;
					long* p0_ = p0;
					long* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p2_++)
						*p2_ = *p0_ / src1;
				}
			}

			/// <summary>
			/// Divides one scalar by each array element. Every array element is a divisor here, so
			/// a single zero element throws partway through, with the earlier quotients already
			/// written.
			/// </summary>
			unsafe public override void Divide(long src0, long[] src1, int offset1, long[] dest2, int offset2, int count) {
				fixed (long* p1 = &src1[offset1], p2 = &dest2[offset2]) {
					long* pEnd = p1 + count;
					long* p1_ = p1;
					long* p2_ = p2;
					for (; p1_ < pEnd; p1_++, p2_++)
						*p2_ = src0 / *p1_;
				}
			}

			/// <summary>
			/// Pairwise quotient, dest2[offset2 + k] = src0[offset0 + k] / src1[offset1 + k]. Only
			/// the src0 pointer is tested against pEnd, and the other two pointers advance in step
			/// with it.
			/// </summary>
			unsafe public override void Divide(long[] src0, int offset0, long[] src1, int offset1, long[] dest2, int offset2, int count) {
				fixed (long* p0 = &src0[offset0], p1 = &src1[offset1], p2 = &dest2[offset2]) {
					long* pEnd = p0 + count;
					long* p0_ = p0;
					long* p1_ = p1;
					long* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p1_++, p2_++)
						*p2_ = *p0_ / *p1_;
				}
			}

			/// <summary>
			/// Unsigned variant, where a zero divisor throws and the quotient truncates toward
			/// zero. For example, 7 / 2 gives 3.
			/// </summary>
			unsafe public override void Divide(ulong[] src0, int offset0, ulong src1, ulong[] dest2, int offset2, int count) {
				fixed (ulong* p0 = &src0[offset0], p2 = &dest2[offset2]) {
					ulong* pEnd = p0 + count;
					ulong* p0_ = p0;
					ulong* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p2_++)
						*p2_ = *p0_ / src1;
				}
			}

			unsafe public override void Divide(ulong src0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count) {
				fixed (ulong* p1 = &src1[offset1], p2 = &dest2[offset2]) {
					ulong* pEnd = p1 + count;
					ulong* p1_ = p1;
					ulong* p2_ = p2;
					for (; p1_ < pEnd; p1_++, p2_++)
						*p2_ = src0 / *p1_;
				}
			}

			unsafe public override void Divide(ulong[] src0, int offset0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count) {
				fixed (ulong* p0 = &src0[offset0], p1 = &src1[offset1], p2 = &dest2[offset2]) {
					ulong* pEnd = p0 + count;
					ulong* p0_ = p0;
					ulong* p1_ = p1;
					ulong* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p1_++, p2_++)
						*p2_ = *p0_ / *p1_;
				}
			}

			/// <summary>
			/// Float division does not throw. x / 0 gives positive or negative infinity, and 0 / 0
			/// gives NaN.
			/// </summary>
			unsafe public override void Divide(float[] src0, int offset0, float src1, float[] dest2, int offset2, int count) {
				fixed (float* p0 = &src0[offset0], p2 = &dest2[offset2]) {
					float* pEnd = p0 + count;
					float* p0_ = p0;
					float* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p2_++)
						*p2_ = *p0_ / src1;
				}
			}

			unsafe public override void Divide(float src0, float[] src1, int offset1, float[] dest2, int offset2, int count) {
				fixed (float* p1 = &src1[offset1], p2 = &dest2[offset2]) {
					float* pEnd = p1 + count;
					float* p1_ = p1;
					float* p2_ = p2;
					for (; p1_ < pEnd; p1_++, p2_++)
						*p2_ = src0 / *p1_;
				}
			}

			unsafe public override void Divide(float[] src0, int offset0, float[] src1, int offset1, float[] dest2, int offset2, int count) {
				fixed (float* p0 = &src0[offset0], p1 = &src1[offset1], p2 = &dest2[offset2]) {
					float* pEnd = p0 + count;
					float* p0_ = p0;
					float* p1_ = p1;
					float* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p1_++, p2_++)
						*p2_ = *p0_ / *p1_;
				}
			}

			unsafe public override void Divide(double[] src0, int offset0, double src1, double[] dest2, int offset2, int count) {
				fixed (double* p0 = &src0[offset0], p2 = &dest2[offset2]) {
					double* pEnd = p0 + count;
					double* p0_ = p0;
					double* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p2_++)
						*p2_ = *p0_ / src1;
				}
			}
			unsafe public override void Divide(double src0, double[] src1, int offset1, double[] dest2, int offset2, int count) {
				fixed (double* p1 = &src1[offset1], p2 = &dest2[offset2]) {
					double* pEnd = p1 + count;
					double* p1_ = p1;
					double* p2_ = p2;
					for (; p1_ < pEnd; p1_++, p2_++)
						*p2_ = src0 / *p1_;
				}
			}

			unsafe public override void Divide(double[] src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count) {
				fixed (double* p0 = &src0[offset0], p1 = &src1[offset1], p2 = &dest2[offset2]) {
					double* pEnd = p0 + count;
					double* p0_ = p0;
					double* p1_ = p1;
					double* p2_ = p2;
					for (; p0_ < pEnd; p0_++, p1_++, p2_++)
						*p2_ = *p0_ / *p1_;
				}
			}
			#endregion

			#region Range
			/// <summary>
			/// For an empty array, end becomes -1. That passes the end check but fails start &gt;
			/// end, so the call throws ArgumentException. A null array throws at a.Length.
			/// </summary>
			public override RangeSB Range(sbyte[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeSB Range(sbyte[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				// The second fixed statement pins a pointer to the last element, so the loop stops
				// at an inclusive bound instead of counting.
				fixed (sbyte* p = &a[start]) {
					fixed (sbyte* p_end = &a[end]) {
						// Both bounds start at the first element, which is why else-if is enough.
						// A value below min can never also be above max. For example, {3, -1, 7}
						// gives min -1 and max 7.
						sbyte max = *p, min = max;
						sbyte* p_cur = p;
						do {
							sbyte v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (p_cur++ < p_end);
						return new RangeSB(min, max);
					}
				}
			}
			public override RangeB Range(byte[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeB Range(byte[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (byte* p = &a[start]) {
					fixed (byte* p_end = &a[end]) {
						byte max = *p, min = max;
						byte* p_cur = p;
						do {
							byte v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (p_cur++ < p_end);
						return new RangeB(min, max);
					}
				}
			}
			public override RangeS Range(short[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeS Range(short[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (short* p = &a[start]) {
					fixed (short* p_end = &a[end]) {
						short max = *p, min = max;
						short* p_cur = p;
						do {
							short v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeS(min, max);
					}
				}
			}
			public override RangeUS Range(ushort[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeUS Range(ushort[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (ushort* p = &a[start]) {
					fixed (ushort* p_end = &a[end]) {
						ushort max = *p, min = max;
						ushort* p_cur = p;
						do {
							ushort v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeUS(min, max);
					}
				}
			}
			public override RangeI Range(int[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeI Range(int[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (int* p = &a[start]) {
					fixed (int* p_end = &a[end]) {
						int max = *p, min = max;
						int* p_cur = p;
						do {
							int v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeI(min, max);
					}
				}
			}
			public override RangeUI Range(uint[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeUI Range(uint[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (uint* p = &a[start]) {
					fixed (uint* p_end = &a[end]) {
						uint max = *p, min = max;
						uint* p_cur = p;
						do {
							uint v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeUI(min, max);
					}
				}
			}
			public override RangeL Range(long[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeL Range(long[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (long* p = &a[start]) {
					fixed (long* p_end = &a[end]) {
						long max = *p, min = max;
						long* p_cur = p;
						do {
							long v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeL(min, max);
					}
				}
			}
			public override RangeUL Range(ulong[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeUL Range(ulong[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (ulong* p = &a[start]) {
					fixed (ulong* p_end = &a[end]) {
						ulong max = *p, min = max;
						ulong* p_cur = p;
						do {
							ulong v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeUL(min, max);
					}
				}
			}
			public override RangeF Range(float[] a) {
				return Range(a, 0, a.Length - 1);
			}
			/// <summary>
			/// With NaN, every comparison is false. A NaN after the first element is skipped, and a
			/// NaN first element makes min and max both NaN for good.
			/// </summary>
			unsafe public override RangeF Range(float[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (float* p = &a[start]) {
					fixed (float* p_end = &a[end]) {
						float max = *p, min = max;
						float* p_cur = p;
						do {
							float v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeF(min, max);
					}
				}
			}
			public override RangeD Range(double[] a) {
				return Range(a, 0, a.Length - 1);
			}
			unsafe public override RangeD Range(double[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (double* p = &a[start]) {
					fixed (double* p_end = &a[end]) {
						double max = *p, min = max;
						double* p_cur = p;
						do {
							double v = *p_cur;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeD(min, max);
					}
				}
			}
			public override RangeD Range(PointD[] a) {
				return Range(a, 0, a.Length - 1);
			}
			/// <summary>
			/// Only the Y coordinate of each point is scanned, and X is ignored. The result is the
			/// vertical extent of the span.
			/// </summary>
			unsafe public override RangeD Range(PointD[] a, int start, int end) {
				if (start < 0)
					throw new ArgumentOutOfRangeException("start<0", "start");
				if (end >= a.Length)
					throw new ArgumentOutOfRangeException("end>=a.Length", "end");
				if (start > end)
					throw new ArgumentException("start>end");
				fixed (PointD* p = &a[start]) {
					fixed (PointD* p_end = &a[end]) {
						double max = (*p).Y, min = max;
						PointD* p_cur = p;
						do {
							double v = (*p_cur).Y;
							if (v < min) min = v;
							else if (v > max) max = v;
						} while (++p_cur <= p_end);
						return new RangeD(min, max);
					}
				}
			}

			#endregion

			/// <summary>
			/// Walks i from 0 to count - 1 while the table advances in step. The element at i is
			/// swapped with the element at the table's current index, and the swap is done in place
			/// inside src. dst is pinned but not written.
			/// </summary>
			unsafe public override void Rearrange(ZF[] src, ZF[] dst, int count) {
				BitRevNumber_Table t = new BitRevNumber_Table((uint)count);
				fixed (ZF* pSrc = src, pDst = dst) {
					ZF* p = pSrc;
					for (int i = 0; i < count; i++, p++, t++) {
						// The swap runs only when the table index is greater than i. The reverse
						// visit, when the loop reaches that higher index and the table gives back
						// a lower one, is therefore skipped, and each pair is exchanged once.
						if ((uint)t > i) {
							ZF tmp = *p;
							*p = pSrc[(uint)t];
							pSrc[(uint)t] = tmp;
						}
					}
				}
			}
			unsafe public override void Rearrange(ZD[] src, ZD[] dst, int count) {
				BitRevNumber_Table t = new BitRevNumber_Table((uint)count);
				fixed (ZD* pSrc = src, pDst = dst) {
					ZD* p = pSrc;
					for (int i = 0; i < count; i++, p++, t++) {
						if ((uint)t > i) {
							ZD tmp = *p;
							*p = pSrc[(uint)t];
							pSrc[(uint)t] = tmp;
						}
					}
				}
			}
			/// <summary>
			/// The element byte size from Marshal.SizeOf picks the word width for the copy. Both
			/// arrays are pinned so the raw pointers stay valid. The finally block frees both
			/// handles even when the worker throws. A distinct dst first takes a copy of src and is
			/// then permuted in place, so src stays as it was.
			/// </summary>
			unsafe public override void Rearrange(Array src, Array dst, int count) {
				// Array.Copy copies the first count elements. After src = dst, both handles pin
				// the same array, and the permutation runs inside dst.
				if (src != dst) { Array.Copy(src, dst, count); src = dst; }
				int size = Marshal.SizeOf(src.GetType().GetElementType());
				GCHandle g1 = GCHandle.Alloc(src, GCHandleType.Pinned);
				GCHandle g2 = GCHandle.Alloc(dst, GCHandleType.Pinned);
				try {
					Rearrange(g1.AddrOfPinnedObject().ToPointer(), g2.AddrOfPinnedObject().ToPointer(), count, size);
				} finally {
					g1.Free();
					g2.Free();
				}
			}
			/// <summary>
			/// pSrc walks position i while pDst is indexed by the table. When called from the Array
			/// overload, both point to the same array. Sizes other than 1, 2, 4 or 8 bytes throw
			/// NotImplementedException, so a struct of, say, 16 bytes is not supported.
			/// </summary>
			unsafe private void Rearrange(void* pSrcStart, void* pDstStart, int count, int size) {
				BitRevNumber_Table t = new BitRevNumber_Table((uint)count);
				// The size only chooses a same-width integer type for moving bits. Elements are
				// copied as raw words and never interpreted.
				if (size == 1) {
					byte* pSrc = (byte*)pSrcStart;
					byte* pDst = (byte*)pDstStart;
					unchecked {
						for (int i = 0; i < count; i++, pSrc++, t++)
							if ((uint)t > i) {
								byte tmp = *pSrc;
								*pSrc = pDst[(uint)t];
								pDst[(uint)t] = tmp;
							}
					}
				} else if (size == 2) {
					ushort* pSrc = (ushort*)pSrcStart;
					ushort* pDst = (ushort*)pDstStart;
					unchecked {
						for (int i = 0; i < count; i++, pSrc++, t++)
							if ((uint)t > i) {
								ushort tmp = *pSrc;
								*pSrc = *(pDst + (uint)t);
								*(pDst + (uint)t) = tmp;
							}
					}
				} else if (size == 4) {
					uint* pSrc = (uint*)pSrcStart;
					uint* pDst = (uint*)pDstStart;
					unchecked {
						for (int i = 0; i < count; i++, pSrc++, t++)
							if ((uint)t > i) {
								// The write goes through int* while the read goes through uint.
								// Both are 4 bytes, so the exact bit pattern is kept.
								uint tmp = *pSrc;
								*pSrc = (uint)*(pDst + (uint)t);
								*(int*)(pDst + (uint)t) = (int)tmp;
							}
					}
				} else if (size == 8) {
					ulong* pSrc = (ulong*)pSrcStart;
					ulong* pDst = (ulong*)pDstStart;
					unchecked {
						for (int i = 0; i < count; i++, pSrc++, t++)
							if ((uint)t > i) {
								// The same round trip in 8 bytes, through ulong and long.
								// unchecked makes the casts between signed and unsigned keep the
								// bits.
								ulong tmp = *pSrc;
								*pSrc = (ulong)*(long*)(pDst + (uint)t);
								*(long*)(pDst + (uint)t) = (long)tmp;
							}
					}
				} else
					throw new NotImplementedException();
			}
		}	
		#endregion
	}
}
