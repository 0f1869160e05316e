/*
 * Holds an ordered list of FaxReplacement rules and applies them one after another to a fax-number
 * string. It round-trips the list through an XML document of faxReplacement elements under a
 * faxReplacements root. Loading clears the list and sorts it, so Replace uses the order Sort
 * yields rather than the XML order. Settings code persists the list as a single string through
 * LoadFromString and StoreToString.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zeta.EnterpriseLibrary.Common;

namespace AlbeBex.Runtime.Code.FaxReplacements
{
    /// <summary>
    /// A collection of FaxReplacements can be utilized to replace wild card texts
    /// in a list of fax numbers with confluence table entries or constant replacements.
    /// </summary>
    public class FaxReplacementCollection : List<FaxReplacement>
    {
        #region Replace
        /// <summary>
        /// Parameter is a list of fax numbers,
        /// output are the same fax numbers but replaced according to the
        /// Replacements in the collection.
        /// </summary>
        public string Replace(
			string input)
		{
            // Null passes through unchanged. Otherwise each rule's output feeds the next, so later
            // rules see the text that earlier rules produced.
            if (input == null)
            {
                return input;
            }

            var sRetVal = input;
            foreach (var replacement in this)
            {
                sRetVal = replacement.Replace(sRetVal);
            }
            return sRetVal;
        }
        #endregion


        #region static constructure
        #region LoadFromString
        public static FaxReplacementCollection LoadFromString(string rawXml)
        {
            FaxReplacementCollection oRetVal = new FaxReplacementCollection();

            // Null or empty text yields an empty collection instead of an XML parse error.
            if (!string.IsNullOrEmpty(rawXml))
            {
                XmlDocument oDoc = new XmlDocument();
                // Clearing the resolver stops the parser from fetching external DTDs or entities
                // while loading.
                oDoc.XmlResolver = null;
                oDoc.LoadXml(rawXml);

                oRetVal.LoadFromXml(oDoc);
            }

            return oRetVal;
        }
        #endregion
        #endregion

        #region StoreToString
        public string StoreToString()
        {
            return this.StoreToXml().OuterXml;
        }
        #endregion


        #region CreateNewReplacement
        public FaxReplacement CreateNewReplacement()
        {
            FaxReplacement oRetVal = new FaxReplacement(this);
            // The position is one past the current count; for example, 3 existing rules give
            // position 4. The new rule is only linked to this collection and is not added to the
            // list here.
            oRetVal.OrderPosition = this.Count + 1;
            return oRetVal;
        }
        #endregion


        #region Xml import/export
        #region LoadFromXml
        public void LoadFromXml(XmlDocument doc)
        {
            this.Clear();

            // Only faxReplacement elements directly under a faxReplacements root are read, and any
            // other document shape leaves the collection empty. Each rule is created with this
            // collection as its owner before it parses its own node.
            var nodeList = doc.SelectNodes(@"/faxReplacements/faxReplacement");
            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    var replacement = new FaxReplacement(this);
                    replacement.LoadFromXml(node);
                    base.Add(replacement);
                }
            }
            this.Sort();
        }
        #endregion


        #region StoreToXml
        public XmlDocument StoreToXml()
        {
            var doc = XmlHelper.CreateDocument();

            var mainNode = doc.CreateElement(@"faxReplacements");
            doc.AppendChild(mainNode);

            // Rules are written in current list order, and LoadFromXml sorts them again on the way
            // back in.
            foreach (var replacement in this)
            {
                var entryNode = doc.CreateElement(@"faxReplacement");
                mainNode.AppendChild(entryNode);

                replacement.StoreToXml(entryNode);
            }

            return doc;
        }
        #endregion
        #endregion
    }
}
