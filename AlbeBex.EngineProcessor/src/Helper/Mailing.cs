/*
 * Builds e-mail messages that carry a produced PDF file and related files, and sends each through
 * ProcessorSettings.SendMailMessage. There are two paths. In the first,
 * SendEMailMessagesToAllRecipients takes explicit parameters, turns fax numbers into gateway
 * addresses, and hands everything to SendFileByEMail, which builds and sends a single message. In
 * the second, SendP2FMail reads everything from a TokenBag's metadata. CreateMail fills in the
 * subject, body and attachments, AddressMail sets the addresses, and SaveAttachments copies the
 * attachments into folders. The message is then sent once, and PrepareThenSendFax reuses that same
 * message for each fax receiver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using System.Linq;
using AlbeBex.Runtime.Code.Licensing;
using AlbeBex.EngineProcessor.Properties;
using AlbeBex.EngineProcessor.Code.Meta;
using Zeta.EnterpriseLibrary.Tools;
using Environment = System.Environment;

namespace AlbeBex.EngineProcessor.Code.Helper
{
    public static class Mailing
    {
        /// <summary>
        /// Picks the fax or the e-mail subject and body, rewrites fax receivers in place, logs the
        /// addresses it finds, and delegates sending to SendFileByEMail. It returns a resource
        /// text, with one formatted line appended for each receiver whose address has an at sign
        /// after its first character. If the receiver list is null or empty, nothing is sent and
        /// only the base text comes back. Exceptions are not caught here; they propagate after the
        /// end marker is logged.
        /// </summary>
        public static string SendEMailMessagesToAllRecipients(ProcessorSettings settings,
                                                       List<ErrorTolerantMailAddress> receiverEMailAddresses,
                                                       FileSystemInfo pdfFilePath,
                                                       string userName,
                                                       string emailSubjectForEMail,
                                                       string emailBodyForEMail,
                                                       string emailSubjectForFax,
                                                       string emailBodyForFax,
                                                       ErrorTolerantMailAddress fromEmailAddress,
                                                       List<ErrorTolerantMailAddress> ccEMailAddress,
                                                       List<ErrorTolerantMailAddress> bccEMailAddress,
                                                       ErrorTolerantMailAddress replyToEMailAddress,
                                                       bool isFax,
                                                       DateTime? startTime,
                                                       List<string> additionalFileAttachmentForEMailMessage)
        {
            LogManager.Logger.Log("--------- E-mail delivery start. --------", LoggingType.Normal);
            // Supplies FaxReplacements, which normalises each fax number before the gateway suffix
            // is appended. A new instance is created on every call.
            var s = new InternalSettings();

            try
            {
                // Base text of the return value. Each receiver accepted in the loop below appends
                // one formatted line to it.
                var result = Resources.SR_Processor_SendEMailMessagesToAllRecipients_EmailMessageWasSentTo;

                string realEMailSubject;
                string realEMailBody;

                // Special treatment for faxing.
                if (isFax)
                {
                    realEMailBody = emailBodyForFax;
                    realEMailSubject = emailSubjectForFax;

                    // Convert fax numbers to valid e-mail addresses.
                    foreach (var originalRecipientAddress in receiverEMailAddresses ?? new List<ErrorTolerantMailAddress>())
                    {
                        LogManager.Logger.Log(string.Format("       Detected fax receiver (with NEW fax method): '{0}'.", originalRecipientAddress.Address), userName, LoggingType.Normal);

                        // Normalise fax numbers.
                        var normalisedFaxNumber = s.FaxReplacements.Replace(originalRecipientAddress.Address);
                        // Overwrites the Address of the caller's own list items. For example, a
                        // normalised number 12345 becomes "12345", an at sign and then
                        // FaxGatewaySuffix. The rewritten entries then pass the at-sign checks
                        // here and in SendFileByEMail.
                        originalRecipientAddress.Address = string.Format("{0}@{1}",
                                                      normalisedFaxNumber,
                                                      settings.FaxGatewaySuffix);
                        LogManager.Logger.Log(string.Format("       Generated the fax number '{0}'.", originalRecipientAddress.Address), userName, LoggingType.Normal);
                    }

                    // After checking all fax addresses, check whether an alternative from address was defined, e.g. a ticketing system account.
                    if (!string.IsNullOrEmpty(settings.FaxSenderAddress)
                        && settings.FaxSenderAddress.IsValidEMailAddress())
                    {
                        // The incoming fromEmailAddress is replaced only when FaxSenderAddress is
                        // non-empty and passes IsValidEMailAddress. The new address gets an empty
                        // display name.
                        LogManager.Logger.Log(string.Format("       Using the alternative fax sender address '{0}'.", settings.FaxSenderAddress), userName, LoggingType.Normal);
                        fromEmailAddress = new ErrorTolerantMailAddress(settings.FaxSenderAddress, string.Empty);
                    }
                    else
                    {
                        LogManager.Logger.Log("       No alternative fax sender address found.", userName, LoggingType.Normal);
                    }
                }
                else
                {
                    // Normal, non-fax mail.
                    realEMailBody = emailBodyForEMail;
                    realEMailSubject = emailSubjectForEMail;
                }

                // With a null or empty receiver list, SendFileByEMail is not called at all. No
                // mail goes out, not even the fallback to the routing user.
                if (receiverEMailAddresses != null && receiverEMailAddresses.Any())
                {
                    foreach (var receiver in receiverEMailAddresses)
                    {
                        // IndexOf("@") > 0 needs an at sign that is not the first character, so
                        // "@x" and "12345" are rejected. A rejected entry stays in the list and is
                        // only logged here; SendFileByEMail removes it with the complementary
                        // test.
                        if (receiver.Address.IndexOf("@") > 0)
                            // distribute e-mail, as long as it's an e-email address.
                            result += string.Format(Resources.SR_Processor_SendEMailMessagesToAllRecipients_Email, receiver.Address, receiver);
                        else
                        {
                            // else do nothing.
                            LogManager.Logger.Log(string.Format("       Given recipient is neither e-mail address nor fax number: '{0}'.\\nPlease check meta information.", receiver.Address), userName, LoggingType.Normal);
                        }
                    }

                    // These checks only log. The actual choice of From, CC, BCC and Reply-To
                    // happens in SendFileByEMail.
                    if (fromEmailAddress != null && !string.IsNullOrWhiteSpace(fromEmailAddress.ToString()))
                        LogManager.Logger.Log(string.Format("       Found FROM e-mail address: '{0}'.", fromEmailAddress), userName, LoggingType.Normal);

                    if (ccEMailAddress != null)
                        ccEMailAddress.ToList().ForEach(ccAddress => LogManager.Logger.Log(string.Format("       Found CC e-mail '{0}'.", ccAddress.Address), userName, LoggingType.Normal));

                    if (bccEMailAddress != null)
                        bccEMailAddress.ToList().ForEach(bccAddress => LogManager.Logger.Log(string.Format("       Found BCC e-mail: '{0}'.", bccAddress.Address), userName, LoggingType.Normal));

                    if (replyToEMailAddress != null && !string.IsNullOrWhiteSpace(replyToEMailAddress.ToString()))
                        LogManager.Logger.Log(string.Format("       Found REPLY-TO e-mail address: '{0}'.", replyToEMailAddress), userName, LoggingType.Normal);
                    else
                        if (fromEmailAddress != null && !string.IsNullOrWhiteSpace(fromEmailAddress.ToString()))
                            LogManager.Logger.Log(string.Format("       Not found REPLY-TO e-mail address but FROM e-mail address: '{0}'.", fromEmailAddress), userName, LoggingType.Normal);

                    // sendCopyToPrintingUser is passed as false on this path, so the printing user
                    // never gets an added To entry or the final sent log line.
                    SendFileByEMail(settings, pdfFilePath, userName,
                        realEMailSubject,
                        receiverEMailAddresses, realEMailBody, false,
                        fromEmailAddress, ccEMailAddress, bccEMailAddress,
                        replyToEMailAddress, isFax, startTime, additionalFileAttachmentForEMailMessage);
                }
                return result;
            }
            finally
            {
                // Runs on success and on exception alike, so every start marker in the log has a
                // matching end marker.
                LogManager.Logger.Log("--------- E-mail delivery end. ----------", userName, LoggingType.Normal);
            }
        }

        /// <summary>
        /// Builds and sends one message. The routing user named by userName is the identity behind
        /// Sender, From and the fallback recipient. The body and subject fall back to configured
        /// texts. The PDF, an optional companion XML file and any extra files are attached. The
        /// method returns without sending if no active routing user matches userName.
        /// </summary>
        public static void SendFileByEMail(ProcessorSettings settings, FileSystemInfo filePath, string userName,
            string emailSubject, List<ErrorTolerantMailAddress> receiverEMailAddress, string emailBody, bool sendCopyToPrintingUser,
            ErrorTolerantMailAddress fromEMailAddress,
            List<ErrorTolerantMailAddress> ccEMailAddress,
            List<ErrorTolerantMailAddress> bccEMailAddress,
            ErrorTolerantMailAddress replyToEMailAddress,
            bool isFax, DateTime? startTime, List<string> additionalFileAttachmentForEMailMessage)
        {
            #region Recipient checking

            // Filters in place, so the caller's list loses its invalid entries too. That list is
            // what the empty check further down sees.
            if (receiverEMailAddress != null)
            {
                // Filter out receivers without an e-mail address.
                RemoveInvalidMailAddressesFromList(receiverEMailAddress, userName);
            }

            #endregion

            // Unknown or inactive user: the method returns silently, with no mail and no log
            // entry.
            var recipient = RoutingUser.GetActiveUserByName(userName);

            // Do not send anything if the routing user is unknown.
            if (recipient == null)
                return;

            // Transfer sent FROM mail address into user recipient.
            if (fromEMailAddress != null && !string.IsNullOrWhiteSpace(fromEMailAddress.ToString()))
            {
                // From here on, the recipient object carries the FROM address and name. The
                // fallback To, the Sender, the From in the else branch and the copy entry all use
                // these overwritten values.
                recipient.EMailAddress = fromEMailAddress.Address;
                recipient.FullName = fromEMailAddress.DisplayName;
            }

            string recipientBody;

            // Prepare recipientBody. Possibly use empty one.
            if (isFax && settings.RemoveMetaInfoBCBodyForFax)
                recipientBody = string.Empty;
            else if (string.IsNullOrEmpty(emailBody))
                recipientBody = string.Format(Resources.SR_Processor_SendFileByEMail_ReceivedMailed, settings.AddedEMailSignatureFooter, recipient.FullName, startTime, DateTime.Now.ToString("yyyyMMdd-HHmmss"));
            else
                recipientBody = emailBody;

            string recipientSubject;
            // Try to determine e-mail subject.
            if (isFax && settings.RemoveMetaInfoBCSubjectForFax)
                recipientSubject = string.Empty;
            else if (string.IsNullOrEmpty(emailSubject))
                recipientSubject = settings.EMailSubject;
            else
                recipientSubject = emailSubject;

            LogManager.Logger.Log(string.Format("Using subject: '{0}'.", recipientSubject), userName, LoggingType.Normal);
            LogManager.Logger.Log(string.Format("Using body: '{0}'.", recipientBody), userName, LoggingType.Normal);
            LogManager.Logger.Log(string.Format("Preparing mail for printing user: '{0}'.", recipient.FullName), userName, LoggingType.Normal);

            using (var message = new MailMessage())
            {
                message.BodyEncoding = Encoding.UTF8;

                // Removes line breaks, tabs and backspaces so that the subject stays on one header
                // line.
                var finalSubject = RemoveEscapeCharsFromString(recipientSubject);
                LogManager.Logger.Log(string.Format("About to send e-mail message with subject '{0}'.", finalSubject), userName, LoggingType.Normal);
                message.Subject = finalSubject;

                // The PDF is attached unconditionally. Unlike CreateMail, there is no File.Exists
                // check first.
                message.Attachments.Add(new Attachment(filePath.FullName));

                // Reached when no receivers were given, or when all of them were filtered out
                // above. The mail then goes only to the routing user.
                if (receiverEMailAddress == null || (receiverEMailAddress != null && !receiverEMailAddress.Any()))
                {
                    // Only send to the routing recipient if no receiver exists.
                    LogManager.Logger.Log(string.Format("No specific recipient given. Recipient (routing): '{0}'.", recipient.EMailAddress), userName, LoggingType.Normal);
                    LogManager.Logger.Log(string.Format("Hence using sender from settings table: {0} ({1}).", settings.SenderEMailAddress.Address, settings.SenderEMailAddress.DisplayName), userName, LoggingType.Normal);

                    message.Sender = settings.SenderEMailAddress;
                    // Test whether FROM address has been overridden using any route.
                    if (fromEMailAddress == null || (fromEMailAddress != null && string.IsNullOrWhiteSpace(fromEMailAddress.ToString())))
                    {
                        message.From = settings.SenderEMailAddress;
                    }
                    else
                    {
                        message.From = new MailAddress(recipient.EMailAddress, recipient.FullName);
                    }
                    message.To.Add(new MailAddress(recipient.EMailAddress, recipient.FullName));
                }
                else
                {
                    // With receivers present, Sender is the configured address only when
                    // AlwaysUseSenderEMail is set. Otherwise it is the routing user, possibly
                    // overwritten by FROM.
                    if (settings.AlwaysUseSenderEMail)
                    {
                        message.Sender = new MailAddress(settings.SenderEMailAddress.Address, settings.SenderEMailAddress.DisplayName);
                        LogManager.Logger.Log(string.Format("Setting demands using sender e-mail address from settings (value 6 and 7):{0} ({1}).", settings.SenderEMailAddress.Address, settings.SenderEMailAddress.DisplayName), userName, LoggingType.Normal);
                    }
                    else
                        message.Sender = new MailAddress(recipient.EMailAddress, recipient.FullName);

                    // In this branch From always equals Sender.
                    message.From = message.Sender;

                    AddReceiversToMessageObject(message, receiverEMailAddress, settings, userName);

                    if (sendCopyToPrintingUser)
                    {
                        var copy = string.Format(Resources.SR_Processor_SendFileByEMail_Copy, recipient.FullName);
                        message.To.Add(new MailAddress(recipient.EMailAddress, copy));
                    }
                    else
                        LogManager.Logger.Log("No copy for creator requested.", userName, LoggingType.Normal);
                }

                message.Body = recipientBody;

                if (ccEMailAddress != null)
                    ccEMailAddress.ForEach(ccAddress => message.CC.Add(new MailAddress(ccAddress.Address, ccAddress.DisplayName)));

                if (bccEMailAddress != null)
                    bccEMailAddress.ForEach(bccAddress => message.Bcc.Add(new MailAddress(bccAddress.Address, bccAddress.DisplayName)));

                // Looks for a file with the PDF's path and an .xml extension. For example,
                // out\doc.pdf leads to out\doc.xml. Doubled backslashes are collapsed before
                // attaching.
                string xmlAttachment = Path.ChangeExtension(filePath.FullName, ".xml");
                if (File.Exists(xmlAttachment))
                {
                    xmlAttachment = xmlAttachment.Replace("\\\\", "\\");
                    message.Attachments.Add(new Attachment(xmlAttachment));
                    LogManager.Logger.Log(string.Format("Attached xml file '{0}'.", xmlAttachment), userName, LoggingType.Normal);
                }
                // Extra attachments are not checked for existence here, whereas CreateMail skips
                // missing ones.
                if (additionalFileAttachmentForEMailMessage != null)
                {
                    foreach (var attachment in additionalFileAttachmentForEMailMessage)
                    {
                        var realLocalAttachment = attachment.Replace("\\\\", "\\");
                        message.Attachments.Add(new Attachment(realLocalAttachment));
                        LogManager.Logger.Log(string.Format("Attached file '{0}'.", realLocalAttachment), userName, LoggingType.Normal);
                    }
                }

                // Reply-To is set only when AlwaysUseSenderEMail is off. The explicit Reply-To
                // address is preferred, then the FROM address; if neither is set, the list stays
                // empty.
                if (!settings.AlwaysUseSenderEMail)
                {
                    // Set reply-to address as from address if existent while sender address stays at e-mai collector address.
                    if (replyToEMailAddress != null && !string.IsNullOrWhiteSpace(replyToEMailAddress.ToString()))
                        message.ReplyToList.Add(new MailAddress(replyToEMailAddress.Address, replyToEMailAddress.DisplayName));
                    else
                    {
                        if (fromEMailAddress != null && !string.IsNullOrWhiteSpace(fromEMailAddress.ToString()))
                            message.ReplyToList.Add(new MailAddress(fromEMailAddress.Address, fromEMailAddress.DisplayName));
                    }
                }

                // Send mail.
                settings.SendMailMessage(message);
            }

            // Only logs. The caller shown here passes false, so this line is not reached on that
            // path.
            if (sendCopyToPrintingUser)
            {
                LogManager.Logger.Log(string.Format("E-mail message sent to '{0}', e-mail address '{1}', using e-mail server '{2}'.", recipient.FullName, recipient.EMailAddress, settings.SmtpServerName), userName, LoggingType.Normal);
            }
        }

        /// <summary>
        /// Removes each recipient from list, which has an invalid mail address, e.g. if it is not an address at all.
        /// </summary>
        /// <remarks>
        /// This change does not have any side effect on fax senders, since fax addresses
        /// get their at signs added within send mail method.
        /// </remarks>
        /// <param name="receiverEMailAddress">The list to filter in place.</param>
        private static void RemoveInvalidMailAddressesFromList(List<ErrorTolerantMailAddress> receiverEMailAddress, string userName)
        {
            // Removal takes two passes. Removing from a List<T> while a foreach walks it would
            // throw InvalidOperationException.
            var addressesToBeRemoved = new List<ErrorTolerantMailAddress>();
            foreach (var address in receiverEMailAddress)
            {
                // < 1 is the exact complement of the > 0 test in SendEMailMessagesToAllRecipients.
                // A missing at sign (-1) and a leading one (0) are both removed.
                if (address.Address.IndexOf("@") < 1)
                {
                    LogManager.Logger.Log(string.Format("Recipient '{0}' is not an e-mail address. Not sending.", address.Address), userName,
                        LoggingType.Normal);
                    addressesToBeRemoved.Add(address);
                }
                else
                {
                    LogManager.Logger.Log(string.Format("Given e-mail recipient: '{0}'.", address.Address), userName,
                        LoggingType.Normal);
                }
            }
            foreach (var address in addressesToBeRemoved)
            {
                receiverEMailAddress.Remove(address);
            }
        }

        /// <summary>
        /// All receivers are logged first and then added to To. A MailAddress constructor that
        /// rejects an address throws FormatException partway through the adding pass, and the
        /// exception is not caught here.
        /// </summary>
        private static void AddReceiversToMessageObject(MailMessage message, List<ErrorTolerantMailAddress> receiverEMailAddress, ProcessorSettings settings, string userName)
        {
            receiverEMailAddress.ForEach(receiver =>
                                             {
                                                 LogManager.Logger.Log(
                                                     string.Format("E-mail message to be sent to '{0}', e-mail address '{1}' using e-mail server '{2}'.",
                                                                   receiver.DisplayName, receiver.Address,
                                                                   settings.SmtpServerName), userName, LoggingType.Normal
                                                         );

                                             });
            receiverEMailAddress.ForEach(
                receiver => message.To.Add(new MailAddress(receiver.Address, receiver.DisplayName)));
        }

        /// <summary>
        /// Environment.NewLine is removed first, then any lone CR or LF, then tabs and backspaces.
        /// For example, "A\r\nB\tC" becomes "ABC".
        /// </summary>
        private static string RemoveEscapeCharsFromString(string str)
        {
            str = str.Replace(Environment.NewLine, string.Empty);
            str = str.Replace('\r'.ToString(), string.Empty);
            str = str.Replace('\n'.ToString(), string.Empty);
            str = str.Replace('\t'.ToString(), string.Empty);
            str = str.Replace('\b'.ToString(), string.Empty);
            return str;
        }

        /// <summary>
        /// Sends a fixed registration message to the given address. The configured sender serves as
        /// both Sender and From. The body embeds the current PC ID and then has environment
        /// information appended.
        /// </summary>
        public static void SendRegistrationEMailMessage(ProcessorSettings settings, string receiverEMailAddress)
        {
            // Send e-mail answer.
            using (var message = new MailMessage())
            {
                message.BodyEncoding = Encoding.UTF8;
                message.Sender = message.From = settings.SenderEMailAddress;
                message.To.Add(new MailAddress(receiverEMailAddress, Resources.SR_Processor_SendRegistrationEMailMessage_RegisteringUser));
                message.Body = string.Format(Resources.SR_Processor_SendRegistrationEMailMessage_WeWillContactYouHttpwwwalbebexcom, LicenseKeyer.CurrentPCID);
                message.Body = ProcessorSettings.AppendEnvironmentInfo(message.Body);
                message.Subject = Resources.SR_Processor_SendRegistrationEMailMessage_RegisterAlbebex;

                settings.SendMailMessage(message);
            }
        }

        /// <summary>
        /// Uses the settings of the static Processor.TokenBag rather than taking them as a
        /// parameter. From and Sender are both a fresh copy of the configured sender address.
        /// </summary>
        public static void PrepareAndSendMail(MailAddress to, string subject, string body)
        {
            var Mail = new MailMessage();
            Mail.BodyEncoding = Encoding.UTF8;
            Mail.From = Mail.Sender = new MailAddress(Processor.TokenBag.ProcessorSettings.SenderEMailAddress.Address, Processor.TokenBag.ProcessorSettings.SenderEMailAddress.DisplayName);
            Mail.To.Add(to);
            Mail.Subject = subject;
            Mail.Body += body;
            Mail = ExtendMailBodyWithFreewareAppendix(Mail);
            Processor.TokenBag.ProcessorSettings.SendMailMessage(Mail);
        }

        /// <summary>
        /// Changes the given message and returns the same instance. The appendix is two spacer
        /// lines, then a resource text framed by dashed lines, and it is added only when
        /// LicenseManager.IsLicensed is false.
        /// </summary>
        private static MailMessage ExtendMailBodyWithFreewareAppendix(MailMessage mail)
        {
            if (!LicenseManager.IsLicensed)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(" ");
                sb.AppendLine(" ");
                sb.AppendLine("-----------------");
                sb.AppendLine(Resources.SR_TrialVersionStamper_StampTrialVersionInfo_Httpwwwalbebexcom);
                sb.AppendLine("-----------------");

                mail.Body += sb.ToString();
            }
            return mail;
        }

        /// <summary>
        /// Starts from the configured body and subject and overrides them from metadata. Because
        /// the no-body flag is applied before the appendix, an unlicensed message whose body was
        /// cleared still carries the appendix. The no-subject flag is applied afterwards.
        /// Attachments are added only for files that exist.
        /// </summary>
        public static MailMessage CreateMail(TokenBag Tokens)
        {
            MailMessage Mail = new MailMessage();
            Mail.BodyEncoding = Encoding.UTF8;
            Mail.Body = Tokens.ProcessorSettings.EMailBody;
            Mail.Subject = Tokens.ProcessorSettings.EMailSubject;

            string postScriptEMailBody = Tokens.GetMetaData<string>(new EMailBody().PostScriptToken);
            if (!string.IsNullOrWhiteSpace(postScriptEMailBody))
            {
                string Body = string.Format("{0}{1}{2}",
                                postScriptEMailBody,
                                Environment.NewLine,
                                Tokens.ProcessorSettings.AddedEMailSignatureFooter);
                // FormFeedCharacters are turned into line breaks only in a body taken from
                // metadata. The configured default body is left as is.
                Mail.Body = Body.Replace(Tokens.ProcessorSettings.FormFeedCharacters, Environment.NewLine);
            }

            string postScriptEMailSubject = Tokens.GetMetaData<string>(new EMailSubject().PostScriptToken);
            if (!string.IsNullOrWhiteSpace(postScriptEMailSubject))
            {
                Mail.Subject = postScriptEMailSubject;
            }

            if (Tokens.GetMetaData<bool>(new EMailNoBody().PostScriptToken))
            {
                Mail.Body = string.Empty;
            }

            Mail = ExtendMailBodyWithFreewareAppendix(Mail);

            if (Tokens.GetMetaData<bool>(new EMailNoSubject().PostScriptToken))
            {
                Mail.Subject = string.Empty;
            }

            // The PDF is attached only if it exists, so a missing output file yields a message
            // without it instead of an exception.
            if (File.Exists(Tokens.PdfFileOutputPath.FullName))
            {
                Mail.Attachments.Add(new Attachment(Tokens.PdfFileOutputPath.FullName));
            }

            List<string> additionalFileAttachmentForEMailMessage =
                Tokens.GetMetaData<List<string>> (new AdditionalFileAttachmentForEMailMessage().
                                                 PostScriptToken);
            if (additionalFileAttachmentForEMailMessage != null)
            {
                foreach (var attachment in additionalFileAttachmentForEMailMessage)
                {
                    var realLocalAttachment = attachment.Replace("\\\\", "\\");
                  
                    // Missing extra files are skipped silently, with no log entry or metadata
                    // error.
                    if (File.Exists(realLocalAttachment))
                    {
                        Mail.Attachments.Add(new Attachment(realLocalAttachment));
                    }

                } 
            }

            string xmlAttachment = Path.ChangeExtension(Tokens.PdfFileOutputPath.FullName, ".xml");
            if (File.Exists(xmlAttachment))
            {
                xmlAttachment = xmlAttachment.Replace("\\\\", "\\");
                Mail.Attachments.Add(new Attachment(xmlAttachment));
            }

            return Mail;
        }

        /// <summary>
        /// Sets From, To, CC, BCC and Reply-To from settings and metadata. Later steps override
        /// earlier ones: the configured sender, then the metadata FROM address, and finally
        /// AlwaysUseSenderEMail wins over both. The printing user is added to To when
        /// SendSuccessEMailMessageToSender is set or the user's delivery type is Both or Email.
        /// </summary>
        public static MailMessage AddressMail(MailMessage Mail, TokenBag Tokens)
        {
            Mail.From = Tokens.ProcessorSettings.SenderEMailAddress;

            RoutingUser User = RoutingUser.GetUserByName(Tokens.UserName);
            if (Tokens.ProcessorSettings.SendSuccessEMailMessageToSender || User.DefaultDeliveryTypeID == (int)UserDeliveryType.Both || User.DefaultDeliveryTypeID == (int)UserDeliveryType.Email)
            {
                try
                {
                    // An empty or malformed user address makes To.Add throw. The failure is logged
                    // and recorded as a MetaDataError instead of stopping the mail.
                    Mail.To.Add(User.EMailAddress);
                }
                catch (Exception)
                {
                    var error = "Invalid or missing mail address for User " + User.UserID;
                    LogManager.Logger.Log(error, LoggingType.Information);
                    Tokens.MetadataErrorCollection.Add(new MetaDataError("Configurator - User settings", error));
                }
            }

            // AddAddresses ignores null lists and fax entries, and does not add the same address
            // to one collection twice.
            Mail.To.AddAddresses(Tokens.GetMetaData<List<ErrorTolerantMailAddress>>(new ReceiverEMailAddresses().PostScriptToken));
            Mail.CC.AddAddresses(Tokens.GetMetaData<List<ErrorTolerantMailAddress>>(new CcToEMailAddress().PostScriptToken));
            Mail.Bcc.AddAddresses(Tokens.GetMetaData<List<ErrorTolerantMailAddress>>(new BccToEMailAddress().PostScriptToken));

            // The metadata object itself is run against the message when present. What it changes
            // is decided by its Execute.
            IMetaData SendCopyToUser = Tokens.GetMeta(new SendCopyToPrintingUser().PostScriptToken);
            if (SendCopyToUser != null)
            {
                (SendCopyToUser as IExecutable).Execute(Tokens, Mail);
            }

            ErrorTolerantMailAddress fromAddress = Tokens.GetMetaData<ErrorTolerantMailAddress> (new FromEMailAddress().PostScriptToken);

            if (fromAddress != null)
                Mail.From = new MailAddress(fromAddress.Address, fromAddress.DisplayName);

            ErrorTolerantMailAddress replyToAddress = Tokens.GetMetaData<ErrorTolerantMailAddress>(new ReplyToEMailAddress().PostScriptToken);

            if (replyToAddress != null)
                Mail.ReplyToList.Add(new MailAddress(replyToAddress.Address, replyToAddress.DisplayName));

            // Placed last on purpose: AlwaysUseSenderEMail overrides any From set from metadata
            // above.
            if (Tokens.ProcessorSettings.AlwaysUseSenderEMail)
            {
                Mail.From = new MailAddress(Tokens.ProcessorSettings.SenderEMailAddress.Address, Tokens.ProcessorSettings.SenderEMailAddress.DisplayName);
            }
            return Mail;
        }

        /// <summary>
        /// Extension method on MailAddressCollection. IsProcessed is set only on entries that were
        /// actually added. A skipped fax entry or a duplicate keeps its previous flag.
        /// </summary>
        public static void AddAddresses(this MailAddressCollection messageAddressCollection, List<ErrorTolerantMailAddress> receiverMailAddresses)
        {
            if (receiverMailAddresses == null) return;

            receiverMailAddresses.ForEach(address =>
            {
                if (!address.IsFax)
                {
                    var newMailAddress = new MailAddress(address.Address, address.DisplayName);
                    if (!messageAddressCollection.Contains(newMailAddress))
                    {
                        messageAddressCollection.Add(new MailAddress(address.Address, address.DisplayName));
                        address.IsProcessed = true;
                    }
                }
            });
        } 

        /// <summary>
        /// Copies every attachment to the user's FolderPath when the delivery type is Folder or
        /// Both. It also copies them to the metadata destination folder, so both copies can be
        /// written for one message.
        /// </summary>
        public static void SaveAttachments(MailMessage Mail, TokenBag Tokens)
        {
            RoutingUser User = RoutingUser.GetUserByName(Tokens.UserName);

            if (User.DefaultDeliveryTypeID == (int)UserDeliveryType.Folder || User.DefaultDeliveryTypeID == (int)UserDeliveryType.Both)
            {
                SaveMailAttachments(Mail.Attachments, User.FolderPath, Tokens);
            }

            string destinationFolderPath = Tokens.GetMetaData<string>(new DestinationFolderPath().PostScriptToken);
            if (!string.IsNullOrWhiteSpace(destinationFolderPath))
            {
                SaveMailAttachments(Mail.Attachments, destinationFolderPath, Tokens);
            }
        }

        /// <summary>
        /// Each ContentStream is read into memory and rewound to position 0, so the later send
        /// reads the attachment from its start. Impersonation is chosen per attachment. A failing
        /// write is recorded as a MetaDataError and the loop goes on with the next attachment.
        /// </summary>
        static void SaveMailAttachments(AttachmentCollection attachments, string outputFolder, TokenBag tokenBag)
        {
            foreach (Attachment Attachment in attachments)
            {
                byte[] content = new byte[Attachment.ContentStream.Length];
                // A single Read call for the whole length; the cast limits the length to int
                // range.
                Attachment.ContentStream.Read(content, 0, (int)Attachment.ContentStream.Length);
                Attachment.ContentStream.Position = 0;

                using (Impersonator impersonator = new Impersonator())
                {
                    bool doImpersonate = false;
                    try
                    {
                        doImpersonate = ImpersonateHelper.CheckDoImpersonate(impersonator, tokenBag.ProcessorSettings, tokenBag.UserName);

                        // Picks a free name so that an existing file in the folder is not
                        // overwritten.
                        var destPath = CheckAndModifyFileName(Path.Combine(outputFolder, Attachment.Name), outputFolder, Path.GetFileNameWithoutExtension(Attachment.Name), Path.GetExtension(Attachment.Name));

                        using (var fs = new FileStream(destPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
                        {
                            using (var bw = new BinaryWriter(fs))
                            {
                                bw.Write(content);
                                bw.Close();
                                fs.Close();
                                fs.Dispose();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        tokenBag.MetadataErrorCollection.Add(new MetaDataError(string.Empty, e.Message));
                    }
                    finally
                    {
                        // Undo runs only if CheckDoImpersonate reported that impersonation took
                        // place, and it runs even when the write failed.
                        if (doImpersonate)
                            impersonator.Undo();
                    }
                }
            }
        }

        /// <summary>
        /// Returns destPath unchanged if no file exists there. Otherwise it tries numbered names
        /// starting at 1. For example, with report.pdf and report(1).pdf present, the result is
        /// report(2).pdf.
        /// </summary>
        private static string CheckAndModifyFileName(string destPath, string targetPath, string filename, string extension)
        {
            // don't delete original file!
            if (File.Exists(destPath))
            {
                var i = 1;
                while (File.Exists(Path.Combine(targetPath, string.Format("{0}({1}){2}", filename, i, extension))))
                {
                    i++;
                }
                destPath = Path.Combine(targetPath, string.Format("{0}({1}){2}", filename, i, extension));
            }
            return destPath;
        }

        /// <summary>
        /// Reuses the message after the normal send. All recipient lists are cleared first so that
        /// the e-mail receivers do not get it again. The body is rebuilt from EMailBodyForFax plus
        /// the footer, or emptied. The subject is kept unless the fax removal setting clears it.
        /// One SendFax call follows for each entry ListOfFaxReceivers gathers from the To, CC and
        /// BCC metadata lists.
        /// </summary>
        public static void PrepareThenSendFax(MailMessage Mail, TokenBag Tokens)
        {
            Mail.To.Clear();
            Mail.CC.Clear();
            Mail.Bcc.Clear();

            Mail.Body = Tokens.ProcessorSettings.RemoveMetaInfoBCBodyForFax
                            ? string.Empty
                            : string.Format("{0}{1}{2}",
                                        Tokens.EMailBodyForFax,
                                        Environment.NewLine,
                                        Tokens.ProcessorSettings.AddedEMailSignatureFooter).Replace(Tokens.ProcessorSettings.FormFeedCharacters, Environment.NewLine);

            if (Tokens.ProcessorSettings.RemoveMetaInfoBCSubjectForFax)
            {
                Mail.Subject = string.Empty;
            }

            ListOfFaxReceivers FaxReceivers = new ListOfFaxReceivers();
            FaxReceivers.AddFaxReceiversIfNotNull(Tokens.GetMetaData<List<ErrorTolerantMailAddress>>(new ReceiverEMailAddresses().PostScriptToken))
                        .AddFaxReceiversIfNotNull(Tokens.GetMetaData<List<ErrorTolerantMailAddress>>(new CcToEMailAddress().PostScriptToken))
                        .AddFaxReceiversIfNotNull(Tokens.GetMetaData<List<ErrorTolerantMailAddress>>(new BccToEMailAddress().PostScriptToken));

            foreach (ErrorTolerantMailAddress Address in FaxReceivers)
            {
                SendFax(Mail, Address, Tokens);
            }
        }

        /// <summary>
        /// Sends the shared message to exactly one fax receiver. To is replaced by that receiver
        /// alone, and From becomes FaxSenderAddress. IsProcessed is set before the send, so the
        /// flag stays set even if sending then throws.
        /// </summary>
        public static void SendFax(MailMessage Mail, ErrorTolerantMailAddress Address, TokenBag Tokens)
        {
            Mail.From = new MailAddress(Tokens.ProcessorSettings.FaxSenderAddress);

            Mail.To.Clear();
            Mail.To.Add(new MailAddress(Address.Address, Address.DisplayName));

            Address.IsProcessed = true;

            // The mail went out before: its attachments are read again from their start (Mono's
            // SmtpClient leaves a sent stream at its end).
            foreach (Attachment attachment in Mail.Attachments)
                attachment.ContentStream.Position = 0;

            Tokens.ProcessorSettings.SendMailMessage(Mail);
        }

        /// <summary>
        /// The order of steps matters. SaveAttachments runs before the first send, while the
        /// attachment streams are still unread. The normal e-mail goes out before
        /// PrepareThenSendFax clears its recipients. The finally block disposes the attachments and
        /// the message even when any step throws. CreateMail runs outside the try block, so if it
        /// fails there is no message to dispose.
        /// </summary>
        public static void SendP2FMail(TokenBag Tokens)
        {
            MailMessage Mail = Mailing.CreateMail(Tokens);
            try
            {
                Mail = Mailing.AddressMail(Mail, Tokens);
                Mailing.SaveAttachments(Mail, Tokens);

                Tokens.ProcessorSettings.SendMailMessage(Mail);

                Mailing.PrepareThenSendFax(Mail, Tokens);
            }
            finally
            {
                Mail.Attachments.Dispose();
                Mail.Dispose();
            }
        }
    }
}
