/*
 * Widens signed 8- and 16-bit arrays into wider signed arrays, and applies absolute value,
 * addition and subtraction across typed arrays, using pointer loops over arrays pinned with fixed.
 * The conversion methods check both ranges first, then read several packed source elements per 32-
 * or 64-bit word, extract each by shifting and masking, and either store each result directly or
 * repack results into words before storing. Elements left over after the last whole word are
 * copied by a managed loop once the arrays are unpinned. The Abs, Add and Subtract overrides step
 * a cursor per array one element at a time and compare no lengths themselves. Integer results wrap
 * to the element type, except that Abs clamps the type's minimum value to its maximum. No state is
 * kept between calls, so calls are independent of each other.
 */
using System;

namespace BrivaVik {
    public unsafe static partial class ArrayTools {

        public partial class ArrayToolsUnsafeImpl : ArrayToolsImpl {

            /// <summary>
            /// Widens count signed bytes from src into shorts in dest. Each 32-bit read holds four
            /// source elements and each 32-bit write holds two results, so one loop pass stores two
            /// words. Elements after the last multiple of four go through the managed loop at the
            /// end.
            /// </summary>
            [CLSCompliant(false)]
            public void Convert_32(sbyte[] src, int srcOffset, short[] dest, int destOffset, int count) {

                // Both checks run before anything is pinned, so a range that overruns either array
                // throws ArgumentException instead of reading or writing past the end; for
                // example, src of length 10 with srcOffset 8 and count 3 needs 11 elements and
                // throws.
                if (src.Length < srcOffset + count) throw new ArgumentException("src.Length < srcOffset + count");

                // dest is measured in shorts, so count is an element count here as well; dest
                // needs destOffset + count elements, which take twice as many bytes as the
                // matching source range.
                if (dest.Length < destOffset + count) throw new ArgumentException("dest.Length < destOffset + count");

                // Taking &src[srcOffset] throws IndexOutOfRangeException when the offset is past
                // the end, so these methods never accept a zero-length source or destination. A
                // null array throws NullReferenceException.
                fixed(sbyte* p_src = &src[srcOffset]) {
                    // dest is pinned inside src's block, so neither array can be moved by the
                    // garbage collector while the raw pointers below are live.
                    fixed(short* p_dest = &dest[destOffset]) {

                        // Reading through a uint pointer fetches four consecutive sbytes at once;
                        // on a little-endian machine the element at srcOffset lands in the lowest
                        // 8 bits of the word.
                        uint* psrc_cursor = (uint*)p_src;
                        // The end stops at the last whole group of four: count 10 gives 10 - 2 = 8
                        // bytes, so the loop reads two words and the tail loop handles elements 8
                        // and 9. A count below 4 makes the end equal to the start, and the loop
                        // does not run.
                        uint* psrc_end = (uint*)(p_src + (count - count % 4));
                        // dest is walked as uint as well, so each store writes two shorts in one
                        // step.
                        uint* pdest_cursor = (uint*)p_dest;

                        // Masking with 255 keeps only the lowest byte of the shifted word, which
                        // is the current element.
                        uint filter = 255;
                        
                        // Each pass consumes one source word of four elements and emits two
                        // destination words of two results each.
                        while (psrc_cursor < psrc_end) {

                            // The post-increment moves the cursor on by four bytes, to the next
                            // group of four elements.
                            uint temp = *psrc_cursor++;
                            uint temp2;

                            // The cast to sbyte reads bit 7 of the masked byte as the sign, and
                            // storing into a short sign-extends it, so the byte pattern of -1
                            // becomes short -1 rather than 255.
                            short b0 = (sbyte)(temp & filter);

                            // The ushort cast keeps just the 16-bit pattern of the result, so the
                            // shift places it exactly in bits 16 to 31; for -1 that is 65535
                            // shifted up by 16.
                            temp2 = ((uint)(ushort)b0) << 16;

                            // Shifting the source by 8 brings the next element down into the low
                            // byte for the mask.
                            temp >>= 8;
                            // The first result moves to bits 0 to 15, leaving the top half free
                            // for the second result.
                            temp2 >>= 16;

                            // Second element of the word, sign-extended the same way.
                            b0 = (sbyte)(temp & filter);

                            // Worked case: for elements -1 and 2, temp2 is 0x0000FFFF after the
                            // shift above, and ORing in 2 << 16 gives 0x0002FFFF, which a
                            // little-endian store lays out as the shorts -1 then 2.
                            temp2 |= ((uint)(ushort)b0) << 16;

                            // Brings the third element into the low byte before the first pair is
                            // stored.
                            temp >>= 8;

                            *pdest_cursor++ = temp2;

                            // The third element starts a fresh pair; the plain assignment below
                            // replaces temp2, whose first pair is already stored.
                            b0 = (sbyte)(temp & filter);

                            // The third result is placed in the top half, as the first was.
                            temp2 = ((uint)(ushort)b0) << 16;

                            temp >>= 8;
                            // As with the first pair, the third result moves down to the low half
                            // so the fourth can take the top half.
                            temp2 >>= 16;

                            // Fourth element of the source word.
                            b0 = (sbyte)(temp & filter);

                            // temp2 now holds the third and fourth results, in the same layout as
                            // the first pair.
                            temp2 |= ((uint)(ushort)b0) << 16;

                            // After this shift temp holds nothing still needed; the next pass
                            // loads a new word.
                            temp >>= 8;

                            *pdest_cursor++ = temp2;
                        }
                    }
                }

                // The elements after the last whole word are then copied through the managed
                // indexer, which sign-extends each sbyte into the short.
                for (int i = count - count % 4; i < count; i++)
                    dest[destOffset + i] = src[srcOffset + i];
            }

