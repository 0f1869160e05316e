using System;

namespace AlbeBex.EngineProcessor.Code.Helper
{
    /// <summary>
    /// Sink behind the logger. The overloads differ only in whether a user name and an exception
    /// are attached.
    /// </summary>
    interface ILogTarget
    {
        /// <summary>
        /// Logs the specified text to log.
        /// </summary>
        /// <param name="textToLog">The text to log.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="logType">Type of the log.</param>
        void Log(string textToLog, string userName, LoggingType logType);

        /// <summary>
        /// Logs the specified text to log.
        /// </summary>
        /// <param name="textToLog">The text to log.</param>
        /// <param name="logType">Type of the log.</param>
        void Log(string textToLog, LoggingType logType);

        /// <summary>
        /// Logs the specified text to log.
        /// </summary>
        /// <param name="textToLog">The text to log.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="logType">Type of the log.</param>
        /// <param name="exception">The exception to log. (If there is one, ignored otherwise.)</param>
        void Log(string textToLog, string userName, LoggingType logType, Exception exception);

        /// <summary>
        /// Debug method to write into debug logs.
        /// </summary>
        /// <param name="textToLog">The text to log.</param>
        void LogDebug(string textToLog);
    }
}
