namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// Blind copy recipients of the PDF mail.
    /// </summary>
    public class BccToEMailAddress : EMailAddressListBase, IMetaData
    {
        public override string PostScriptToken
        {
            get { return "bcbcctomail"; }
        }
    }
}
