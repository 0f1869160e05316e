/*
 * Converts PostScript print jobs to PDF and works on the resulting files. createPdfFile writes a
 * token-stripped temporary PostScript file and converts it through the native ps2pdf call. It may
 * then blank meta tokens in the PDF with RemoveMetaFromPdf, using Aspose.Pdf. Other methods merge
 * a template PDF, read text or the page count, and trim a document toward its first page.
 * RemoveMetaFromPdf and CropPdf call SetAsposeLicense before opening a document.
 */
namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
    using System;
    using System.Runtime.InteropServices;
    using AlbeBex.Runtime.Code.ErrorHandling;
    using System.IO;
    using AlbeBex.EngineProcessor.Code.CoreProcessing;
    using AlbeBex.EngineProcessor.Code.Helper;
   using AlbeBex.EngineProcessor.Code.Meta;
    using System.Text.RegularExpressions;
    using Aspose.Pdf.Text;
    using Aspose.Pdf.Facades;
    using Zeta.EnterpriseLibrary.Common.IO;

    public static class PdfHandling
    {
        [DllImport("ps2pdfsdk.dll")]
        static extern int VeryPDF_PSToPDF(
                                  string strCommandLine);

        public static void createPdfFile(
            string        userName,
            FileInfo      inputPostScriptFilePath,
            FileInfo      outputPdfFilePath,
            bool          removeMetaTagsFromPrintout,
            bool          removeMetaPasswords)
        {
            // The work is handed to RetryCounter.Guard as a lambda, and the lambda's null return
            // is not used by this method.
            new RetryCounter(new InternalSettings(), null).Guard(
               (object _) =>
            {
                // Whether tokens are stripped depends on removeMetaTagsFromPrintout. The finally
                // block deletes the returned temporary file whether conversion succeeds or fails.
                FileInfo tempFileWithoutTokens = TokenExtractor.RemoveBCTokens(removeMetaTagsFromPrintout, inputPostScriptFilePath);
                try
                {
                    // Deleting any old output first lets the File.Exists check below tell whether
                    // this run produced a file.
                    SafeFileOperations.SafeDeleteFile(outputPdfFilePath.FullName);
                    string x = string.Empty;
                    x = "ps2pdf -$ YOUR_PS2PDF_LICENSE_KEY ";
                    // Both paths are quoted so that folders containing spaces stay single
                    // command-line arguments.
                    x = x + "\"" + tempFileWithoutTokens.FullName + "\" ";
                    x = x + "\"" + outputPdfFilePath.FullName + "\" ";
                    int outp = VeryPDF_PSToPDF(x);
                    // A zero return is treated as failure here only when the output file is also
                    // missing.
                    if (outp == 0 &&  (!File.Exists(outputPdfFilePath.FullName)))
                        throw new Exception("Invalid or non postscript file");

                    // Full meta removal takes precedence; passwords alone are blanked only when
                    // full removal is off.
                    if (removeMetaTagsFromPrintout)
                    {
                        RemoveMetaFromPdf(outputPdfFilePath,false);
                    }
                    else if(removeMetaPasswords)
                   {
                       RemoveMetaFromPdf(outputPdfFilePath, true);
                   }
                }
                catch (Exception ex)
                {
                    // Failures are logged with the user name and rethrown, so the success log
                    // below is reached only after a completed conversion.
                    LogManager.Logger.Log("Could not create file: '" + outputPdfFilePath + "' from file '" + inputPostScriptFilePath + "'.", userName, LoggingType.Error, ex);
                    throw;
                }
                finally
                {
                    SafeFileOperations.SafeDeleteFile(tempFileWithoutTokens.FullName);
                }

                LogManager.Logger.Log("Written file '" + outputPdfFilePath + "'.", userName, LoggingType.Normal);
                
                return null;
            }, false);
        }

        /// <summary>
        /// Reads the page text, finds tokens of the form "token:value:bcend" and overwrites each
        /// match with the same number of spaces. With onlyPasswords, only the AdministratorPassword
        /// and PasswordForPdf tokens are matched. Otherwise any "bc" token matches, such as
        /// "bcbody:Hello:bcend". The file is saved only when something matched.
        /// </summary>
        public static void RemoveMetaFromPdf(FileInfo pdfFile, bool onlyPasswords)
        {
            SetAsposeLicense();
            using (Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(pdfFile.FullName))
            {
                TextAbsorber absorber = new TextAbsorber();
                pdfDocument.Pages.Accept(absorber);
                MatchCollection matches = null;
                if(onlyPasswords)
                {
                    string pattern = "(" + new AdministratorPassword().PostScriptToken + "|" + new PasswordForPdf().PostScriptToken + "):.*?:bcend";
                    matches = Regex.Matches(absorber.Text, pattern, RegexOptions.IgnoreCase);
                }
                else
                {
                    // The lazy .*? ends each match at the first following ":bcend", so two tokens
                    // on one line give two matches rather than one.
                    matches = Regex.Matches(absorber.Text, "bc[a-z]+:.*?:bcend", RegexOptions.IgnoreCase);
                }
                PdfContentEditor editor = new PdfContentEditor();
                if (matches.Count > 0)
                {
                    editor.BindPdf(pdfFile.FullName);
                    for (int i = matches.Count - 1; i >= 0; i--)
                    {
                        if (matches[i].Success)
                        {
                            string replaceValue = new string(' ', matches[i].Length);

                            editor.ReplaceText(matches[i].Value, replaceValue);
                        }                        
                    }

                    editor.Save(pdfFile.FullName);
                    editor.Close();
                }
            }
        }

        private static void SetAsposeLicense()
        {
            // Without a located, existing license file the library stays unlicensed and only a
            // debug line is written. Logging is skipped while LogManager.Logger is null.
            FileInfo licenseFile = AsposeLicenseLocator.LocateAsposeLicenseFilePath("pdf");
            if (licenseFile != null && licenseFile.Exists)
            {
                if (AlbeBex.EngineProcessor.Code.Helper.LogManager.Logger != null)
                {
                   AlbeBex.EngineProcessor.Code.Helper.LogManager.Logger.LogDebug(string.Format("Licensing Aspose Pdf for .net with license '{0}'.", licenseFile));
                }
                Aspose.Pdf.License license = new Aspose.Pdf.License();
                license.SetLicense(licenseFile.FullName);
            }
            else
            {
                if (AlbeBex.EngineProcessor.Code.Helper.LogManager.Logger != null)
                {
                    AlbeBex.EngineProcessor.Code.Helper.LogManager.Logger.LogDebug(string.Format("NOT licensing Aspose Pdf for .net, because file not found."));
                }
            }
        }

        public static void mergePdf(FileSystemInfo pdfFilePath,ProcessorSettings settings,string templatePdfFileName,bool templateIsBackground)
        {
            LogManager.Logger.LogDebug("Enter mergeTemplate()");
            LogManager.Logger.LogDebug(pdfFilePath.FullName);
            // An empty template name or a missing template file leaves the PDF unchanged. Only an
            // existing template starts a PdfProcessorJob, which works in the temporary folder.
            if (!String.IsNullOrEmpty(templatePdfFileName))
            {
                LogManager.Logger.LogDebug("HAS template, processing now.");
                var jobInfo = new PdfProcessorJobInformation
                {
                    PdfInputFilePath = pdfFilePath.FullName,
                    TemplatePdfFolderPath = settings.TemplatePdfFolderPath.FullName,
                    TemplatePdfFileName = templatePdfFileName,
                    IsBackground = templateIsBackground
                };

                if (File.Exists(jobInfo.TemplatePdfFilePath))
                {
                    var job = new PdfProcessorJob();
                    job.LoadFromInformation(jobInfo);
                    job.Process(settings.TemporaryFolderPath.FullName);
                   LogManager.Logger.LogDebug("Finished mergeTemplate()");
                }
                else
                {
                    LogManager.Logger.Log(string.Format("Template file '{0}' dos not exist. NOT merging templates.", jobInfo.TemplatePdfFilePath), LoggingType.Normal);
                }

            }
            else
            {
                LogManager.Logger.LogDebug("No template, doing nothing.");
            }
        }

        public static string GetTextFromPdf(FileInfo pdfFilePath)
        {
            var contenReader = new PdfContenReader(pdfFilePath);
            return contenReader.ExtractText();  
        }

        public static int GetPageCount(FileInfo pdfFilePath)
        {
            // A missing file gives 0 pages instead of an exception.
            if (File.Exists(pdfFilePath.FullName))
            {
                using (Aspose.Pdf.Document doc = new Aspose.Pdf.Document(pdfFilePath.FullName))
                {
                    if (doc != null)
                    {
                        return doc.Pages.Count;
                    }
                }
            }
            return 0;
        }

        public static string GetTextFromPdf(FileInfo tempPathToCreatePDF,FileInfo postscriptFile)
        {
           // Converts with an empty user name and no token or password blanking, reads the text,
           // then deletes the temporary PDF.
           createPdfFile("",postscriptFile,tempPathToCreatePDF, false, false);
           string text = PdfHandling.GetTextFromPdf(tempPathToCreatePDF);
           SafeFileOperations.SafeDeleteFile(tempPathToCreatePDF.FullName);
           return text;
        }

        public static void CropPdf(FileInfo pathToPdfFile)
        {
            SetAsposeLicense();
            // Each pass deletes the current second page and restarts enumeration, and the counter
            // allows at most 99 deletions. So a 5-page file keeps only page 1, a 150-page file
            // keeps 51 pages, and a 1-page file is saved unchanged.
            int maxPages = 100;
            Aspose.Pdf.Document document = new Aspose.Pdf.Document(pathToPdfFile.FullName);
            var enumerator = document.Pages.GetEnumerator();
            enumerator.MoveNext();
            while (enumerator.MoveNext() && maxPages-- > 1)
            {
                document.Pages.Delete(((Aspose.Pdf.Page)enumerator.Current).Number);
                enumerator = document.Pages.GetEnumerator();
                enumerator.MoveNext();
            }

            document.Save(pathToPdfFile.FullName);
            document.Dispose();
        }
    }
}
