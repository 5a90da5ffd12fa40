/*
 * Declares the contract for array formatting, element-wise arithmetic, absolute value, magnitude,
 * minimum and maximum, splitting and copying, nested inside the static partial class ArrayTools.
 * The arithmetic, Abs, Min and Max families are overloaded once per primitive numeric type, then
 * again for a generic T[] and for an untyped Array with object scalars, so each call binds to the
 * most specific form its argument types allow. Array parameters each carry their own offset while
 * a single count is shared, so source and destination windows can start at different positions.
 * The interface declares no fields and no method bodies.
 */
using System;
using System.Collections;


namespace BrivaVik {
  public static partial class ArrayTools {
    /// <summary>
    /// Because the enclosing class is static and partial, the interface is reached as
    /// ArrayTools.IArrayToolsImpl, and an implementing type must supply every overload below since
    /// none carries a default body.
    /// </summary>
    public interface IArrayToolsImpl {
      #region ToString (To Print Great Numbers)
      /// <summary>
      /// The char-token and string-token overloads differ only in the type of the three token
      /// parameters, so a call written with single-quoted literals binds here and one written with
      /// double-quoted literals binds to the next line.
      /// </summary>
      string ToString    (byte [] a, int start, int count, char   tokStart, char   tokDel, char   tokEnd, string format);
      string ToString    (byte [] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format);
      /// <summary>
      /// Only the third parameter's type separates this maxCount form from the start/count form
      /// above: ToString(a, 10, true, ...) binds here, while ToString(a, 0, 10, ...) binds above,
      /// because an int literal never converts to bool and a bool never converts to int.
      /// </summary>
      string ToString    (byte [] a, int maxCount, bool showDots, char   tokStart, char   tokDel, char   tokEnd, string format);
      string ToString    (byte [] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format);

      /// <summary>
      /// The float set repeats the byte set exactly. Byte, float and double are the only element
      /// types given a format parameter, so an int[] call that passes a format string has no
      /// overload to bind to.
      /// </summary>
      string ToString    (float  [] a, int start, int count, char   tokStart, char   tokDel, char   tokEnd, string format);
      string ToString    (float  [] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format);
      string ToString    (float  [] a, int maxCount, bool showDots, char   tokStart, char   tokDel, char   tokEnd, string format);
      string ToString    (float  [] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format);

      /// <summary>
      /// The double set has the same four shapes. A double[] call with seven arguments lands here
      /// rather than on the generic forms, which take one argument fewer.
      /// </summary>
      string ToString    (double [] a, int start, int count, char   tokStart, char   tokDel, char   tokEnd, string format);
      string ToString    (double [] a, int start, int count, string tokStart, string tokDel, string tokEnd, string format);
      string ToString    (double [] a, int maxCount, bool showDots, char   tokStart, char   tokDel, char   tokEnd, string format);
      string ToString    (double [] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd, string format);

      /// <summary>
      /// Accepts any non-generic IEnumerable, so arrays and collections of any element type
      /// qualify. The output is bounded by a single maxLen, with no start index, showDots flag or
      /// format. Its five-parameter shape never competes with the array forms, which all take six
      /// or seven arguments.
      /// </summary>
      string ToString    (IEnumerable a, int maxLen, char start, char delimiter, char end);
      string ToString    (IEnumerable a, int maxLen, string start, string delimiter, string end);

      /// <summary>
      /// Generic range form with no format parameter: ToString(floats, 0, 4, '[', ',', ']') has six
      /// arguments, so it binds here with T = float rather than to the seven-argument float
      /// overload.
      /// </summary>
      string ToString<T> (T[] a, int start, int count, char   tokStart, char   tokDel, char   tokEnd);
      string ToString<T> (T[] a, int start, int count, string tokStart, string tokDel, string tokEnd);
      /// <summary>
      /// As with the typed sets, only the bool third argument separates this generic maxCount form
      /// from the generic start/count form.
      /// </summary>
      string ToString<T> (T[] a, int maxCount, bool showDots, char   tokStart, char   tokDel, char   tokEnd);
      string ToString<T> (T[] a, int maxCount, bool showDots, string tokStart, string tokDel, string tokEnd);
      #endregion

      #region ABS

