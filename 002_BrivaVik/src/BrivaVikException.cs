using System;

namespace BrivaVik{
	/// <summary>
	/// This is the root of the library's exceptions, so one handler can catch them all.
	/// </summary>
	public class BrivaVikException : Exception
	{
		public BrivaVikException() : base("Exception occurred in the BrivaVik namespace.")
		{
			/* Nothing to do */
		}
		public BrivaVikException(string message) : base(message)
		{
			/* Nothing to do */
		}
		public BrivaVikException(string message, Exception innerException) : base(message, innerException)
		{
			/* Nothing to do */
		}
	}
	/// <summary>
	/// This stays separate from BrivaVikFileErrorException, so callers can tell an unsupported file
	/// version from a damaged file.
	/// </summary>
	public class BrivaVikFileVersionException : BrivaVikException
	{
		public BrivaVikFileVersionException() : base("The version of the file is not supported by this version of BrivaVik")
		{
			/* Nothing to do */
		}
		public BrivaVikFileVersionException(string message) : base(message)
		{
			/* Nothing to do */
		}
		public BrivaVikFileVersionException(string message, Exception innerException) : base(message, innerException)
		{
			/* Nothing to do */
		}
	}
	public class BrivaVikFileErrorException : BrivaVikException
	{
		public BrivaVikFileErrorException() : base("An error ocurred while loading file.")
		{
			/* Nothing to do */
		}
		public BrivaVikFileErrorException(string message) : base(message)
		{
			/* Nothing to do */
		}
		public BrivaVikFileErrorException(string message, Exception innerException) : base(message, innerException)
		{
			/* Nothing to do */
		}
	}
}
