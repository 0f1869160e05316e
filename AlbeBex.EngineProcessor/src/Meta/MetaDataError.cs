namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// A problem with the metadata of a job; the errors of a job are mailed to the administrator.
    /// </summary>
    public sealed class MetaDataError
    {
        public MetaDataError(string postScriptToken, string errorMessage)
        {
            this.PostScriptToken = postScriptToken;
            this.ErrorMessage = errorMessage;
        }

        public string PostScriptToken { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
