namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// This is the interface which will be used to create plugins
    /// for albeBex (runtime executable pieces).
    /// </summary>
    public interface IExecutable : IMetaData
    {
        /// <summary>
        /// Args are extra arguments passed to the plugin; the result is a true or false outcome.
        /// </summary>
        bool Execute(TokenBag tokenBag, params object[] args);
    }
}
