using System;
using System.Drawing.Imaging;
using System.IO;

using Aspose.Pdf;
using Aspose.Pdf.Facades;

using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Common.IO;

using Zeta.EnterpriseLibrary.Common;

namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
	/// <summary>
	/// Summary description for PdfPasswordProtector.
	/// </summary>
	public sealed class PdfPasswordProtector
	{
		/// <summary>
		/// Protects the PDF file.
		/// </summary>
		/// <param name="pdfFilePath">The PDF file path.</param>
		/// <param name="password">The password.</param>
		public static void PasswordProtectPdfFile(FileInfo pdfFilePath, string password)
		{
			// Processing continues unlicensed when no license file is found.
			FileInfo filePath = AsposeLicenseLocator.LocateAsposeLicenseFilePath("pdf");

			if (filePath != null
				&& filePath.Exists)
			{
				Aspose.Pdf.License license = new Aspose.Pdf.License();
				license.SetLicense(filePath.FullName);
			}

			// Destination (temp) file path
			string tempDestinationPdfFilePath = PathHelper.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
			try
			{
				PdfFileSecurity pdfSecurity = new PdfFileSecurity(pdfFilePath.FullName, tempDestinationPdfFilePath);
				bool encryptResult
					= pdfSecurity.EncryptFile(password, null,
											  DocumentPrivilege.AllowAll, KeySize.x128);

				LogCentral.Current.LogInfo(string.Format("Encrypted file '{0}' to file '{1}', result = '{2}'.",
					 pdfFilePath.FullName, tempDestinationPdfFilePath, encryptResult));

				// A failed encryption keeps the original PDF and is reported to the caller.
				if (!encryptResult)
					throw new IOException(string.Format("Could not encrypt file '{0}'.", pdfFilePath.FullName));

				LogCentral.Current.LogInfo(string.Format("About to delete output file '{0}'.",
					 pdfFilePath.FullName));

				// Between this delete and the move the original is gone; a failed move leaves no
				// output file and the finally removes the temp copy.
				pdfFilePath.Delete();

				File.Move(tempDestinationPdfFilePath, pdfFilePath.FullName);
			}
			finally
			{
				if (File.Exists(tempDestinationPdfFilePath))
				{
					File.Delete(tempDestinationPdfFilePath);
				}
			}
		}
	}
}
