// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): the central log, written through
// System.Diagnostics.Trace, so the listeners of the program's .config file receive it.
using System;
using System.Diagnostics;

namespace Zeta.EnterpriseLibrary.Logging
{
    public sealed partial class LogCentral
    {
        private static readonly LogCentral current = new LogCentral();

        public static LogCentral Current
        {
            get { return current; }
        }

        public void LogInfo(string message)
        {
            write("INFO", message, null);
        }

        public void LogWarn(string message, Exception exception)
        {
            write("WARN", message, exception);
        }

        public void LogError(Exception exception)
        {
            write("ERROR", exception.Message, exception);
        }

        private static void write(string level, string message, Exception exception)
        {
            Trace.WriteLine(string.Format("{0:u} {1} {2}{3}", DateTime.Now, level, message,
                exception == null ? string.Empty : Environment.NewLine + exception));
            Trace.Flush();
        }
    }
}