            /// <summary>
            /// Widens count signed bytes into shorts like the 32-bit variant, but eight elements
            /// per 64-bit read and four results per 64-bit write, so each pass stores two words.
            /// The tail loop handles count % 8 elements.
            /// </summary>
            [CLSCompliant(false)]
            public void Convert_64(sbyte[] src, int srcOffset, short[] dest, int destOffset, int count) {

                // The same element-count range rule as in the 32-bit variant applies to both
                // arrays.
                if (src.Length < srcOffset + count) throw new ArgumentException("src.Length < srcOffset + count");

                if (dest.Length < destOffset + count) throw new ArgumentException("dest.Length < destOffset + count");

                // Both arrays are pinned from their offsets, so the pointer walk starts there.
                fixed(sbyte* p_src = &src[srcOffset]) {
                    // dest is pinned from destOffset for the duration of the loop.
                    fixed(short* p_dest = &dest[destOffset]) {

                        // One 8-byte read covers eight consecutive source elements.
                        ulong* psrc_cursor = (ulong*)p_src;
                        // Count 13 puts the end after 8 bytes: one pass runs, and the tail loop
                        // handles elements 8 to 12.
                        ulong* psrc_end = (ulong*)(p_src + (count - count % 8));
                        // dest is written through a ulong pointer, four shorts per store.
                        ulong* pdest_cursor = (ulong*)p_dest;

                        // Masking with 255 isolates the current element in the low byte.
                        ulong filter = 255;
                        
                        // Each pass reads one word and writes two.
                        while (psrc_cursor < psrc_end) {

                            // The cursor advances by eight bytes per read.
                            ulong temp = *psrc_cursor++;
                            ulong temp2;

                            // Each value enters at bits 48 to 63 and moves down 16 bits a step, so
                            // four values fill the word in order.
                            short b0 = (sbyte)(temp & filter);

                            // Casting through ushort keeps the 16-bit pattern, so -1 becomes 65535
                            // placed at bits 48 to 63 with nothing above it.
                            temp2 = ((ulong)(ushort)b0 << 48);

                            temp >>= 8;
                            // The first result now sits at bits 32 to 47.
                            temp2 >>= 16;

                            b0 = (sbyte)(temp & filter);

                            // The second result enters at the top, behind the first.
                            temp2 |= ((ulong)(ushort)b0 << 48);

                            temp >>= 8;
                            // After this shift the first result is at bits 16 to 31 and the second
                            // at bits 32 to 47.
                            temp2 >>= 16;

                            b0 = (sbyte)(temp & filter);

                            // Third result joins at the top.
                            temp2 |= ((ulong)(ushort)b0 << 48);

                            temp >>= 8;
                            // Three shifts of 16 in total bring the first result down to bits 0 to
                            // 15.
                            temp2 >>= 16;

                            b0 = (sbyte)(temp & filter);

                            // With the fourth result in bits 48 to 63, the word holds elements 0
                            // to 3 in order from the low end.
                            temp2 |= ((ulong)(ushort)b0 << 48);

                            // Brings the fifth element into the low byte before the first word is
                            // stored.
                            temp >>= 8;

                            *pdest_cursor++ = temp2;

                            // The second half of the source word starts a fresh output word.
                            b0 = (sbyte)(temp & filter);

                            // The plain assignment discards the contents of temp2, which were
                            // already stored.
                            temp2 = ((ulong)(ushort)b0 << 48);

                            temp >>= 8;
                            // The fifth result drops to bits 32 to 47.
                            temp2 >>= 16;

                            b0 = (sbyte)(temp & filter);

                            // Sixth result enters at the top.
                            temp2 |= ((ulong)(ushort)b0 << 48);

                            temp >>= 8;
                            temp2 >>= 16;

                            // Seventh element of the source word.
                            b0 = (sbyte)(temp & filter);

                            temp2 |= ((ulong)(ushort)b0 << 48);

                            temp >>= 8;
                            // The fifth result reaches bits 16 to 31 here and drops to bits 0 to
                            // 15 at the final step.
                            temp2 >>= 16;

                            b0 = (sbyte)(temp & filter);

                            // The eighth result completes the second output word.
                            temp2 |= ((ulong)(ushort)b0 << 48);

                            // This shift leaves temp empty of needed data; the next pass reloads
                            // it.
                            temp >>= 8;

                            *pdest_cursor++ = temp2;
                        }
                    }
                }

                // The elements after the last whole word are copied through the indexer with
                // sign extension.
                for (int i = count - count % 8; i < count; i++)
                    dest[destOffset + i] = src[srcOffset + i];
            }

            /// <summary>
            /// Widens count signed bytes into ints. Four elements come from each 32-bit read, but
            /// each result already fills 32 bits, so results are stored one at a time without
            /// packing. The tail loop handles count % 4 elements.
            /// </summary>
            [CLSCompliant(false)]
            public override void Convert(sbyte[] src, int srcOffset, int[] dest, int destOffset, int count) {

                // Both arrays are checked in elements before pinning, so an overrun throws
                // ArgumentException.
                if (src.Length < srcOffset + count) throw new ArgumentException("src.Length < srcOffset + count");

                if (dest.Length < destOffset + count) throw new ArgumentException("dest.Length < destOffset + count");

                // Pins src from srcOffset; dest is pinned inside this block.
                fixed(sbyte* p_src = &src[srcOffset]) {
                    fixed(int* p_dest = &dest[destOffset]) {

                        // Reading through a uint pointer takes four sbytes per load; on a
                        // little-endian machine the first one is in the low byte.
                        uint* psrc_cursor = (uint*)p_src;
                        // Count 6 puts the end after 4 bytes, so one pass runs and elements 4 and
                        // 5 go through the tail loop.
                        uint* psrc_end = (uint*)(p_src + (count - count % 4));
                        // dest is walked as int, one store per element.
                        int* pdest_cursor = p_dest;

                        // The mask isolates the low byte after each shift.
                        uint filter = 255;
                        
                        // Each pass turns one word into four int stores.
                        while (psrc_cursor < psrc_end) {

                            // The read moves the cursor on by four bytes.
                            uint temp = *psrc_cursor++;

                            *pdest_cursor++ = ((sbyte)(temp & filter));

                            // The next element moves into the low byte; the sbyte cast before the
                            // store sign-extends it, so a byte pattern with bit 7 set stores a
                            // negative int.
                            temp >>= 8;

                            *pdest_cursor++ = ((sbyte)(temp & filter));

                            // Third element of the word.
                            temp >>= 8;

                            *pdest_cursor++ = ((sbyte)(temp & filter));

                            // Fourth element of the word.
                            temp >>= 8;

                            *pdest_cursor++ = ((sbyte)(temp & filter));

                            // This last shift leaves temp empty; the next pass reloads it.
                            temp >>= 8;
                        }
                    }
                }

                // The elements after the last whole word are copied through the indexer, which
                // sign-extends sbyte into int.
                for (int i = count - count % 4; i < count; i++)
                    dest[destOffset + i] = src[srcOffset + i];
            }