      /// <summary>
      /// Every Abs overload pairs a source window and a destination window, each with its own
      /// offset, and one shared count. Typed overloads exist only for signed types, so Abs(bytes,
      /// 0, bytes2, 0, n) binds to Abs&lt;T&gt; with T = byte, and the same happens for ushort[]
      /// and the other unsigned arrays.
      /// </summary>
      void Abs       (sbyte[]        src0, int offset0, sbyte[]  dest1, int offset1, int count);
      void Abs       (short[]        src0, int offset0, short[]  dest1, int offset1, int count);
      void Abs       (int[]          src0, int offset0, int[]    dest1, int offset1, int count);
      void Abs       (long[]         src0, int offset0, long[]   dest1, int offset1, int count);
      void Abs       (float[]        src0, int offset0, float[]  dest1, int offset1, int count);
      void Abs       (double[]       src0, int offset0, double[] dest1, int offset1, int count);
      /// <summary>
      /// Both arrays must share T, and value-type element types are inferred exactly. Abs(ints, 0,
      /// longs, 0, n) therefore fails inference here and falls through to the Array overload below.
      /// </summary>
      void Abs<T>    (T[]            src0, int offset0, T[] dest1, int offset1, int count);
      /// <summary>
      /// This untyped form works with element types known only at run time, so any mix of array
      /// types compiles against it, as in the int[] to long[] case above.
      /// </summary>
      void Abs       (Array          src0, int offset0, Array dest1, int offset1, int count);

      #endregion

      #region ADD

      /// <summary>
      /// Each numeric type gets two Add forms: one with a scalar second operand, which takes no
      /// offset, and one with an array second operand, which takes its own offset. Ten types give
      /// twenty typed overloads; with two generic and two Array forms there are twenty-four in all.
      /// </summary>
      void Add       (sbyte[]        src0, int offset0, sbyte    src1,              sbyte[] dest2, int offset2, int count);
      void Add       (sbyte[]        src0, int offset0, sbyte[]  src1, int offset1, sbyte[] dest2, int offset2, int count);
      void Add       (byte[]         src0, int offset0, byte     src1,              byte[] dest2, int offset2, int count);
      void Add       (byte[]         src0, int offset0, byte[]   src1, int offset1, byte[] dest2, int offset2, int count);
      void Add       (short[]        src0, int offset0, short    src1,              short[] dest2, int offset2, int count);
      void Add       (short[]        src0, int offset0, short[]  src1, int offset1, short[] dest2, int offset2, int count);
      void Add       (ushort[]       src0, int offset0, ushort   src1,              ushort[] dest2, int offset2, int count);
      void Add       (ushort[]       src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count);
      /// <summary>
      /// With an int[] source and an int literal scalar, this overload wins over Add&lt;T&gt;,
      /// because a non-generic method is preferred when both match equally well.
      /// </summary>
      void Add       (int[]          src0, int offset0, int      src1,              int[] dest2, int offset2, int count);
      void Add       (int[]          src0, int offset0, int[]    src1, int offset1, int[] dest2, int offset2, int count);
      void Add       (uint[]         src0, int offset0, uint     src1,              uint[] dest2, int offset2, int count);
      void Add       (uint[]         src0, int offset0, uint[]   src1, int offset1, uint[] dest2, int offset2, int count);
      void Add       (long[]         src0, int offset0, long     src1,              long[] dest2, int offset2, int count);
      void Add       (long[]         src0, int offset0, long[]   src1, int offset1, long[] dest2, int offset2, int count);
      void Add       (ulong[]        src0, int offset0, ulong    src1,              ulong[] dest2, int offset2, int count);
      void Add       (ulong[]        src0, int offset0, ulong[]  src1, int offset1, ulong[] dest2, int offset2, int count);
      void Add       (float[]        src0, int offset0, float    src1,              float[] dest2, int offset2, int count);
      void Add       (float[]        src0, int offset0, float[]  src1, int offset1, float[] dest2, int offset2, int count);
      void Add       (double[]       src0, int offset0, double   src1,              double[] dest2, int offset2, int count);
      void Add       (double[]       src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count);
      /// <summary>
      /// The generic forms mirror the typed pair. T must agree across the source, the scalar and
      /// the destination, so an element type without a typed overload, such as decimal, binds here.
      /// </summary>
      void Add<T>    (T[]            src0, int offset0, T        src1,            T[] dest2, int offset2, int count);
      void Add<T>    (T[]            src0, int offset0, T[]      src1, int offset1, T[] dest2, int offset2, int count);
      /// <summary>
      /// The untyped scalar form takes the operand as object, so a value-type scalar is boxed at
      /// the call. Nothing at compile time ties the scalar's type to the array's element type.
      /// </summary>
      void Add       (Array          src0, int offset0, object   src1,       Array dest2, int offset2, int count);
      /// <summary>
      /// The untyped array-with-array form takes three Array parameters with three offsets. Any
      /// array types compile here, so a mismatch between element types can only surface when the
      /// call runs.
      /// </summary>
      void Add       (Array          src0, int offset0, Array    src1, int offset1, Array dest2, int offset2, int count);
      #endregion

