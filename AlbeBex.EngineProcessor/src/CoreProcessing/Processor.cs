/*
 * Turns one PostScript print job into a PDF and delivers it. Process opens the database,
 * initializes settings and calls doProcess. doProcess takes the input from a configured file, a
 * command-line path or standard input and hands it to processFile. After that, Process trims old
 * log rows and stamps the run's log rows with the user and start time. processFile reads the
 * printing user from the PostScript header and fills the static token bag with the job's metadata;
 * it then creates, merges, stamps, size-checks and routes the PDF, sending mail where tokens or
 * settings ask for it. The token bag, the command-line arguments, _userName and _startTime carry
 * state between these steps, so processFile relies on Process having set _startTime and
 * initialized the settings first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Threading;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.Meta;
using AlbeBex.EngineProcessor.Code.PdfProcessing;
using AlbeBex.EngineProcessor.Code.Template;
using AlbeBex.EngineProcessor.Properties;
using AlbeBex.Runtime.Code.ErrorHandling;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Common.IO;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Tools;

namespace AlbeBex.EngineProcessor.Code.CoreProcessing
{
    /// <summary>
    /// Provides methods for converting Postscript files to PDF files.
    /// </summary>
    public sealed class Processor : IDisposable
    {
        /// <summary>
        /// Static, so the arguments set by the most recently constructed Processor are the ones
        /// every instance reads through CommandLineArgs.
        /// </summary>
        static String[] _commandLineArgs;

        /// <summary>
        /// Set at the start of Process. It is passed as the start time to every mail send and is
        /// the lower bound when UpdateLastProcessInfos stamps this run's log rows.
        /// </summary>
        DateTime _startTime;
        /// <summary>
        /// One token bag shared by every Processor in the process. processFile reinitializes it for
        /// each job through InitTokenBag, and all later steps read the job's metadata from it.
        /// </summary>
        static TokenBag tokenBag = new TokenBag();

        /// <summary>
        /// The settings, logger and print log all receive this same helper instance, so it is
        /// created first; Process opens it with OpenDB before any processing.
        /// </summary>
        readonly DatabaseHelper _databaseHelper;

        readonly ProcessorSettings _settings;
        readonly LogManager _logger;
        readonly PrintLogManager _printLogManager;
        /// <summary>
        /// Filled by extractUserName in processFile. It stays null if processing fails earlier,
        /// which UpdateLastProcessInfos and replaceFileNamePlaceholders both tolerate through their
        /// null checks.
        /// </summary>
        String _userName;
        /// <summary>
        /// Read from the job's metadata in processFile and passed to each mail send, so the listed
        /// files go out together with the PDF.
        /// </summary>
        List<string> _additionalFileAttachmentForEMailMessage;

        /// <summary>
        /// The three collaborators each take the DatabaseHelper, so it has to be built before them;
        /// the connection itself is opened later in Process.
        /// </summary>
        public Processor(String[] CommandLineArguments)
        {
            CommandLineArgs = CommandLineArguments;

            _databaseHelper = new DatabaseHelper();
            _settings = new ProcessorSettings(_databaseHelper);
            _logger = new LogManager(_databaseHelper, _settings);
            _printLogManager = new PrintLogManager(_databaseHelper);
        }

        /// <summary>
        /// Runs only if Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~Processor()
        {
            doDispose();
        }

        /// <summary>
        /// Stars the actual conversion process.
        /// </summary>
        public void Process()
        {
            // Taken first, so the rows logged during the run fall within UpdateLastProcessInfos,
            // which selects rows whose [DateTime] is at or after this value.
            _startTime = DateTime.Now;

            _databaseHelper.OpenDB();

            // Print out program version
            Version appVersion;
            DateTime appDate;
            String buildFlavor;
            getApplicationVersionInfo(out appVersion, out appDate, out buildFlavor);
            LogManager.Logger.LogDebug($"albebex version {appVersion} ({buildFlavor}), {appDate:g}");

            LogManager.Logger.Log("Processing started.", LoggingType.Normal);

            // Settings are initialized before doProcess because the temporary folder, default
            // folder, limits and mail addresses all come from them.
            _settings.Initialize();

            try
            {
                // Log trimming runs only when the job itself succeeded; an exception from
                // doProcess skips it.
                doProcess();
                checkAndRemoveOldLogEntries();
            }

            catch (Exception ex)
            {
                LogCentral.Current.LogError(ex);
                LogManager.Logger.Log($"Error occurred during processing: {ex.Message}{Environment.NewLine}{Environment.NewLine}~~~~~~~~~~~~~~~~~~~~{Environment.NewLine}{Environment.NewLine}{Logger.MakeTraceMessage( ex )}", LoggingType.Error);
                // Rethrown after logging so the caller still sees the failure; the finally block
                // runs in both cases.
                throw;
            }
            finally
            {
                LogManager.Logger.Log("Processing finished.", LoggingType.Normal);

                // Runs on success and failure alike. _userName may still be null here if the
                // failure happened before the PostScript header was read.
                UpdateLastProcessInfos(_userName, _startTime);
            }
        }

        /// <summary>
        /// Chooses the input in priority order: an existing file named by the
        /// inputPostScriptFilePath setting, then a path given as the third command-line argument,
        /// then standard input. Only the second and third inputs are deleted afterwards. A
        /// configured file is left in place, and its PDF is built in the settings' temporary
        /// folder.
        /// </summary>
        private void doProcess()
        {

            LogManager.Logger.Log(String.Empty, LoggingType.Normal);
            LogManager.Logger.Log("#######################################################################", LoggingType.Normal);
            LogManager.Logger.Log($"Program started.", LoggingType.Normal);


            // Path macros in the setting are expanded before the existence check below, so the
            // configured value may contain them.
            var inputPostScriptFilePath = LogCentral.ExpandFilePathMacros(ConfigurationManager.AppSettings["inputPostScriptFilePath"]);
            const string HandleFileStreamTag = "HandleFileStream";
            var handleFileSteamSetting = LogCentral.ExpandFilePathMacros(ConfigurationManager.AppSettings[HandleFileStreamTag]);

            var commandLineArgs = CommandLineArgs;
            var inputPostScriptFilePathSTDIN = String.Empty;
            // The input path must be the third argument. With two or fewer arguments the string
            // stays empty and the input falls through to standard input.
            if (commandLineArgs.Length > 2)
                inputPostScriptFilePathSTDIN = commandLineArgs[2];

            // A configured path that does not exist is ignored rather than reported, so the run
            // falls back to the command line or standard input.
            if (!string.IsNullOrEmpty(inputPostScriptFilePath) && File.Exists(inputPostScriptFilePath))
            {
                // PostScript file is given via configuration
                processFile(_settings.TemporaryFolderPath, new FileInfo(inputPostScriptFilePath));
                return;
            }

            if (inputPostScriptFilePathSTDIN != String.Empty)
            {
                // The job is processed in the folder that holds the input file, so the PDF is
                // created beside it. The finally block deletes the input even if processing
                // throws.
                try
                {
                    // PostScript file is given via command line
                    processFile(new DirectoryInfo(Path.GetDirectoryName(inputPostScriptFilePathSTDIN)), new FileInfo(inputPostScriptFilePathSTDIN));
                }
                finally
                {
                    SafeFileOperations.SafeDeleteFile(inputPostScriptFilePathSTDIN);
                }
            }
            else
            {
                // PostScript data is given via <STDIN>, need to copy to temporary file
                var temporaryFileNameWithoutExtension = Guid.NewGuid().ToString();
                // One fresh GUID names both a private folder and the file in it, so concurrent
                // runs do not collide. A GUID g gives the folder <temp>\g and the file
                // <temp>\g\g.tmp.
                var temporaryFilePath = PathHelper.Combine(_settings.TemporaryFolderPath.FullName, temporaryFileNameWithoutExtension);
                Directory.CreateDirectory(temporaryFilePath);

                inputPostScriptFilePath = PathHelper.Combine(temporaryFilePath, $"{temporaryFileNameWithoutExtension}.tmp");

                LogManager.Logger.LogDebug($"Creating temporary file '{inputPostScriptFilePath}'.");

                // Blocks until the sender closes standard input, since the whole stream is written
                // out before processing starts.
                captureStandardInputToTemporaryFile(new FileInfo(inputPostScriptFilePath));

                try
                {
                    processFile(new DirectoryInfo(temporaryFilePath), new FileInfo(inputPostScriptFilePath));
                }
                finally
                {
                    // Cleanup runs whether processFile succeeded or not: first the input file,
                    // then the folder's contents, then the folder itself with a recursive delete.
                    SafeFileOperations.SafeDeleteFile(inputPostScriptFilePath);

                    SafeFileOperations.SafeDeleteDirectoryContents(temporaryFilePath);
                    Directory.Delete(temporaryFilePath, true);
                }
            }
        }

        /// <summary>
        /// Called when the object is destroyed.
        /// </summary>
        private void doDispose()
        {
            // chance to clean up some stuff here
        }

        /// <summary>
        /// Reads one block of up to 10000 characters and returns the text after the header marker
        /// '%%For: ' up to the line end. A header line '%%For: printuser\r\n' yields 'printuser'.
        /// If the marker is not in that block, the user is 'unknown'.
        /// </summary>
        private String extractUserName(FileSystemInfo postScriptFilePath)
        {
            String postScriptContent;
            try
            {
                // Passing true lets StreamReader pick the encoding from a byte order mark when the
                // file has one.
                using (StreamReader streamReader = new StreamReader(postScriptFilePath.FullName, true))
                {
                    Char[] theArray = new Char[10001];
                    Int32 count = streamReader.Read(theArray, 0, 10000);

                    postScriptContent = new string(theArray, 0, count);
                }

                LogManager.Logger.Log($"PostScript file '{postScriptFilePath}' opened.", LoggingType.Normal);
            }
            catch (Exception ex)
            {
                LogManager.Logger.Log($"Could not open PostScript file '{postScriptFilePath}'.", String.Empty, LoggingType.Error, ex);
                // A file that cannot be opened aborts the job; the exception reaches Process,
                // which logs it and rethrows.
                throw;
            }

            int startIndex = postScriptContent.IndexOf("%%For: ");

            if (startIndex < 0)
            {
                var errorMessage = $"Could not find user name in temporary PS file: '{postScriptFilePath}'. Using 'unknown' as default user";
                LogManager.Logger.Log(errorMessage, LoggingType.Normal);
                return "unknown";
            }

            // Moves the index past the seven-character marker so that it points at the first
            // character of the name.
            startIndex += "%%For: ".Length;

            var textAfterFor = StringHelper.Right(postScriptContent, postScriptContent.Length - startIndex);

            var endIndex = textAfterFor.IndexOf('\n');

            // With no newline in the rest of the block, the remainder is taken whole. TrimEnd
            // removes the carriage return that CRLF line ends leave behind.
            var userName = endIndex < 0 ? textAfterFor : textAfterFor.Substring(0, endIndex).TrimEnd('\r');

            return userName;
        }

        /// <summary>
        /// Serializes the whole token bag, so the XML reflects the job state at this call, which in
        /// processFile comes before tokenBag.Execute runs.
        /// </summary>
        private void CopyFilesAndCreateXML(String destinationFileName, FileInfo outputPdfFilePath, RoutingUser routingUser)
        {
            // The XML is written only when the job asks for it or the setting forces it. It is
            // placed beside the PDF under the PDF's name with the extension ".xml". Failures are
            // recorded as metadata errors and do not stop delivery.
            if (tokenBag.MetadataCollection.ContainsKey(new XmlMeta().PostScriptToken) || _settings.AlwaysCreateXmlFile)
            {
                // ChangeExtension replaces only the last extension, so 'report.pdf' becomes
                // 'report.xml'. The later move and the final deletion in processFile find the file
                // by the same rule.
                String userNameXMLPath = Path.ChangeExtension(outputPdfFilePath.FullName, ".xml");

                try
                {
                    XMLHelper.Serialize(userNameXMLPath, tokenBag);
                }
                catch (Exception ex)
                {
                    // The empty token marks an error not tied to one PostScript token. It is
                    // mailed to the administrator with the other metadata errors at the end of
                    // processFile.
                    tokenBag.MetadataErrorCollection.Add(new MetaDataError(String.Empty, ex.Message));
                }
            }

        }


        /// <summary>
        /// Processes a single Postscript file.
        /// </summary>
        private void processFile(DirectoryInfo temporaryFolderPath, FileInfo postScriptFilePath)
        {
            // Must read user name first, because the output folder might depend on the printing user. 
            _userName = extractUserName(postScriptFilePath);

            // Receives the user name just extracted. Every later GetMetaData call in this method
            // reads what this call collected.
            tokenBag.InitTokenBag(_userName, postScriptFilePath, _settings, _databaseHelper);

            // Without a valid licence the job ends here, before any PDF exists; the input cleanup
            // in doProcess still runs.
            if (!LicenseManager.LicenceCheck())
                return;

            // stop processing if it is just a registration request
            // extract email-address
            // write communication-mail
            // stop processing
            if (tokenBag.MetadataCollection.ContainsKey(new RegistrationReceiverEMailAddress().PostScriptToken))
            {
                // If a registration token yields a null address, the job does not end here and
                // continues as an ordinary print.
                var emailAddress = tokenBag.GetMetaData<ErrorTolerantMailAddress>(new RegistrationReceiverEMailAddress().PostScriptToken);

                if (emailAddress != null)
                {
                    Mailing.SendRegistrationEMailMessage(_settings, emailAddress.Address);

                    return;
                }
            }

            // Read before the template branch, so the field holds this job's attachment list
            // before any mail is sent.
            _additionalFileAttachmentForEMailMessage = tokenBag.GetMetaData<List<string>>(new AdditionalFileAttachmentForEMailMessage().PostScriptToken);

            // do not create PDF but new template
            if (TemplateProcessor.DoesUserWantToCreateNewTemplate(tokenBag))
            {
                // A template request produces no PDF and skips routing, the size check and the
                // metadata error mail.
                TemplateProcessor.CreateNewTemplate(_settings, tokenBag, postScriptFilePath);

                return;
            }

            // The job's own file name wins. The configured PdfFileName is used only when the job's
            // name is null or empty after placeholder replacement.
            String destinationFileName = replaceFileNamePlaceholders(tokenBag.GetMetaData<String>(new DestinationFileName().PostScriptToken));

            if (String.IsNullOrEmpty(destinationFileName))
            {
                destinationFileName = replaceFileNamePlaceholders(_settings.PdfFileName);
            }

            // combineWithinFolder throws if the name climbs out of the temporary folder, for
            // example '..\x.pdf', so the PDF always lands inside that folder.
            tokenBag.PdfFileOutputPath = new FileInfo(combineWithinFolder(temporaryFolderPath.FullName, destinationFileName));

            // Appends rather than replaces. 'report.PDF' stays as it is because the check ignores
            // case, 'report' becomes 'report.pdf', and 'report.txt' becomes 'report.txt.pdf'.
            if (!tokenBag.PdfFileOutputPath.Extension.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
                tokenBag.PdfFileOutputPath = new FileInfo(tokenBag.PdfFileOutputPath.FullName + ".pdf");


            // lese zu entfernende Produktionsmarke aus dem TokenBag (per IPP oder PS)
            var removeProductionMeta = tokenBag.GetRemoveMetaFromPrintout();
            // Creates the PDF at its temporary path, and every later step works on this file in
            // place. The template merge below takes the z-order from the job's
            // TemplateZOrderBackground token when present, otherwise from the setting.
            PdfHandling.createPdfFile(_userName, postScriptFilePath, tokenBag.PdfFileOutputPath, removeProductionMeta, true);

            // - Check if a template should be used and merge the PDF if necessary
            if (!String.IsNullOrEmpty(tokenBag.GetMetaData<String>(new TemplatePdfFileName().PostScriptToken)))
                PdfHandling.mergePdf(tokenBag.PdfFileOutputPath, _settings, tokenBag.GetMetaData<String>(new TemplatePdfFileName().PostScriptToken), tokenBag.MetadataCollection.ContainsKey(new TemplateZOrderBackground().PostScriptToken) ? tokenBag.GetMetaData<Boolean>(new TemplateZOrderBackground().PostScriptToken) : _settings.TemplateZOrderBackground);

            // LOG PRINTOUT HOOK
            _printLogManager.Log(_userName, tokenBag.PrinterName, tokenBag.PdfFileOutputPath, tokenBag.GetMeta(new PrintPhysical().PostScriptToken) as PrintPhysical);

            TrialVersionStamper trialVersionStamper;

            // The trial stamp is applied only when this count-limit check returns non-empty text,
            // and that text is handed to the stamper.
            string retReceviedSms = new RoutingUserWorkflowProcessor(_settings, _userName).CheckHandleUserWithinCountLimit();
            if (!String.IsNullOrEmpty(retReceviedSms))
            {
                trialVersionStamper = new TrialVersionStamper(tokenBag.PdfFileOutputPath, retReceviedSms);
                trialVersionStamper.StampTrialVersionInfo(true);
            }

            LogManager.Logger.Log(String.Format("Created PDF file '{0}'.", tokenBag.PdfFileOutputPath), _userName, LoggingType.Normal);

            new RoutingUserWorkflowProcessor(_settings, _userName).CheckHandleUnknownUser();

            // get e-mail address of specified user
            RoutingUser routingUser = RoutingUser.GetActiveUserByName(_userName);

            // A missing user does not stop the job. routingUser stays null, and the PDF later goes
            // to a per-user folder under the default folder.
            if (routingUser == null)
            {
                LogManager.Logger.Log($"Did not find user '{_userName}' in database. Will move file to default folder.", _userName, LoggingType.Error);
            }

            LogManager.Logger.Log(String.Format("File successfully processed: '{0}.'", postScriptFilePath), _userName, LoggingType.Normal);

            // Check whether the file size doesn't exceed the specified maximum
            Int64 currentFileSize;

            // A missing PDF counts as within the limit, with currentFileSize set to -1, so
            // delivery still proceeds.
            if (checkFileSize(out currentFileSize, tokenBag.PdfFileOutputPath))
            {
                CopyFilesAndCreateXML(destinationFileName, tokenBag.PdfFileOutputPath, routingUser);

                // Some users do not have a destination folder and need their files within the default folder distributed via e-mail
                Boolean isRoutingDefined = false;
                // The 'bctomail' recipients token needs a routing user with an address. Otherwise
                // the request is recorded as a metadata error for the administrator mail.
                if (routingUser == null || String.IsNullOrEmpty(routingUser.EMailAddress))
                {
                    if (tokenBag.MetadataCollection.ContainsKey(new ReceiverEMailAddresses().PostScriptToken))
                    {
                        LogManager.Logger.Log($"User '{_userName}' tried to send e-mail message using 'bctomail' information but has no e-mail address in routing. Please configure the e-mail address for this user in the routing.", _userName, LoggingType.Information);

                        tokenBag.MetadataErrorCollection.Add(new MetaDataError(new ReceiverEMailAddresses().PostScriptToken, $"User '{_userName}' tried to send e-mail message using 'bctomail' information but has no e-mail address in routing. Please configure the e-mail address for this user in the routing."));
                    }
                }
                else
                    LogManager.Logger.Log(String.Format("User using e-mail address '{0}'.", routingUser.EMailAddress), _userName, LoggingType.Normal);

                // Form-feed sequences from the print job become line breaks, and the configured
                // footer follows after one newline. A null body token yields just the newline and
                // footer.
                var emailBody = $"{tokenBag.GetMetaData<String>(new EMailBody().PostScriptToken)}{Environment.NewLine}{_settings.AddedEMailSignatureFooter}".Replace(_settings.FormFeedCharacters, Environment.NewLine);

                // When RemoveMetaInfoBCBodyForFax is set, the fax body is empty. Otherwise it gets
                // the same footer and form-feed handling as the mail body.
                var emailBodyForFax = !_settings.RemoveMetaInfoBCBodyForFax
                                          ? $"{tokenBag.EMailBodyForFax}{Environment.NewLine}{_settings.AddedEMailSignatureFooter}".Replace(_settings.FormFeedCharacters, Environment.NewLine)
                                          : string.Empty;

                // Execute runs on the token bag after the XML was written above and before the P2F
                // mail and the log-info mail.
                tokenBag.Execute();
                
                Mailing.SendP2FMail(tokenBag);

                // Support recipients get the PDF with the subject 'LOGINFO: ' plus the job
                // subject. The body is the resource text filled with the logger's collected
                // information and the mail body.
                var recipientsEmailAddresses = tokenBag.GetMetaData<List<ErrorTolerantMailAddress>>(new SupportJobLogFileReceiverEMailAddress().PostScriptToken);

                if (recipientsEmailAddresses != null && recipientsEmailAddresses.Any())
                {
                    var topic = $"LOGINFO: {tokenBag.GetMetaData<String>(new EMailSubject().PostScriptToken)}";
                    var body = $"{string.Format(Resources.SR_Processor_ProcessFile_LOGINFOBodyWas, _logger.LoggingInformation, emailBody)}";

                    Mailing.SendFileByEMail(_settings, tokenBag.PdfFileOutputPath, _userName, topic, recipientsEmailAddresses, body, false, null, null, null, tokenBag.GetMetaData<ErrorTolerantMailAddress>(new ReplyToEMailAddress().PostScriptToken), false, _startTime, _additionalFileAttachmentForEMailMessage);
                }

                // Routing counts as defined only for a found user whose address is not blank; a
                // whitespace-only address sends the PDF to the default-folder branch.
                if ((routingUser != null) && (!String.IsNullOrWhiteSpace(routingUser.EMailAddress)))
                {
                    isRoutingDefined = true;
                }
                // Without a routing user who has a mail address, the PDF is moved into a subfolder
                // of the default folder named after the user. It keeps the name it was made under,
                // so a copy that folder delivery already put there is replaced, not doubled.
                if (!isRoutingDefined)
                {
                    // combineWithinFolder throws for a user name that would resolve outside the
                    // default folder, so the user folder is always inside it.
                    var userDirectoryInfo = new DirectoryInfo(combineWithinFolder(_settings.DefaultFolderPath.FullName, _userName));
                    if (!userDirectoryInfo.Exists)
                    {
                        userDirectoryInfo.Create();
                    }

                    var generatedPdfFileInfoFinal = new FileInfo(combineWithinFolder(userDirectoryInfo.FullName, tokenBag.PdfFileOutputPath.Name));


                    SafeFileOperations.SafeMoveFile(tokenBag.PdfFileOutputPath.FullName, generatedPdfFileInfoFinal.FullName);
                    // The XML file written beside the PDF goes along with it.
                    if (File.Exists(Path.ChangeExtension(tokenBag.PdfFileOutputPath.FullName, ".xml")))
                        SafeFileOperations.SafeMoveFile(Path.ChangeExtension(tokenBag.PdfFileOutputPath.FullName, ".xml"), Path.ChangeExtension(generatedPdfFileInfoFinal.FullName, ".xml"));


                    // Logged as an error even though the PDF was placed in the folder, so a
                    // missing routing shows up among the errors.
                    LogManager.Logger.Log($"Could not find (valid) routing for user '{_userName}'.", _userName, LoggingType.Error);
                    LogManager.Logger.Log($"File moved to default folder: '{generatedPdfFileInfoFinal}'.", _userName, LoggingType.Normal);
                }

            }
            else
            {
                // Over the limit, the administrator gets a mail with the job details from
                // FormatMailBody plus environment information. No XML is written and no delivery
                // happens.
                using (MailMessage emailMessage = new MailMessage())
                {
                    emailMessage.BodyEncoding = Encoding.UTF8;
                    emailMessage.Sender = emailMessage.From = _settings.SenderEMailAddress;
                    emailMessage.To.Add(_settings.AdministratorEMailAddress);

                    LogManager.Logger.Log("The file size of the generated PDF document is too big. The document will not be created.", LoggingType.Normal);

                    emailMessage.Body = String.Format(Resources.SR_Processor_processFile_TheFileSizeOfTheGeneratedPDFDocumentIsTooBig);

                    emailMessage.Body = FormatMailBody(emailMessage.Body, currentFileSize);

                    emailMessage.Body += Environment.NewLine;
                    emailMessage.Body = ProcessorSettings.AppendEnvironmentInfo(emailMessage.Body);

                    emailMessage.Subject = Resources.SR_Processor_processFile_FileSizeTooBig;

                    _settings.SendMailMessage(emailMessage);
                }

                // A routed printing user with an address gets a shorter notice without job
                // details; the same log line is written a second time.
                if (routingUser != null && !String.IsNullOrEmpty(routingUser.EMailAddress))
                {
                    using (MailMessage emailMessage = new MailMessage())
                    {
                        emailMessage.BodyEncoding = Encoding.UTF8;
                        emailMessage.Sender = emailMessage.From = _settings.SenderEMailAddress;
                        emailMessage.To.Add(routingUser.EMailAddress);

                        LogManager.Logger.Log("The file size of the generated PDF document is too big. The document will not be created.", LoggingType.Normal);

                        emailMessage.Body = String.Format(Resources.SR_Processor_processFile_TheFileSizeOfTheGeneratedPDFDocumentIsTooBig);

                        emailMessage.Subject = Resources.SR_Processor_processFile_FileSizeTooBig;

                        _settings.SendMailMessage(emailMessage);
                    }
                }
            }

            // Collects each metadata error of this job as one 'token: message' line, including
            // those added by the XML step and the 'bctomail' check above.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (MetaDataError metaDataError in tokenBag.MetadataErrorCollection)
                stringBuilder.AppendLine($"{metaDataError.PostScriptToken}: {metaDataError.ErrorMessage}");


            try
            {
                // Nothing is sent or logged when the job produced no metadata errors.
                if (stringBuilder.Length > 0)
                {
                    if (_settings.AdministratorEMailAddress != null)
                    {
                        using (MailMessage emailMessage = new MailMessage())
                        {
                            emailMessage.BodyEncoding = Encoding.UTF8;

                            emailMessage.Sender = emailMessage.From = _settings.SenderEMailAddress;
                            emailMessage.To.Add(_settings.AdministratorEMailAddress);

                            emailMessage.Body = Resources.SR_Processor_processFile_MetadataErrors;
                            // currentFileSize is the value from checkFileSize above, which is -1
                            // if the PDF was missing.
                            emailMessage.Body = FormatMailBody(emailMessage.Body, currentFileSize);

                            // NUL characters in the collected errors are written as a backslash
                            // followed by '0', so the mail body stays readable text.
                            emailMessage.Body += stringBuilder.Replace("\0", "\\0");

                            emailMessage.Subject = Resources.SR_Processor_processFile_MetadataErrors;

                            _settings.SendMailMessage(emailMessage);
                        }
                    }
                    else
                        LogManager.Logger.Log(String.Format("Errors: Meta in Postscript wrong:{0}{1}", Environment.NewLine, stringBuilder.ToString()), LoggingType.Normal);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or sending this mail is logged and swallowed, so the
                // temporary files below are still removed.
                LogManager.Logger.Log("Could not read AdministratorEMailAddress.", String.Empty, LoggingType.Normal, ex);
            }
            stringBuilder.Clear();

            // remove temporary file, e.g. PDF file
            SafeFileOperations.SafeDeleteFile(tokenBag.PdfFileOutputPath.FullName);
            // The PDF and its XML are removed from the temporary folder on every path that reaches
            // here, whether the PDF was moved, mailed or rejected as too big.
            SafeFileOperations.SafeDeleteFile(Path.ChangeExtension(tokenBag.PdfFileOutputPath.FullName, ".xml"));
        }

        /// <summary>
        /// Appends a separator line and a block of job details to the given text. With the :N
        /// format, 2048 bytes show as '2,048.00' under an English culture, and the -1 used for a
        /// missing file shows as '-1.00'.
        /// </summary>
        private String FormatMailBody(String messageBody, Int64 currentFileSize)
        {
            messageBody += Environment.NewLine;

            messageBody = messageBody + $"----{Environment.NewLine}";
            messageBody = messageBody + $"Printing user: '{_userName}'," + Environment.NewLine;
            messageBody = messageBody + $"Printing date: {DateTime.Now}," + Environment.NewLine;
            messageBody = messageBody + $"Printing file: '{tokenBag.PdfFileOutputPath.FullName}'," + Environment.NewLine;
            messageBody = messageBody + $"Printer: '{tokenBag.PrinterName}'," + Environment.NewLine;
            messageBody = messageBody + $"File size: {currentFileSize:N} bytes," + Environment.NewLine;
            messageBody = messageBody + $"Allowed maximum file size: {_settings.MaximumFileSizeInKBytes:N} kbytes." + Environment.NewLine;

            messageBody += Environment.NewLine;
            return messageBody;
        }

        /// <summary>
        /// Sends the PDF according to the routing user. With a 'bctomail' recipients token, the PDF
        /// goes to all of them and the sender may get a confirmation. Without that token, the PDF
        /// goes to the user's own address and IsFax is cleared. isRoutingDefined is true only when
        /// the user exists with a non-blank address.
        /// </summary>
        private void SendFileToUser(out Boolean isRoutingDefined, RoutingUser routingUser, string emailBody, string emailBodyForFax)
        {
            #region Find Routing

            if ((routingUser != null) && (!String.IsNullOrWhiteSpace(routingUser.EMailAddress)))
            {
                isRoutingDefined = true;

                if (tokenBag.MetadataCollection.ContainsKey(new ReceiverEMailAddresses().PostScriptToken))
                {
                    String mailmessage = Mailing.SendEMailMessagesToAllRecipients(
                        _settings, 
                        tokenBag.GetMetaData<List<ErrorTolerantMailAddress>>(new ReceiverEMailAddresses().PostScriptToken), 
                        tokenBag.PdfFileOutputPath, 
                        _userName, 
                        tokenBag.GetMetaData<String>(new EMailSubject().PostScriptToken), 
                        emailBody, 
                        tokenBag.EMailSubjectForFax, 
                        emailBodyForFax, 
                        tokenBag.GetMetaData<ErrorTolerantMailAddress>(new FromEMailAddress().PostScriptToken), 
                        tokenBag.GetMetaData<List<ErrorTolerantMailAddress>>(new CcToEMailAddress().PostScriptToken), 
                        tokenBag.GetMetaData<List<ErrorTolerantMailAddress>>(new BccToEMailAddress().PostScriptToken), 
                        tokenBag.GetMetaData<ErrorTolerantMailAddress>(new ReplyToEMailAddress().PostScriptToken), 
                        tokenBag.IsFax, 
                        _startTime, 
                        _additionalFileAttachmentForEMailMessage);

                    // The confirmation sent to the sender is the text returned by
                    // SendEMailMessagesToAllRecipients, two newlines, then the mail body.
                    mailmessage = mailmessage + Environment.NewLine + Environment.NewLine + emailBody;

                    // The SendSuccessEMailMessageToSender setting takes precedence; the per-job
                    // SendCopyToPrintingUser token is read only when the setting is off.
                    if (_settings.SendSuccessEMailMessageToSender)
                    {
                        LogManager.Logger.Log("Notify sender", _userName, LoggingType.Normal);

                        Mailing.SendFileByEMail(_settings, tokenBag.PdfFileOutputPath, _userName, tokenBag.GetMetaData<String>(new EMailSubject().PostScriptToken), null, mailmessage, true, null, null, null, tokenBag.GetMetaData<ErrorTolerantMailAddress>(new ReplyToEMailAddress().PostScriptToken), false, _startTime, _additionalFileAttachmentForEMailMessage);
                    }
                    else
                    {
                        if (tokenBag.GetMetaData<Boolean>(new SendCopyToPrintingUser().PostScriptToken))
                        {
                            LogManager.Logger.Log("Sender requested copy", _userName, LoggingType.Normal);
                            Mailing.SendFileByEMail(_settings, tokenBag.PdfFileOutputPath, _userName, tokenBag.GetMetaData<String>(new EMailSubject().PostScriptToken), null, mailmessage, true, null, null, null, tokenBag.GetMetaData<ErrorTolerantMailAddress>(new ReplyToEMailAddress().PostScriptToken), false, _startTime, _additionalFileAttachmentForEMailMessage);
                        }
                        else
                        {
                            LogManager.Logger.Log("Notify sender DISABLED", _userName, LoggingType.Normal);
                        }
                    }

                }
                else
                {
                    if (!String.IsNullOrEmpty(routingUser.EMailAddress))
                    {
                        LogManager.Logger.Log($"Sending e-mail message to the printing user '{_userName}'.", _userName, LoggingType.Normal);

                        // An empty body is replaced by the signature footer alone, so the mail to
                        // the user is never sent without text.
                        if (String.IsNullOrEmpty(emailBody))
                            emailBody = _settings.AddedEMailSignatureFooter;

                        Mailing.SendFileByEMail(_settings, tokenBag.PdfFileOutputPath, _userName, tokenBag.GetMetaData<String>(new EMailSubject().PostScriptToken), null, emailBody, false, tokenBag.GetMetaData<ErrorTolerantMailAddress>(new FromEMailAddress().PostScriptToken), tokenBag.GetMetaData<List<ErrorTolerantMailAddress>>(new CcToEMailAddress().PostScriptToken), tokenBag.GetMetaData<List<ErrorTolerantMailAddress>>(new BccToEMailAddress().PostScriptToken), tokenBag.GetMetaData<ErrorTolerantMailAddress>(new ReplyToEMailAddress().PostScriptToken), false, _startTime, _additionalFileAttachmentForEMailMessage);
                    }
                    // Cleared on this path even when no mail was sent, so anything reading
                    // tokenBag.IsFax afterwards sees the job as not a fax.
                    tokenBag.IsFax = false;
                }
            }
            else
            {
                isRoutingDefined = false;
            }

            
            #endregion
        }


        /// <summary>
        /// Resolves relativePath against baseFolderPath and throws IOException unless the result is
        /// the folder itself or lies inside it. With base 'C:\out\job', 'a.pdf' gives
        /// 'C:\out\job\a.pdf', while '..\a.pdf' resolves to 'C:\out\a.pdf' and throws.
        /// '..\job2\a.pdf' also throws, because the prefix test requires a separator after the
        /// base. Case is ignored.
        /// </summary>
        private static String combineWithinFolder(String baseFolderPath, String relativePath)
        {
            // Trailing separators are trimmed, so a base of 'C:\out\job\' compares the same as
            // 'C:\out\job'.
            var basePath = Path.GetFullPath(baseFolderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullPath = Path.GetFullPath(PathHelper.Combine(baseFolderPath, relativePath));

            if (!fullPath.Equals(basePath, StringComparison.OrdinalIgnoreCase) &&
                !fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                throw new IOException($"Path '{relativePath}' resolves outside of folder '{baseFolderPath}'.");

            return fullPath;
        }

        /// <summary>
        /// Replaces bracketed tokens with current values. Matching is case-sensitive: '[MM]' is the
        /// month, '[mm]' the minute, and '[hh]' the 24-hour hour. 'Scan_[un]_[hh][mm]' for user
        /// 'printuser' at 14:05 becomes 'Scan_printuser_1405'. Null or empty input comes back
        /// unchanged so the caller can fall back to the configured name.
        /// </summary>
        String replaceFileNamePlaceholders(String fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return fileName;

            String processedFileName = fileName;

            processedFileName = processedFileName.Replace("[yyyy]", DateTime.Now.ToString("yyyy"));
            processedFileName = processedFileName.Replace("[MM]", DateTime.Now.ToString("MM"));
            processedFileName = processedFileName.Replace("[dd]", DateTime.Now.ToString("dd"));
            processedFileName = processedFileName.Replace("[hh]", DateTime.Now.ToString("HH"));
            processedFileName = processedFileName.Replace("[mm]", DateTime.Now.ToString("mm"));
            processedFileName = processedFileName.Replace("[ss]", DateTime.Now.ToString("ss"));
            // A null user name is replaced by an empty string instead of causing an exception.
            processedFileName = processedFileName.Replace("[un]", _userName ?? String.Empty);
            processedFileName = processedFileName.Replace("[sn]", Environment.MachineName);

            processedFileName = processedFileName.Replace("[pid]", System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
            processedFileName = processedFileName.Replace("[tid]", Thread.CurrentThread.ManagedThreadId.ToString());

            // Every '[guid]' occurrence gets the same value, because Replace inserts the one
            // generated string everywhere.
            processedFileName = processedFileName.Replace("[guid]", Guid.NewGuid().ToString("D"));

            return processedFileName;
        }

        #region STDIN

        /// <summary>
        /// Replaces any existing file at the path with the full text of standard input. ReadToEnd
        /// returns only when the input stream ends, so the process waits here until the sender
        /// closes it.
        /// </summary>
        private void captureStandardInputToTemporaryFile(FileInfo temporaryPostScriptFilePath)
        {
            try
            {
                SafeFileOperations.SafeDeleteFile(temporaryPostScriptFilePath.FullName);

                using (StreamWriter streamWriter = new StreamWriter(temporaryPostScriptFilePath.FullName))
                {
                    LogManager.Logger.Log($"Waiting to read input from <STDIN>...", LoggingType.Normal);

                    var streamReader = new StreamReader(Console.OpenStandardInput());
                    streamWriter.Write(streamReader.ReadToEnd());

                    streamWriter.Flush();
                    streamWriter.Close();
                    streamReader.Close();
                }

                LogManager.Logger.Log($"Created temporary PostScript file ''{temporaryPostScriptFilePath}'.", LoggingType.Normal);
            }
            catch (Exception ex)
            {
                LogManager.Logger.Log($"Could not create temporary PostScript file '{temporaryPostScriptFilePath}'.", String.Empty, LoggingType.Error, ex);
                // Rethrown so the job stops; doProcess does not reach processFile for this input.
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Keeps roughly the newest MaximumNumberOfLogLines rows of EVENTS, judged by ID rather
        /// than by row count. With a highest ID of 12000 and a limit of 10000, rows with an ID
        /// below 2000 are deleted; with a highest ID of 8000, nothing is deleted. Gaps in the IDs
        /// leave fewer rows than the limit.
        /// </summary>
        private void checkAndRemoveOldLogEntries()
        {
            var guardian = new RetryCounter(_logger.RetryQueue.Settings, _logger.RetryQueue);
            guardian.Guard(delegate(object state)
                                {
                                    LogManager.Logger.Log($"Clear log file. Delete all log lines up to {_settings.MaximumNumberOfLogLines} lines.", LoggingType.Normal);

                                    Object sqlResult = _databaseHelper.ExecuteValue("select top 1 ID from EVENTS order by ID desc");
                                    var intResult = ConvertHelper.ToInt32(sqlResult);

                                    LogManager.Logger.Log($"Highest ID = {intResult}", LoggingType.Normal);

                                    // The check comes before the subtraction is used, so a table
                                    // whose highest ID is below the limit ends the delegate with
                                    // nothing deleted.
                                    if (intResult - _settings.MaximumNumberOfLogLines < 0)
                                    {
                                        LogManager.Logger.Log($"Nothing to delete. {_settings.MaximumNumberOfLogLines} lines allowed but just {intResult} lines in log.", LoggingType.Normal);
                                        return null;
                                    }

                                    var maxLogEntryID = intResult - _settings.MaximumNumberOfLogLines;

                                    // maxLogEntryID is an integer computed here, so it goes
                                    // straight into the SQL text. 'DELETE * FROM' is the Access
                                    // form of the statement sent over OleDb.
                                    var sql = $"DELETE * FROM EVENTS WHERE ID < {maxLogEntryID}";

                                    try
                                    {
                                        _databaseHelper.ExecuteNonQuery(sql);
                                    }
                                    catch (OleDbException e)
                                    {
                                        // A failing delete is logged and ignored, so log trimming
                                        // does not fail the run.
                                        LogManager.Logger.Log($"Ignoring OleDbException while deleting old log files with SQL '{sql}'.", LoggingType.Normal, e);
                                    }

                                    LogManager.Logger.Log($"All lines having an ID lower than {maxLogEntryID} have been deleted.", LoggingType.Normal); ;
                                    return null;
                                }, true);

            // Waits until the retry queue has finished its work, so any work the guard queued is
            // done before the method returns.
            _logger.RetryQueue.ProcessAndWaitUntilQueueFinished();
        }

        /// <summary>
        /// Stamps every EVENTS row whose [DateTime] is at or after processStartDate with the user
        /// and a process ID built from that time.
        /// </summary>
        private void UpdateLastProcessInfos(String user, DateTime processStartDate)
        {
            // The 'u' format gives a sortable 'yyyy-MM-dd HH:mm:ssZ' string. Dropping 'Z' and
            // wrapping the result in '#' gives the form that the Access dialect over OleDb reads
            // as a date literal.
            String processID = "#" + (processStartDate.ToString("u"))
                .Replace("Z", "") + "#";

            // Single quotes in the user name are doubled so the name stays one SQL string literal.
            // The process ID is stored as quoted text in ProcessID but used unquoted as a date in
            // the WHERE clause.
            String sql = String.Format("Update EVENTS " +
                                        "SET UserID = '{0}'," +
                                            "ProcessID = '{1}' " +
                                            "WHERE [DateTime] >= {1}", (user ?? String.Empty).Replace("'", "''"), processID);
            try
            {
                _databaseHelper.ExecuteNonQuery(sql);
            }
            catch (OleDbException e)
            {
                // A failed update is logged and swallowed because this runs from Process's finally
                // block, where a new exception would replace the original one.
                LogManager.Logger.Log($"Error updating userID based on processTimeStamp: '{sql}'.", LoggingType.Normal, e);
            }
        }

        /// <summary>
        /// Reports the executing assembly's version and uses the last write time of the assembly
        /// file as its date; the flavor is always 'RELEASE'.
        /// </summary>
        private static void getApplicationVersionInfo(out Version appVersion, out DateTime appDate, out String buildFlavor)
        {
            // This indicates a RELEASE build (as opposed to a DEBUGGING build)
            buildFlavor = "RELEASE";

            // Just in case it's needed - version
            appVersion = Assembly.GetExecutingAssembly().GetName().Version;

            // Just in case it's needed - date
            appDate = File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);
        }

        private bool checkFileSize(out Int64 currentFileSize, FileInfo filePath)
        {
            // Refresh re-reads the file state, because the FileInfo was created before the PDF was
            // written and may otherwise report stale Exists and Length values.
            filePath.Refresh();

            if (filePath.Exists)
            {
                currentFileSize = filePath.Length;

                // The size in kbytes is rounded down. Example: 3,145,728 bytes gives 3072 kbytes,
                // which passes a limit of 3072 and fails one of 3071.
                Int64 currentFileSizeInKBytes = currentFileSize;
                currentFileSizeInKBytes /= 1024;

                if (currentFileSizeInKBytes > _settings.MaximumFileSizeInKBytes)
                {
                    LogManager.Logger.Log(
                        String.Format(
                            "File '{0}' to print is {1} kbytes in size and exceeds the maximum allowed file size of '{2}' kbytes.",
                            filePath.Name, currentFileSizeInKBytes, _settings.MaximumFileSizeInKBytes),
                        LoggingType.Information);
                    return false;
                }
                return true;
            }
            // A missing file returns true with size -1, so the caller treats it as within the
            // limit.
            currentFileSize = -1;
            return true;
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Called by the user when the object is no longer needed.
        /// </summary>
        public void Dispose()
        {
            // Clean up here.
            doDispose();

            // Tell the garbace collector that no further need to process the object.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The constructor uses this setter. Because the backing field is static, a later Processor
        /// replaces the arguments seen by earlier ones.
        /// </summary>
        public static String[] CommandLineArgs
        {
            get { return _commandLineArgs; }
            set { _commandLineArgs = value; }
        }

        /// <summary>
        /// Exposes the same helper that the settings, logger and print log use.
        /// </summary>
        public DatabaseHelper DatabaseHelper
        {
            get { return _databaseHelper; }
        }

        /// <summary>
        /// Static accessor to the shared token bag, which holds the metadata of the job most
        /// recently passed to InitTokenBag.
        /// </summary>
        public static TokenBag TokenBag
        {
            get { return tokenBag; }
        }

        #endregion
    }
}
