namespace AlbeBex.EngineProcessor.Code.Meta
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Represents the parameter which indicates there should be no email body other than the Subject.
  /// </summary>
  public class EMailNoBody : MetaDataBase, IMetaData
  {
    private bool metaValue;
    
    /// <summary>
    /// The PostScript token for the EMailNoBody metadatum.
    /// </summary>
    public override string PostScriptToken
    {
      get { return "bcnobody"; }
    }

    /// <summary>
    /// Gets the MetaGroup of the MetaDataBase implementation.
    /// </summary>
    public override MetaGroup MetaDataGroup
    {
      get
      {
        return MetaGroup.PdfDelivery;
      }
    }

    /// <summary>
    /// Gets or sets the the parameter which indicates there should be no email body other than the Subject.
    /// </summary>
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
          // Errors are cleared before each conversion, so only the most recent assignment's
          // failure is kept.
          this.Errorlist.Clear();
          this.metaValue = Helper.MetaValueConvertHelper.ObjectToBool(value);
        }
        catch (Exception)
        {
          // On a failed conversion the previous flag value stays, false by default.
          this.Errorlist.Add(string.Format("Error while setting Value. Could not convert '{0}' to bool", value));
        }
      }
    }

    /// <summary>
    /// Returns a string representation of the MetaDatum implementation.
    /// </summary>
    /// <returns>Returns a string representation of the MetaDatum.</returns>
    public override string GetAsFormattedString()
    {
      return string.Format("{0}: {1}", this.PostScriptToken, this.metaValue);
    }

    /// <summary>
    /// Validates the MetaDatum and returns a List of validation errors. This List is empty if the MetaDatum validated successfully.
    /// </summary>
    /// <returns>Returns List of strings with validation error descriptions, returns empty List if the validation was successful.</returns>
    public override List<string> Validate()
    {
      // Base validation is not run; the only errors reported are conversion failures from the last
      // assignment.
      return this.Errorlist;
    }
  }
}
