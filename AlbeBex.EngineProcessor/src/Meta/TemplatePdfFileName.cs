using System;
using System.IO;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Meta
{
  /// <summary>
  /// Metadatum for setting the PDF template object containing a description about how to build a PDF.
  /// </summary>
  public class TemplatePdfFileName : MetaDataBase, IMetaData
  {
    protected string metaValue;

    /// <summary>
    /// The PostScript token for the TemplatePdfFileName metadatum.
    /// </summary>
    public override string PostScriptToken
    {
      get { return "bctemplate"; }
    }

    /// <summary>
    /// Gets or sets the value of the metadatum.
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
          this.metaValue = (string)value;

          // A name ending in ".pdf" (any case) is kept as is; anything else, including a bare
          // ".pdf" of four characters, gets ".pdf" appended, so "invoice" becomes "invoice.pdf"
          // and ".pdf" becomes ".pdf.pdf".
          if ((this.metaValue.Length < 5) || (this.metaValue.Substring(this.metaValue.Length - 4, 4).ToLower() != ".pdf"))
          {
            this.metaValue = string.Format("{0}.pdf", this.metaValue);
          }
        }
        catch (Exception)
        {
          // A null value casts without error, so only a non-string lands here; a failed cast
          // leaves the previous name unchanged.
          Errorlist.Add("Error while setting Value. Could not convert from object to string");
        }
      }
    }

    /// <summary>
    /// Gets the MetaGroup of the MetaDataBase implementation.
    /// </summary>
    public override MetaGroup MetaDataGroup
    {
      get
      {
        return MetaGroup.PdfProcessing;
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
    public override System.Collections.Generic.List<string> Validate()
    {
      base.Validate();

      // The name is checked as a file name, not a path, so directory separators are reported as
      // invalid too.
      var invalidChars = Path.GetInvalidFileNameChars();

      foreach (var invalidChar in invalidChars)
      {
        // Each invalid character found adds its own error, so one name can yield several entries.
        if (this.metaValue.Contains(invalidChar))
        {
          this.Errorlist.Add(string.Format("TemplateName contains the invalid character '{0}'.", invalidChar));
        }
      }

      return this.Errorlist;
    }
  }
}
