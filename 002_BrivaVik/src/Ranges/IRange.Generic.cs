using System;

namespace BrivaVik.Ranges
{
	/// <summary>
	/// Interface for a generic range.
	/// </summary>
	/// <typeparam name="T">Type of the limits.</typeparam>
	public interface IRange<T> where T: IEquatable<T>, IComparable<T>, IComparable
	{
		/// <summary>
		/// Gets the low limit of the range.
		/// </summary>
		T Low { get; }
		/// <summary>
		/// Gets the high limit of the range.
		/// </summary>
		T High { get; }
		/// <summary>
		/// Determines whether the a value is inside the range (between limits).
		/// </summary>
		/// <param name="d">Value to check.</param>
		/// <returns>true if <paramref name="d" /> is inside the range, false otherwise.</returns>
		bool Includes(T d);
		/// <summary>
		/// Determines whether the a value is outside the range (upper or lower than limits).
		/// </summary>
		/// <param name="d">Value to check.</param>
		/// <returns>true if <paramref name="d" /> is outside the range, false otherwise.</returns>
		bool Excludes(T d);
		/// <summary>
		/// Determines whether the a range is inside the range (between limits).
		/// </summary>
		/// <param name="d">Range to check.</param>
		/// <returns>true if <paramref name="d" /> is inside the range, false otherwise.</returns>
		bool Includes(IRange<T> d);
		/// <summary>
		/// Determines whether the a range is outside the range (upper or lower than limits).
		/// </summary>
		/// <param name="d">Range to check.</param>
		/// <returns>true if <paramref name="d" /> is outside the range, false otherwise.</returns>
		bool Excludes(IRange<T> d);
		/// <summary>
		/// Returns the closest value to <paramref name="d" /> inside the range (between limits).
		/// </summary>
		/// <param name="d">Limit the value inside the range.</param>
		/// <returns>If d is inside the range, d. If d is outside receives the low or high value, which one is closer.</returns>
		T Limit(T d);
		/// <summary>
		/// Determines whether the range shares any part with another range.
		/// </summary>
		/// <param name="r">Range to check.</param>
		/// <returns>true if any part of an object shares limits with <paramref name="r" />, false otherwise.</returns>
		bool Intersects(IRange<T> r);
		/// <summary>
		/// Gets the range shared by <see cref="Range{T}" /> and <paramref name="r" />.
		/// </summary>
		/// <param name="r">Range to check.</param>
		/// <returns>The intersection of the ranges</returns>
		IRange<T> Intersection(IRange<T> r);
		/// <summary>
		/// Gets the union of the two ranges.
		/// </summary>
		/// <param name="r">Range to intersect.</param>
		/// <returns>The union of both ranges.</returns>
		/// <remarks>Non-strict means that if the high limit of a range coincides with the low limit of the other one, the union is not an empty range, and includes the point.</remarks>
		IRange<T> Union(IRange<T> r);
		/// <summary>
		/// Gets the union of the two ranges.
		/// </summary>
		/// <param name="r">Range to intersect.</param>
		/// <param name="strict">false if 0 length is accepted (to be used for bins).</param>
		/// <returns>The union of both ranges.</returns>
		IRange<T> Union(IRange<T> r, bool strict);
	}
}
