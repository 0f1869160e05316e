namespace AlbeBex.EngineProcessor.Code.Meta
{
  /// <summary>
  /// Represents an Email reply-to address.
  /// </summary>
  public class ReplyToEMailAddress : EMailAddressBase, IMetaData
  {
    /// <summary>
    /// The PostScript token for the ReplyToEMailAddress metadatum.
    /// </summary>
    public override string PostScriptToken
    {
      // Only the token differs from the base address type; value handling and validation come from
      // EMailAddressBase.
      get { return "bcreplyto"; }
    }
  }
}
