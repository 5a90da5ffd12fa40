using System;

namespace BrivaVik
{
	/// <summary>
	/// An interface for a calculator to be used with <see cref="ISignal{T}"/>.
	/// </summary>
	/// <typeparam name="T">Type of the elements in the signal.</typeparam>
	/// <seealso cref="ISignal{T}"/>
	public interface ICalculator<T>
	{
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(sbyte n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(byte n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(short n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(ushort n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(int n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(uint n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(long n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(ulong n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(float n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		T ConvertFrom(double n);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out sbyte value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out byte value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out short value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out ushort value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out int value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out uint value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out long value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out ulong value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out float value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(T n, out double value);
		/// <summary>
		/// Whether the type is signed or not.
		/// </summary>
		bool IsSigned { get; }
		/// <summary>
		/// Compares two numbers.
		/// </summary>
		/// <param name="n0">First number to compare.</param>
		/// <param name="n1">Second number to compare.</param>
		/// <returns>-1 if n0 &lt; n1, 0 if n0 = n1, 1 if n0 &gt; n1</returns>
		int Compare(T n0, T n1);
		/// <summary>
		/// Returns the result of adding <paramref name="n0"/> and <paramref name="n1"/>
		/// </summary>
		/// <param name="n0">First operand to add.</param>
		/// <param name="n1">Second operand to add.</param>
		/// <returns>The result of adding <paramref name="n0"/> and <paramref name="n1"/></returns>
		T Add(T n0, T n1);
		/// <summary>
		/// Returns the result of subtracting <paramref name="n1"/> to <paramref name="n0"/>
		/// </summary>
		/// <param name="n0">First operand to subtract.</param>
		/// <param name="n1">Second operand to subtract.</param>
		/// <returns>The result of subtracting <paramref name="n1"/> to <paramref name="n0"/></returns>
		T Subtract(T n0, T n1);
		/// <summary>
		/// Returns the result of multiplying <paramref name="n0"/> and <paramref name="n1"/>
		/// </summary>
		/// <param name="n0">First operand to multiply.</param>
		/// <param name="n1">Second operand to multiply.</param>
		/// <returns>The result of multiplying <paramref name="n0"/> and <paramref name="n1"/></returns>
		T Multiply(T n0, T n1);
		/// <summary>
		/// Returns the result of dividing <paramref name="n0"/> and <paramref name="n1"/>
		/// </summary>
		/// <param name="n0">First operand to divide.</param>
		/// <param name="n1">Second operand to divide.</param>
		/// <returns>The result of dividing <paramref name="n0"/> and <paramref name="n1"/></returns>
		T Divide(T n0, T n1);
	}
	/// <summary>
	/// An interface for a calculator to be used with <see cref="ISignal"/>.
	/// </summary>
	/// <seealso cref="ISignal"/>
	public interface ICalculator
	{
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(sbyte n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(byte n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(short n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(ushort n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(int n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(uint n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(long n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(ulong n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(float n);
		/// <summary>
		/// Converts from a number to a <see cref="{T}"/>.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <returns>The converted number.</returns>
		object ConvertFrom(double n);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out sbyte value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out byte value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out short value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out ushort value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out int value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out uint value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out long value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out ulong value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out float value);
		/// <summary>
		/// Converts from a <see cref="{T}"/> to a specified type.
		/// </summary>
		/// <param name="n">Number to convert.</param>
		/// <param name="value">Converted value.</param>
		void ConvertTo(object n, out double value);
		/// <summary>
		/// Whether the type is signed or not.
		/// </summary>
		bool IsSigned { get; }
		/// <summary>
		/// Compares two numbers.
		/// </summary>
		/// <param name="n0">First number to compare.</param>
		/// <param name="n1">Second number to compare.</param>
		/// <returns>-1 if n0 &lt; n1, 0 if n0 = n1, 1 if n0 &gt; n1</returns>
		int Compare(object n0, object n1);
		/// <summary>
		/// Returns the result of adding <paramref name="n0"/> and <paramref name="n1"/>
		/// </summary>
		/// <param name="n0">First operand to add.</param>
		/// <param name="n1">Second operand to add.</param>
		/// <returns>The result of adding <paramref name="n0"/> and <paramref name="n1"/></returns>
		object Add(object n0, object n1);
		/// <summary>
		/// Returns the result of subtracting <paramref name="n1"/> to <paramref name="n0"/>
		/// </summary>
		/// <param name="n0">First operand to subtract.</param>
		/// <param name="n1">Second operand to subtract.</param>
		/// <returns>The result of subtracting <paramref name="n1"/> to <paramref name="n0"/></returns>
		object Subtract(object n0, object n1);
		/// <summary>
		/// Returns the result of multiplying <paramref name="n0"/> and <paramref name="n1"/>
		/// </summary>
		/// <param name="n0">First operand to multiply.</param>
		/// <param name="n1">Second operand to multiply.</param>
		/// <returns>The result of multiplying <paramref name="n0"/> and <paramref name="n1"/></returns>
		object Multiply(object n0, object n1);
		/// <summary>
		/// Returns the result of dividing <paramref name="n0"/> and <paramref name="n1"/>
		/// </summary>
		/// <param name="n0">First operand to divide.</param>
		/// <param name="n1">Second operand to divide.</param>
		/// <returns>The result of dividing <paramref name="n0"/> and <paramref name="n1"/></returns>
		object Divide(object n0, object n1);
	}
}
