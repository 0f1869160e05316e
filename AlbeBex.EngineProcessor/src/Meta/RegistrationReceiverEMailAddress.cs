namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// A job carrying this token is a registration request: the registration mail goes to the
    /// address and no PDF is made.
    /// </summary>
    public class RegistrationReceiverEMailAddress : EMailAddressBase, IMetaData
    {
        public override string PostScriptToken
        {
            get { return "bcregister"; }
        }
    }
}
