using System;
using System.Drawing.Drawing2D;

using BrivaVik;
using BrivaVik.Ranges;
using BrivaVik.Units;

namespace BrivaVik.Signals
{
	/// <summary>
	/// Defines methods to draw a signal.
	/// </summary>
	public enum DrawingMethods
	{
		/// <summary>
		/// Avarages fractions of samples between the minimum and maximum values and joins the results.
		/// </summary>
		MinMax,
		/// <summary>
		/// Avarage fractions of samples and joins the results.
		/// </summary>
		Average,
		/// <summary>
		/// Joins the samples inside the print area.
		/// </summary>
		Literal,
		/// <summary>
		/// Prints a point for each sample inside the print area.
		/// </summary>
		Dots
	}
	/// <summary>
	/// Interface for a signal where one array defines the samples.
	/// </summary>
	/// <typeparam name="T">Type of the samples.</typeparam>
	public interface ISignal1<T>
	{
		/// <summary>
		/// Gets the array containing the samples.
		/// </summary>
		T[] Data { get; set; }
	}
}
