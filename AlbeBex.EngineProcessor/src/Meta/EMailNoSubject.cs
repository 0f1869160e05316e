namespace AlbeBex.EngineProcessor.Code.Meta
{
  /// <summary>
  /// Represents the parameter which indicates the e-mail should go without a subject; its value
  /// is a flag read like the one of EMailNoBody.
  /// </summary>
  public class EMailNoSubject : EMailNoBody
  {
    public override string PostScriptToken
    {
      get { return "bcnosubject"; }
    }
  }
}
