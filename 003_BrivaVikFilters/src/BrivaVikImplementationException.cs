/*
 * Exception for an implementation choice that cannot be served; the parameterless form puts the
 * current Config.Implementation value into its message.
 */
using System;

namespace BrivaVik.Filters
{
	public class BrivaVikImplementationException : BrivaVikException
	{
		public BrivaVikImplementationException()
			: base(string.Format("Unknown or unsupported implementation: {0}", Config.Implementation))
		{ }

		public BrivaVikImplementationException(string message) : base(message) { }

		public BrivaVikImplementationException(string message, Exception innerException) : base(message, innerException) { }
	}
}
