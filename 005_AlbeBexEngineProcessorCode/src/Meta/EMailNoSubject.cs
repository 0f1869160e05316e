namespace AlbeBex.EngineProcessor.Code.Meta
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Represents the parameter which indicates the e-mail should go without a subject.
  /// </summary>
  public class EMailNoSubject : MetaDataBase, IMetaData
  {
    private bool metaValue;

    public override string PostScriptToken
    {
      get { return "bcnosubject"; }
    }

    public override MetaGroup MetaDataGroup
    {
      get { return MetaGroup.PdfDelivery; }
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
