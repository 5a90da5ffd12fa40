using System.Drawing;

namespace BrivaVik
{
	/// <summary>
	/// Interface to set the ability of an object to be printed.
	/// </summary>
	public interface IPrintable
	{
		/// <summary>
		/// Prints the object in a <see cref="System.Drawing.Graphics">Graphics object</see> in the rectangle stated by <paramref name="area" />.
		/// </summary>
		/// <param name="g">Graphics object.</param>
		/// <param name="area">Rectangle to print in.</param>
		void Print(Graphics g, Rectangle area);
	}
}
