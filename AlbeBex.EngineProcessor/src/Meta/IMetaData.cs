using System.Collections.Generic;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    public interface IMetaData
    {
        /// <summary>
        /// The key under which a token's metadata is found; XMLHelper.Serialize uses it on an
        /// XmlMeta to fetch the job properties written to the file.
        /// </summary>
        string PostScriptToken { get; }
        object Value { get; set; }
        string GetAsFormattedString();
        List<string> Errorlist { get; set; }
        bool HasErrors { get; }
        List<string> Validate();
        string Source { get; set; }
        MetaGroup MetaDataGroup { get; }
    }

    /// <summary>
    /// The numbers follow job order: creation first, then processing, then delivery.
    /// </summary>
    public enum MetaGroup
    {
        /// <summary>
        /// Holds PDF creation stuff.
        /// </summary>
        PdfCreation = 0,

        /// <summary>
        /// Holds PDF processing stuff.
        /// </summary>
        PdfProcessing = 1,

        /// <summary>
        /// Holds PDF delivery stuff.
        /// </summary>
        PdfDelivery = 2
    }
}
