/*
 * Holds the file name given by the bcnewtemplate meta token, grouped under PDF creation. The
 * setter makes sure the name ends in .pdf, and Validate adds one message to Errorlist for each
 * character in it that Path.GetInvalidFileNameChars rejects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    public class NewTemplateOutputFileName : MetaDataBase, IMetaData
    {
        protected string metaValue;

        #region IMetaData

        public override string PostScriptToken 
        {
            get { return "bcnewtemplate"; } 
        }

        public override object Value 
        {
            get { return metaValue; } 
            set
            {
                try
                {
                    // A non-string value throws at the cast and leaves the previous name; a null
                    // throws at Length, leaving metaValue null; either way only an error is added.
                    // Example: "report" becomes "report.pdf", "A.PDF" is kept, and ".pdf", being
                    // shorter than five characters, becomes ".pdf.pdf".
                    metaValue = (string)value;
                    if (metaValue.Length < 5 || metaValue.Substring(metaValue.Length - 4, 4).ToLower() != ".pdf")
                    {
                        metaValue = String.Format("{0}.pdf", metaValue);
                    }
                }
                catch (Exception)
                {
                    Errorlist.Add("Error while setting Value. Could not convert from object to string");
                }
            }
        }

        public override MetaGroup MetaDataGroup
        {
            get { return MetaGroup.PdfCreation; } 
        }

        public override string GetAsFormattedString()
        {
            return String.Format("{0}: {1}", PostScriptToken, metaValue);
        }

        public override List<string> Validate()
        {
            base.Validate();
            Char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            if (metaValue == null)
            {
                Errorlist.Add("Cannot validate new TemplateFileName because it's null.");
            }
            else
            {
                // Adds one message per invalid character present, not one per occurrence.
                foreach (Char invalidChar in invalidFileNameChars)
                {
                    if (metaValue.Contains(invalidChar))
                    {
                        Errorlist.Add(String.Format("The new TemplateFileName contains the invalid character '{0}'.", invalidChar));
                    }
                }
            }

            return Errorlist;
        }

        #endregion
    }
}
