using System;
using System.Diagnostics;
using System.IO;

namespace BrivaVik.Filters.Ipp
{
	/// <summary>
	/// IPP trace helper. Logs the IPP functions called and their parameters.
	/// </summary>
	public static class IppTrace
	{
		/// <summary>
		/// Nothing sets this to true here, so the static constructor opens no file and every trace
		/// call returns at once.
		/// </summary>
		private static bool _trace;

		private static StreamWriter _traceWriter;

		/// <summary>
		/// Created only together with the writer; all writes share this lock so lines from
		/// different threads do not mix.
		/// </summary>
		private static object _traceWriter_lock;

		/// <summary>
		/// IPP trace class constructor. Configures trace handling, also
		/// adds an event handler to ensure the trace file is closed
		/// cleanly upon exit
		/// </summary>
		static IppTrace()
		{
			if (_trace)
			{
				try
				{
					_traceWriter_lock = new object();
					string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
					// The trace file goes in the application base directory and replaces an
					// existing file.
					_traceWriter = new StreamWriter(baseDirectory + "BrivaVik.IPP.trace");
				}
				catch (Exception)
				{
					// If the file cannot be opened, tracing turns off so the lock is never used
					// while null.
					_traceWriter_lock = null;
					_trace = false;
				}
				if (_trace)
				{
					try
					{
						// Closes the file when the domain unloads so buffered output is written.
						AppDomain.CurrentDomain.DomainUnload += new EventHandler(IppTrace.destIppTrace);
					}
					catch (Exception)
					{
						_trace = false;
						// If the handler cannot be added, the writer is closed at once, because
						// nothing else would close it.
						_traceWriter.Close();
						_traceWriter = null;
					}
				}
			}
		}

		private static void destIppTrace(object sender, EventArgs args)
		{
			if (_trace)
			{
				try
				{
					_traceWriter.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		#region Trace function

		/// <summary>
		/// Generic trace routine
		/// </summary>
		/// <param name="str"></param>
		[Conditional("TRACE")]
		public static void TraceCall(string str)
		{
			// If tracing is disabled, return immediately
			if (!_trace) return;

			try
			{
				// Obtain lock on trace stream and write the parameter to it
				lock (_traceWriter_lock)
				{
					_traceWriter.Write(str);
					// Flushing after each write keeps the file complete even if the process ends
					// abruptly.
					_traceWriter.Flush();
				}
			}
			catch (Exception)
			{
				// Ignore exceptions, so as to prevent a failure in the tracing from causing the
				// program to crash in situations where it would otherwise have worked correctly
			}
		}

		#endregion

		#region Result function

		/// <summary>
		/// Log the name of a function, with all string parameters beyond the first
		/// and any non-simple types converted to strings (e.g. pointers) completing
		/// the remainder of the call.
		/// </summary>
		/// <param name="functionName">Function name</param>
		/// <param name="args">Array of arguments</param>
		[Conditional("TRACE")]
		public static void TraceCall(string functionName, params object[] args)
		{
			// If tracing is disabled, return immediately
			if (!_trace) return;

			try
			{
				string str = functionName + "(";
				// Builds name(arg0,arg1,...) as one string so a single locked write logs the whole
				// call.
				if (args.Length > 0)
					str += args[0].ToString(); // first arg might be an IppCode enum
				for (int i = 1; i < args.Length; i++)
				{
					string s;

					try
					{
						s = args[i].ToString();
					}
					catch (Exception ex)
					{
						// Common cause for exceptions here is passing fixed sized character buffers
						// in C#, as ToString() often isn't set up to handle these, hence we substitute
						s = "<threw " + ex.GetType() + ">";
					}

					str = str + "," + s;
				}
				str += ")";
				lock (_traceWriter_lock)
				{
					_traceWriter.Write(str);
					_traceWriter.Flush();
				}
			}
			catch (Exception)
			{
				// Ignore exceptions, so as to prevent a failure in the tracing from causing the
				// program to crash in situations where it would otherwise have worked
			}
		}

		#endregion

		/// <summary>
		/// Writes a full line, ending an entry with no result.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceCallNoResult(string str)
		{
			// If tracing is disabled, return immediately
			if (!_trace) return;

			try
			{
				// Obtain lock on trace stream and write the parameter to it
				lock (_traceWriter_lock)
				{
					// Function does not return a result
					_traceWriter.WriteLine(str);
					_traceWriter.Flush();
				}
			}
			catch (Exception)
			{
				// Ignore exceptions, so as to prevent a failure in the tracing from causing the
				// program to crash in situations where it would otherwise have worked correctly
			}
		}

		[Conditional("TRACE")]
		public static void TraceResult(string str)
		{
			// If tracing is disabled, return immediately
			if (!_trace) return;

			try
			{
				// Obtain lock on trace stream and write the parameter to it
				lock (_traceWriter_lock)
				{
					// Function returns a result
					_traceWriter.WriteLine(str);
					_traceWriter.Flush();
				}
			}
			catch (Exception)
			{
				// Ignore exceptions, so as to prevent a failure in the tracing from causing the
				// program to crash in situations where it would otherwise have worked correctly
			}
		}

		[Conditional("TRACE")]
		public static void TraceResult(object o)
		{
			// If tracing is disabled, return immediately
			if (!_trace) return;

			try
			{
				// Obtain lock on trace stream and write the parameter to it
				lock (_traceWriter_lock)
				{
					// The "=" prefix marks a result line that follows the logged call.
					_traceWriter.WriteLine("=" + o.ToString());
					_traceWriter.Flush();
				}
			}
			catch (Exception)
			{
				// Ignore exceptions, so as to prevent a failure in the tracing from causing the
				// program to crash in situations where it would otherwise have worked correctly
			}
		}

		[Conditional("TRACE")]
		public static void TraceException(Exception e)
		{
			// If tracing is disabled, return immediately
			if (!_trace) return;

			try
			{
				// Obtain lock on trace stream and write the parameter to it
				lock (_traceWriter_lock)
				{
					_traceWriter.WriteLine("\n" + e.ToString());
					_traceWriter.Flush();
				}
			}
			catch (Exception)
			{
				// Ignore exceptions, so as to prevent a failure in the tracing from causing the
				// program to crash in situations where it would otherwise have worked correctly
			}
		}

		public static unsafe string PointerToString(void* p)
		{
			// Casting to int drops the upper half of a 64-bit pointer.
			return "0x" + ((int)p).ToString("x");
		}
	}
}
