namespace AlbeBex.EngineProcessor.Code.Meta
{
  using System;

  /// <summary>
  /// Whether the template of the job goes behind the page (true) or over it (false); without the
  /// token, setting 505 decides.
  /// </summary>
  public class TemplateZOrderBackground : MetaDataBase, IMetaData
  {
    private bool metaValue;

    public override string PostScriptToken
    {
      get { return "bctemplatebackground"; }
    }

    public override MetaGroup MetaDataGroup
    {
      get { return MetaGroup.PdfProcessing; }
    }

    public override object Value
    {
      get
      {
        return this.metaValue;
      }
      set
      {
        try
        {
          this.Errorlist.Clear();
          this.metaValue = Helper.MetaValueConvertHelper.ObjectToBool(value);
        }
        catch (Exception)
        {
          this.Errorlist.Add(string.Format("Error while setting Value. Could not convert '{0}' to bool", value));
        }
      }
    }

    public override string GetAsFormattedString()
    {
      return string.Format("{0}: {1}", this.PostScriptToken, this.metaValue);
    }
  }
}
