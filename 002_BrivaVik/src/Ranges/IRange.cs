using System;

namespace BrivaVik.Ranges
{
	/// <summary>
	/// Non-generic interface for a range.
	/// </summary>
	public interface IRange
	{
		/// <summary>
		/// Gets the low limit of the range.
		/// </summary>
		double Low { get; }
		/// <summary>
		/// Gets the high limit of the range.
		/// </summary>
		double High { get; }
		/// <summary>
		/// Gets the length of the range (high - low).
		/// </summary>
		double Length { get; }
		/// <summary>
		/// Returns a copy of the object.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		IRange Clone();
		/// <summary>
		/// Determines whether the a value is inside the range (between limits).
		/// </summary>
		/// <param name="d">Value to check.</param>
		/// <returns>true if <paramref name="d" /> is inside the range, false otherwise.</returns>
		bool Includes(double d);
		/// <summary>
		/// Determines whether the a value is outside the range (upper or lower than limits).
		/// </summary>
		/// <param name="d">Value to check.</param>
		/// <returns>true if <paramref name="d" /> is outside the range, false otherwise.</returns>
		bool Excludes(double d);
		/// <summary>
		/// Determines whether the a range is inside the range (between limits).
		/// </summary>
		/// <param name="d">Range to check.</param>
		/// <returns>true if <paramref name="d" /> is inside the range, false otherwise.</returns>
		bool Includes(IRange d);
		/// <summary>
		/// Determines whether the a range is outside the range (upper or lower than limits).
		/// </summary>
		/// <param name="d">Range to check.</param>
		/// <returns>true if <paramref name="d" /> is outside the range, false otherwise.</returns>
		bool Excludes(IRange d);
		/// <summary>
		/// Returns the closest value to <paramref name="d" /> inside the range (between limits).
		/// </summary>
		/// <param name="d">Limit the value inside the range.</param>
		/// <returns>If d is inside the range, d. If d is outside receives the low or high value, which one is closer.</returns>
		double Limit(double d);
		/// <summary>
		/// Determines whether the range shares any part with another range.
		/// </summary>
		/// <param name="r">Range to check.</param>
		/// <returns>true if any part of an object shares limits with <paramref name="r" />, false otherwise.</returns>
		bool Intersects(IRange r);
		/// <summary>
		/// Gets the range shared by <see cref="Range{T}" /> and <paramref name="r" />.
		/// </summary>
		/// <param name="r">Range to check.</param>
		/// <returns>The intersection of the ranges</returns>
		IRange Intersection(IRange r);
		/// <summary>
		/// Gets the union of the two ranges.
		/// </summary>
		/// <param name="r">Range to intersect.</param>
		/// <returns>The union of both ranges.</returns>
		/// <remarks>Non-strict means that if the high limit of a range coincides with the low limit of the other one, the union is not an empty range, and includes the point.</remarks>
		IRange Union(IRange r);
		/// <summary>
		/// Gets the union of the two ranges.
		/// </summary>
		/// <param name="r">Range to intersect.</param>
		/// <param name="strict">false if 0 length is accepted (to be used for bins).</param>
		/// <returns>The union of both ranges.</returns>
		IRange Union(IRange r, bool strict);
		/// <summary>
		/// Gets the hash code of the value.
		/// </summary>
		/// <returns>An integer that represents the hash code for the current <see cref="IRange" />.</returns>
		int GetHashCode();
		/// <summary>
		/// Returns the string representing the current <see cref="Range{T}" />.
		/// </summary>
		/// <returns>System.String that represents the current <see cref="Range{T}" />.</returns>
		string ToString();
		/// <summary>
		/// Returns the string representing the current <see cref="Range" /> using the specified format.
		/// </summary>
		/// <param name="format">A standard or custom format string to use for this conversion.</param>
		/// <returns>System.String representation of the current <see cref="Range" /> as specified by <paramref name="format" />.</returns>
		string ToString(string format);
	}
}
