using System;
using System.Drawing.Drawing2D;
using BrivaVik;
using BrivaVik.Ranges;
using BrivaVik.Units;

namespace BrivaVik.Signals
{
	/// <summary>
	/// Represent a format in the S Wavefile Format.
	/// </summary>
	enum Format
	{
		/// <summary>
		/// Little endian. Least significant byte first (the one with the lower memory address).
		/// </summary>
		LittleEndian,
		/// <summary>
		/// Big endian. Most significant byte first (the one with the lighter memory address).
		/// </summary>
		BigEndian,
		/// <summary>
		/// DFLOAT. Least significant byte first. Old Digital.
		/// </summary>
		DFloat,
		/// <summary>
		/// GFLOAT. Least significant byte first. Old Digital.
		/// </summary>
		GFloat,
		/// <summary>
		/// Cray. Old Cray systems.
		/// </summary>
		Cray
	}
	/// <summary>
	/// Represents the type of samples within an S Wavefile.
	/// </summary>
	enum SType
	{
		/// <summary>
		/// Numeric.
		/// </summary>
		Numeric,
		/// <summary>
		/// Text.
		/// </summary>
		Text,
		/// <summary>
		/// Sparse.
		/// </summary>
		Sparse
	}
	/// <summary>
	/// Represents the precission of the samples within an S Wavefile.
	/// </summary>
	enum Precission
	{
		/// <summary>
		/// Double precission, 64-bit floating point.
		/// </summary>
		Double,
		/// <summary>
		/// Simple precission, 32-bit floating point.
		/// </summary>
		Single,
		/// <summary>
		/// 32-bit signed integer.
		/// </summary>
		Signed32,
		/// <summary>
		/// 16-bit  signed integer.
		/// </summary>
		Signed16,
		/// <summary>
		/// 16-bit unsigned integer.
		/// </summary>
		Unsigned16,
		/// <summary>
		/// 8-bit unsigned integer
		/// </summary>
		Unsigned8
	}
}
