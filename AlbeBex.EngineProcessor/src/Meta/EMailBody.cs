/*
 * Carries the mail body text given under the bcbody token, stores it as a string and formats it as
 * "bcbody: value". ReplaceFakeLineFeedInValue turns a marker into real line breaks.
 */
namespace AlbeBex.EngineProcessor.Code.Meta
{
    using System;

    public class EMailBody : MetaDataBase, IMetaData
    {
        private string metaValue;

        public override string PostScriptToken
        {
            get { return "bcbody"; }
        }

        public override object Value
        {
            get { return this.metaValue; }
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

        /// <summary>
        /// Example: the marker "~" turns "Hi~Bye" into "Hi", CRLF, "Bye". A value must be set and
        /// the marker must be non-empty, since string.Replace rejects an empty old value.
        /// </summary>
        public void ReplaceFakeLineFeedInValue(string FakeLineFeedChar)
        {
            metaValue = metaValue.Replace(FakeLineFeedChar, "\r\n");
        }
    }
}
