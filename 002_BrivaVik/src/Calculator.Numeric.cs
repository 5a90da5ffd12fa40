/*
 * Supplies per-type arithmetic for generic numeric code: each struct implements ICalculator<T> for
 * one primitive type (ushort, int, uint, long, ulong, float, double). Each one converts from and
 * to the ten primitive types from sbyte to double, reports whether its type is signed, compares
 * two values and performs the four basic operations. The structs have no fields, so a default
 * instance does everything, and no state or call order links them. Every conversion is a plain C#
 * cast, so in the default unchecked context narrowing integer results wrap and floating-point to
 * integer conversions truncate toward zero. Integer division by zero throws DivideByZeroException,
 * while floating-point division yields infinity or NaN.
 */
namespace BrivaVik
{
	using System;
	using System.Xml.Serialization;

	#region internal struct CalculatorUS

	/// <summary>
	/// Computation logic for <see cref="ushort"/> numbers
	/// </summary>
	internal struct CalculatorUS : ICalculator<ushort>
	{
		/// <summary>
		/// Sources wider than ushort, or signed, are cut to their low 16 bits: (sbyte)-1 becomes
		/// 65535 and 70000 becomes 4464 (70000 - 65536).
		/// </summary>
		public ushort ConvertFrom(sbyte n) { return (ushort)n; }
		public ushort ConvertFrom(byte n) { return (ushort)n; }
		public ushort ConvertFrom(short n) { return (ushort)n; }
		public ushort ConvertFrom(ushort n) { return (ushort)n; }
		public ushort ConvertFrom(int n) { return (ushort)n; }
		public ushort ConvertFrom(uint n) { return (ushort)n; }
		public ushort ConvertFrom(long n) { return (ushort)n; }
		public ushort ConvertFrom(ulong n) { return (ushort)n; }
		/// <summary>
		/// Floating-point input is truncated toward zero, so 3.9 gives 3; NaN or values outside
		/// 0..65535 give an unspecified result in an unchecked context.
		/// </summary>
		public ushort ConvertFrom(float n) { return (ushort)n; }
		public ushort ConvertFrom(double n) { return (ushort)n; }

