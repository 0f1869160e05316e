/*
 * Metadata entry inheriting EMailAddressListBase, identified by the bccctomail PostScript token.
 */
namespace AlbeBex.EngineProcessor.Code.Meta
{
    public class CcToEMailAddress : EMailAddressListBase, IMetaData
    {
        public override string PostScriptToken
        {
            get { return "bccctomail"; }
        }
    }
}