      #region Subtract

      /// <summary>
      /// Subtract adds a third form for each type, with the scalar in the first operand slot,
      /// because swapping the operands changes a difference. Ten types times three forms, plus
      /// three generic and three Array forms, gives thirty-six overloads.
      /// </summary>
      void Subtract       (sbyte[]    src0, int offset0, sbyte    src1,              sbyte[] dest2,  int offset2, int count);
      /// <summary>
      /// In the scalar-first form the scalar takes no offset and the array moves to the second
      /// position with offset1. Subtract(10, arr, 0, dst, 0, 3) binds to this shape, while
      /// Subtract(arr, 0, 10, dst, 0, 3) binds to the scalar-second shape of the same type.
      /// </summary>
      void Subtract       (sbyte      src0,              sbyte[]  src1, int offset1, sbyte[] dest2,  int offset2, int count);
      void Subtract       (sbyte[]    src0, int offset0, sbyte[]  src1, int offset1, sbyte[] dest2,  int offset2, int count);
      void Subtract       (byte[]     src0, int offset0, byte     src1,              byte[] dest2,  int offset2, int count);
      void Subtract       (byte       src0,              byte[]   src1, int offset1, byte[] dest2,  int offset2, int count);
      void Subtract       (byte[]     src0, int offset0, byte[]   src1, int offset1, byte[] dest2,  int offset2, int count);
      void Subtract       (short[]    src0, int offset0, short    src1,              short[] dest2,  int offset2, int count);
      void Subtract       (short      src0,              short[]  src1, int offset1, short[] dest2,  int offset2, int count);
      void Subtract       (short[]    src0, int offset0, short[]  src1, int offset1, short[] dest2,  int offset2, int count);
      void Subtract       (ushort[]   src0, int offset0, ushort   src1,              ushort[] dest2,  int offset2, int count);
      void Subtract       (ushort     src0,              ushort[] src1, int offset1, ushort[] dest2,  int offset2, int count);
      void Subtract       (ushort[]   src0, int offset0, ushort[] src1, int offset1, ushort[] dest2,  int offset2, int count);
      void Subtract       (int[]      src0, int offset0, int      src1,              int[] dest2,  int offset2, int count);
      void Subtract       (int        src0,              int[]    src1, int offset1, int[] dest2,  int offset2, int count);
      void Subtract       (int[]      src0, int offset0, int[]    src1, int offset1, int[] dest2,  int offset2, int count);
      void Subtract       (uint[]     src0, int offset0, uint     src1,              uint[] dest2,  int offset2, int count);
      void Subtract       (uint       src0,              uint[]   src1, int offset1, uint[] dest2,  int offset2, int count);
      void Subtract       (uint[]     src0, int offset0, uint[]   src1, int offset1, uint[] dest2,  int offset2, int count);
      void Subtract       (long[]     src0, int offset0, long     src1,              long[] dest2,  int offset2, int count);
      void Subtract       (long       src0,              long[]   src1, int offset1, long[] dest2,  int offset2, int count);
      void Subtract       (long[]     src0, int offset0, long[]   src1, int offset1, long[] dest2,  int offset2, int count);
      void Subtract       (ulong[]    src0, int offset0, ulong    src1,              ulong[] dest2,  int offset2, int count);
      void Subtract       (ulong      src0,              ulong[]  src1, int offset1, ulong[] dest2,  int offset2, int count);
      void Subtract       (ulong[]    src0, int offset0, ulong[]  src1, int offset1, ulong[] dest2,  int offset2, int count);
      void Subtract       (float[]    src0, int offset0, float    src1,              float[] dest2,  int offset2, int count);
      void Subtract       (float      src0,              float[]  src1, int offset1, float[] dest2,  int offset2, int count);
      void Subtract       (float[]    src0, int offset0, float[]  src1, int offset1, float[] dest2,  int offset2, int count);
      void Subtract       (double[]   src0, int offset0, double   src1,              double[] dest2,  int offset2, int count);
      void Subtract       (double     src0,              double[] src1, int offset1, double[] dest2,  int offset2, int count);
      void Subtract       (double[]   src0, int offset0, double[] src1, int offset1, double[] dest2,  int offset2, int count);
      /// <summary>
      /// The three generic Subtract forms copy the typed layout. T is inferred from every array and
      /// scalar argument, so all of them must share one element type.
      /// </summary>
      void Subtract<T>    (T[]        src0, int offset0, T        src1,            T[] dest2,  int offset2, int count);
      /// <summary>
      /// In the generic scalar-first form, T is inferred from the leading scalar together with the
      /// two arrays.
      /// </summary>
      void Subtract<T>    (T          src0,              T[]      src1, int offset1, T[] dest2,  int offset2, int count);
      void Subtract<T>    (T[]        src0, int offset0, T[]      src1, int offset1, T[] dest2,  int offset2, int count);
      /// <summary>
      /// The untyped scalar-second form: the object operand follows the source Array and its
      /// offset, as in Add's untyped scalar form.
      /// </summary>
      void Subtract       (Array      src0, int offset0, object   src1,       Array dest2,  int offset2, int count);
      /// <summary>
      /// The untyped scalar-first form puts the object scalar ahead of the Array operand, matching
      /// the typed scalar-first layout, and the scalar is boxed when a value type is passed.
      /// </summary>
      void Subtract       (object     src0,              Array    src1, int offset1, Array dest2,  int offset2, int count);
      void Subtract       (Array      src0, int offset0, Array    src1, int offset1, Array dest2,  int offset2, int count);
      #endregion