            /// <summary>
            /// Widening from short to int through the base-class entry point goes to the
            /// two-elements-per-word variant; Convert_64 does the same widening four elements at a
            /// time when called directly.
            /// </summary>
            [CLSCompliant(false)]
            public override void Convert(short[] src, int srcOffset, int[] dest, int destOffset, int count) {
                // Range checks happen inside Convert_32.
                this.Convert_32(src, srcOffset, dest, destOffset, count);
            }

            /// <summary>
            /// Widens count shorts into ints, two source elements per 32-bit read and one int store
            /// per result. An odd count leaves one element for the tail loop.
            /// </summary>
            [CLSCompliant(false)]
            public void Convert_32(short[] src, int srcOffset, int[] dest, int destOffset, int count) {

                // Ranges are counted in elements for both arrays; an overrun throws before any
                // pointer is taken.
                if (src.Length < srcOffset + count) throw new ArgumentException("src.Length < srcOffset + count");

                if (dest.Length < destOffset + count) throw new ArgumentException("dest.Length < destOffset + count");

                // Pins src from srcOffset; dest is pinned inside.
                fixed(short* p_src = &src[srcOffset]) {
                    fixed(int* p_dest = &dest[destOffset]) {

                        // Each uint read holds two shorts; on a little-endian machine the element
                        // at the lower address is in the low 16 bits.
                        uint* psrc_cursor = (uint*)p_src;
                        // Count 5 gives an end after 4 elements, so two passes run and element 4
                        // goes through the tail loop.
                        uint* psrc_end = (uint*)(p_src + (count - count % 2));
                        // dest is written one int at a time, since each widened result fills a
                        // whole int.
                        int* pdest_cursor = p_dest;

                        // Masking with 65535 keeps the low 16 bits, which hold the current
                        // element.
                        uint filter = 65535;
                        
                        // Each pass consumes one word and writes two ints.
                        while (psrc_cursor < psrc_end) {

                            // The read advances the cursor by two shorts.
                            uint temp = *psrc_cursor++;

                            *pdest_cursor++ = ((short)(temp & filter));

                            // Shifting by 16 brings the second short down. Worked case: a word
                            // whose low half is 0xFFFE and high half is 3 stores -2, because the
                            // short cast reads bit 15 as the sign, and then 3.
                            temp >>= 16;

                            *pdest_cursor++ = ((short)(temp & filter));

                            // This shift leaves temp empty; the next pass reloads it.
                            temp >>= 16;
                        }
                    }
                }

                // The elements after the last whole word are copied through the indexer with
                // sign extension.
                for (int i = count - count % 2; i < count; i++)
                    dest[destOffset + i] = src[srcOffset + i];
            }

            /// <summary>
            /// Widens count shorts into ints, four per 64-bit read. Results are repacked two per
            /// 64-bit write, so each pass stores two words. The tail loop handles count % 4
            /// elements.
            /// </summary>
            [CLSCompliant(false)]
            public void Convert_64(short[] src, int srcOffset, int[] dest, int destOffset, int count) {

                // The range rule is the same as for the other conversions: element counts for both
                // arrays, checked before pinning.
                if (src.Length < srcOffset + count) throw new ArgumentException("src.Length < srcOffset + count");

                if (dest.Length < destOffset + count) throw new ArgumentException("dest.Length < destOffset + count");

                // Pins src from srcOffset; dest is pinned inside.
                fixed(short* p_src = &src[srcOffset]) {
                    fixed(int* p_dest = &dest[destOffset]) {

                        // One 8-byte read covers four consecutive shorts.
                        ulong* psrc_cursor = (ulong*)p_src;
                        // Count 6 gives an end after 4 elements, so one pass runs and elements 4
                        // and 5 go through the tail loop.
                        ulong* psrc_end = (ulong*)(p_src + (count - count % 4));
                        // dest is walked as ulong, two ints per store.
                        ulong* pdest_cursor = (ulong*)p_dest;

                        // Masking with 65535 isolates the current short.
                        ulong filter = 65535;
                        
                        // Each pass reads one word and writes two.
                        while (psrc_cursor < psrc_end) {

                            // The read advances the cursor by four shorts.
                            ulong temp = *psrc_cursor++;
                            ulong temp2;

                            // The short cast turns bit 15 of the masked value into the sign.
                            short b0 = (short)(temp & filter);

                            // The int cast sign-extends, and the uint cast keeps only those 32
                            // bits so the shift places them exactly in bits 32 to 63; for -2 that
                            // is 0xFFFFFFFE shifted up by 32.
                            temp2 = ((ulong)(uint)(int)b0 << 32);

                            temp >>= 16;
                            // The first result drops into bits 0 to 31.
                            temp2 >>= 32;

                            b0 = (short)(temp & filter);

                            // The second result fills the top half; a little-endian store lays the
                            // two ints out in array order.
                            temp2 |= ((ulong)(uint)(int)b0 << 32);

                            // Brings the third short down before the first word is stored.
                            temp >>= 16;

                            *pdest_cursor++ = temp2;

                            // The third element starts a fresh output word.
                            b0 = (short)(temp & filter);

                            // The plain assignment replaces the stored pair.
                            temp2 = ((ulong)(uint)(int)b0 << 32);

                            temp >>= 16;
                            // The third result drops to the low half.
                            temp2 >>= 32;

                            b0 = (short)(temp & filter);

                            // The fourth result fills the top half.
                            temp2 |= ((ulong)(uint)(int)b0 << 32);

                            // This shift leaves temp empty; the next pass reloads it.
                            temp >>= 16;

                            *pdest_cursor++ = temp2;
                        }
                    }
                }

                // Elements after the last whole group of four are widened through the indexer,
                // which sign-extends short into int; for count 6 this handles indexes 4 and 5.
                for (int i = count - count % 4; i < count; i++)
                    dest[destOffset + i] = src[srcOffset + i];
            }

