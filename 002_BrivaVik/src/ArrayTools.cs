using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BrivaVik.Ranges;



namespace BrivaVik
{
    public static partial class ArrayTools
    {
        /// <summary>
        /// Default opening bracket, separator and truncation marker for the overloads that take no
        /// tokens of their own. Among the members here, ToString_dots is used only by the byte[]
        /// overload that has a showDots flag; the other overloads hand just the three chars to the
        /// backend.
        /// </summary>
        private const char ToString_start = '[';
        private const char ToString_delimiter = ',';
        private const char ToString_end = ']';
        private const string ToString_dots = "...";

        /// <summary>
        /// The backend that every forwarding method reads at call time. Replacing it affects all
        /// later calls. If it is set to null, the next forwarding call throws
        /// NullReferenceException.
        /// </summary>
        private static ArrayToolsImpl implemetation;
        /// <summary>
        /// The getter and setter pass the value through with no validation, so any ArrayToolsImpl
        /// instance, or null, can be installed.
        /// </summary>
        public static ArrayToolsImpl Implemetation
        {
            get { return implemetation; }
            set { implemetation = value; }
        }

        /// <summary>
        /// Runs once, before the first access to any static member, so no caller can observe an
        /// unset backend unless it assigns one itself.
        /// </summary>
        static ArrayTools()
        {
            implemetation = new ArrayToolsUnsafeImpl();
        }

        /// <summary>
        /// The IEnumerable overloads pass -1 as maxLen, and the backend decides what a negative
        /// limit means. A null sequence is passed on unchecked.
        /// </summary>
        public static string ToString(IEnumerable a)
        {
            return ToString(a, -1, ToString_start, ToString_delimiter, ToString_end);
        }
        public static string ToString(IEnumerable a, int maxLen)
        {
            return ToString(a, maxLen, ToString_start, ToString_delimiter, ToString_end);
        }
        /// <summary>
        /// Char tokens and string tokens reach separate backend overloads, so multi-character
        /// brackets or separators such as " | " need the string form.
        /// </summary>
        public static string ToString(IEnumerable a, char start, char delimiter, char end)
        {
            return ToString(a, -1, start, delimiter, end);
        }
        public static string ToString(IEnumerable a, string start, string delimiter, string end)
        {
            return ToString(a, -1, start, delimiter, end);
        }
        /// <summary>
        /// Every IEnumerable overload funnels into one of these two, which differ only in whether
        /// the tokens are chars or strings.
        /// </summary>
        public static string ToString(IEnumerable a, int maxLen, char start, char delimiter, char end)
        {
            return implemetation.ToString(a, maxLen, start, delimiter, end);
        }
        public static string ToString(IEnumerable a, int maxLen, string start, string delimiter, string end)
        {
            return implemetation.ToString(a, maxLen, start, delimiter, end);
        }

        /// <summary>
        /// Unlike the IEnumerable overloads, the array forms pass a.Length as maxLen instead of -1.
        /// A null array therefore throws NullReferenceException here before the backend is reached.
        /// The call binds to the generic T[] overload below, because T[] is a closer match than
        /// IEnumerable.
        /// </summary>
        public static string ToString<T>(T[] a)
        {
            return ToString(a, a.Length, ToString_start, ToString_delimiter, ToString_end);
        }
        /// <summary>
        /// The caller's maxLen replaces a.Length but still goes through the generic T[] overload,
        /// which converts the array to IEnumerable.
        /// </summary>
        public static string ToString<T>(T[] a, int maxLen)
        {
            return ToString(a, maxLen, ToString_start, ToString_delimiter, ToString_end);
        }
        public static string ToString<T>(T[] a, char start, char delimiter, char end)
        {
            return ToString(a, a.Length, start, delimiter, end);
        }
        public static string ToString<T>(T[] a, string start, string delimiter, string end)
        {
            return ToString(a, a.Length, start, delimiter, end);
        }
        public static string ToString<T>(T[] a, int maxLen, char start, char delimiter, char end)
        {
            // The cast binds the call to the backend's IEnumerable overload, so typed arrays and
            // general sequences share one rendering path.
            return implemetation.ToString((IEnumerable) a, maxLen, start, delimiter, end);
        }
        public static string ToString<T>(T[] a, int maxLen, string start, string delimiter, string end)
        {
            return implemetation.ToString((IEnumerable) a, maxLen, start, delimiter, end);
        }