      #region Multiplication

      /// <summary>
      /// Multiply follows Add's layout exactly, with only scalar-second and array-second forms for
      /// each type, giving twenty-four overloads in all.
      /// </summary>
      void Multiply       (sbyte[]    src0, int offset0, sbyte    src1,              sbyte[] dest2, int offset2, int count);
      void Multiply       (sbyte[]    src0, int offset0, sbyte[]  src1, int offset1, sbyte[] dest2, int offset2, int count);
      void Multiply       (byte[]     src0, int offset0, byte     src1,              byte[] dest2, int offset2, int count);
      void Multiply       (byte[]     src0, int offset0, byte[]   src1, int offset1, byte[] dest2, int offset2, int count);
      void Multiply       (short[]    src0, int offset0, short    src1,              short[] dest2, int offset2, int count);
      void Multiply       (short[]    src0, int offset0, short[]  src1, int offset1, short[] dest2, int offset2, int count);
      void Multiply       (ushort[]   src0, int offset0, ushort   src1,              ushort[] dest2, int offset2, int count);
      void Multiply       (ushort[]   src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count);
      void Multiply       (int[]      src0, int offset0, int      src1,              int[] dest2, int offset2, int count);
      void Multiply       (int[]      src0, int offset0, int[]    src1, int offset1, int[] dest2, int offset2, int count);
      void Multiply       (uint[]     src0, int offset0, uint     src1,              uint[] dest2, int offset2, int count);
      void Multiply       (uint[]     src0, int offset0, uint[]   src1, int offset1, uint[] dest2, int offset2, int count);
      void Multiply       (long[]     src0, int offset0, long     src1,              long[] dest2, int offset2, int count);
      void Multiply       (long[]     src0, int offset0, long[]   src1, int offset1, long[] dest2, int offset2, int count);
      void Multiply       (ulong[]    src0, int offset0, ulong    src1,              ulong[] dest2, int offset2, int count);
      void Multiply       (ulong[]    src0, int offset0, ulong[]  src1, int offset1, ulong[] dest2, int offset2, int count);
      void Multiply       (float[]    src0, int offset0, float    src1,              float[] dest2, int offset2, int count);
      void Multiply       (float[]    src0, int offset0, float[]  src1, int offset1, float[] dest2, int offset2, int count);
      void Multiply       (double[]   src0, int offset0, double   src1,              double[] dest2, int offset2, int count);
      void Multiply       (double[]   src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count);
      /// <summary>
      /// Like Add&lt;T&gt;, the generic Multiply forms serve element types without a typed
      /// overload, and they need one T across every argument.
      /// </summary>
      void Multiply<T>    (T[]        src0, int offset0, T        src1,            T[] dest2, int offset2, int count);
      void Multiply<T>    (T[]        src0, int offset0, T[]      src1, int offset1, T[] dest2, int offset2, int count);
      void Multiply       (Array      src0, int offset0, object   src1,       Array dest2, int offset2, int count);
      /// <summary>
      /// The untyped element-wise Multiply accepts any three arrays; a call with int[] and long[]
      /// operands resolves here because T[] inference needs a single element type.
      /// </summary>
      void Multiply       (Array      src0, int offset0, Array    src1, int offset1, Array dest2, int offset2, int count);
      #endregion