		/// <summary>
		/// Results come back through out parameters because C# cannot overload on return type
		/// alone; the caller picks the target type by the type of the variable it passes.
		/// </summary>
		public void ConvertTo(ushort n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(ushort n, out byte value) { value = (byte)n; }
		public void ConvertTo(ushort n, out short value) { value = (short)n; }
		public void ConvertTo(ushort n, out ushort value) { value = n; }
		public void ConvertTo(ushort n, out int value) { value = n; }
		public void ConvertTo(ushort n, out uint value) { value = n; }
		public void ConvertTo(ushort n, out long value) { value = n; }
		public void ConvertTo(ushort n, out ulong value) { value = n; }
		public void ConvertTo(ushort n, out float value) { value = n; }
		public void ConvertTo(ushort n, out double value) { value = n; }

		public bool IsSigned { get { return false; } }

		public int Compare(ushort n0, ushort n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// ushort operands are promoted to int, and the cast back keeps the low 16 bits: 65535 + 1
		/// = 65536 becomes 0, and 2 - 5 = -3 becomes 65533.
		/// </summary>
		public ushort Add(ushort n0, ushort n1) { return (ushort)(n0 + n1); }
		public ushort Subtract(ushort n0, ushort n1) { return (ushort)(n0 - n1); }
		/// <summary>
		/// 300 * 300 = 90000 in int, which the cast reduces to 24464.
		/// </summary>
		public ushort Multiply(ushort n0, ushort n1) { return (ushort)(n0 * n1); }
		/// <summary>
		/// Integer division truncates, so 7 / 2 = 3; a zero divisor throws DivideByZeroException.
		/// </summary>
		public ushort Divide(ushort n0, ushort n1) { return (ushort)(n0 / n1); }
	}

	#endregion	// internal struct CalculatorUS

	#region internal struct CalculatorI

	/// <summary>
	/// Computation logic for <see cref="int"/> numbers
	/// </summary>
	internal struct CalculatorI : ICalculator<int>
	{
		/// <summary>
		/// The conversions from sbyte through ushort widen and are exact.
		/// </summary>
		public int ConvertFrom(sbyte n) { return n; }
		public int ConvertFrom(byte n) { return n; }
		public int ConvertFrom(short n) { return n; }
		public int ConvertFrom(ushort n) { return n; }
		public int ConvertFrom(int n) { return n; }
		/// <summary>
		/// A uint above int.MaxValue wraps negative: 3000000000 becomes -1294967296.
		/// </summary>
		public int ConvertFrom(uint n) { return (int)n; }
		public int ConvertFrom(long n) { return (int)n; }
		public int ConvertFrom(ulong n) { return (int)n; }
		/// <summary>
		/// Truncates toward zero, so -2.7 gives -2; NaN or out-of-range values give an unspecified
		/// result.
		/// </summary>
		public int ConvertFrom(float n) { return (int)n; }
		public int ConvertFrom(double n) { return (int)n; }

		/// <summary>
		/// Narrowing keeps only the low bits: 300 becomes 44 as a byte, and 200 becomes -56 as an
		/// sbyte.
		/// </summary>
		public void ConvertTo(int n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(int n, out byte value) { value = (byte)n; }
		public void ConvertTo(int n, out short value) { value = (short)n; }
		public void ConvertTo(int n, out ushort value) { value = (ushort)n; }
		public void ConvertTo(int n, out int value) { value = n; }
		/// <summary>
		/// Negative values are reinterpreted, so -1 becomes 4294967295 as uint and
		/// 18446744073709551615 as ulong.
		/// </summary>
		public void ConvertTo(int n, out uint value) { value = (uint)n; }
		public void ConvertTo(int n, out long value) { value = n; }
		public void ConvertTo(int n, out ulong value) { value = (ulong)n; }
		/// <summary>
		/// float holds 24 significant bits, so large ints round: 16777217 becomes 16777216.
		/// </summary>
		public void ConvertTo(int n, out float value) { value = n; }
		public void ConvertTo(int n, out double value) { value = n; }

		public bool IsSigned { get { return true; } }

		public int Compare(int n0, int n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// Overflow wraps in an unchecked context: int.MaxValue + 1 gives int.MinValue.
		/// </summary>
		public int Add(int n0, int n1) { return n0 + n1; }
		public int Subtract(int n0, int n1) { return n0 - n1; }
		public int Multiply(int n0, int n1) { return n0 * n1; }
		/// <summary>
		/// The quotient truncates toward zero (-7 / 2 = -3); a zero divisor throws.
		/// </summary>
		public int Divide(int n0, int n1) { return n0 / n1; }
	}

	#endregion	// internal struct CalculatorI

	#region internal struct CalculatorUI

	/// <summary>
	/// Computation logic for <see cref="uint"/> numbers
	/// </summary>
	internal struct CalculatorUI : ICalculator<uint>
	{
		/// <summary>
		/// Negative input is sign-extended and then reinterpreted: (sbyte)-1 becomes 4294967295.
		/// </summary>
		public uint ConvertFrom(sbyte n) { return (uint)n; }
		public uint ConvertFrom(byte n) { return (uint)n; }
		public uint ConvertFrom(short n) { return (uint)n; }
		public uint ConvertFrom(ushort n) { return (uint)n; }
		public uint ConvertFrom(int n) { return (uint)n; }
		public uint ConvertFrom(uint n) { return (uint)n; }
		public uint ConvertFrom(long n) { return (uint)n; }
		public uint ConvertFrom(ulong n) { return (uint)n; }
		public uint ConvertFrom(float n) { return (uint)n; }
		public uint ConvertFrom(double n) { return (uint)n; }

		public void ConvertTo(uint n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(uint n, out byte value) { value = (byte)n; }
		public void ConvertTo(uint n, out short value) { value = (short)n; }
		public void ConvertTo(uint n, out ushort value) { value = (ushort)n; }
		public void ConvertTo(uint n, out int value) { value = (int)n; }
		public void ConvertTo(uint n, out uint value) { value = n; }
		public void ConvertTo(uint n, out long value) { value = n; }
		public void ConvertTo(uint n, out ulong value) { value = n; }
		public void ConvertTo(uint n, out float value) { value = n; }
		public void ConvertTo(uint n, out double value) { value = n; }

		public bool IsSigned { get { return false; } }

		public int Compare(uint n0, uint n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// uint + uint is already uint, so the cast changes nothing; 0 - 1 wraps to 4294967295.
		/// </summary>
		public uint Add(uint n0, uint n1) { return (uint)(n0 + n1); }
		public uint Subtract(uint n0, uint n1) { return (uint)(n0 - n1); }
		public uint Multiply(uint n0, uint n1) { return (uint)(n0 * n1); }
		public uint Divide(uint n0, uint n1) { return (uint)(n0 / n1); }
	}

	#endregion	// internal struct CalculatorUI

	#region internal struct CalculatorL

	/// <summary>
	/// Computation logic for <see cref="long"/> numbers
	/// </summary>
	internal struct CalculatorL : ICalculator<long>
	{
		/// <summary>
		/// The conversions from sbyte through long widen and are exact.
		/// </summary>
		public long ConvertFrom(sbyte n) { return n; }
		public long ConvertFrom(byte n) { return n; }
		public long ConvertFrom(short n) { return n; }
		public long ConvertFrom(ushort n) { return n; }
		public long ConvertFrom(int n) { return n; }
		public long ConvertFrom(uint n) { return n; }
		public long ConvertFrom(long n) { return n; }
		/// <summary>
		/// A ulong above long.MaxValue turns negative: 9223372036854775808 becomes long.MinValue.
		/// </summary>
		public long ConvertFrom(ulong n) { return (long)n; }
		public long ConvertFrom(float n) { return (long)n; }
		public long ConvertFrom(double n) { return (long)n; }

		public void ConvertTo(long n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(long n, out byte value) { value = (byte)n; }
		public void ConvertTo(long n, out short value) { value = (short)n; }
		public void ConvertTo(long n, out ushort value) { value = (ushort)n; }
		public void ConvertTo(long n, out int value) { value = (int)n; }
		public void ConvertTo(long n, out uint value) { value = (uint)n; }
		public void ConvertTo(long n, out long value) { value = n; }
		public void ConvertTo(long n, out ulong value) { value = (ulong)n; }
		/// <summary>
		/// Large magnitudes lose precision: 2^53 + 1 converts to the double 2^53.
		/// </summary>
		public void ConvertTo(long n, out float value) { value = n; }
		public void ConvertTo(long n, out double value) { value = n; }

		public bool IsSigned { get { return true; } }

		public int Compare(long n0, long n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// Like int, these operations wrap on overflow in an unchecked context.
		/// </summary>
		public long Add(long n0, long n1) { return n0 + n1; }
		public long Subtract(long n0, long n1) { return n0 - n1; }
		public long Multiply(long n0, long n1) { return n0 * n1; }
		public long Divide(long n0, long n1) { return n0 / n1; }
	}

	#endregion	// internal struct CalculatorL

	#region internal struct CalculatorUL

	/// <summary>
	/// Computation logic for <see cref="ulong"/> numbers
	/// </summary>
	internal struct CalculatorUL : ICalculator<ulong>
	{
		/// <summary>
		/// Negative input wraps to a huge value: -1 becomes 18446744073709551615.
		/// </summary>
		public ulong ConvertFrom(sbyte n) { return (ulong)n; }
		public ulong ConvertFrom(byte n) { return (ulong)n; }
		public ulong ConvertFrom(short n) { return (ulong)n; }
		public ulong ConvertFrom(ushort n) { return (ulong)n; }
		public ulong ConvertFrom(int n) { return (ulong)n; }
		public ulong ConvertFrom(uint n) { return (ulong)n; }
		public ulong ConvertFrom(long n) { return (ulong)n; }
		public ulong ConvertFrom(ulong n) { return (ulong)n; }
		/// <summary>
		/// Negative, NaN or too-large floating-point values give an unspecified result.
		/// </summary>
		public ulong ConvertFrom(float n) { return (ulong)n; }
		public ulong ConvertFrom(double n) { return (ulong)n; }

		public void ConvertTo(ulong n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(ulong n, out byte value) { value = (byte)n; }
		public void ConvertTo(ulong n, out short value) { value = (short)n; }
		public void ConvertTo(ulong n, out ushort value) { value = (ushort)n; }
		public void ConvertTo(ulong n, out int value) { value = (int)n; }
		public void ConvertTo(ulong n, out uint value) { value = (uint)n; }
		public void ConvertTo(ulong n, out long value) { value = (long)n; }
		public void ConvertTo(ulong n, out ulong value) { value = n; }
		/// <summary>
		/// ulong values beyond the float and double mantissa widths are rounded.
		/// </summary>
		public void ConvertTo(ulong n, out float value) { value = n; }
		public void ConvertTo(ulong n, out double value) { value = n; }

		public bool IsSigned { get { return false; } }

		public int Compare(ulong n0, ulong n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// Unsigned wrap applies here too: 0 - 1 gives ulong.MaxValue.
		/// </summary>
		public ulong Add(ulong n0, ulong n1) { return n0 + n1; }
		public ulong Subtract(ulong n0, ulong n1) { return n0 - n1; }
		public ulong Multiply(ulong n0, ulong n1) { return n0 * n1; }
		public ulong Divide(ulong n0, ulong n1) { return n0 / n1; }
	}

	#endregion	// internal struct CalculatorUL

	#region internal struct CalculatorF

	/// <summary>
	/// Computation logic for <see cref="float"/> numbers
	/// </summary>
	internal struct CalculatorF : ICalculator<float>
	{
		/// <summary>
		/// Small integer types convert exactly; int, uint, long and ulong values above 2^24 may
		/// round.
		/// </summary>
		public float ConvertFrom(sbyte n) { return n; }
		public float ConvertFrom(byte n) { return n; }
		public float ConvertFrom(short n) { return n; }
		public float ConvertFrom(ushort n) { return n; }
		public float ConvertFrom(int n) { return n; }
		public float ConvertFrom(uint n) { return (float)n; }
		public float ConvertFrom(long n) { return (float)n; }
		public float ConvertFrom(ulong n) { return (float)n; }
		public float ConvertFrom(float n) { return (float)n; }
		/// <summary>
		/// double is rounded to the nearest float; a magnitude too large for float becomes
		/// infinity.
		/// </summary>
		public float ConvertFrom(double n) { return (float)n; }

		/// <summary>
		/// Truncates toward zero; NaN or out-of-range values give an unspecified result.
		/// </summary>
		public void ConvertTo(float n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(float n, out byte value) { value = (byte)n; }
		public void ConvertTo(float n, out short value) { value = (short)n; }
		public void ConvertTo(float n, out ushort value) { value = (ushort)n; }
		public void ConvertTo(float n, out int value) { value = (int)n; }
		public void ConvertTo(float n, out uint value) { value = (uint)n; }
		public void ConvertTo(float n, out long value) { value = (long)n; }
		public void ConvertTo(float n, out ulong value) { value = (ulong)n; }
		public void ConvertTo(float n, out float value) { value = n; }
		public void ConvertTo(float n, out double value) { value = n; }

		/// <summary>
		/// Reported as signed because float can hold negative values.
		/// </summary>
		public bool IsSigned { get { return true; } }

		/// <summary>
		/// CompareTo ranks NaN below every number and equal to itself, so it yields a total order
		/// where the &lt; operator would not.
		/// </summary>
		public int Compare(float n0, float n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// Float arithmetic never throws: overflow gives infinity, 1f / 0f gives +Infinity and 0f /
		/// 0f gives NaN.
		/// </summary>
		public float Add(float n0, float n1) { return n0 + n1; }
		public float Subtract(float n0, float n1) { return n0 - n1; }
		public float Multiply(float n0, float n1) { return n0 * n1; }
		public float Divide(float n0, float n1) { return n0 / n1; }
	}

	#endregion	// internal struct CalculatorF

	#region internal struct CalculatorD

	/// <summary>
	/// Computation logic for <see cref="double"/> numbers
	/// </summary>
	internal struct CalculatorD : ICalculator<double>
	{
		/// <summary>
		/// Every source widens to double; long and ulong values above 2^53 are rounded.
		/// </summary>
		public double ConvertFrom(sbyte n) { return n; }
		public double ConvertFrom(byte n) { return n; }
		public double ConvertFrom(short n) { return n; }
		public double ConvertFrom(ushort n) { return n; }
		public double ConvertFrom(int n) { return n; }
		public double ConvertFrom(uint n) { return n; }
		public double ConvertFrom(long n) { return n; }
		public double ConvertFrom(ulong n) { return n; }
		public double ConvertFrom(float n) { return n; }
		public double ConvertFrom(double n) { return (double)n; }

		/// <summary>
		/// Truncates toward zero into the target type; NaN or out-of-range values give an
		/// unspecified result.
		/// </summary>
		public void ConvertTo(double n, out sbyte value) { value = (sbyte)n; }
		public void ConvertTo(double n, out byte value) { value = (byte)n; }
		public void ConvertTo(double n, out short value) { value = (short)n; }
		public void ConvertTo(double n, out ushort value) { value = (ushort)n; }
		public void ConvertTo(double n, out int value) { value = (int)n; }
		public void ConvertTo(double n, out uint value) { value = (uint)n; }
		public void ConvertTo(double n, out long value) { value = (long)n; }
		public void ConvertTo(double n, out ulong value) { value = (ulong)n; }
		public void ConvertTo(double n, out float value) { value = (float)n; }
		public void ConvertTo(double n, out double value) { value = (double)n; }

		public bool IsSigned { get { return true; } }

		/// <summary>
		/// NaN sorts below all other values here, as in the float calculator.
		/// </summary>
		public int Compare(double n0, double n1) { return n0.CompareTo(n1); }

		public double Add(double n0, double n1) { return n0 + n1; }
		public double Subtract(double n0, double n1) { return n0 - n1; }
		public double Multiply(double n0, double n1) { return n0 * n1; }
		/// <summary>
		/// A zero divisor gives infinity or NaN instead of an exception.
		/// </summary>
		public double Divide(double n0, double n1) { return n0 / n1; }
	}

	#endregion	// internal struct CalculatorD
}
