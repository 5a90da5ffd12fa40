/*
 * Supplies per-type number handling behind ICalculator<T>. Each struct here converts to and from
 * the built-in numeric types, compares, and does the four arithmetic operations for one element
 * type. Calculator.Create<T> picks the implementation by comparing typeof(T) against a fixed list.
 * Generic code gets the implementation once from Create and then calls its methods on values of T,
 * so it can do arithmetic without knowing T. Every conversion and result is a plain C# cast, so
 * out-of-range values wrap or truncate in an unchecked context instead of failing.
 */
using System;
using System.Drawing;

namespace BrivaVik
{
	/// <summary>
	/// Handles sbyte. Every method is a single cast or comparison, so the struct holds no state and
	/// a default instance works.
	/// </summary>
	internal struct CalculatorSB : ICalculator<sbyte>
	{
		public sbyte ConvertFrom(sbyte n) { return (sbyte)(n); }
		public sbyte ConvertFrom(byte n) { return (sbyte)(n); }
		public sbyte ConvertFrom(short n) { return (sbyte)(n); }
		public sbyte ConvertFrom(ushort n) { return (sbyte)(n); }
		/// <summary>
		/// Narrowing from a wider integer keeps only the low 8 bits, so 200 becomes -56 and 256
		/// becomes 0.
		/// </summary>
		public sbyte ConvertFrom(int n) { return (sbyte)(n); }
		public sbyte ConvertFrom(uint n) { return (sbyte)(n); }
		public sbyte ConvertFrom(long n) { return (sbyte)(n); }
		public sbyte ConvertFrom(ulong n) { return (sbyte)(n); }
		/// <summary>
		/// Floating input is truncated toward zero, so 3.9f gives 3 and -3.9f gives -3. Values
		/// outside -128..127 give an unspecified result in an unchecked context.
		/// </summary>
		public sbyte ConvertFrom(float n) { return (sbyte)(n); }
		public sbyte ConvertFrom(double n) { return (sbyte)(n); }

		public void ConvertTo(sbyte n, out sbyte value) { value = (sbyte)(n); }
		public void ConvertTo(sbyte n, out byte value) { value = (byte)(n); }
		public void ConvertTo(sbyte n, out short value) { value = (short)(n); }
		public void ConvertTo(sbyte n, out ushort value) { value = (ushort)(n); }
		public void ConvertTo(sbyte n, out int value) { value = (int)(n); }
		public void ConvertTo(sbyte n, out uint value) { value = (uint)(n); }
		public void ConvertTo(sbyte n, out long value) { value = (long)(n); }
		/// <summary>
		/// The value is sign-extended before it is reinterpreted, so -1 becomes ulong.MaxValue.
		/// </summary>
		public void ConvertTo(sbyte n, out ulong value) { value = (ulong)(n); }
		public void ConvertTo(sbyte n, out float value) { value = (float)(n); }
		public void ConvertTo(sbyte n, out double value) { value = (double)(n); }

		public bool IsSigned { get { return true; } }

		/// <summary>
		/// Follows the CompareTo sign convention: negative when n0 is smaller, zero when equal,
		/// positive when larger.
		/// </summary>
		public int Compare(sbyte n0, sbyte n1) { return n0.CompareTo(n1); }

		/// <summary>
		/// The sum is computed in int and then narrowed, so 100 + 100 = 200 wraps to -56.
		/// </summary>
		public sbyte Add(sbyte n0, sbyte n1) { return (sbyte)(n0 + n1); }
		public sbyte Subtract(sbyte n0, sbyte n1) { return (sbyte)(n0 - n1); }
		public sbyte Multiply(sbyte n0, sbyte n1) { return (sbyte)(n0 * n1); }
		/// <summary>
		/// Integer division truncates toward zero, and a zero divisor throws DivideByZeroException.
		/// For -128 / -1 the int result is 128, which narrows back to -128.
		/// </summary>
		public sbyte Divide(sbyte n0, sbyte n1) { return (sbyte)(n0 / n1); }
	}
	internal struct CalculatorB : ICalculator<byte>
	{
		/// <summary>
		/// A negative sbyte is reinterpreted rather than clamped, so -1 becomes 255.
		/// </summary>
		public byte ConvertFrom(sbyte n) { return (byte)(n); }
		public byte ConvertFrom(byte n) { return (byte)(n); }
		public byte ConvertFrom(short n) { return (byte)(n); }
		public byte ConvertFrom(ushort n) { return (byte)(n); }
		public byte ConvertFrom(int n) { return (byte)(n); }
		public byte ConvertFrom(uint n) { return (byte)(n); }
		public byte ConvertFrom(long n) { return (byte)(n); }
		public byte ConvertFrom(ulong n) { return (byte)(n); }
		public byte ConvertFrom(float n) { return (byte)(n); }
		public byte ConvertFrom(double n) { return (byte)(n); }

		/// <summary>
		/// Values above 127 wrap negative, so 200 gives -56.
		/// </summary>
		public void ConvertTo(byte n, out sbyte value) { value = (sbyte)(n); }
		public void ConvertTo(byte n, out byte value) { value = (byte)(n); }
		public void ConvertTo(byte n, out short value) { value = (short)(n); }
		public void ConvertTo(byte n, out ushort value) { value = (ushort)(n); }
		public void ConvertTo(byte n, out int value) { value = (int)(n); }
		public void ConvertTo(byte n, out uint value) { value = (uint)(n); }
		public void ConvertTo(byte n, out long value) { value = (long)(n); }
		public void ConvertTo(byte n, out ulong value) { value = (ulong)(n); }
		public void ConvertTo(byte n, out float value) { value = (float)(n); }
		public void ConvertTo(byte n, out double value) { value = (double)(n); }