      #region Division

      /// <summary>
      /// Divide uses Subtract's three-form layout, including a scalar-first form for each type,
      /// because quotient order matters as difference order does. That gives thirty-six overloads
      /// in all.
      /// </summary>
      void Divide       (sbyte[]    src0, int offset0, sbyte    src1,              sbyte[] dest2, int offset2, int count);
      /// <summary>
      /// The scalar sits in the first operand slot and takes no offset, while the array operand
      /// moves to second position with offset1.
      /// </summary>
      void Divide       (sbyte      src0,              sbyte[]  src1, int offset1, sbyte[] dest2, int offset2, int count);
      void Divide       (sbyte[]    src0, int offset0, sbyte[]  src1, int offset1, sbyte[] dest2, int offset2, int count);
      void Divide       (byte[]     src0, int offset0, byte     src1,              byte[] dest2, int offset2, int count);
      void Divide       (byte       src0,              byte[]   src1, int offset1, byte[] dest2, int offset2, int count);
      void Divide       (byte[]     src0, int offset0, byte[]   src1, int offset1, byte[] dest2, int offset2, int count);
      void Divide       (short[]    src0, int offset0, short    src1,              short[] dest2, int offset2, int count);
      void Divide       (short      src0,              short[]  src1, int offset1, short[] dest2, int offset2, int count);
      void Divide       (short[]    src0, int offset0, short[]  src1, int offset1, short[] dest2, int offset2, int count);
      void Divide       (ushort[]   src0, int offset0, ushort   src1,              ushort[] dest2, int offset2, int count);
      void Divide       (ushort     src0,              ushort[] src1, int offset1, ushort[] dest2, int offset2, int count);
      void Divide       (ushort[]   src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count);
      void Divide       (int[]      src0, int offset0, int      src1,              int[] dest2, int offset2, int count);
      void Divide       (int        src0,              int[]    src1, int offset1, int[] dest2, int offset2, int count);
      void Divide       (int[]      src0, int offset0, int[]    src1, int offset1, int[] dest2, int offset2, int count);
      void Divide       (uint[]     src0, int offset0, uint     src1,              uint[] dest2, int offset2, int count);
      void Divide       (uint       src0,              uint[]   src1, int offset1, uint[] dest2, int offset2, int count);
      void Divide       (uint[]     src0, int offset0, uint[]   src1, int offset1, uint[] dest2, int offset2, int count);
      void Divide       (long[]     src0, int offset0, long     src1,              long[] dest2, int offset2, int count);
      void Divide       (long       src0,              long[]   src1, int offset1, long[] dest2, int offset2, int count);
      void Divide       (long[]     src0, int offset0, long[]   src1, int offset1, long[] dest2, int offset2, int count);
      void Divide       (ulong[]    src0, int offset0, ulong    src1,              ulong[] dest2, int offset2, int count);
      void Divide       (ulong      src0,              ulong[]  src1, int offset1, ulong[] dest2, int offset2, int count);
      void Divide       (ulong[]    src0, int offset0, ulong[]  src1, int offset1, ulong[] dest2, int offset2, int count);
      void Divide       (float[]    src0, int offset0, float    src1,              float[] dest2, int offset2, int count);
      void Divide       (float      src0,              float[]  src1, int offset1, float[] dest2, int offset2, int count);
      void Divide       (float[]    src0, int offset0, float[]  src1, int offset1, float[] dest2, int offset2, int count);
      void Divide       (double[]   src0, int offset0, double   src1,              double[] dest2, int offset2, int count);
      void Divide       (double     src0,              double[] src1, int offset1, double[] dest2, int offset2, int count);
      void Divide       (double[]   src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count);
      void Divide<T>    (T[]        src0, int offset0, T        src1,            T[] dest2, int offset2, int count);
      /// <summary>
      /// The generic scalar-first Divide infers T from the scalar and both arrays, like its
      /// Subtract counterpart.
      /// </summary>
      void Divide<T>    (T          src0,              T[]      src1, int offset1, T[] dest2, int offset2, int count);
      void Divide<T>    (T[]        src0, int offset0, T[]      src1, int offset1, T[] dest2, int offset2, int count);
      void Divide       (Array      src0, int offset0, object   src1,       Array dest2, int offset2, int count);
      /// <summary>
      /// The untyped scalar-first Divide takes an object ahead of the Array operand, matching the
      /// untyped Subtract layout.
      /// </summary>
      void Divide       (object     src0,              Array    src1, int offset1, Array dest2, int offset2, int count);
      void Divide       (Array      src0, int offset0, Array    src1, int offset1, Array dest2, int offset2, int count);
      #endregion

