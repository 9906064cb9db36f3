using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Playout.Kernel
{
    public class TraceHelper
    {
        [DllImport("Kernel32.dll", EntryPoint = "AllocConsole")]
        extern private static long AllocConsole();

        [DllImport("Kernel32.dll", EntryPoint = "FreeConsole")]
        extern private static long FreeConsole();

        /// <summary>
        /// Width and height are applied only when a new console was allocated. AllocConsole fails
        /// when the process already has a console.
        /// </summary>
        public static bool ShowConsole(int consoleWidth, int bufferHeight)
        {
            bool result = (AllocConsole() != 0);
            if(result)
            {
                Console.WindowWidth = consoleWidth;
                Console.BufferHeight = bufferHeight;
            }
            return result;
        }

        public static bool CloseConsole()
        {
            return (FreeConsole() != 0);
        }

        private TraceSource traceSource;

        static private Stopwatch stopWatch;

        /// <summary>
        /// One stopwatch serves all instances, so every entry shows the time since the type was
        /// first used and entries from different sources can be compared.
        /// </summary>
        static TraceHelper()
        {
            stopWatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Example: "\t00:00:01.5000000\tStarted". In the params overloads this prefix becomes part
        /// of the format string.
        /// </summary>
        private string PrepareMessage(string message)
        {
            return '\t' + stopWatch.Elapsed.ToString() + '\t' + message;
        }

        private string PrepareMessage(string message, Exception ex)
        {
            var builder = new StringBuilder(PrepareMessage(message));
            if (ex == null)
            {
                return builder.ToString();
            }
            builder.Append("\t");
            // The full exception text with stack trace is written only when the switch level is
            // exactly Verbose. Every other level, including All, gets just the type name.
            if (this.traceSource.Switch.Level == SourceLevels.Verbose)
            {
                builder.Append(ex.ToString());
            }
            else
            {
                builder.Append(ex.GetType().ToString());
            }
            return builder.ToString();
        }

        public TraceHelper(string sourceName)
        {
            // The switch and listeners are taken from the application configuration under this
            // source name.
            this.traceSource = new TraceSource(sourceName);
        }

        public void Error(string message, Exception ex)
        {
            this.traceSource.TraceEvent(TraceEventType.Error, 0, PrepareMessage(message, ex));
        }

        /// <summary>
        /// The message is passed without formatting, so braces in it need no escaping.
        /// </summary>
        public void Error(string message)
        {
            this.traceSource.TraceEvent(TraceEventType.Error, 0, PrepareMessage(message));
        }

        /// <summary>
        /// TraceEvent applies the parameters after the time prefix has been added.
        /// </summary>
        public void Error(string format, params object[] parameters)
        {
            this.traceSource.TraceEvent(TraceEventType.Error, 0, PrepareMessage(format), parameters);
        }

        public void Error(string format, Exception ex, params object[] parameters)
        {
            this.traceSource.TraceEvent(TraceEventType.Error, 0, PrepareMessage(format,ex), parameters);
        }

        public void Critical(string message)
        {
            this.traceSource.TraceEvent(TraceEventType.Critical, 0, PrepareMessage(message));
        }

        public void Critical(string format, params object[] parameters)
        {
            this.traceSource.TraceEvent(TraceEventType.Critical, 0, PrepareMessage(format), parameters);
        }

        public void Information(string message)
        {
            this.traceSource.TraceEvent(TraceEventType.Information, 0, PrepareMessage(message));
        }

        public void Information(string format, params object[] parameters)
        {
            this.traceSource.TraceEvent(TraceEventType.Information, 0, PrepareMessage(format), parameters);
        }

        public void Warning(string message)
        {
            this.traceSource.TraceEvent(TraceEventType.Warning, 0, PrepareMessage(message));
        }

        public void Warning(string format, params object[] parameters)
        {
            this.traceSource.TraceEvent(TraceEventType.Warning, 0, PrepareMessage(format), parameters);
        }

        public void Verbose(string message)
        {
            this.traceSource.TraceEvent(TraceEventType.Verbose, 0, PrepareMessage(message));
        }

        public void Verbose(string format, params object[] parameters)
        {
            this.traceSource.TraceEvent(TraceEventType.Verbose, 0, PrepareMessage(format), parameters);
        }
    }
}
