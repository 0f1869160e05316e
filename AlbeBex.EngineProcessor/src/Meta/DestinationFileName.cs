/*
 * Holds the destination file name that is carried under the PostScript token "bcdestfile" in the
 * PdfCreation group, and checks that it can be used as a file name. Validate runs the base
 * validation, then adds its own messages to the shared Errorlist and returns that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace AlbeBex.EngineProcessor.Code.Meta
{
#pragma warning disable 1591 // missing documentation for public elements
    public class DestinationFileName : MetaDataBase, IMetaData
	{
		#region IMetaData Members

		override public string PostScriptToken { get { return @"bcdestfile"; } }
		private string metaValue = string.Empty;

        public override object Value
        {
            get
            {
                return metaValue;
            }
            set
            {
                try
                {
                    // Assigning null succeeds and stores null, which Validate later reports. Any
                    // non-string value throws here and keeps the previous value.
                    metaValue = (string)value;
                }
                catch (Exception)
                {
                    this.Errorlist.Add("Error while setting Value. Could not convert from object to string");
                }
            }
        }

		override public MetaGroup MetaDataGroup { get { return MetaGroup.PdfCreation; } }

		override public string GetAsFormattedString()
		{
			return string.Format("{0}: {1}", PostScriptToken, metaValue);
		}	

		/// <summary>
		/// Validates that a destination file name is set and contains no invalid file name characters.
		/// </summary>
        /// <returns></returns>
        public override List<string> Validate()
        {

            base.Validate();

            // for this meta tag we can not use a default value -> the file name must be set by the user.

            if (this.metaValue == null)
            {
                Errorlist.Add("Could not validate destination file name because value is null.");

            }
            else
            {
                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                foreach (char invalidFileNameChar in invalidFileNameChars)
                {
                    // Each invalid character that occurs adds the same message once. For example,
                    // on Windows the value "a?b*" adds it twice.
                    if (this.metaValue.Contains(invalidFileNameChar))
                    {
                        Errorlist.Add("The given string for the destination file name contains an invalid character.");
                    }
                }
            }
           
            return Errorlist;

        }
		#endregion
	}
}