      #region Magnitude (Multiplication of individual elements with their conjugates)
      /// <summary>
      /// Magnitude comes in two styles for ZF input: one writes into a float[] the caller supplies,
      /// and the other returns a float[]. The ZF forms produce float arrays and the ZD forms
      /// produce double arrays.
      /// </summary>
      void   Magnitude       (ZF[] src, float[]    dst);
      float[] Magnitude       (ZF[] src);
      /// <summary>
      /// The counted variants add an explicit count; the uncounted forms take no length, so they
      /// have only the arrays themselves to size the work.
      /// </summary>
      void Magnitude         (ZF[] src, float[] dst, int count);
      float[] Magnitude      (ZF[] src, int count);

      /// <summary>
      /// ZD input has two forms: a counted fill into a double[] and an uncounted return. It has no
      /// uncounted fill and no counted return of the kind ZF has.
      /// </summary>
      void Magnitude         (ZD[] src, double[] dst, int count);
      double[] Magnitude     (ZD[] a);
      /// <summary>
      /// The generic form takes an array of IComplex&lt;T&gt; and returns T[], so any element type
      /// implementing that interface can use Magnitude without a dedicated overload.
      /// </summary>
      T[] Magnitude<T>       (IComplex<T>[] a);
      #endregion Magnitude

     #region Minimum
      /// <summary>
      /// For each type Min has four shapes: two scalars, a window of one array, the same window
      /// with an index reported through out, and an element-wise form that reads two source windows
      /// into a destination window.
      /// </summary>
      sbyte Min              (sbyte n0, sbyte n1);
      sbyte Min              (sbyte[] src, int offset, int count);
      /// <summary>
      /// As with every C# out parameter, index must be assigned before a normal return, so callers
      /// can read it without initializing it first.
      /// </summary>
      sbyte Min              (sbyte[] src, int offset, int count, out int index);
      /// <summary>
      /// The typed element-wise Min returns void and uses separate offsets with a shared count,
      /// like the arithmetic families.
      /// </summary>
      void  Min              (sbyte[] src0, int offset0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count);

      byte Min               (byte n0, byte n1);
      byte Min               (byte[] src, int offset, int count);
      byte Min               (byte[] src, int offset, int count, out int index);
      void Min               (byte[] src0, int offset0, byte[] src1, int offset1, byte[] dest2, int offset2, int count);

      short Min              (short n0, short n1);
      short Min              (short[] src, int offset, int count);
      short Min              (short[] src, int offset, int count, out int index);
      void  Min              (short[] src0, int offset0, short[] src1, int offset1, short[] dest2, int offset2, int count);

      ushort Min             (ushort n0, ushort n1);
      ushort Min             (ushort[] src, int offset, int count);
      ushort Min             (ushort[] src, int offset, int count, out int index);
      void  Min              (ushort[] src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count);

      /// <summary>
      /// Min(3, 5) binds here rather than to Min&lt;T&gt;, because the non-generic overload wins
      /// when both match equally; Min((byte)3, (byte)5) likewise binds to the byte form.
      /// </summary>
      int Min                (int n0, int n1);
      int Min                (int[] src, int offset, int count);
      int Min                (int[] src, int offset, int count, out int index);
      void Min               (int[] src0, int offset0, int[] src1, int offset1, int[] dest2, int offset2, int count);

      uint Min               (uint n0, uint n1);
      uint Min               (uint[] src, int offset, int count);
      uint Min               (uint[] src, int offset, int count, out int index);

      void Min               (uint[] src0, int offset0, uint[] src1, int offset1, uint[] dest2, int offset2, int count);

      long Min               (long n0, long n1);
      long Min               (long[] src, int offset, int count);
      long Min               (long[] src, int offset, int count, out int index);
      void Min               (long[] src0, int offset0, long[] src1, int offset1, long[] dest2, int offset2, int count);

