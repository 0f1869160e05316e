/*
 * Extracts the plain text of all pages of a PDF with Aspose.Pdf. ExtractText first applies a
 * license file if one is found, then reads every page through a TextAbsorber and returns its text
 * with NUL characters replaced; progress goes to LogManager's debug log when a logger exists.
 */
using System;
using System.Drawing.Imaging;
using System.IO;

using Aspose.Pdf;
using Aspose.Pdf.Facades;
using Aspose.Pdf.Text;

using AlbeBex.EngineProcessor.Code.Helper;

using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Common.IO;

namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
    /// <summary>
    /// Summary description for PdfReader.
    /// </summary>
    public class PdfContenReader
    {
        private FileInfo pdfPath;

        public FileInfo PdfPath
	    {
            get { return pdfPath; }
            set { pdfPath = value; }
	    }

        public PdfContenReader(FileInfo pdfPath)
        {
            PdfPath = pdfPath;
        }

        public String ExtractText()
        {
            // Without an existing license file the text is still extracted, just without a license
            // being set.
            FileInfo filePath = AsposeLicenseLocator.LocateAsposeLicenseFilePath("pdf");

            if (filePath != null && filePath.Exists)
            {
                // Logger is the LogManager built last and is null before one exists, so each debug
                // line is skipped then.
                if (LogManager.Logger != null)
                {
                    LogManager.Logger.LogDebug( string.Format("Licensing Aspose Pdf for .net with license '{0}'.", filePath));
                }

                Aspose.Pdf.License license = new Aspose.Pdf.License();
                license.SetLicense(filePath.FullName);
            }
            else
            {
                if (LogManager.Logger != null)
                {
                    LogManager.Logger.LogDebug( string.Format("NOT licensing Aspose Pdf for .net, because file not found."));
                }
            }
            
            // Open a document
            Document document = new Document(PdfPath.FullName);
            // Create TextAbsorber object to extract text
            TextAbsorber textAbsorber = new TextAbsorber();

            // Accept the absorber for all the pages
            document.Pages.Accept(textAbsorber);
            document.Dispose();

            if (LogManager.Logger != null)
            {
                LogManager.Logger.LogDebug(string.Format("Text from pdf extracted: {0} chars.", textAbsorber.Text.Length));
            }

            string extractedText = textAbsorber.Text;
            // Each NUL character becomes a hyphen, e.g. "A\0B" gives "A-B", so the result contains
            // no NUL.
            extractedText = extractedText.Replace('\0', '-');
            
            // Get the extracted text
            return extractedText;

        }

    }
}
