// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): XML document and attribute helpers.
using System.Xml;

namespace Zeta.EnterpriseLibrary.Common
{
    public static class XmlHelper
    {
        public static XmlDocument CreateDocument()
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            return document;
        }

        /// <summary>The attribute's text, or null when the attribute is missing.</summary>
        public static void ReadAttribute(out string value, XmlAttribute attribute)
        {
            value = attribute == null ? null : attribute.Value;
        }

        /// <summary>The attribute's number, or 0 when it is missing or no number.</summary>
        public static void ReadAttribute(out int value, XmlAttribute attribute)
        {
            value = ConvertHelper.ToInt32(attribute == null ? null : attribute.Value);
        }
    }
}