      ulong Min              (ulong n0, ulong n1);
      ulong Min              (ulong[] src, int offset, int count);
      ulong Min              (ulong[] src, int offset, int count, out int index);
      void Min               (ulong[] src0, int offset0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count);

      float Min              (float n0, float n1);
      float Min              (float[] src, int offset, int count);
      float Min              (float[] src, int offset, int count, out int index);
      void  Min              (float[] src0, int offset0, float[] src1, int offset1, float[] dest2, int offset2, int count);

      double Min             (double n0, double n1);
      double Min             (double[] src, int offset, int count);
      double Min             (double[] src, int offset, int count, out int index);
      void   Min             (double[] src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count);

      /// <summary>
      /// The generic forms cover element types without typed overloads, such as decimal. Calls with
      /// typed primitive arguments still bind to the typed forms above.
      /// </summary>
      T Min<T>               (T n0, T n1);
      T Min<T>               (T[] a, int offset, int count);
      T Min<T>               (T[] a, int offset, int count, out int index);
      /// <summary>
      /// Unlike every typed element-wise Min, which returns void, this one returns T[], so the call
      /// can be used as an expression even though a destination array is also passed in.
      /// </summary>
      T[] Min<T>             (T[] src0, int offset0, T[] src1, int offset1, T[] dest2, int offset2, int count);

      /// <summary>
      /// The object forms take boxed scalars and untyped arrays; they are the fallback when
      /// argument types are known only as object or Array.
      /// </summary>
      object Min             (object n0, object n1);
      object Min             (Array src, int offset, int count);
      object Min             (Array src, int offset, int count, out int index);
      /// <summary>
      /// The untyped element-wise Min returns Array, mirroring the generic form's return shape;
      /// mixed element types, such as an int[] with a long[], resolve here.
      /// </summary>
      Array Min              (Array src0, int offset0, Array src1, int offset1, Array dest2, int offset2, int count);
     #endregion Minimum

     #region Maximum
      /// <summary>
      /// Max repeats Min's four shapes for each type, plus the same generic and object forms, so
      /// the overload-binding rules noted for Min apply here as well.
      /// </summary>
      sbyte Max       (sbyte n0, sbyte n1);
      sbyte Max       (sbyte[] src, int offset, int count);
      /// <summary>
      /// The index form shares its value-returning shape with the overload above and adds only the
      /// out parameter, which must be assigned before a normal return.
      /// </summary>
      sbyte Max       (sbyte[] src, int offset, int count, out int index);
      void Max        (sbyte[] src0, int offset0, sbyte[] src1, int offset1, sbyte[] dest2, int offset2, int count);

      byte Max        (byte n0, byte n1);
      byte Max        (byte[] src, int offset, int count);
      byte Max        (byte[] src, int offset, int count, out int index);
      void Max        (byte[] src0, int offset0, byte[] src1, int offset1, byte[] dest2, int offset2, int count);

      short Max       (short n0, short n1);
      short Max       (short[] src, int offset, int count);
      short Max       (short[] src, int offset, int count, out int index);
      void Max        (short[] src0, int offset0, short[] src1, int offset1, short[] dest2, int offset2, int count);

      ushort Max       (ushort n0, ushort n1);
      ushort Max       (ushort[] src, int offset, int count);
      ushort Max       (ushort[] src, int offset, int count, out int index);
      void   Max       (ushort[] src0, int offset0, ushort[] src1, int offset1, ushort[] dest2, int offset2, int count);

      int Max         (int n0, int n1);
      int Max         (int[] src, int offset, int count);
      int Max         (int[] src, int offset, int count, out int index);
      void Max        (int[] src0, int offset0, int[] src1, int offset1, int[] dest2, int offset2, int count);

      uint Max        (uint n0, uint n1);
      uint Max        (uint[] src, int offset, int count);
      uint Max        (uint[] src, int offset, int count, out int index);
      void Max        (uint[] src0, int offset0, uint[] src1, int offset1, uint[] dest2, int offset2, int count);

      long Max        (long n0, long n1);
      long Max        (long[] src, int offset, int count);
      long Max        (long[] src, int offset, int count, out int index);
      void Max        (long[] src0, int offset0, long[] src1, int offset1, long[] dest2, int offset2, int count);

      ulong Max       (ulong n0, ulong n1);
      ulong Max       (ulong[] src, int offset, int count);
      ulong Max       (ulong[] src, int offset, int count, out int index);
      void Max        (ulong[] src0, int offset0, ulong[] src1, int offset1, ulong[] dest2, int offset2, int count);