		public bool IsSigned { get { return false; } }

		public int Compare(byte n0, byte n1) { return n0.CompareTo(n1); }

		public byte Add(byte n0, byte n1) { return (byte)(n0 + n1); }
		/// <summary>
		/// Subtraction happens in int, so 3 - 5 = -2 narrows to 254 instead of going below zero.
		/// </summary>
		public byte Subtract(byte n0, byte n1) { return (byte)(n0 - n1); }
		public byte Multiply(byte n0, byte n1) { return (byte)(n0 * n1); }
		/// <summary>
		/// Truncating division; a zero divisor throws DivideByZeroException.
		/// </summary>
		public byte Divide(byte n0, byte n1) { return (byte)(n0 / n1); }
	}
	/// <summary>
	/// Handles short with the same cast-only pattern as the 8-bit structs, wrapping at 16 bits.
	/// </summary>
	internal struct CalculatorS : ICalculator<short>
	{
		public short ConvertFrom(sbyte n) { return (short)(n); }
		public short ConvertFrom(byte n) { return (short)(n); }
		public short ConvertFrom(short n) { return (short)(n); }
		public short ConvertFrom(ushort n) { return (short)(n); }
		/// <summary>
		/// Keeps the low 16 bits of the int, so 40000 becomes -25536.
		/// </summary>
		public short ConvertFrom(int n) { return (short)(n); }
		public short ConvertFrom(uint n) { return (short)(n); }
		public short ConvertFrom(long n) { return (short)(n); }
		public short ConvertFrom(ulong n) { return (short)(n); }
		public short ConvertFrom(float n) { return (short)(n); }
		public short ConvertFrom(double n) { return (short)(n); }

		public void ConvertTo(short n, out sbyte value) { value = (sbyte)(n); }
		public void ConvertTo(short n, out byte value) { value = (byte)(n); }
		public void ConvertTo(short n, out short value) { value = (short)(n); }
		public void ConvertTo(short n, out ushort value) { value = (ushort)(n); }
		public void ConvertTo(short n, out int value) { value = (int)(n); }
		public void ConvertTo(short n, out uint value) { value = (uint)(n); }
		public void ConvertTo(short n, out long value) { value = (long)(n); }
		public void ConvertTo(short n, out ulong value) { value = (ulong)(n); }
		public void ConvertTo(short n, out float value) { value = (float)(n); }
		public void ConvertTo(short n, out double value) { value = (double)(n); }

		public bool IsSigned { get { return true; } }

		public int Compare(short n0, short n1) { return n0.CompareTo(n1); }

		public short Add(short n0, short n1) { return (short)(n0 + n1); }
		public short Subtract(short n0, short n1) { return (short)(n0 - n1); }
		/// <summary>
		/// The product is formed in int, so 300 * 300 = 90000 keeps its low 16 bits and returns
		/// 24464.
		/// </summary>
		public short Multiply(short n0, short n1) { return (short)(n0 * n1); }
		public short Divide(short n0, short n1) { return (short)(n0 / n1); }
	}

	/// <summary>
	/// 연산자 처리기
	/// </summary>
	public static class Calculator
	{
		/// <summary>
		/// 연산자 객체를 생성한다.
		/// </summary>
		public static ICalculator<T> Create<T>()
		{
			// Each branch compares T against one supported type and returns a new instance. The
			// detour through object boxes the struct so it can be cast to ICalculator<T>, which
			// the compiler cannot otherwise prove matches. Any T not listed reaches the final
			// branch and throws NotSupportedException.
			if (typeof(T) == typeof(sbyte)) return (ICalculator<T>)(object)new CalculatorSB();
			else if (typeof(T) == typeof(byte)) return (ICalculator<T>)(object)new CalculatorB();
			else if (typeof(T) == typeof(short)) return (ICalculator<T>)(object)new CalculatorS();
			else if (typeof(T) == typeof(ushort)) return (ICalculator<T>)(object)new CalculatorUS();
			else if (typeof(T) == typeof(int)) return (ICalculator<T>)(object)new CalculatorI();
			else if (typeof(T) == typeof(uint)) return (ICalculator<T>)(object)new CalculatorUI();
			else if (typeof(T) == typeof(long)) return (ICalculator<T>)(object)new CalculatorL();
			else if (typeof(T) == typeof(ulong)) return (ICalculator<T>)(object)new CalculatorUL();
			else if (typeof(T) == typeof(float)) return (ICalculator<T>)(object)new CalculatorF();
			else if (typeof(T) == typeof(double)) return (ICalculator<T>)(object)new CalculatorD();
			else if (typeof(T) == typeof(ZF)) return (ICalculator<T>)(object)new CalculatorZF();
			else if (typeof(T) == typeof(ZD)) return (ICalculator<T>)(object)new CalculatorZD();
			else if (typeof(T) == typeof(PointF)) return (ICalculator<T>)(object)new CalculatorPointF();
			else if (typeof(T) == typeof(PointD)) return (ICalculator<T>)(object)new CalculatorPointD();
			else throw new NotSupportedException();
		}
	}
}
