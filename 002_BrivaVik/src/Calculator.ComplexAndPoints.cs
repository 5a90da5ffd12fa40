/*
 * Adapts two complex-style value types (ZF, ZD) and two point types (PointF, PointD) to
 * ICalculator<T>, so generic code can convert primitive numbers in and out and run arithmetic
 * without knowing the concrete type. Numbers come in as the first component, with the second set
 * to zero. They go out as the GetModulus result for ZF and ZD, and as X alone for the points. Add,
 * Subtract and Multiply defer to each type's own operators. The point calculators throw
 * NotSupportedException from Compare and Divide, so generic callers using PointF or PointD must
 * avoid those two calls.
 */
using System;
using System.Drawing;

namespace BrivaVik {

	/// <summary>
	/// Has no fields, so a default instance is enough to call any member.
	/// </summary>
	struct CalculatorZF : ICalculator<ZF> {
		#region ICalculator<ZF> Members

		/// <summary>
		/// Every ConvertFrom overload builds the value with the number first and zero second, so 5
		/// becomes ZF(5, 0).
		/// </summary>
		public ZF ConvertFrom(sbyte n) { return new ZF(n, 0); }

		public ZF ConvertFrom(byte n) { return new ZF(n, 0); }

		public ZF ConvertFrom(short n) { return new ZF(n, 0); }

		public ZF ConvertFrom(ushort n) { return new ZF(n, 0); }

		public ZF ConvertFrom(int n) { return new ZF(n, 0); }

		public ZF ConvertFrom(uint n) { return new ZF(n, 0); }

		public ZF ConvertFrom(long n) { return new ZF(n, 0); }

		public ZF ConvertFrom(ulong n) { return new ZF(n, 0); }

		public ZF ConvertFrom(float n) { return new ZF(n, 0); }

		/// <summary>
		/// The double is narrowed to float before construction, so precision beyond float is lost;
		/// ZD's overload keeps the full double.
		/// </summary>
		public ZF ConvertFrom(double n) { return new ZF((float)n, 0); }

		/// <summary>
		/// Each ConvertTo reads only GetModulus and casts it, and a cast to an integral type
		/// truncates toward zero, so a result of 2.9 gives 2.
		/// </summary>
		public void ConvertTo(ZF n, out sbyte value) { value = (sbyte)n.GetModulus(); }

		public void ConvertTo(ZF n, out byte value) { value = (byte)n.GetModulus(); }

		public void ConvertTo(ZF n, out short value) { value = (short)n.GetModulus(); }

		public void ConvertTo(ZF n, out ushort value) { value = (ushort)n.GetModulus(); }

		public void ConvertTo(ZF n, out int value) { value = (int)n.GetModulus(); }

		public void ConvertTo(ZF n, out uint value) { value = (uint)n.GetModulus(); }

		public void ConvertTo(ZF n, out long value) { value = (long)n.GetModulus(); }

		public void ConvertTo(ZF n, out ulong value) { value = (ulong)n.GetModulus(); }

		/// <summary>
		/// GetModulus is assigned without a cast here and in the double overload below, so no
		/// rounding is added at this step.
		/// </summary>
		public void ConvertTo(ZF n, out float value) { value = n.GetModulus(); }

		public void ConvertTo(ZF n, out double value) { value = n.GetModulus(); }

		/// <summary>
		/// Reported as signed for all four calculators in this file.
		/// </summary>
		public bool IsSigned { get { return true; } }

		/// <summary>
		/// The ordering is whatever ZF.CompareTo defines; this method adds no rule of its own.
		/// </summary>
		public int Compare(ZF n0, ZF n1) { return n0.CompareTo(n1); }

		public ZF Add(ZF n0, ZF n1) { return n0 + n1; }

		public ZF Subtract(ZF n0, ZF n1) { return n0 - n1; }

		public ZF Multiply(ZF n0, ZF n1) { return n0 * n1; }

		/// <summary>
		/// Behaviour for a zero divisor is that of ZF's division operator.
		/// </summary>
		public ZF Divide(ZF n0, ZF n1) { return n0 / n1; }

