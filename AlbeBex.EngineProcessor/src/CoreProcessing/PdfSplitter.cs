/*
 * Logs the text of a PDF one page at a time, after the constructor applies an Aspose.Pdf license
 * when a license file can be located. Test reads the page count first, then binds a fresh
 * PdfExtractor to the same file for each page and restricts it to that single page.
 */
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Pdf;
using Aspose.Pdf.Facades;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.PdfProcessing;

namespace AlbeBex.EngineProcessor.Code.CoreProcessing
{
	internal class PdfSplitter
	{
		private readonly string _pdfFilePath;

		public PdfSplitter(string pdfFilePath)
		{
			this._pdfFilePath = pdfFilePath;

			// The license is set before Test can run any Aspose call; when no license file is
			// found, the constructor logs this and the object is still usable.
			doSetPdfKitLicense();
		}


		private void doSetPdfKitLicense()
		{
			FileInfo localLicensePath = AsposeLicenseLocator.LocateAsposeLicenseFilePath("pdf");

			if( (localLicensePath != null) && 
				localLicensePath.Exists )
			{
				LogManager.Logger.LogDebug(string.Format("Licensing Aspose Pdf for .net with license '{0}'.", localLicensePath));

				Aspose.Pdf.License asposeLicense = new Aspose.Pdf.License();
				asposeLicense.SetLicense(localLicensePath.FullName);
			}
			else
			{
				LogManager.Logger.LogDebug(string.Format("NOT licensing Aspose Pdf.Kit, because file not found."));
			}
		}

		#region Test Methods

		public void Test()
		{
			PdfFileInfo pdfInfo = new PdfFileInfo(this._pdfFilePath);


			int pageCount = pdfInfo.NumberOfPages;
			// The info object is closed before the loop, so it no longer holds the file while each
			// extractor binds it again.
			pdfInfo.Close();
			for(int i = 0; i < pageCount; i++)
			{
				PdfExtractor extractor = new PdfExtractor();
				extractor.BindPdf(this._pdfFilePath);
				// Extractor pages are 1-based, so loop index i selects page i + 1; for example, i
				// = 0 extracts only page 1.
				extractor.StartPage = i + 1;
				extractor.EndPage = i + 1;
				extractor.ExtractTextMode = 0;
				extractor.ExtractText();

				using( MemoryStream ms = new MemoryStream() )
				{
					// Only the current page's text goes into the stream; it is then decoded with
					// the default encoding and logged.
					extractor.GetText(ms);

					ms.Seek(0, SeekOrigin.Begin);
					string text = Encoding.Default.GetString( ms.ToArray() );
					LogManager.Logger.LogDebug(text);
				}
				// Each extractor is closed within its own iteration, so only one binding to the
				// file is open at a time.
				extractor.Close();
			}
		}
		#endregion
	}
}
