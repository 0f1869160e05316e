namespace AlbeBex.EngineProcessor.Code.Meta
{
  using System;
  using System.Collections.Generic;
  using AlbeBex.Runtime;

  /// <summary>
  /// Represents the EMail subject line for EMails.
  /// </summary>
  public class EMailSubject : MetaDataBase, IMetaData
  {
    private string metaValue;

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
    /// The PostScript token for the EMailSubject metadatum.
    /// </summary>
    public override string PostScriptToken
    {
      get { return "bcsubject"; }
    }

    /// <summary>
    /// Gets or sets the EMail subject.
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
          // A failed cast leaves the previous subject in place and only records the error; the
          // setter never clears earlier errors.
          this.metaValue = (string)value;
        }
        catch (Exception)
        {
          this.Errorlist.Add("Error while setting Value. Could not convert from object to string");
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
    /// Validates the base fields where applicable and returns a list of validation errors if there are any.
    /// </summary>
    /// <returns>Returns a list of validation errors if there are any.</returns>
    public override List<string> Validate()
    {
      base.Validate();

      // The limit is inclusive: 250 characters pass, 251 fail. A subject that was never set is
      // null here, so Length throws instead of reporting an error.
      if (this.metaValue.Length > 250)
      {
        this.Errorlist.Add("Email Subject may not contain more than 250 characters.");
        // Both paths return the same list, so a subject that is too long still returns the errors
        // collected by the base validation.
        return this.errors;
      }

      return this.errors;
    }
  }
}
