namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// The recipients of the PDF mail ("To"); a recipient may be a fax number.
    /// </summary>
    public class ReceiverEMailAddresses : EMailAddressListBase, IMetaData
    {
        public override string PostScriptToken
        {
            get { return "bctomail"; }
        }
    }
}