            /// <summary>
            /// Writes the absolute value of each of count sbytes into dest1, clamping
            /// sbyte.MinValue to sbyte.MaxValue.
            /// </summary>
            [CLSCompliant(false)]
            public override void Abs(sbyte[] src0, int offset0, sbyte[] dest1, int offset1, int count) {
                
                // Taking the element address is the only bounds check: an offset outside the array
                // throws, but count is compared with neither length, so the caller must make both
                // ranges fit.
                fixed(sbyte* p_src0 = &src0[offset0]) {
                    fixed(sbyte* p_dest1 = &dest1[offset1]) {

                        // The end is count elements past the pinned start; count 0 makes end equal
                        // start, so nothing is written.
                        sbyte* p_src0_end = p_src0 + count;

                        // Separate cursors keep src0 and dest1 at the same relative index.
                        sbyte* p_src0_cursor = p_src0;
                        sbyte* p_dest1_cursor = p_dest1;

                        // The loop is bounded by src0 alone; the dest1 cursor advances in step.
                        while (p_src0_cursor < p_src0_end) {
                            
                            // Only negative values change; zero and positives are copied as they
                            // are.
                            if (*p_src0_cursor < 0) {
                                // Negating -128 gives 128, which does not fit in sbyte and would
                                // cast back to -128, so it is clamped to 127.
                                if (*p_src0_cursor == sbyte.MinValue) {
                                    *p_dest1_cursor = sbyte.MaxValue;
                                }
                                else {
                                    *p_dest1_cursor = (sbyte)(- *p_src0_cursor);
                                }
                            }
                            else {
                                *p_dest1_cursor = *p_src0_cursor;
                            }

                            // Both cursors move together. With the same array and offset for
                            // source and destination, the work is done in place, because each
                            // element is read before it is written.
                            p_src0_cursor++;
                            p_dest1_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes the absolute value of each of count shorts into dest1, clamping
            /// short.MinValue to short.MaxValue.
            /// </summary>
            [CLSCompliant(false)]
            public override void Abs(short[] src0, int offset0, short[] dest1, int offset1, int count) {
                
                // Only the offsets are checked by indexing; count must fit both arrays.
                fixed(short* p_src0 = &src0[offset0]) {
                    fixed(short* p_dest1 = &dest1[offset1]) {

                        // The end is count shorts past the start; count 0 writes nothing.
                        short* p_src0_end = p_src0 + count;

                        short* p_src0_cursor = p_src0;
                        short* p_dest1_cursor = p_dest1;

                        // The bound comes from src0; dest1 follows in lockstep.
                        while (p_src0_cursor < p_src0_end) {
                            
                            if (*p_src0_cursor < 0) {
                                // -32768 has no positive counterpart in short, and negating then
                                // casting would give -32768 again, so it becomes 32767.
                                if (*p_src0_cursor == short.MinValue) {
                                    *p_dest1_cursor = short.MaxValue;
                                }
                                else {
                                    *p_dest1_cursor = (short)(- *p_src0_cursor);
                                }
                            }
                            else {
                                *p_dest1_cursor = *p_src0_cursor;
                            }

                            // Advancing both cursors keeps dest1 aligned with src0.
                            p_src0_cursor++;
                            p_dest1_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes absolute values of count ints into dest1, clamping int.MinValue to
            /// int.MaxValue.
            /// </summary>
            public override void Abs(int[] src0, int offset0, int[] dest1, int offset1, int count) {
                
                // An offset outside either array throws here, but count is not checked against
                // either length.
                fixed(int* p_src0 = &src0[offset0]) {
                    fixed(int* p_dest1 = &dest1[offset1]) {

                        // The end is count ints past the pinned start.
                        int* p_src0_end = p_src0 + count;

                        int* p_src0_cursor = p_src0;
                        int* p_dest1_cursor = p_dest1;

                        // The loop is bounded by src0; dest1 follows.
                        while (p_src0_cursor < p_src0_end) {
                            
                            if (*p_src0_cursor < 0) {
                                // In unchecked int arithmetic, negating int.MinValue returns
                                // int.MinValue itself, so it is mapped explicitly to int.MaxValue.
                                if (*p_src0_cursor == int.MinValue) {
                                    *p_dest1_cursor = int.MaxValue;
                                }
                                else {
                                    *p_dest1_cursor = ( - *p_src0_cursor);
                                }
                            }
                            else {
                                *p_dest1_cursor = *p_src0_cursor;
                            }

                            // Both cursors move one element per pass.
                            p_src0_cursor++;
                            p_dest1_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes absolute values of count longs into dest1, clamping long.MinValue to
            /// long.MaxValue.
            /// </summary>
            public override void Abs(long[] src0, int offset0, long[] dest1, int offset1, int count) {
                
                // Only the offsets are checked by indexing; count must fit both arrays.
                fixed(long* p_src0 = &src0[offset0]) {
                    fixed(long* p_dest1 = &dest1[offset1]) {

                        // The end is count longs past the start.
                        long* p_src0_end = p_src0 + count;

                        long* p_src0_cursor = p_src0;
                        long* p_dest1_cursor = p_dest1;

                        // Bounded by src0, with dest1 in lockstep.
                        while (p_src0_cursor < p_src0_end) {
                            
                            if (*p_src0_cursor < 0) {
                                // Negating long.MinValue has no 64-bit result, so it is mapped to
                                // long.MaxValue instead.
                                if (*p_src0_cursor == long.MinValue) {
                                    *p_dest1_cursor = long.MaxValue;
                                }
                                else {
                                    *p_dest1_cursor = ( - *p_src0_cursor);
                                }
                            }
                            else {
                                *p_dest1_cursor = *p_src0_cursor;
                            }

                            // Both cursors advance together.
                            p_src0_cursor++;
                            p_dest1_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes absolute values of count floats into dest1. No clamp is needed, because
            /// negating a float only flips its sign bit.
            /// </summary>
            public override void Abs(float[] src0, int offset0, float[] dest1, int offset1, int count) {
                
                // Only the offsets are checked by indexing; count must fit both arrays.
                fixed(float* p_src0 = &src0[offset0]) {
                    fixed(float* p_dest1 = &dest1[offset1]) {

                        // The end is count floats past the start.
                        float* p_src0_end = p_src0 + count;

                        float* p_src0_cursor = p_src0;
                        float* p_dest1_cursor = p_dest1;

                        // Bounded by src0, with dest1 in lockstep.
                        while (p_src0_cursor < p_src0_end) {
                            
                            // Only values that compare below zero are negated, so -infinity
                            // becomes +infinity, while -0.0 and NaN compare false and are copied
                            // unchanged, keeping their sign bit.
                            if (*p_src0_cursor < 0) {
                                *p_dest1_cursor = ( - *p_src0_cursor);
                            }
                            else {
                                *p_dest1_cursor = *p_src0_cursor;
                            }

                            // Both cursors advance together.
                            p_src0_cursor++;
                            p_dest1_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes absolute values of count doubles into dest1, with the same comparison rules
            /// as the float overload.
            /// </summary>
            public override void Abs(double[] src0, int offset0, double[] dest1, int offset1, int count) {
                
                // Only the offsets are checked by indexing; count must fit both arrays.
                fixed(double* p_src0 = &src0[offset0]) {
                    fixed(double* p_dest1 = &dest1[offset1]) {

                        // The end is count doubles past the start.
                        double* p_src0_end = p_src0 + count;

                        double* p_src0_cursor = p_src0;
                        double* p_dest1_cursor = p_dest1;

                        while (p_src0_cursor < p_src0_end) {
                            
                            // -0.0 and NaN fail the test and are copied with their sign bit
                            // intact; every other negative value, infinity included, is negated.
                            if (*p_src0_cursor < 0) {
                                *p_dest1_cursor = ( - *p_src0_cursor);
                            }
                            else {
                                *p_dest1_cursor = *p_src0_cursor;
                            }

                            // Both cursors advance together.
                            p_src0_cursor++;
                            p_dest1_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds the scalar src1 to each of count sbytes. The sum is computed as int and
            /// truncated to 8 bits, so 100 + 100 = 200 stores -56.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(sbyte[] src0, int offset0, sbyte src1, sbyte[] dest2, int offset2, int count) {
                
                // Only the offsets are checked by indexing; count must fit both arrays.
                fixed(sbyte* p_src0 = &src0[offset0]) {
                    fixed(sbyte* p_dest2 = &dest2[offset2]) {

                        // The end is count elements past the start; count 0 writes nothing.
                        sbyte* p_src0_end = p_src0 + count;

                        sbyte* p_src0_cursor = p_src0;
                        sbyte* p_dest2_cursor = p_dest2;

                        // Bounded by src0; dest2 follows, and equal array and offset give an
                        // in-place add.
                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (sbyte)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count sbyte pairs element by element, wrapping to 8 bits; for example -100 +
            /// -100 = -200 stores 56.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(sbyte[] src0, int offset0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count) {
                
                // Three arrays are pinned, one per fixed block, and each is indexed at its own
                // offset.
                fixed(sbyte* p_src0 = &src0[offset0]) {
                    fixed(sbyte* p_src1 = &src1[offset1]) {
                        fixed(sbyte* p_dest2 = &dest2[offset2]) {

                            // Only src0's end is tracked; src1 and dest2 must hold count elements
                            // from their offsets.
                            sbyte* p_src0_end = p_src0 + count;

                            sbyte* p_src0_cursor = p_src0;
                            sbyte* p_src1_cursor = p_src1;
                            sbyte* p_dest2_cursor = p_dest2;

                            // All three cursors advance once per pass, keeping index i of each
                            // array aligned.
                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (sbyte)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count bytes, wrapping modulo 256: 200 + 100 = 300 stores 44.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(byte[] src0, int offset0, byte src1, byte[] dest2, int offset2, int count) {
                
                // Only the offsets are checked by indexing; count must fit both arrays.
                fixed(byte* p_src0 = &src0[offset0]) {
                    fixed(byte* p_dest2 = &dest2[offset2]) {

                        byte* p_src0_end = p_src0 + count;

                        byte* p_src0_cursor = p_src0;
                        byte* p_dest2_cursor = p_dest2;

                        // Bounded by src0, with dest2 in lockstep.
                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (byte)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count byte pairs with the same modulo 256 wrap, so 255 + 1 stores 0.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(byte[] src0, int offset0, byte[] src1, int offset1, byte[] dest2, int offset2, int count) {
                
                fixed(byte* p_src0 = &src0[offset0]) {
                    fixed(byte* p_src1 = &src1[offset1]) {
                        fixed(byte* p_dest2 = &dest2[offset2]) {

                            // Only src0's end is tracked; the other two ranges are assumed to be
                            // as long.
                            byte* p_src0_end = p_src0 + count;

                            byte* p_src0_cursor = p_src0;
                            byte* p_src1_cursor = p_src1;
                            byte* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (byte)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count shorts, wrapping to 16 bits: 30000 + 10000 = 40000 stores
            /// -25536.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(short[] src0, int offset0, short src1, short[] dest2, int offset2, int count) {
                
                fixed(short* p_src0 = &src0[offset0]) {
                    fixed(short* p_dest2 = &dest2[offset2]) {

                        // The end is count shorts past the start.
                        short* p_src0_end = p_src0 + count;

                        short* p_src0_cursor = p_src0;
                        short* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (short)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count short pairs, truncating each int sum back to 16 bits.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(short[] src0, int offset0, short[] src1, int offset1, short[] dest2, int offset2, int count) {
                
                fixed(short* p_src0 = &src0[offset0]) {
                    fixed(short* p_src1 = &src1[offset1]) {
                        fixed(short* p_dest2 = &dest2[offset2]) {

                            // Only src0's end bounds the loop.
                            short* p_src0_end = p_src0 + count;

                            short* p_src0_cursor = p_src0;
                            short* p_src1_cursor = p_src1;
                            short* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (short)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count ushorts modulo 65536, so 65535 + 1 stores 0.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(ushort[] src0, int offset0, ushort src1, ushort[] dest2, int offset2, int count) {
                
                fixed(ushort* p_src0 = &src0[offset0]) {
                    fixed(ushort* p_dest2 = &dest2[offset2]) {

                        // The end is count elements past the start.
                        ushort* p_src0_end = p_src0 + count;

                        ushort* p_src0_cursor = p_src0;
                        ushort* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (ushort)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count ushort pairs with the same modulo 65536 wrap.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(ushort[] src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count) {
                
                fixed(ushort* p_src0 = &src0[offset0]) {
                    fixed(ushort* p_src1 = &src1[offset1]) {
                        fixed(ushort* p_dest2 = &dest2[offset2]) {

                            // src0's end bounds all three cursors.
                            ushort* p_src0_end = p_src0 + count;

                            ushort* p_src0_cursor = p_src0;
                            ushort* p_src1_cursor = p_src1;
                            ushort* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (ushort)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count ints. In the default unchecked context the sum wraps, so
            /// int.MaxValue + 1 stores int.MinValue.
            /// </summary>
            public override void Add(int[] src0, int offset0, int src1, int[] dest2, int offset2, int count) {
                
                fixed(int* p_src0 = &src0[offset0]) {
                    fixed(int* p_dest2 = &dest2[offset2]) {

                        // The end is count ints past the start.
                        int* p_src0_end = p_src0 + count;

                        int* p_src0_cursor = p_src0;
                        int* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (int)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count int pairs with unchecked wraparound.
            /// </summary>
            public override void Add(int[] src0, int offset0, int[] src1, int offset1, int[] dest2, int offset2, int count) {
                
                fixed(int* p_src0 = &src0[offset0]) {
                    fixed(int* p_src1 = &src1[offset1]) {
                        fixed(int* p_dest2 = &dest2[offset2]) {

                            // Only src0's end is compared; src1 and dest2 advance with it.
                            int* p_src0_end = p_src0 + count;

                            int* p_src0_cursor = p_src0;
                            int* p_src1_cursor = p_src1;
                            int* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (int)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count uints modulo 2 to the 32nd, so uint.MaxValue + 1 stores
            /// 0.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(uint[] src0, int offset0, uint src1, uint[] dest2, int offset2, int count) {
                
                fixed(uint* p_src0 = &src0[offset0]) {
                    fixed(uint* p_dest2 = &dest2[offset2]) {

                        // The end is count elements past the start.
                        uint* p_src0_end = p_src0 + count;

                        uint* p_src0_cursor = p_src0;
                        uint* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (uint)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count uint pairs with the same wrap.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(uint[] src0, int offset0, uint[] src1, int offset1, uint[] dest2, int offset2, int count) {
                
                fixed(uint* p_src0 = &src0[offset0]) {
                    fixed(uint* p_src1 = &src1[offset1]) {
                        fixed(uint* p_dest2 = &dest2[offset2]) {

                            // src0's end bounds the walk.
                            uint* p_src0_end = p_src0 + count;

                            uint* p_src0_cursor = p_src0;
                            uint* p_src1_cursor = p_src1;
                            uint* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (uint)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count longs, wrapping in an unchecked context.
            /// </summary>
            public override void Add(long[] src0, int offset0, long src1, long[] dest2, int offset2, int count) {
                
                fixed(long* p_src0 = &src0[offset0]) {
                    fixed(long* p_dest2 = &dest2[offset2]) {

                        // The end is count longs past the start.
                        long* p_src0_end = p_src0 + count;

                        long* p_src0_cursor = p_src0;
                        long* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (long)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count long pairs element by element.
            /// </summary>
            public override void Add(long[] src0, int offset0, long[] src1, int offset1, long[] dest2, int offset2, int count) {
                
                fixed(long* p_src0 = &src0[offset0]) {
                    fixed(long* p_src1 = &src1[offset1]) {
                        fixed(long* p_dest2 = &dest2[offset2]) {

                            // Only src0's end is tracked.
                            long* p_src0_end = p_src0 + count;

                            long* p_src0_cursor = p_src0;
                            long* p_src1_cursor = p_src1;
                            long* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (long)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count ulongs modulo 2 to the 64th.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(ulong[] src0, int offset0, ulong src1, ulong[] dest2, int offset2, int count) {
                
                fixed(ulong* p_src0 = &src0[offset0]) {
                    fixed(ulong* p_dest2 = &dest2[offset2]) {

                        // The end is count elements past the start.
                        ulong* p_src0_end = p_src0 + count;

                        ulong* p_src0_cursor = p_src0;
                        ulong* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (ulong)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count ulong pairs with the same wrap.
            /// </summary>
            [CLSCompliant(false)]
            public override void Add(ulong[] src0, int offset0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count) {
                
                fixed(ulong* p_src0 = &src0[offset0]) {
                    fixed(ulong* p_src1 = &src1[offset1]) {
                        fixed(ulong* p_dest2 = &dest2[offset2]) {

                            // src0's end bounds all three cursors.
                            ulong* p_src0_end = p_src0 + count;

                            ulong* p_src0_cursor = p_src0;
                            ulong* p_src1_cursor = p_src1;
                            ulong* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (ulong)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count floats. There is no wraparound: a sum too large becomes
            /// infinity, and NaN in either operand gives NaN.
            /// </summary>
            public override void Add(float[] src0, int offset0, float src1, float[] dest2, int offset2, int count) {
                
                fixed(float* p_src0 = &src0[offset0]) {
                    fixed(float* p_dest2 = &dest2[offset2]) {

                        // The end is count floats past the start.
                        float* p_src0_end = p_src0 + count;

                        float* p_src0_cursor = p_src0;
                        float* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (float)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count float pairs following the same floating-point rules.
            /// </summary>
            public override void Add(float[] src0, int offset0, float[] src1, int offset1, float[] dest2, int offset2, int count) {
                
                fixed(float* p_src0 = &src0[offset0]) {
                    fixed(float* p_src1 = &src1[offset1]) {
                        fixed(float* p_dest2 = &dest2[offset2]) {

                            // Only src0's end bounds the loop.
                            float* p_src0_end = p_src0 + count;

                            float* p_src0_cursor = p_src0;
                            float* p_src1_cursor = p_src1;
                            float* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (float)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Adds src1 to each of count doubles, with infinity on overflow and NaN carried
            /// through.
            /// </summary>
            public override void Add(double[] src0, int offset0, double src1, double[] dest2, int offset2, int count) {
                
                fixed(double* p_src0 = &src0[offset0]) {
                    fixed(double* p_dest2 = &dest2[offset2]) {

                        // The end is count doubles past the start.
                        double* p_src0_end = p_src0 + count;

                        double* p_src0_cursor = p_src0;
                        double* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (double)(*p_src0_cursor + src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds count double pairs element by element.
            /// </summary>
            public override void Add(double[] src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count) {
                
                fixed(double* p_src0 = &src0[offset0]) {
                    fixed(double* p_src1 = &src1[offset1]) {
                        fixed(double* p_dest2 = &dest2[offset2]) {

                            // src0's end bounds the walk.
                            double* p_src0_end = p_src0 + count;

                            double* p_src0_cursor = p_src0;
                            double* p_src1_cursor = p_src1;
                            double* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (double)(*p_src0_cursor + *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts the scalar src1 from each of count sbytes, wrapping to 8 bits: -100 - 100
            /// = -200 stores 56.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(sbyte[] src0, int offset0, sbyte src1, sbyte[] dest2, int offset2, int count) {
                
                fixed(sbyte* p_src0 = &src0[offset0]) {
                    fixed(sbyte* p_dest2 = &dest2[offset2]) {

                        // The end is count elements past the start.
                        sbyte* p_src0_end = p_src0 + count;

                        sbyte* p_src0_cursor = p_src0;
                        sbyte* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (sbyte)(*p_src0_cursor - src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts each element from the scalar src0, the reverse operand order. The array is
            /// the second parameter here, so src1 supplies the loop bound; 0 - (-128) = 128 wraps
            /// to -128.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(sbyte src0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count) {
                
                fixed(sbyte* p_src1 = &src1[offset1]) {
                    fixed(sbyte* p_dest2 = &dest2[offset2]) {

                        // The end is taken from src1, because src0 is a plain value.
                        sbyte* p_src1_end = p_src1 + count;

                        sbyte* p_src1_cursor = p_src1;
                        sbyte* p_dest2_cursor = p_dest2;

                        while (p_src1_cursor < p_src1_end) {
                            
                            *p_dest2_cursor = (sbyte)(src0 - *p_src1_cursor);

                            p_src1_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts src1 from src0 element by element, wrapping to 8 bits.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(sbyte[] src0, int offset0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count) {
                
                fixed(sbyte* p_src0 = &src0[offset0]) {
                    fixed(sbyte* p_src1 = &src1[offset1]) {
                        fixed(sbyte* p_dest2 = &dest2[offset2]) {

                            // Only src0's end is tracked.
                            sbyte* p_src0_end = p_src0 + count;

                            sbyte* p_src0_cursor = p_src0;
                            sbyte* p_src1_cursor = p_src1;
                            sbyte* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (sbyte)(*p_src0_cursor - *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts src1 from each of count bytes modulo 256: 5 - 10 = -5 stores 251.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(byte[] src0, int offset0, byte src1, byte[] dest2, int offset2, int count) {
                
                fixed(byte* p_src0 = &src0[offset0]) {
                    fixed(byte* p_dest2 = &dest2[offset2]) {

                        // The end is count bytes past the start.
                        byte* p_src0_end = p_src0 + count;

                        byte* p_src0_cursor = p_src0;
                        byte* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (byte)(*p_src0_cursor - src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Computes src0 minus each element, modulo 256, so 0 - 1 stores 255.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(byte src0, byte[] src1, int offset1, byte[] dest2, int offset2, int count) {
                
                fixed(byte* p_src1 = &src1[offset1]) {
                    fixed(byte* p_dest2 = &dest2[offset2]) {

                        // The bound comes from the array operand src1.
                        byte* p_src1_end = p_src1 + count;

                        byte* p_src1_cursor = p_src1;
                        byte* p_dest2_cursor = p_dest2;

                        while (p_src1_cursor < p_src1_end) {
                            
                            *p_dest2_cursor = (byte)(src0 - *p_src1_cursor);

                            p_src1_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts byte pairs element by element with the same wrap.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(byte[] src0, int offset0, byte[] src1, int offset1, byte[] dest2, int offset2, int count) {
                
                fixed(byte* p_src0 = &src0[offset0]) {
                    fixed(byte* p_src1 = &src1[offset1]) {
                        fixed(byte* p_dest2 = &dest2[offset2]) {

                            // Only src0's end bounds the loop.
                            byte* p_src0_end = p_src0 + count;

                            byte* p_src0_cursor = p_src0;
                            byte* p_src1_cursor = p_src1;
                            byte* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (byte)(*p_src0_cursor - *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts src1 from each of count shorts, truncating to 16 bits: -30000 - 10000
            /// stores 25536.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(short[] src0, int offset0, short src1, short[] dest2, int offset2, int count) {
                
                fixed(short* p_src0 = &src0[offset0]) {
                    fixed(short* p_dest2 = &dest2[offset2]) {

                        // The end is count shorts past the start.
                        short* p_src0_end = p_src0 + count;

                        short* p_src0_cursor = p_src0;
                        short* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (short)(*p_src0_cursor - src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Computes src0 minus each short, so 0 - (-32768) wraps to -32768.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(short src0, short[] src1, int offset1, short[] dest2, int offset2, int count) {
                
                fixed(short* p_src1 = &src1[offset1]) {
                    fixed(short* p_dest2 = &dest2[offset2]) {

                        // The bound comes from src1, the array operand.
                        short* p_src1_end = p_src1 + count;

                        short* p_src1_cursor = p_src1;
                        short* p_dest2_cursor = p_dest2;

                        while (p_src1_cursor < p_src1_end) {
                            
                            *p_dest2_cursor = (short)(src0 - *p_src1_cursor);

                            p_src1_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts short pairs element by element, truncating each result to 16 bits.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(short[] src0, int offset0, short[] src1, int offset1, short[] dest2, int offset2, int count) {
                
                fixed(short* p_src0 = &src0[offset0]) {
                    fixed(short* p_src1 = &src1[offset1]) {
                        fixed(short* p_dest2 = &dest2[offset2]) {

                            // Only src0's end is tracked.
                            short* p_src0_end = p_src0 + count;

                            short* p_src0_cursor = p_src0;
                            short* p_src1_cursor = p_src1;
                            short* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (short)(*p_src0_cursor - *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts src1 from each of count ushorts modulo 65536: 0 - 1 stores 65535.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(ushort[] src0, int offset0, ushort src1, ushort[] dest2, int offset2, int count) {
                
                fixed(ushort* p_src0 = &src0[offset0]) {
                    fixed(ushort* p_dest2 = &dest2[offset2]) {

                        // The end is count elements past the start.
                        ushort* p_src0_end = p_src0 + count;

                        ushort* p_src0_cursor = p_src0;
                        ushort* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (ushort)(*p_src0_cursor - src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Computes src0 minus each ushort with the same wrap.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(ushort src0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count) {
                
                fixed(ushort* p_src1 = &src1[offset1]) {
                    fixed(ushort* p_dest2 = &dest2[offset2]) {

                        // The bound comes from src1.
                        ushort* p_src1_end = p_src1 + count;

                        ushort* p_src1_cursor = p_src1;
                        ushort* p_dest2_cursor = p_dest2;

                        while (p_src1_cursor < p_src1_end) {
                            
                            *p_dest2_cursor = (ushort)(src0 - *p_src1_cursor);

                            p_src1_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts ushort pairs element by element modulo 65536.
            /// </summary>
            [CLSCompliant(false)]
            public override void Subtract(ushort[] src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count) {
                
                fixed(ushort* p_src0 = &src0[offset0]) {
                    fixed(ushort* p_src1 = &src1[offset1]) {
                        fixed(ushort* p_dest2 = &dest2[offset2]) {

                            // Only src0's end bounds the loop.
                            ushort* p_src0_end = p_src0 + count;

                            ushort* p_src0_cursor = p_src0;
                            ushort* p_src1_cursor = p_src1;
                            ushort* p_dest2_cursor = p_dest2;

                            while (p_src0_cursor < p_src0_end) {
                                
                                *p_dest2_cursor = (ushort)(*p_src0_cursor - *p_src1_cursor);

                                p_src0_cursor++;
                                p_src1_cursor++;
                                p_dest2_cursor++;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Subtracts src1 from each of count ints with unchecked wraparound, so int.MinValue -
            /// 1 stores int.MaxValue.
            /// </summary>
            public override void Subtract(int[] src0, int offset0, int src1, int[] dest2, int offset2, int count) {
                
                fixed(int* p_src0 = &src0[offset0]) {
                    fixed(int* p_dest2 = &dest2[offset2]) {

                        // The end is count ints past the start.
                        int* p_src0_end = p_src0 + count;

                        int* p_src0_cursor = p_src0;
                        int* p_dest2_cursor = p_dest2;

                        while (p_src0_cursor < p_src0_end) {
                            
                            *p_dest2_cursor = (int)(*p_src0_cursor - src1);

                            p_src0_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }

            /// <summary>
            /// Computes src0 minus each int. In an unchecked context 0 - int.MinValue wraps back to
            /// int.MinValue.
            /// </summary>
            public override void Subtract(int src0, int[] src1, int offset1, int[] dest2, int offset2, int count) {
                
                fixed(int* p_src1 = &src1[offset1]) {
                    fixed(int* p_dest2 = &dest2[offset2]) {

                        // The bound comes from src1, because src0 is a plain value.
                        int* p_src1_end = p_src1 + count;

                        int* p_src1_cursor = p_src1;
                        int* p_dest2_cursor = p_dest2;

                        while (p_src1_cursor < p_src1_end) {
                            
                            *p_dest2_cursor = (int)(src0 - *p_src1_cursor);

                            p_src1_cursor++;
                            p_dest2_cursor++;
                        }
                    }
                }
            }
        }
    }
}