        /// <summary>
        /// Renders each byte with byte.ToString(format) and joins the results with the default
        /// comma inside square brackets. For example, {1, 2, 255} with "X2" gives "[01,02,FF]", and
        /// an empty array gives "[]". Null arguments are rejected before any work.
        /// </summary>
        public static string ToString(byte[] a, string format)
        {
            // convert with specified format
            if (a == null) throw new ArgumentNullException("a");
            if (format == null) throw new ArgumentNullException("format");

            // The char has to become a string for s to start as the opening bracket. Each later
            // ToString_delimiter + text adds a char to a string, so it concatenates rather than
            // adding numbers.
            string s = ToString_start.ToString();
            if (a.Length > 0)
            {
                // The first element is written with no leading delimiter and the loop starts at 1,
                // so separators fall only between elements.
                s += a[0].ToString(format);
                for (int i = 1; i < a.Length; i++)
                {
                    s += ToString_delimiter + a[i].ToString(format);
                }
            }
            return s + ToString_end;
        }
        /// <summary>
        /// Writes at most maxLen elements, then ",..." if any were left out and showDots is true.
        /// For example, {10, 20, 30, 40} with "D", maxLen 2 and showDots true gives "[10,20,...]";
        /// with showDots false it gives "[10,20]".
        /// </summary>
        public static string ToString(byte[] a, string format, int maxLen, bool showDots)
        {
            // convert with specified format
            if (a == null) throw new ArgumentNullException("a");
            if (format == null) throw new ArgumentNullException("format");

            string s = ToString_start.ToString();
            // Clamping to a.Length lets maxLen exceed the array without indexing past its end. A
            // maxLen at or above the length prints every element and adds no dots, and a maxIndex
            // of zero or less prints no elements.
            int maxIndex = Math.Min(a.Length, maxLen);
            if (maxIndex > 0)
            {
                s += a[0].ToString(format);
                for (int i = 1; i < maxIndex; i++)
                {
                    s += ToString_delimiter + a[i].ToString(format);
                }
            }
            // The dots are added only when elements were actually cut off, that is, when maxIndex
            // is below the array length.
            if (maxIndex < a.Length)
            {
                if (showDots) s += ToString_delimiter + ToString_dots;
            }
            return s + ToString_end;
        }
        
