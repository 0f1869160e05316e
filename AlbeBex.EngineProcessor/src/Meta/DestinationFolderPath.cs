/*
 * Holds a destination folder path given under the bcdestpath token and formats it as "bcdestpath:
 * value". Validate adds errors to Errorlist for a null value or for a character that
 * System.IO.Path rejects.
 */
namespace AlbeBex.EngineProcessor.Code.Meta
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DestinationFolderPath : MetaDataBase, IMetaData
    {
        protected string metaValue;

        public override string PostScriptToken
        {
            get { return "bcdestpath"; }
        }

        public override object Value
        {
            get { return this.metaValue; }
            // A non-string value fails the cast, which keeps the previous value and adds an error.
            // Null is accepted here and reported later by Validate.
            set 
            {
                try
                {
                    this.metaValue = (string)value;
                }
                catch (Exception)
                {
                    Errorlist.Add("Error while setting Value. Could not convert from object to string");
                }
            }
        }

        public override MetaGroup MetaDataGroup
        {
            get { return MetaGroup.PdfDelivery; }
        }

        public override string GetAsFormattedString()
        {
            return string.Format("{0}: {1}", PostScriptToken, this.metaValue);
        }

        public override List<string> Validate()
        {
            base.Validate();
            if (metaValue == null)
            {
                this.Errorlist.Add("Could not validate destination folder path because value is null.");
            }
            else
            {
                var invalidChars = System.IO.Path.GetInvalidPathChars();
                // At most one invalid-character error is added, because the loop stops at the
                // first hit. For example, a value holding several NUL characters yields a single
                // error.
                foreach (var invalidChar in invalidChars)
                {
                    if (metaValue.Contains(invalidChar))
                    {
                        this.Errorlist.Add("The given string for the destination folder path contains an invalid character");
                        break;
                    }
                }
            }

            return this.Errorlist;
        }        
    }
}
