/*
 * Replaces a PDF file with a copy that carries one line of stamped text. The input and output
 * paths are the same file, so the stamped result is first written to a temporary file; the
 * original is then deleted and the temporary file moved into its place. The Aspose.Pdf license is
 * applied on each call when a license file is found. The stamp text is built from a fixed resource
 * text and an optional additional text.
 */
using System;
using System.IO;
using Aspose.Pdf.Facades;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Properties;
using Zeta.EnterpriseLibrary.Common.IO;

namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
    internal class TrialVersionStamper
    {
        /// <summary>
        /// Both properties return the same file, so stamping overwrites its own input.
        /// </summary>
        private FileInfo pdfInputFilePath { get { return this._filePath; } }        
        private FileInfo pdfOutputFilePath { get { return this._filePath; } }

        private readonly FileInfo _filePath;
        private readonly string _additionalStampText;


        public TrialVersionStamper(FileInfo filePath, string additionalStampText)
        {
            this._filePath = filePath;
            this._additionalStampText = additionalStampText;
        }

        public void StampTrialVersionInfo(bool onlyStampAdditionalText)
        {
            LogManager.Logger.LogDebug(string.Format("About to stamp PDF file '{0}' with trial version sign.", this.pdfInputFilePath));

            FileInfo localLicensePath = AsposeLicenseLocator.LocateAsposeLicenseFilePath("pdf");

            if ((localLicensePath != null) &&
                localLicensePath.Exists)
            {
                LogManager.Logger.LogDebug(string.Format("Licensing Aspose Pdf for .net with license '{0}'.", localLicensePath));

                Aspose.Pdf.License asposeLicense = new Aspose.Pdf.License();
                asposeLicense.SetLicense(localLicensePath.FullName);
            }
            else
            {
                LogManager.Logger.LogDebug(string.Format("NOT licensing Aspose Pdf for .net, because file not found."));
            }


            string printedText;
            // When the additional text is null or empty, only the resource text is printed and the
            // flag is ignored. When the flag is set, only the additional text is printed.
            // Otherwise both are printed, joined as "resource - additional".
            if (string.IsNullOrEmpty(this._additionalStampText))
            {
                printedText = Resources.SR_TrialVersionStamper_StampTrialVersionInfo_Httpwwwalbebexcom;
            }
            else
            {
                if (onlyStampAdditionalText)
                {
                    printedText = this._additionalStampText;
                }
                else
                {
                    printedText = string.Format("{0} - {1}", Resources.SR_TrialVersionStamper_StampTrialVersionInfo_Httpwwwalbebexcom, this._additionalStampText);
                }
            }

            Aspose.Pdf.Facades.Stamp stamp = new Stamp();
            // The text is printed in red 12-point Courier with WinAnsi encoding.
            stamp.BindLogo(new Aspose.Pdf.Facades.FormattedText(printedText, new Aspose.Pdf.Facades.FontColor(0xff, 0x00, 0x00), Aspose.Pdf.Facades.FontStyle.Courier, Aspose.Pdf.Facades.EncodingType.Winansi, true, 12));
            stamp.IsBackground = false;
            stamp.Rotation = 0;
            stamp.SetOrigin(10, 10);

            // create our 'master' file which we will return
            string pdfFileTempPath = PathHelper.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

            try
            {

                // Close finishes writing the temporary file and releases the input, which must
                // happen before the input is deleted below.
                Aspose.Pdf.Facades.PdfFileStamp fileStamp = new PdfFileStamp(this.pdfInputFilePath.FullName, pdfFileTempPath);
                fileStamp.AddStamp(stamp);
                fileStamp.Close();

                LogManager.Logger.LogDebug(string.Format("About to delete output file '{0}'.", this.pdfOutputFilePath));
                // File.Move throws when the destination already exists, so the original has to be
                // removed first.
                File.Delete(this.pdfOutputFilePath.FullName);

                File.Move(pdfFileTempPath, pdfOutputFilePath.FullName);

                LogManager.Logger.LogDebug(string.Format("Successfully stamped trial version sign to PDF file path '{0}'.", this.pdfOutputFilePath));
            }
            finally
            {
                // A temporary file remains only when stamping, deleting or moving failed; after a
                // successful move this path no longer exists.
                if (File.Exists(pdfFileTempPath))
                {
                    File.Delete(pdfFileTempPath);
                }
            }
        }
    }
}
