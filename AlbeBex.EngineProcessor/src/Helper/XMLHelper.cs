using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AlbeBex.EngineProcessor.Code.Meta;

namespace AlbeBex.EngineProcessor.Code.Helper
{
    /// <summary>
    /// Writes a flat XML file whose root is "albeBex" and whose child elements are named after the
    /// pair keys, and reads such a file back into a key/value list.
    /// </summary>
    public class XMLHelper
    {
        /// <summary>
        /// Stores the destination path.
        /// </summary>
        private string _destinationPath = string.Empty;

        /// <summary>
        /// Gets or sets the destination path.
        /// </summary>
        /// <value>
        /// The destination path.
        /// </value>
        public string DestinationPath { get { return _destinationPath; } set { _destinationPath = value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="XMLHelper"/> class.
        /// </summary>
        /// <param name="destPath">The destination path.</param>
        public XMLHelper(string destPath)
        {
            this.DestinationPath = destPath;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="XMLHelper"/> class.
        /// </summary>
        /// <param name="destPath">The destination path.</param>
        /// <param name="xmlList">The XML list.</param>
        public XMLHelper(string destPath, IList<KeyValuePair<string, string>> xmlList)
        {
            this.DestinationPath = destPath;
            this.propertyList = xmlList;
        }

        #region Static

        public static void Serialize(string destPath, TokenBag tokenBag)
        {
            XMLHelper helper = new XMLHelper(destPath);

            // Build
            List<KeyValuePair<string, string>> kvpPairs = new List<KeyValuePair<string, string>>();
            kvpPairs.Add(new KeyValuePair<string, string>("UserName", tokenBag.UserName));
            kvpPairs.Add(new KeyValuePair<string, string>("PrinterName", tokenBag.PrinterName));

            // Get PostScript meta Data
            IList<KeyValuePair<string, string>> postScriptMetaData = tokenBag.GetMetaData<IList<KeyValuePair<string, string>>>(new XmlMeta().PostScriptToken);

            // Add it
            if (postScriptMetaData != null)
            { 
                // PostScript pairs follow the two fixed entries, so a later lookup by name finds
                // UserName and PrinterName first even if the metadata repeats them.
                kvpPairs.AddRange(postScriptMetaData);
            }

            // Serialize
            helper.Serialize(kvpPairs);

            // Log
            LogManager.Logger.Log(string.Format("Written xml file to '{0}'.", destPath), tokenBag.UserName, LoggingType.Normal);
        }
        
        #endregion

        /// <summary>
        /// Stores the property list.
        /// </summary>
        IList<KeyValuePair<string, string>> propertyList;

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public void Serialize()
        {
            // Throws if no list was given to the constructor and DeSerialize has not run. An empty
            // list still saves a root with no children.
            XElement xml = new XElement("albeBex",
                from kv in propertyList
                select new XElement(kv.Key, kv.Value)
                );

            xml.Save(this.DestinationPath);
        }

        /// <summary>
        /// Serializes the specified list.
        /// </summary>
        /// <param name="list">The list.</param>
        public void Serialize(IList<KeyValuePair<string, string>> list)
        {
            // A null or empty list writes nothing and leaves any existing file at the path
            // untouched.
            if (list != null && list.Any())
            { 
                // Each key becomes an element name, so a key that is not a valid XML name, such as
                // one containing a space, makes XName throw.
                XElement xml = new XElement("albeBex",
                    from kv in list
                    select new XElement(kv.Key, kv.Value)
                    );

                xml.Save(this.DestinationPath);
            }
        }

        /// <summary>
        /// De-Serializes this instance.
        /// </summary>
        public void DeSerialize()
        {
            // Replaces the in-memory list completely; element order in the file is kept, and
            // duplicates stay as separate pairs.
            XDocument xml = XDocument.Load(DestinationPath);

            // Make a List of KeyValuePair
            propertyList = (
                from ele in xml.Root.Elements()
                let element = new KeyValuePair<string, string>(ele.Name.ToString(), ele.Value)
                select element
            ).ToList();
        }

        /// <summary>
        /// Gets the property value string.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public string GetPropertyValueString(string propertyName)
        {
            // Lookup is case-sensitive and linear, and the first match wins. Throws if the list
            // was never set.
            foreach (KeyValuePair<string, string> kvp in propertyList)
            {
                if (kvp.Key == propertyName)
                {
                    return kvp.Value;
                }
            }

            // An absent key and a present key with an empty value both return an empty string.
            return string.Empty;
        }
    }
}
