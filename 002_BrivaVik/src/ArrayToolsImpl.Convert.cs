/*
 * Element-wise array helpers in ArrayToolsImpl: a type switch that sends an untyped Divide to its
 * typed overload, round-robin block splitting, raw copies through Buffer.BlockCopy, delimited text
 * rendering, numeric casts between element types, and in-place add and subtract. The typed Copy
 * overloads funnel into Copy(Array...), which checks that the element types match and turns
 * element offsets into byte offsets. Split's large-block path goes through that same route.
 * Convert follows a similar pattern: whole-array overloads check for equal lengths and hand off to
 * offset overloads that cast one element at a time. Every method is virtual, so a subclass can
 * replace any single operation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace BrivaVik {
	public static partial class ArrayTools {

		#region Classes

		public partial class ArrayToolsImpl {

			#region SafeArray

			/// <summary>
			/// Picks the typed Divide overload from the runtime type of src0 only. src1 and dest2
			/// are cast to that same array type, so they must be compatible with it. The exact
			/// comparison for each signed kind comes before the is test on the unsigned kind of the
			/// same size, so each array reaches the overload for its own element type. Any element
			/// type outside the ten listed throws NotSupportedException with the type's name.
			/// </summary>
			public virtual void Divide(Array src0, int offset0, Array src1, int offset1, Array dest2, int offset2, int count) {
				if(src0.GetType() == typeof(sbyte[])) { this.Divide((sbyte[])src0, offset0, (sbyte[])src1, offset1, (sbyte[])dest2, offset2, count); return; }
				if(src0 is byte[]) { this.Divide((byte[])src0, offset0, (byte[])src1, offset1, (byte[])dest2, offset2, count); return; }
				if(src0.GetType() == typeof(short[])) { this.Divide((short[])src0, offset0, (short[])src1, offset1, (short[])dest2, offset2, count); return; }
				if(src0 is ushort[]) { this.Divide((ushort[])src0, offset0, (ushort[])src1, offset1, (ushort[])dest2, offset2, count); return; }
				if(src0.GetType() == typeof(int[])) { this.Divide((int[])src0, offset0, (int[])src1, offset1, (int[])dest2, offset2, count); return; }
				if(src0 is uint[]) { this.Divide((uint[])src0, offset0, (uint[])src1, offset1, (uint[])dest2, offset2, count); return; }
				if(src0.GetType() == typeof(long[])) { this.Divide((long[])src0, offset0, (long[])src1, offset1, (long[])dest2, offset2, count); return; }
				if(src0 is ulong[]) { this.Divide((ulong[])src0, offset0, (ulong[])src1, offset1, (ulong[])dest2, offset2, count); return; }
				if(src0 is float[]) { this.Divide((float[])src0, offset0, (float[])src1, offset1, (float[])dest2, offset2, count); return; }
				if(src0 is double[]) { this.Divide((double[])src0, offset0, (double[])src1, offset1, (double[])dest2, offset2, count); return; }
				throw new NotSupportedException("Array type \"" + src0.GetType().Name + "\" is not supported");
			}
			/// <summary>
			/// Deals src0 out to the arrays in dst1 in blocks of blockSize elements, round-robin.
			/// Block k goes to dst1[k % dst1.Length], written at that array's offset1 entry plus
			/// blockSize times the number of full rounds already done. Example: with blockSize 2,
			/// three destinations, all offsets 0 and twelve source elements, dst1[0] gets
			/// src0[0,1,6,7], dst1[1] gets [2,3,8,9] and dst1[2] gets [4,5,10,11]. Each step copies
			/// a whole block, so count is taken as a multiple of blockSize.
			/// </summary>
			public virtual void Split<T>(T[] src0, int offset0, T[][] dst1, int[] offset1, int blockSize, int count) {
				// n is one past the last source index; every loop below steps i1 by blockSize from
				// offset0 up to it.
				int n = offset0 + count;

				// Single-element blocks skip the inner loop and assign one element per step.
				if(blockSize == 1) {
					for(int i1 = offset0, i0_d = 0, i0 = 0; i1 < n; i1 += blockSize, i0++) {
						// Once the destination index passes the last array a new round starts:
						// back to dst1[0], and the write position inside each destination moves on
						// by one block.
						if(i0 >= dst1.Length) { i0 = 0; i0_d += blockSize; }
						dst1[i0][i0_d + offset1[i0]] = src0[i1];
					}
				} else if(blockSize < 1000) {
					for(int i1 = offset0, i0_d = 0, i0 = 0; i1 < n; i1 += blockSize, i0++) {
						if(i0 >= dst1.Length) { i0 = 0; i0_d += blockSize; }
						// i1_dest is where this block starts in its destination: that array's own
						// offset1 entry plus the rounds done so far.
						int limit1 = i1 + blockSize, i1_dest = i0_d + offset1[i0];
						for(int i1_d = i1; i1_d < limit1; i1_d++) dst1[i0][i1_dest++] = src0[i1_d];
					}
				} else {
					// Blocks of 1000 or more elements go through Copy. With a generic T[], that
					// binds to Copy<T> and so to Buffer.BlockCopy, which accepts only primitive
					// element types.
					for(int i1 = offset0, i0_d = 0, i0 = 0; i1 < n; i1 += blockSize, i0++) {
						if(i0 >= dst1.Length) { i0 = 0; i0_d += blockSize; }
						this.Copy(src0, i1, dst1[i0], offset1[i0] + i0_d, blockSize);
					}
				}
			}

			/// <summary>
			/// Each typed overload widens both arrays to Array and reuses the byte-level copy
			/// below, so offsets and count stay in elements of that type.
			/// </summary>
			public virtual void Copy(sbyte[] src0, int offset0, sbyte[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(byte[] src0, int offset0, byte[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(short[] src0, int offset0, short[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(ushort[] src0, int offset0, ushort[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(int[] src0, int offset0, int[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(uint[] src0, int offset0, uint[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(long[] src0, int offset0, long[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(ulong[] src0, int offset0, ulong[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(float[] src0, int offset0, float[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(double[] src0, int offset0, double[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			/// <summary>
			/// ZF and ZD arrays are copied element by element with Array.Copy instead of the
			/// byte-level path.
			/// </summary>
			public virtual void Copy(ZF[] src0, int offset0, ZF[] dst1, int offset1, int count) { Array.Copy(src0, offset0, dst1, offset1, count); }
			public virtual void Copy(ZD[] src0, int offset0, ZD[] dst1, int offset1, int count) { Array.Copy(src0, offset0, dst1, offset1, count); }
			/// <summary>
			/// Generic arrays take the same byte-level route, so T has to be a type that
			/// Marshal.SizeOf can measure and Buffer.BlockCopy accepts.
			/// </summary>
			public virtual void Copy<T>(T[] src0, int offset0, T[] dst1, int offset1, int count) { Copy((Array)src0, offset0, (Array)dst1, offset1, count); }
			public virtual void Copy(Array src0, int offset0, Array dst1, int offset1, int count) {
				// Only matching element types are copied. A mismatch such as int[] into uint[]
				// throws ArgumentException before any byte is moved.
				if(src0.GetType().GetElementType() == dst1.GetType().GetElementType()) {
					int size = Marshal.SizeOf(src0.GetType().GetElementType());
					// Element offsets and count become byte offsets by multiplying by the
					// element's unmanaged size. For int[] (4 bytes), offset0 3 and count 5 copy
					// source bytes 12 through 31.
					Buffer.BlockCopy(src0, offset0 * size, dst1, offset1 * size, count * size);
				} else {
					throw new ArgumentException("Arrays are not of the same type.");
				}
			}

			/// <summary>
			/// Builds each ZF from one float through the (ZF) cast, reading count values from
			/// offset0 and writing them from offset1 on.
			/// </summary>
			public virtual void Copy(float[] src0, int offset0, ZF[] dst1, int offset1, int count) {
				int src0_limit = offset0 + count;

				for(int i = offset0, d0 = offset1; i < src0_limit; i++, d0++) dst1[d0] = (ZF)src0[i];
			}
			/// <summary>
			/// Same element-by-element pattern as the float overload, building each ZD from one
			/// double.
			/// </summary>
			public virtual void Copy(double[] src0, int offset0, ZD[] dst1, int offset1, int count) {
				int src0_limit = offset0 + count;

				for(int i = offset0, d0 = offset1; i < src0_limit; i++, d0++) dst1[d0] = (ZD)src0[i];
			}

			public virtual void Magnitude(ZF[] src, float[] dst) {
				throw new Exception("The method or operation is not implemented.");
			}

			/// <summary>
			/// Renders up to maxLen items of any sequence as start, then the items joined by
			/// delimiter, then end. Each item goes through StringBuilder's object overload, so the
			/// item's own ToString is used. maxLen is checked and decremented before every
			/// MoveNext, so the enumerator is never advanced past the limit. Tracing maxLen 3: the
			/// checks see 3, 2 and 1 and pass, then 0 stops the loop after three items. A maxLen of
			/// 0 gives just start and end. A negative maxLen counts further away from 0, so the
			/// whole sequence is written.
			/// </summary>
			public virtual string ToString(System.Collections.IEnumerable a, int maxLen, char start, char delimiter, char end) {
				System.Collections.IEnumerator it = a.GetEnumerator();
				StringBuilder sb = new StringBuilder();
				sb.Append(start);
				if(maxLen-- != 0 && it.MoveNext()) {
					sb.Append(it.Current);
					while(maxLen-- != 0 && it.MoveNext()) {
						sb.Append(delimiter);
						sb.Append(it.Current);
					}
				}
				sb.Append(end);
				return sb.ToString();
			}

			/// <summary>
			/// Same as the char version, but the start, delimiter and end tokens are strings, so
			/// multi-character separators such as ", " can be used.
			/// </summary>
			public virtual string ToString(System.Collections.IEnumerable a, int maxLen, string start, string delimiter, string end) {
				System.Collections.IEnumerator it = a.GetEnumerator();
				StringBuilder sb = new StringBuilder();
				sb.Append(start);
				if(maxLen-- != 0 && it.MoveNext()) {
					sb.Append(it.Current);
					while(maxLen-- != 0 && it.MoveNext()) {
						sb.Append(delimiter);
						sb.Append(it.Current);
					}
				}
				sb.Append(end);
				return sb.ToString();
			}

			/// <summary>
			/// Writes a[start] through a[start + count - 1] between tokStart and tokEnd, separated
			/// by tokDel. The loop is not clamped to a.Length, so start + count must not exceed it.
			/// A start at or beyond the end of the array yields only the two tokens.
			/// </summary>
			public virtual string ToString<T>(T[] a, int start, int count, char tokStart, char tokDel, char tokEnd) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					sb.Append(a[start]);

					// limit is one past the last index written; the first element is appended
					// before the loop so that tokDel goes only between elements.
					int limit = start + count;
					for(int i = start + 1; i < limit; i++) {
						sb.Append(tokDel);
						sb.Append(a[i]);
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token form of the start/count renderer, with identical bounds rules.
			/// </summary>
			public virtual string ToString<T>(T[] a, int start, int count, string tokStart, string tokDel, string tokEnd) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					sb.Append(a[start]);

					int limit = start + count;
					for(int i = start + 1; i < limit; i++) {
						sb.Append(tokDel);
						sb.Append(a[i]);
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Writes at most maxCount leading elements. If elements remain and showDots is set,
			/// ToString_dots follows them directly, then a[n], the first element not shown. For ten
			/// elements and maxCount 3 the result is tokStart, a0, tokDel, a1, tokDel, a2,
			/// ToString_dots, a3, tokEnd. An empty array gives only tokStart and tokEnd.
			/// </summary>
			public virtual string ToString<T>(T[] a, int maxCount, bool showDots, char tokStart, char tokDel, char tokEnd) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					sb.Append(a[0]);
					// n clamps maxCount to the array length, so a maxCount at or above the length
					// prints every element and no trailer.
					int n = Math.Min(a.Length, maxCount);
					for(int i = 1; i < n; i++) {
						sb.Append(tokDel);
						sb.Append(a[i]);
					}
					// The trailer appears only when the array is longer than n, which keeps a[n]
					// within bounds.
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token form of the maxCount renderer, with the same trailer rules.
			/// </summary>
			public virtual string ToString<T>(T[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					sb.Append(a[0]);
					int n = Math.Min(a.Length, maxCount);
					for(int i = 1; i < n; i++) {
						sb.Append(tokDel);
						sb.Append(a[i]);
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}
			/// <summary>
			/// Byte version of the start/count renderer with an optional format string. When format
			/// is null, each value is appended through the default conversion. Otherwise each byte
			/// is rendered with byte.ToString(format) under the current culture, so "X2" gives two
			/// hex digits per byte.
			/// </summary>
			public virtual string ToString(byte[] a, int start, int count, char tokStart, char tokDel, char tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					int limit = start + count;
					// The null test is made once, outside the loops, so each branch is a plain
					// loop with no per-element check.
					if(format == null) {
						sb.Append(a[start]);
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[start].ToString(format));
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token variant of the formatted byte start/count renderer.
			/// </summary>
			public virtual string ToString(byte[] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					int limit = start + count;
					if(format == null) {
						sb.Append(a[start]);
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[start].ToString(format));
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Formatted byte version of the maxCount renderer. Note that the trailer element a[n]
			/// is appended without the format, through the default conversion.
			/// </summary>
			public virtual string ToString(byte[] a, int maxCount, bool showDots, char tokStart, char tokDel, char tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					int n = Math.Min(a.Length, maxCount);
					if(format == null) {
						sb.Append(a[0]);
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[0].ToString(format));
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token variant of the formatted byte maxCount renderer, with the same
			/// unformatted trailer element.
			/// </summary>
			public virtual string ToString(byte[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					int n = Math.Min(a.Length, maxCount);
					if(format == null) {
						sb.Append(a[0]);
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[0].ToString(format));
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Float version of the formatted start/count renderer. A format like "F2" turns 1.5
			/// into 1.50, using the current culture's decimal separator.
			/// </summary>
			public virtual string ToString(float[] a, int start, int count, char tokStart, char tokDel, char tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					int limit = start + count;
					if(format == null) {
						sb.Append(a[start]);
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[start].ToString(format));
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token variant of the formatted float start/count renderer.
			/// </summary>
			public virtual string ToString(float[] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					int limit = start + count;
					if(format == null) {
						sb.Append(a[start]);
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[start].ToString(format));
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Formatted float maxCount renderer; shown elements use the format, while the trailer
			/// element a[n] does not.
			/// </summary>
			public virtual string ToString(float[] a, int maxCount, bool showDots, char tokStart, char tokDel, char tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					int n = Math.Min(a.Length, maxCount);
					if(format == null) {
						sb.Append(a[0]);
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[0].ToString(format));
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token variant of the formatted float maxCount renderer.
			/// </summary>
			public virtual string ToString(float[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					int n = Math.Min(a.Length, maxCount);
					if(format == null) {
						sb.Append(a[0]);
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[0].ToString(format));
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Double version of the formatted start/count renderer, with the same bounds and
			/// null-format rules as the float one.
			/// </summary>
			public virtual string ToString(double[] a, int start, int count, char tokStart, char tokDel, char tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					int limit = start + count;
					if(format == null) {
						sb.Append(a[start]);
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[start].ToString(format));
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token variant of the formatted double start/count renderer.
			/// </summary>
			public virtual string ToString(double[] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > start) {
					int limit = start + count;
					if(format == null) {
						sb.Append(a[start]);
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[start].ToString(format));
						for(int i = start + 1; i < limit; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Formatted double maxCount renderer; the trailer element a[n] is appended without the
			/// format.
			/// </summary>
			public virtual string ToString(double[] a, int maxCount, bool showDots, char tokStart, char tokDel, char tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					int n = Math.Min(a.Length, maxCount);
					if(format == null) {
						sb.Append(a[0]);
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[0].ToString(format));
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// String-token variant of the formatted double maxCount renderer.
			/// </summary>
			public virtual string ToString(double[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format) {
				StringBuilder sb = new StringBuilder();
				sb.Append(tokStart);
				if(a.Length > 0) {
					int n = Math.Min(a.Length, maxCount);
					if(format == null) {
						sb.Append(a[0]);
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i]);
						}
					} else {
						sb.Append(a[0].ToString(format));
						for(int i = 1; i < n; i++) {
							sb.Append(tokDel);
							sb.Append(a[i].ToString(format));
						}
					}
					if(a.Length > n) {
						if(showDots) {
							sb.Append(ToString_dots);
							sb.Append(a[n]);
						}
					}
				}
				sb.Append(tokEnd);
				return sb.ToString();
			}

			/// <summary>
			/// Whole-array form: the lengths must match exactly, then the offset overload converts
			/// every element. The (byte) cast is unchecked in the default context, so negative
			/// values wrap: -1 becomes 255 and -128 becomes 128.
			/// </summary>
			public virtual void Convert(sbyte[] src, byte[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			/// <summary>
			/// Copies count elements, advancing both offsets together. Only the array indexers
			/// bound the range, so an overrun throws IndexOutOfRangeException partway through,
			/// after earlier elements have already been written.
			/// </summary>
			public virtual void Convert(sbyte[] src, int srcOffset, byte[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (byte)src[srcOffset++];
			}

			/// <summary>
			/// Widening from sbyte to short sign-extends, so every value, such as -5, is kept
			/// exactly.
			/// </summary>
			public virtual void Convert(sbyte[] src, short[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(sbyte[] src, int srcOffset, short[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (short)src[srcOffset++];
			}

			/// <summary>
			/// After the length check this hands off to the Array-based offset overload.
			/// </summary>
			public virtual void Convert(sbyte[] src, ushort[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert((Array)src, 0, dest, 0, src.Length);
			}

			public virtual void Convert(sbyte[] src, int[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(sbyte[] src, int srcOffset, int[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (int)src[srcOffset++];
			}

			/// <summary>
			/// Converts inline rather than through an offset overload. Negative values wrap modulo
			/// 2^32, so -1 becomes 4294967295.
			/// </summary>
			public virtual void Convert(sbyte[] src, uint[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				for(int i = 0; i < src.Length; i++) dest[i] = (uint)src[i];
			}

			public virtual void Convert(sbyte[] src, long[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(sbyte[] src, int srcOffset, long[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (long)src[srcOffset++];
			}

			/// <summary>
			/// Every sbyte value is exactly representable as a float, so no rounding occurs.
			/// </summary>
			public virtual void Convert(sbyte[] src, float[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(sbyte[] src, int srcOffset, float[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (float)src[srcOffset++];
			}

			public virtual void Convert(sbyte[] src, double[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(sbyte[] src, int srcOffset, double[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (double)src[srcOffset++];
			}

			/// <summary>
			/// Narrowing keeps the low 8 bits as a signed value, so 300 becomes 44 and 200 becomes
			/// -56.
			/// </summary>
			public virtual void Convert(short[] src, sbyte[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(short[] src, int srcOffset, sbyte[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (sbyte)src[srcOffset++];
			}

			/// <summary>
			/// Keeps the low 8 bits as an unsigned value, so 300 becomes 44 and -1 becomes 255.
			/// </summary>
			public virtual void Convert(short[] src, byte[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(short[] src, int srcOffset, byte[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (byte)src[srcOffset++];
			}

			/// <summary>
			/// Same bit pattern read as unsigned, so -1 becomes 65535 while non-negative values are
			/// unchanged.
			/// </summary>
			public virtual void Convert(short[] src, ushort[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				for(int i = 0; i < src.Length; i++) dest[i] = (ushort)src[i];
			}

			public virtual void Convert(short[] src, int[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(short[] src, int srcOffset, int[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (int)src[srcOffset++];
			}

			/// <summary>
			/// The short is sign-extended before it is reinterpreted as unsigned, so -1 becomes
			/// 4294967295, not 65535.
			/// </summary>
			public virtual void Convert(short[] src, uint[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				for(int i = 0; i < src.Length; i++) dest[i] = (uint)src[i];
			}

			public virtual void Convert(short[] src, long[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(short[] src, int srcOffset, long[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (long)src[srcOffset++];
			}

			/// <summary>
			/// Every short value fits exactly in a float's 24-bit significand, so the conversion is
			/// exact.
			/// </summary>
			public virtual void Convert(short[] src, float[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(short[] src, int srcOffset, float[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (float)src[srcOffset++];
			}

			public virtual void Convert(short[] src, double[] dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);
			}
			public virtual void Convert(short[] src, int srcOffset, double[] dest, int destOffset, int count) {
				for(int i = 0; i < count; i++) dest[destOffset++] = (double)src[srcOffset++];
			}

			/// <summary>
			/// Untyped whole-array conversion. After the length check it runs the offset overload
			/// over the full range. It then either block-copies, when both arrays share a type, or
			/// picks a typed overload from the source and destination types. Only sbyte[] and
			/// short[] sources have typed cases here. For any other pair the dispatch returns
			/// without a further call.
			/// </summary>
			public virtual void Convert(Array src, Array dest) {
				if(src.Length != dest.Length) throw new ArgumentException("src.Length != dest.Length");
				this.Convert(src, 0, dest, 0, src.Length);

				if(src.GetType() == dest.GetType()) {
					// Same array type: the byte count is the length times the element size, so ten
					// doubles are 80 bytes.
					Buffer.BlockCopy(src, 0, dest, 0, src.Length * Marshal.SizeOf(src.GetType().GetElementType()));
				} else {

					// Each matched pair returns at once, so at most one typed Convert runs from
					// this dispatch.
					if(src is sbyte[]) {
						if(dest is byte[]) {
							this.Convert((sbyte[])src, (byte[])dest);
							return;
						}
						if(dest is short[]) {
							this.Convert((sbyte[])src, (short[])dest);
							return;
						}
						if(dest is ushort[]) {
							this.Convert((sbyte[])src, (ushort[])dest);
							return;
						}
						if(dest is int[]) {
							this.Convert((sbyte[])src, (int[])dest);
							return;
						}
						if(dest is uint[]) {
							this.Convert((sbyte[])src, (uint[])dest);
							return;
						}
						if(dest is long[]) {
							this.Convert((sbyte[])src, (long[])dest);
							return;
						}
						if(dest is ulong[]) {
							this.Convert((sbyte[])src, (ulong[])dest);
							return;
						}
						if(dest is float[]) {
							this.Convert((sbyte[])src, (float[])dest);
							return;
						}
						if(dest is double[]) {
							this.Convert((sbyte[])src, (double[])dest);
							return;
						}
					} else
						if(src is short[]) {
							if(dest is sbyte[]) {
								this.Convert((short[])src, (sbyte[])dest);
								return;
							}
							if(dest is byte[]) {
								this.Convert((short[])src, (byte[])dest);
								return;
							}
							if(dest is ushort[]) {
								this.Convert((short[])src, (ushort[])dest);
								return;
							}
							if(dest is int[]) {
								this.Convert((short[])src, (int[])dest);
								return;
							}
							if(dest is uint[]) {
								this.Convert((short[])src, (uint[])dest);
								return;
							}
							if(dest is long[]) {
								this.Convert((short[])src, (long[])dest);
								return;
							}
							if(dest is ulong[]) {
								this.Convert((short[])src, (ulong[])dest);
								return;
							}
							if(dest is float[]) {
								this.Convert((short[])src, (float[])dest);
								return;
							}
							if(dest is double[]) {
								this.Convert((short[])src, (double[])dest);
								return;
							}
						}
				}
			}

			/// <summary>
			/// Same-type arrays are block-copied, with offsets and count scaled by the element size
			/// as in Copy(Array...). Among mixed pairs only sbyte[] into short[] is handled; any
			/// other pair leaves dest unchanged.
			/// </summary>
			public virtual void Convert(Array src, int srcOffset, Array dest, int destOffset, int count) {
				if(src.GetType() == dest.GetType()) {
					int size = Marshal.SizeOf(src.GetType().GetElementType());
					Buffer.BlockCopy(src, srcOffset * size, dest, destOffset * size, count * size);
				} else {
					if(src is sbyte[]) {
						if(dest is short[]) {
							this.Convert((sbyte[])src, srcOffset, (short[])dest, destOffset, count);
							return;
						}
					}
				}
			}

			/// <summary>
			/// Adds src into srcdest over the shorter of the two lengths; elements beyond it are
			/// left as they were. The sum is computed as an int and cut to 16 bits, so 65000 + 1000
			/// stores 464 and 5 + (-10) stores 65531.
			/// </summary>
			public virtual void AddI(ushort[] srcdest, int[] src) {
				int n = Math.Min(srcdest.Length, src.Length);

				for(int i = 0; i < n; i++)
					srcdest[i] = (ushort)(srcdest[i] + src[i]);
			}

			/// <summary>
			/// Each short widens to int before the add. Overflowing sums wrap in the default
			/// unchecked context.
			/// </summary>
			public virtual void AddI(int[] srcdest, short[] src) {
				int n = Math.Min(srcdest.Length, src.Length);

				for(int i = 0; i < n; i++)
					srcdest[i] += src[i];
			}

			/// <summary>
			/// ushort values widen to int without sign extension, so 65535 adds 65535, not -1.
			/// </summary>
			public virtual void AddI(int[] srcdest, ushort[] src) {
				int n = Math.Min(srcdest.Length, src.Length);

				for(int i = 0; i < n; i++)
					srcdest[i] += src[i];
			}

			/// <summary>
			/// Adds one float to every range through RangeF's + operator with a float. A null array
			/// throws ArgumentNullException; an empty one does nothing.
			/// </summary>
			public virtual void AddI(BrivaVik.Ranges.RangeF[] srcdest, float src) {
				if(srcdest == null) throw new ArgumentNullException("srcdest");

				int n = srcdest.Length;
				for(int i = 0; i < n; i++)
					srcdest[i] += src;
			}

			/// <summary>
			/// Pairs each range with the float at the same index, over the shorter length. Both
			/// arrays are checked for null before any element changes.
			/// </summary>
			public virtual void AddI(BrivaVik.Ranges.RangeF[] srcdest, float[] src) {
				if(srcdest == null) throw new ArgumentNullException("srcdest");
				if(src == null) throw new ArgumentNullException("src");

				int n = Math.Min(srcdest.Length, src.Length);
				for(int i = 0; i < n; i++)
					srcdest[i] += src[i];
			}

			/// <summary>
			/// Unlike AddI, the lengths must match exactly. The difference is taken as an int and
			/// cut to 16 bits, so 5 - 10 stores 65531. a0 is changed in place, and that same array
			/// is returned.
			/// </summary>
			public virtual ushort[] SubtractI(ushort[] a0, int[] a1) {
				if(a0.Length != a1.Length)
					throw new ArgumentException("Arrays has to be the same length");

				for(int i = 0; i < a0.Length; i++) {
					a0[i] = (ushort)(a0[i] - a1[i]);
				}
				return a0;
			}

			/// <summary>
			/// ushort values widen to int before subtracting. The in-place update and return of a0
			/// follow the same rules as the ushort overload.
			/// </summary>
			public virtual int[] SubtractI(int[] a0, ushort[] a1) {
				if(a0.Length != a1.Length)
					throw new ArgumentException("Arrays has to be the same length");

				for(int i = 0; i < a0.Length; i++) {
					a0[i] -= a1[i];
				}
				return a0;
			}
			#endregion
		}
		#endregion
	}
}
