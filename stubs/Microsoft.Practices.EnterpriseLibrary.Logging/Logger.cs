// Stand-in for Microsoft Enterprise Library Logging (not served by NuGet): Logger.Write in the
// forms the product calls. Each entry is one line appended to "<program name>.log" in the
// temporary folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private static readonly object sync = new object();

        /// <summary>The log file: "&lt;program name&gt;.log" in the temporary folder.</summary>
        private static string LogFilePath
        {
            get
            {
                var program = Assembly.GetEntryAssembly();
                return Path.Combine(Path.GetTempPath(), (program == null ? "albebex" : program.GetName().Name) + ".log");
            }
        }

        public static void Write(object message)
        {
            Write(message, "General", -1, 0, TraceEventType.Information);
        }

        public static void Write(object message, string category, int priority, int eventId, TraceEventType severity)
        {
            Write(message, category, priority, eventId, severity, string.Empty);
        }

        public static void Write(object message, string category, int priority, int eventId, TraceEventType severity, string title)
        {
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} [{2}] {3} {4}: {5}{6}", DateTime.Now, severity, category, eventId, title,
                message, Environment.NewLine);
            lock (sync)
                File.AppendAllText(LogFilePath, line);
        }
    }
}
