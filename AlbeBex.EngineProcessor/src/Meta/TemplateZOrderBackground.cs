namespace AlbeBex.EngineProcessor.Code.Meta
{
  /// <summary>
  /// Whether the template of the job goes behind the page (true) or over it (false); without the
  /// token, setting 505 decides. Its value is a flag read like the one of EMailNoBody.
  /// </summary>
  public class TemplateZOrderBackground : EMailNoBody
  {
    public override string PostScriptToken
    {
      get { return "bctemplatebackground"; }
    }

    public override MetaGroup MetaDataGroup
    {
      get { return MetaGroup.PdfProcessing; }
    }
  }
}