		#endregion
	}

	/// <summary>
	/// Same scheme as CalculatorZF, applied to ZD.
	/// </summary>
	struct CalculatorZD : ICalculator<ZD> {
		#region ICalculator<ZD> Members

		public ZD ConvertFrom(sbyte n) { return new ZD(n, 0); }

		public ZD ConvertFrom(byte n) { return new ZD(n, 0); }

		public ZD ConvertFrom(short n) { return new ZD(n, 0); }

		public ZD ConvertFrom(ushort n) { return new ZD(n, 0); }

		public ZD ConvertFrom(int n) { return new ZD(n, 0); }

		public ZD ConvertFrom(uint n) { return new ZD(n, 0); }

		public ZD ConvertFrom(long n) { return new ZD(n, 0); }

		public ZD ConvertFrom(ulong n) { return new ZD(n, 0); }

		public ZD ConvertFrom(float n) { return new ZD(n, 0); }

		/// <summary>
		/// Unlike the ZF version, the double reaches the constructor without a cast to float.
		/// </summary>
		public ZD ConvertFrom(double n) { return new ZD(n, 0); }

		public void ConvertTo(ZD n, out sbyte value) { value = (sbyte)n.GetModulus(); }

		public void ConvertTo(ZD n, out byte value) { value = (byte)n.GetModulus(); }

		public void ConvertTo(ZD n, out short value) { value = (short)n.GetModulus(); }

		public void ConvertTo(ZD n, out ushort value) { value = (ushort)n.GetModulus(); }

		public void ConvertTo(ZD n, out int value) { value = (int)n.GetModulus(); }

		public void ConvertTo(ZD n, out uint value) { value = (uint)n.GetModulus(); }

		public void ConvertTo(ZD n, out long value) { value = (long)n.GetModulus(); }

		public void ConvertTo(ZD n, out ulong value) { value = (ulong)n.GetModulus(); }

		/// <summary>
		/// GetModulus needs an explicit cast here, and the value is rounded to float precision.
		/// </summary>
		public void ConvertTo(ZD n, out float value) { value = (float)n.GetModulus(); }

		public void ConvertTo(ZD n, out double value) { value = n.GetModulus(); }

		public bool IsSigned { get { return true; } }

		public int Compare(ZD n0, ZD n1) { return n0.CompareTo(n1); }

		public ZD Add(ZD n0, ZD n1) { return n0 + n1; }

		public ZD Subtract(ZD n0, ZD n1) { return n0 - n1; }

		public ZD Multiply(ZD n0, ZD n1) { return n0 * n1; }

		public ZD Divide(ZD n0, ZD n1) { return n0 / n1; }

		#endregion
	}

	/// <summary>
	/// Stores a number in X with Y set to zero, so 7 becomes (7, 0).
	/// </summary>
	struct CalculatorPointF : ICalculator<PointF> {
		#region ICalculator<PointF> Members

		public PointF ConvertFrom(sbyte n) { return new PointF(n, 0); }

		public PointF ConvertFrom(byte n) { return new PointF(n, 0); }

		public PointF ConvertFrom(short n) { return new PointF(n, 0); }

		public PointF ConvertFrom(ushort n) { return new PointF(n, 0); }

		public PointF ConvertFrom(int n) { return new PointF(n, 0); }

		public PointF ConvertFrom(uint n) { return new PointF(n, 0); }

		public PointF ConvertFrom(long n) { return new PointF(n, 0); }

		public PointF ConvertFrom(ulong n) { return new PointF(n, 0); }

		public PointF ConvertFrom(float n) { return new PointF(n, 0); }

		public PointF ConvertFrom(double n) { return new PointF((float)n, 0); }

		/// <summary>
		/// Only X is read and Y is ignored, so the point (2.9, 5) converts to the int 2.
		/// </summary>
		public void ConvertTo(PointF n, out sbyte value) { value = (sbyte)n.X; }

		public void ConvertTo(PointF n, out byte value) { value = (byte)n.X; }

		public void ConvertTo(PointF n, out short value) { value = (short)n.X; }

