using System;
using System.Diagnostics;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Writes trace messages to <see cref="Trace"/>.
    /// </summary>
    public static class LantavoTracer
    {
        /// <summary>
        /// Traces an informational message.
        /// </summary>
        /// <param name="format">The composite format string.</param>
        /// <param name="args">The objects to format.</param>
        public static void TraceInfo(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }

        /// <summary>
        /// Traces an error message.
        /// </summary>
        /// <param name="format">The composite format string.</param>
        /// <param name="args">The objects to format.</param>
        public static void TraceError(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }

        /// <summary>
        /// Traces the type and the message of an exception as an error.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void TraceExceptionMessageAndType(Exception exception)
        {
            Trace.TraceError("{0}: {1}", exception.GetType(), exception.Message);
        }
    }
}
