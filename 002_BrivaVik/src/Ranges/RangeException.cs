/*
 * Exception types for range operations; NoIntersectionException, derived from RangeException, is
 * thrown by Range.Intersection, by Range's strict Union and by RangeB's typed Intersection and
 * Union overloads.
 */
using System;

namespace BrivaVik.Ranges {
	public class RangeException: Exception {
		public RangeException() { }
		public RangeException(string message) : base(message) { }
		public RangeException(string message, Exception innerException) : base(message, innerException) { }
	}
	public class NoIntersectionException: RangeException {
		public NoIntersectionException():
				base("Ranges does not intersect") { }
		public NoIntersectionException(string message) : base(message) { }
		public NoIntersectionException(string message, Exception innerException) : base(message, innerException) { }
	}
}
