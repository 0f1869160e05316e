// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): the log members the engine adds,
// written through the same Trace output as the rest of LogCentral.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Zeta.EnterpriseLibrary.Logging
{
    public sealed partial class LogCentral
    {
        public void LogInfo(string message, Exception exception)
        {
            write("INFO", message, exception);
        }

        public void LogError(string message, Exception exception)
        {
            write("ERROR", message, exception);
        }

        /// <summary>
        /// Expands the environment variables written as %NAME% in a path or text. Null stays null.
        /// </summary>
        public static string ExpandFilePathMacros(string text)
        {
            return string.IsNullOrEmpty(text) ? text : Environment.ExpandEnvironmentVariables(text);
        }
    }

    /// <summary>Describes the machine and process, for the end of notification mails.</summary>
    public static class LoggingInformation
    {
        public static string WindowsEnvironment
        {
            get
            {
                var entryAssembly = Assembly.GetEntryAssembly();
                var builder = new StringBuilder();
                builder.AppendLine("Machine name: " + Environment.MachineName);
                builder.AppendLine("User name: " + Environment.UserName);
                builder.AppendLine("Operating system: " + Environment.OSVersion);
                builder.AppendLine("Runtime version: " + Environment.Version);
                builder.AppendLine("Process: " + Process.GetCurrentProcess().Id + ", " + (entryAssembly == null ? string.Empty : entryAssembly.Location));
                return builder.ToString();
            }
        }
    }

    public static class Logger
    {
        /// <summary>Type, message and stack trace of the exception and of each inner one.</summary>
        public static string MakeTraceMessage(Exception exception)
        {
            var builder = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (builder.Length > 0)
                    builder.AppendLine("--- Inner exception ---");
                builder.AppendLine(current.GetType().FullName + ": " + current.Message);
                builder.AppendLine(current.StackTrace);
            }
            return builder.ToString();
        }
    }
}