      float Max       (float n0, float n1);
      float Max       (float[] src, int offset, int count);
      float Max       (float[] src, int offset, int count, out int index);
      void Max        (float[] src0, int offset0, float[] src1, int offset1, float[] dest2, int offset2, int count);

      double Max      (double n0, double n1);
      double Max      (double[] src, int offset, int count);
      double Max      (double[] src, int offset, int count, out int index);
      
      void Max        (double[] src0, int offset0, double[] src1, int offset1, double[] dest2, int offset2, int count);
      /// <summary>
      /// Max(2.0, 7.5) binds to the double form above rather than here, because the non-generic
      /// overload wins when both match equally.
      /// </summary>
      T Max<T>        (T n0, T n1);
      T Max<T>        (T[] a, int offset, int count);
      T Max<T>        (T[] a, int offset, int count, out int index);
      /// <summary>
      /// Like Min&lt;T&gt;, the generic element-wise Max returns T[] while the typed element-wise
      /// forms return void.
      /// </summary>
      T[] Max<T>      (T[] src0, int offset0, T[] src1, int offset1, T[] dest2, int offset2, int count);

      object Max      (object n0, object n1);
      object Max      (Array src, int offset, int count);
      object Max      (Array src, int offset, int count, out int index);

      /// <summary>
      /// The untyped element-wise Max returns Array. A call mixing int[] and long[] windows
      /// resolves here, because T[] inference needs one element type.
      /// </summary>
      Array Max       (Array src0, int offset0, Array src1, int offset1, Array dest2, int offset2, int count);
     #endregion Maximum

     #region Split (This function allows you to split an array into several child arrays of the same size)

      /// <summary>
      /// Split exists only as a generic. The source has one offset, but dst1 is an array of arrays
      /// with an int[] offset1, giving each child array its own start position instead of a single
      /// shared offset. blockSize and count are separate parameters.
      /// </summary>
      void Split<T>(T[] src0, int offset0, T[][] dst1, int[] offset1, int blockSize, int count);
     #endregion Split

     #region Copy

      /// <summary>
      /// Copy is overloaded per primitive type with the same layout as the arithmetic families: a
      /// source window and a destination window with separate offsets, and one shared count.
      /// </summary>
      void Copy(sbyte [] src0, int offset0, sbyte [] dst1, int offset1, int count);
      void Copy(byte[] src0, int offset0, byte[] dst1, int offset1, int count);
      /// <summary>
      /// Int16, UInt16, UInt32, Int64 and UInt64 are the System aliases of short, ushort, uint,
      /// long and ulong, so these declare the same signatures the keyword spellings would.
      /// </summary>
      void Copy(Int16[] src0, int offset0, Int16[] dst1, int offset1, int count);
      void Copy(UInt16[] src0, int offset0, UInt16[] dst1, int offset1, int count);
      void Copy(int[] src0, int offset0, int[] dst1, int offset1, int count);
      void Copy(UInt32[] src0, int offset0, UInt32[] dst1, int offset1, int count);
      void Copy(Int64 [] src0, int offset0, Int64 [] dst1, int offset1, int count);
      void Copy(UInt64 [] src0, int offset0, UInt64 [] dst1, int offset1, int count);
      void Copy(float[] src0, int offset0, float[] dst1, int offset1, int count);
      void Copy(double[] src0, int offset0, double[] dst1, int offset1, int count);

      /// <summary>
      /// ZF and ZD each get a same-type Copy, which non-generic preference selects over
      /// Copy&lt;T&gt; when both arrays have that element type.
      /// </summary>
      void Copy(ZF[] src0, int offset0, ZF[] dst1, int offset1, int count);
      void Copy(ZD[] src0, int offset0, ZD[] dst1, int offset1, int count);

      /// <summary>
      /// The generic Copy takes any other element type as long as source and destination match, so
      /// decimal[] to decimal[] binds here.
      /// </summary>
      void Copy    <T>(T[] src0, int offset0, T[] dst1, int offset1, int count);
      /// <summary>
      /// This float[] to ZF[] overload and the double[] to ZD[] one on the next line are the only
      /// Copy overloads whose two arrays differ in type. The generic form cannot take such a pair,
      /// because T would need two values.
      /// </summary>
      void Copy       (float[] src0, int offset0, ZF[] dst1, int offset1, int count);
      void Copy       (double[] src0, int offset0, ZD[] dst1, int offset1, int count);
     #endregion Copy
    }
  }
}
