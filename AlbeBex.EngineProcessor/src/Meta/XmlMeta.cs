/*
 * Holds key/value pairs for the bcxml token in the PdfProcessing group. Value accepts either a
 * ready list of pairs or a "key;value" string, which GetListFromValue turns into a one-item list.
 * Conversion errors are stored in Errorlist instead of being thrown.
 */
namespace AlbeBex.EngineProcessor.Code.Meta
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class XmlMeta : MetaDataBase, IMetaData
    {
        protected List<KeyValuePair<string, string>> metaValue;

        public override string PostScriptToken
        {
            get { return "bcxml"; }
        }

        public override object Value
        {
            get { return this.metaValue; }
            set 
            {
                try
                {
                    // A failed conversion leaves the previous list in place, while the cleared
                    // Errorlist then describes only this assignment.
                    Errorlist.Clear();
                    this.metaValue = GetListFromValue(value);
                }
                catch (Exception ex)
                {
                    Errorlist.Add(string.Format("Error while setting Value. Could not convert from object to XmlMeta: {0}", ex.Message));
                }
            }
        }

        public override MetaGroup MetaDataGroup
        {
            get { return MetaGroup.PdfProcessing; }
        }

        public override string GetAsFormattedString()
        {
            var sb = new StringBuilder();
            // A null list formats as an empty string. Each pair becomes one CRLF-terminated line,
            // such as "bcxml - Key:Invoice Value:123".
            foreach (KeyValuePair<string, string> keyValuePair in this.metaValue ?? new List<KeyValuePair<string, string>>())
            {
                sb.AppendFormat("{2} - Key:{0} Value:{1}\r\n", keyValuePair.Key, keyValuePair.Value, this.PostScriptToken);
            }

            return sb.ToString();
        }

        private List<KeyValuePair<string,string>> GetListFromValue(object value)
        {
            // A list passed in is stored as the same instance, not copied.
            List<KeyValuePair<string,string>> list = value as List<KeyValuePair<string, string>>;

            if (list == null)
            {
                string xmlMetaString = value as string;
                if (xmlMetaString == null)
                {
                    throw new ArgumentException(string.Format("Cannot create XML Meta from Value '{0}'", value));
                }

                // Exactly one separator is required: "Invoice;123" yields the pair (Invoice, 123),
                // while "a;b;c" or "abc" throw.
                var keyValue = xmlMetaString.Split(';');
                if (keyValue.Length != 2)
                {
                    throw new ArgumentException(string.Format("Cannot create XML Meta from Value '{0}'. Please enter xml values in the format bcxml:key;value:bcend", value));
                }

                var xmlPair = new KeyValuePair<string, string>(keyValue[0], keyValue[1]);
                list = new List<KeyValuePair<string, string>>();
                list.Add(xmlPair);
            }

            return list;
        }

        public override List<string> Validate()
        {
            return this.Errorlist;
        }
    }
}
