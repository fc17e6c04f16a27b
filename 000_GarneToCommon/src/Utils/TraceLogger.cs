/*
 * Shared logger that writes each message through Trace.WriteLine with its level in brackets. For
 * example, TraceInfo("ready") writes "[Info] ready".
 */
using System.Diagnostics;
using GarneTo.Common.Patterns.Creational;

namespace GarneTo.Common.Utils
{
    /// <summary>
    /// Writes messages to the trace listeners, each marked with its level.
    /// </summary>
    public class TraceLogger : SingletonBase<TraceLogger>
    {
        private TraceLogger()
        {
        }

        public void TraceVerbose(string message)
        {
            Write("Verbose", message);
        }

        public void TraceInfo(string message)
        {
            Write("Info", message);
        }

        public void TraceCritical(string message)
        {
            Write("Critical", message);
        }

        private static void Write(string level, string message)
        {
            // Trace.WriteLine is compiled in only where the TRACE symbol is defined; without it
            // these calls write nothing.
            Trace.WriteLine("[" + level + "] " + message);
        }
    }
}