		public void ConvertTo(PointF n, out ushort value) { value = (ushort)n.X; }

		public void ConvertTo(PointF n, out int value) { value = (int)n.X; }

		public void ConvertTo(PointF n, out uint value) { value = (uint)n.X; }

		public void ConvertTo(PointF n, out long value) { value = (long)n.X; }

		public void ConvertTo(PointF n, out ulong value) { value = (ulong)n.X; }

		public void ConvertTo(PointF n, out float value) { value = n.X; }

		public void ConvertTo(PointF n, out double value) { value = n.X; }

		public bool IsSigned { get { return true; } }

		/// <summary>
		/// Throws NotSupportedException, so any generic sort or comparison over PointF fails here.
		/// </summary>
		public int Compare(PointF n0, PointF n1) { throw new NotSupportedException(); }

		public PointF Add(PointF n0, PointF n1) { return n0 + n1; }

		public PointF Subtract(PointF n0, PointF n1) { return n0 - n1; }

		/// <summary>
		/// Defers to the type's own multiplication operator; the calculator adds no rule of its
		/// own.
		/// </summary>
		public PointF Multiply(PointF n0, PointF n1) { return n0 * n1; }

		/// <summary>
		/// Throws NotSupportedException, so callers must not divide through this calculator.
		/// </summary>
		public PointF Divide(PointF n0, PointF n1) { throw new NotSupportedException(); }

		#endregion
	}

	/// <summary>
	/// Same scheme as CalculatorPointF, with X holding a double.
	/// </summary>
	struct CalculatorPointD : ICalculator<PointD> {
		#region ICalculator<PointD> Members

		public PointD ConvertFrom(sbyte n) { return new PointD(n, 0); }

		public PointD ConvertFrom(byte n) { return new PointD(n, 0); }

		public PointD ConvertFrom(short n) { return new PointD(n, 0); }

		public PointD ConvertFrom(ushort n) { return new PointD(n, 0); }

		public PointD ConvertFrom(int n) { return new PointD(n, 0); }

		public PointD ConvertFrom(uint n) { return new PointD(n, 0); }

		public PointD ConvertFrom(long n) { return new PointD(n, 0); }

		public PointD ConvertFrom(ulong n) { return new PointD(n, 0); }

		public PointD ConvertFrom(float n) { return new PointD(n, 0); }

		public PointD ConvertFrom(double n) { return new PointD(n, 0); }

		public void ConvertTo(PointD n, out sbyte value) { value = (sbyte)n.X; }

		public void ConvertTo(PointD n, out byte value) { value = (byte)n.X; }

		public void ConvertTo(PointD n, out short value) { value = (short)n.X; }

		public void ConvertTo(PointD n, out ushort value) { value = (ushort)n.X; }

		public void ConvertTo(PointD n, out int value) { value = (int)n.X; }

		public void ConvertTo(PointD n, out uint value) { value = (uint)n.X; }

		public void ConvertTo(PointD n, out long value) { value = (long)n.X; }

		public void ConvertTo(PointD n, out ulong value) { value = (ulong)n.X; }

		/// <summary>
		/// X is narrowed to float here, so precision beyond float is lost.
		/// </summary>
		public void ConvertTo(PointD n, out float value) { value = (float)n.X; }

		public void ConvertTo(PointD n, out double value) { value = n.X; }

		public bool IsSigned { get { return true; } }

		/// <summary>
		/// Throws NotSupportedException, as CalculatorPointF does.
		/// </summary>
		public int Compare(PointD n0, PointD n1) { throw new NotSupportedException(); }

		public PointD Add(PointD n0, PointD n1) { return n0 + n1; }

		public PointD Subtract(PointD n0, PointD n1) { return n0 - n1; }

		public PointD Multiply(PointD n0, PointD n1) { return n0 * n1; }

		/// <summary>
		/// Throws NotSupportedException, as CalculatorPointF does.
		/// </summary>
		public PointD Divide(PointD n0, PointD n1) { throw new NotSupportedException(); }

		#endregion
	}
}