        /// <summary>
        /// Renders the whole array by passing start 0 and count a.Length with the default tokens. A
        /// null array throws at a.Length before the backend is called.
        /// </summary>
        public static string ToString(float[] a, string format)
        {
            return ToString(a, 0, a.Length, ToString_start, ToString_delimiter, ToString_end, format);
        }
        /// <summary>
        /// The start/count and maxCount/showDots variants forward their arguments unchanged. How
        /// the window, the cap and the dots are applied, and how format is used, is decided by the
        /// backend.
        /// </summary>
        public static string ToString(float[] a, int start, int count, char tokStart, char tokDel, char tokEnd, string format)
        {
            return implemetation.ToString(a, start, count, tokStart, tokDel, tokEnd, format);
        }
        public static string ToString(float[] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format)
        {
            return implemetation.ToString(a, start, count, tokStart, tokDel, tokEnd, format);
        }
        /// <summary>
        /// Here truncation is controlled by a maximum count and a dots flag instead of a start and
        /// count. The char and string token forms again reach separate backend overloads.
        /// </summary>
        public static string ToString(float[] a, int maxCount, bool showDots, char tokStart, char tokDel, char tokEnd, string format)
        {
            return implemetation.ToString(a, maxCount, showDots, tokStart, tokDel, tokEnd, format);
        }
        public static string ToString(float[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format)
        {
            return implemetation.ToString(a, maxCount, showDots, tokStart, tokDel, tokEnd, format);
        }

        /// <summary>
        /// Mirrors the float[] group with the same argument order, forwarding to the backend's
        /// double overloads; a null array throws at a.Length.
        /// </summary>
        public static string ToString(double[] a, string format)
        {
            return ToString(a, 0, a.Length, ToString_start, ToString_delimiter, ToString_end, format);
        }
        public static string ToString(double[] a, int start, int count, char tokStart, char tokDel, char tokEnd, string format)
        {
            return implemetation.ToString(a, start, count, tokStart, tokDel, tokEnd, format);
        }
        public static string ToString(double[] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format)
        {
            return implemetation.ToString(a, start, count, tokStart, tokDel, tokEnd, format);
        }
        public static string ToString(double[] a, int maxCount, bool showDots, char tokStart, char tokDel, char tokEnd, string format)
        {
            return implemetation.ToString(a, maxCount, showDots, tokStart, tokDel, tokEnd, format);
        }
        public static string ToString(double[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format)
        {
            return implemetation.ToString(a, maxCount, showDots, tokStart, tokDel, tokEnd, format);
        }

        /// <summary>
        /// Source and destination element types may differ, and all conversion between them happens
        /// in the backend. This short form carries no offsets or count, so the backend also decides
        /// how many elements are converted.
        /// </summary>
        public static void Convert(Array src, Array dest)
        {
            implemetation.Convert(src, dest);
        }
        /// <summary>
        /// Explicit form: count elements starting at srcOffset in src are handed over for
        /// conversion into dest starting at destOffset.
        /// </summary>
        public static void Convert(Array src, int srcOffset, Array dest, int destOffset, int count)
        {
            implemetation.Convert(src, srcOffset, dest, destOffset, count);
        }

        /// <summary>
        /// inplace version of abs. <br />
        /// Replaces all of the values of srcdest with:  Abs(srcdest[i]).
        /// </summary>
        /// <returns>srcdest</returns>
        public static sbyte[] AbsI(sbyte[] srcdest)
        {
            // The same array is passed as both source and destination with equal offsets, so each
            // result overwrites the element it came from. The full length is the count.
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static byte[] AbsI(byte[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static short[] AbsI(short[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ushort[] AbsI(ushort[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static int[] AbsI(int[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static uint[] AbsI(uint[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static long[] AbsI(long[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ulong[] AbsI(ulong[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static float[] AbsI(float[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static double[] AbsI(double[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        /// <summary>
        /// The generic and Array forms let the backend handle the element type it finds at run
        /// time. For a multidimensional Array, Length is the total element count across all
        /// dimensions.
        /// </summary>
        public static T[] AbsI<T>(T[] srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static Array AbsI(Array srcdest)
        {
            implemetation.Abs(srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }

        public static sbyte[] Abs(sbyte[] src)
        {
            // A new array of the same length receives the results, and src is passed only as the
            // source operand.
            sbyte[] dest = new sbyte[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static byte[] Abs(byte[] src)
        {
            byte[] dest = new byte[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static short[] Abs(short[] src)
        {
            short[] dest = new short[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static ushort[] Abs(ushort[] src)
        {
            ushort[] dest = new ushort[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static int[] Abs(int[] src)
        {
            int[] dest = new int[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static uint[] Abs(uint[] src)
        {
            uint[] dest = new uint[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static long[] Abs(long[] src)
        {
            long[] dest = new long[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static ulong[] Abs(ulong[] src)
        {
            ulong[] dest = new ulong[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static float[] Abs(float[] src)
        {
            float[] dest = new float[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static double[] Abs(double[] src)
        {
            double[] dest = new double[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        /// <summary>
        /// new T[src.Length] fixes the result type at compile time. Whether a given T can take an
        /// absolute value is up to the backend.
        /// </summary>
        public static T[] Abs<T>(T[] src)
        {
            T[] dest = new T[src.Length];
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }
        public static Array Abs(Array src)
        {
            // The destination's element type is read from src at run time. Array.CreateInstance
            // with a single length always builds a one-dimensional array, so a multidimensional
            // src gives a flat result with src.Length elements.
            Array dest = Array.CreateInstance(src.GetType().GetElementType(), src.Length);
            implemetation.Abs(src, 0, dest, 0, src.Length);
            return dest;
        }

        public static sbyte[] InvertI(sbyte[] srcdest)
        {
            // Negation is written as a Subtract with a typed zero as the first, scalar operand and
            // the same array as source and destination. The cast on the zero selects the backend
            // overload whose scalar type matches the array.
            implemetation.Subtract((sbyte) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static byte[] InvertI(byte[] srcdest)
        {
            implemetation.Subtract((byte) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static short[] InvertI(short[] srcdest)
        {
            implemetation.Subtract((short) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ushort[] InvertI(ushort[] srcdest)
        {
            implemetation.Subtract((ushort) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static int[] InvertI(int[] srcdest)
        {
            // The literal 0 is already an int, so no cast is needed to reach the int overload.
            implemetation.Subtract(0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static uint[] InvertI(uint[] srcdest)
        {
            implemetation.Subtract((uint) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static long[] InvertI(long[] srcdest)
        {
            implemetation.Subtract((long) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ulong[] InvertI(ulong[] srcdest)
        {
            implemetation.Subtract((ulong) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static float[] InvertI(float[] srcdest)
        {
            implemetation.Subtract((float) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static double[] InvertI(double[] srcdest)
        {
            implemetation.Subtract((double) 0, srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static T[] InvertI<T>(T[] srcdest)
        {
            // The backend unboxes the zero as the element type, so it is boxed as a T. The Array
            // overload below boxes a zero of the array's element type.
            implemetation.Subtract((object) default(T), (Array) srcdest, 0, (Array) srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static Array InvertI(Array srcdest)
        {
            // For a numeric element type, Activator.CreateInstance returns a boxed zero of exactly
            // that type, such as a boxed 0.0f for a float[].
            implemetation.Subtract(Activator.CreateInstance(srcdest.GetType().GetElementType()), srcdest, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }

        public static sbyte[] Add(sbyte[] src0, sbyte src1)
        {
            // Each dest element comes from the src0 element at the same index combined with the
            // scalar. dest has src0's length, and src0 is only read.
            sbyte[] dest = new sbyte[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static sbyte[] Add(sbyte[] src0, sbyte[] src1)
        {
            // dest is sized with Min of the two source lengths, and dest.Length is the count
            // passed on, so the element-wise work covers only that many positions.
            sbyte[] dest = new sbyte[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static byte[] Add(byte[] src0, byte src1)
        {
            byte[] dest = new byte[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static byte[] Add(byte[] src0, byte[] src1)
        {
            byte[] dest = new byte[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static short[] Add(short[] src0, short src1)
        {
            short[] dest = new short[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static short[] Add(short[] src0, short[] src1)
        {
            short[] dest = new short[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static ushort[] Add(ushort[] src0, ushort src1)
        {
            ushort[] dest = new ushort[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static ushort[] Add(ushort[] src0, ushort[] src1)
        {
            ushort[] dest = new ushort[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static int[] Add(int[] src0, int src1)
        {
            int[] dest = new int[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static int[] Add(int[] src0, int[] src1)
        {
            int[] dest = new int[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static uint[] Add(uint[] src0, uint src1)
        {
            uint[] dest = new uint[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static uint[] Add(uint[] src0, uint[] src1)
        {
            uint[] dest = new uint[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static long[] Add(long[] src0, long src1)
        {
            long[] dest = new long[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static long[] Add(long[] src0, long[] src1)
        {
            long[] dest = new long[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static ulong[] Add(ulong[] src0, ulong src1)
        {
            ulong[] dest = new ulong[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static ulong[] Add(ulong[] src0, ulong[] src1)
        {
            ulong[] dest = new ulong[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static float[] Add(float[] src0, float src1)
        {
            float[] dest = new float[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static float[] Add(float[] src0, float[] src1)
        {
            float[] dest = new float[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static double[] Add(double[] src0, double src1)
        {
            double[] dest = new double[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static double[] Add(double[] src0, double[] src1)
        {
            double[] dest = new double[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        /// <summary>
        /// The generic forms pass T[] and T straight to the backend, which decides whether a given
        /// T is supported.
        /// </summary>
        public static T[] Add<T>(T[] src0, T src1)
        {
            T[] dest = new T[src0.Length];
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static T[] Add<T>(T[] src0, T[] src1)
        {
            T[] dest = new T[Min(src0.Length, src1.Length)];
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static Array Add(Array src0, object src1)
        {
            // The scalar arrives as object, and dest takes src0's element type whatever the
            // scalar's type is.
            Array dest = Array.CreateInstance(src0.GetType().GetElementType(), src0.Length);
            implemetation.Add(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static Array Add(Array src0, Array src1)
        {
            // Only src0 decides the element type of the result; src1 supplies values but not the
            // type.
            Array dest = Array.CreateInstance(src0.GetType().GetElementType(), Min(src0.Length, src1.Length));
            implemetation.Add(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }

        public static sbyte[] AddI(sbyte[] srcdest, sbyte src)
        {
            // In-place form: srcdest is both input and output. The returned reference is the
            // caller's own array, so calls can be chained.
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static sbyte[] AddI(sbyte[] srcdest, sbyte[] src)
        {
            // The count is srcdest.Length whatever the length of src is, so src is read at that
            // many positions. Unlike Add, no Min of the two lengths is taken.
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static byte[] AddI(byte[] srcdest, byte src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static byte[] AddI(byte[] srcdest, byte[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static short[] AddI(short[] srcdest, short src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static short[] AddI(short[] srcdest, short[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ushort[] AddI(ushort[] srcdest, ushort src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ushort[] AddI(ushort[] srcdest, ushort[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static int[] AddI(int[] srcdest, int src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static int[] AddI(int[] srcdest, int[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static uint[] AddI(uint[] srcdest, uint src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static uint[] AddI(uint[] srcdest, uint[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static long[] AddI(long[] srcdest, long src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static long[] AddI(long[] srcdest, long[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ulong[] AddI(ulong[] srcdest, ulong src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ulong[] AddI(ulong[] srcdest, ulong[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static float[] AddI(float[] srcdest, float src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static float[] AddI(float[] srcdest, float[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static double[] AddI(double[] srcdest, double src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static double[] AddI(double[] srcdest, double[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ushort[] AddI(ushort[] srcdest, int[] src)
        {
            // Mixed element types go through the backend's two-argument AddI. That call takes no
            // offsets or count, so the backend chooses the extent.
            implemetation.AddI(srcdest, src);
            return srcdest;
        }
        public static int[] AddI(int[] srcdest, short[] src)
        {
            implemetation.AddI(srcdest, src);
            return srcdest;
        }
        public static int[] AddI(int[] srcdest, ushort[] src)
        {
            implemetation.AddI(srcdest, src);
            return srcdest;
        }
        public static RangeF[] AddI(RangeF[] srcdest, float src)
        {
            // The casts to Array and object bind the call to the backend's untyped Add, which
            // handles the runtime types. The scalar is a float while the array holds RangeF
            // values.
            implemetation.Add((Array) srcdest, 0, (object) src, (Array) srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static RangeF[] AddI(RangeF[] srcdest, float[] src)
        {
            // Here a float[] is combined with a RangeF[] destination, again through the untyped
            // overload, with srcdest.Length as the count.
            implemetation.Add((Array) srcdest, 0, (Array) src, 0, (Array) srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static RangeD[] AddI(RangeD[] srcdest, double src)
        {
            // Same routing as the RangeF form, with a double scalar applied to a RangeD[].
            implemetation.Add((Array) srcdest, 0, (object) src, (Array) srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static RangeD[] AddI(RangeD[] srcdest, double[] src)
        {
            // A double[] combined with a RangeD[] destination through the untyped overload, with
            // the count taken from srcdest.
            implemetation.Add((Array) srcdest, 0, (Array) src, 0, (Array) srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static T[] AddI<T>(T[] srcdest, T src)
        {
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static T[] AddI<T>(T[] srcdest, T[] src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static Array AddI<T>(Array srcdest, object src)
        {
            // These untyped in-place forms pass srcdest both as the first operand and as the
            // destination, with its full Length as the count.
            implemetation.Add(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static Array AddI<T>(Array srcdest, Array src)
        {
            implemetation.Add(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }

        public static sbyte[] Subtract(sbyte[] src0, sbyte src1)
        {
            // Array minus scalar: dest has src0's length, and src0 is the left operand at every
            // index.
            sbyte[] dest = new sbyte[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static sbyte[] Subtract(sbyte src0, sbyte[] src1)
        {
            // Scalar-first form: the scalar is the left operand, and dest takes src1's length.
            // InvertI uses this overload with a zero scalar.
            sbyte[] dest = new sbyte[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static sbyte[] Subtract(sbyte[] src0, sbyte[] src1)
        {
            // Array minus array: dest is sized with Min of both lengths, and that size is the
            // count passed to the backend.
            sbyte[] dest = new sbyte[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static byte[] Subtract(byte[] src0, byte src1)
        {
            byte[] dest = new byte[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static byte[] Subtract(byte src0, byte[] src1)
        {
            byte[] dest = new byte[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static byte[] Subtract(byte[] src0, byte[] src1)
        {
            byte[] dest = new byte[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static short[] Subtract(short[] src0, short src1)
        {
            short[] dest = new short[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static short[] Subtract(short src0, short[] src1)
        {
            short[] dest = new short[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static short[] Subtract(short[] src0, short[] src1)
        {
            short[] dest = new short[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static ushort[] Subtract(ushort[] src0, ushort src1)
        {
            ushort[] dest = new ushort[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static ushort[] Subtract(ushort src0, ushort[] src1)
        {
            ushort[] dest = new ushort[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static ushort[] Subtract(ushort[] src0, ushort[] src1)
        {
            ushort[] dest = new ushort[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static int[] Subtract(int[] src0, int src1)
        {
            int[] dest = new int[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static int[] Subtract(int src0, int[] src1)
        {
            int[] dest = new int[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static int[] Subtract(int[] src0, int[] src1)
        {
            int[] dest = new int[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static uint[] Subtract(uint[] src0, uint src1)
        {
            uint[] dest = new uint[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static uint[] Subtract(uint src0, uint[] src1)
        {
            uint[] dest = new uint[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static uint[] Subtract(uint[] src0, uint[] src1)
        {
            uint[] dest = new uint[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static long[] Subtract(long[] src0, long src1)
        {
            long[] dest = new long[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static long[] Subtract(long src0, long[] src1)
        {
            long[] dest = new long[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static long[] Subtract(long[] src0, long[] src1)
        {
            long[] dest = new long[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static ulong[] Subtract(ulong[] src0, ulong src1)
        {
            ulong[] dest = new ulong[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static ulong[] Subtract(ulong src0, ulong[] src1)
        {
            ulong[] dest = new ulong[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static ulong[] Subtract(ulong[] src0, ulong[] src1)
        {
            ulong[] dest = new ulong[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static float[] Subtract(float[] src0, float src1)
        {
            float[] dest = new float[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static float[] Subtract(float src0, float[] src1)
        {
            float[] dest = new float[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static float[] Subtract(float[] src0, float[] src1)
        {
            float[] dest = new float[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static double[] Subtract(double[] src0, double src1)
        {
            double[] dest = new double[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static double[] Subtract(double src0, double[] src1)
        {
            double[] dest = new double[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static double[] Subtract(double[] src0, double[] src1)
        {
            double[] dest = new double[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static T[] Subtract<T>(T[] src0, T src1)
        {
            // Generic forms size dest from whichever argument is an array, or from Min of both
            // when both are arrays, matching the typed overloads.
            T[] dest = new T[src0.Length];
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static T[] Subtract<T>(T src0, T[] src1)
        {
            T[] dest = new T[src1.Length];
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static T[] Subtract<T>(T[] src0, T[] src1)
        {
            T[] dest = new T[Min(src0.Length, src1.Length)];
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static Array Subtract(Array src0, object src1)
        {
            // The element type and length come from src0, since it is the array operand on the
            // left.
            Array dest = Array.CreateInstance(src0.GetType().GetElementType(), src0.Length);
            implemetation.Subtract(src0, 0, src1, dest, 0, dest.Length);
            return dest;
        }
        public static Array Subtract(object src0, Array src1)
        {
            // Here the element type and length come from src1, because the scalar comes first.
            Array dest = Array.CreateInstance(src1.GetType().GetElementType(), src1.Length);
            implemetation.Subtract(src0, src1, 0, dest, 0, dest.Length);
            return dest;
        }
        public static Array Subtract(Array src0, Array src1)
        {
            // As with the Array Add, src0 alone fixes the element type, and the length comes from
            // Min of both lengths.
            Array dest = Array.CreateInstance(src0.GetType().GetElementType(), Min(src0.Length, src1.Length));
            implemetation.Subtract(src0, 0, src1, 0, dest, 0, dest.Length);
            return dest;
        }

        public static sbyte[] SubtractI(sbyte[] srcdest, sbyte src)
        {
            // In-place subtraction of one scalar from every element of srcdest. The returned
            // reference is the same array.
            implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static sbyte[] SubtractI(sbyte[] srcdest, sbyte[] src)
        {
            // As with AddI, the count is srcdest.Length, so src is read at that many positions,
            // with no Min of the two lengths.
            implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static byte[] SubtractI(byte[] srcdest, byte src)
        {
            implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static byte[] SubtractI(byte[] srcdest, byte[] src)
        {
            implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static short[] SubtractI(short[] srcdest, short src)
        {
            implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static short[] SubtractI(short[] srcdest, short[] src)
        {
            implemetation.Subtract(srcdest, 0, src, 0, srcdest, 0, srcdest.Length);
            return srcdest;
        }
        public static ushort[] SubtractI(ushort[] srcdest, ushort src)
        {
            // The ushort form follows the same in-place pattern, with srcdest.Length as the count
            // and the scalar as the right operand.
            implemetation.Subtract(srcdest, 0, src, srcdest, 0, srcdest.Length);
            return srcdest;
        }
    }
}
