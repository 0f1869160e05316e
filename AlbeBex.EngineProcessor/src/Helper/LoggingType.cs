namespace AlbeBex.EngineProcessor.Code.Helper
{

    /// <summary>
    /// Enumerates different log types.
    /// </summary>
    public enum LoggingType
    {
        /// <summary>
        /// Unknown is the default value (0) of an uninitialised LoggingType.
        /// </summary>
        Unknown,
        Normal,
        Information,
        Error,
        Notification
    }
}
