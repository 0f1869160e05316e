namespace AlbeBex.EngineProcessor.Code
{
    /// <summary>
    /// Enumerates the various setting parameter types.
    /// </summary>
    public enum SettingParameter
    {
        /// <summary>
        /// SMTP server name hostname or IP address.
        /// </summary>
        SmtpServerName = 4,

        /// <summary>
        /// Administrator mail (the one that we will send error mails to).
        /// </summary>
        AdministratorEMailAddress = 5,

        /// <summary>
        /// Sender email address (the one which will be used as the "from" when we send out mails).
        /// </summary>
        SenderEMailAddress = 6,

        /// <summary>
        /// Sender display name (an example might be Printing department).
        /// </summary>
        SenderDisplayName = 7,

        /// <summary>
        /// Email subject that we will use when we send out EMail's.
        /// </summary>
        EMailSubject = 8,

        /// <summary>
        /// Body that we will use when we send out EMail's.
        /// </summary>
        EMailBody = 9,

        /// <summary>
        /// The default mail printjob folder that we are using if an EMail has been sent to the general printjob address,
        /// or if we sent the attachment to every printer which has a privilege with this.
        /// </summary>
        DefaultFolderPath = 10,

        /// <summary>
        /// The temporary folder path (albeBex need this as a intermediate result file goes to this folder).
        /// </summary>
        TemporaryFolderPath = 11,

        /// <summary>
        /// Indicates if the sender should be send a succes mail if the job got printed.
        /// </summary>
        SendSuccessEMailMessageToSender = 19,

        /// <summary>
        /// Indicates if we shall create fax files or not. This is a global setting for the whole product, not just for a specific printer. This is currently
        /// not used as we determine this by the settings per printer, but you might set this in the future if you would like to stop all fax functionality
        /// to an immediate stop.
        /// </summary>
        CreateFaxFiles = 20,

        /// <summary>
        /// Max file size in bytes albeBex shall accept (e.g. 12000000)
        /// </summary>
        MaxFileSizeBytes = 30,

        /// <summary>
        /// Fax folder path (this is the folder where we move files into which we which to send as faxes).
        /// </summary>
        FaxFolderPath = 100,

        /// <summary>
        /// The delay in seconds albeBex shall wait between fax operations (e.g. 30.)
        /// </summary>
        FaxWaitDelayInSeconds = 101,

        /// <summary>
        /// Maximum number of lines we shall log (e.g. 300). This will be used to shrink the log file eventually or syslog infos.
        /// </summary>
        MaximumNumberOfLogLines = 200,

        /// <summary>
        /// The administrator password (for CLI/installer password).
        /// </summary>
        AdministratorPassword = 300,

        /// <summary>
        /// Indicates the form feed characters which to spool out before the actual print job. In most cases this is "-1b-45" (which translates to a PCL reset
        /// command).
        /// </summary>
        FormFeedCharacters = 400,

        /// <summary>
        /// Additional bottom text of fax, not integrated in PDF
        /// </summary>
        AddedEMailSignatureFooter = 401,

        /// <summary>
        /// If enabled, the email will always be sent from the default sender address instead of the user address. This will be used to exceed restrictions regarding email addresses, and is used
        /// for special environments like google mail where they restrict the sender addresses that will be delivered.
        /// </summary>
        AlwaysUseSenderEMail = 500,

        /// <summary>
        /// Template PDF folder path.
        /// </summary>
        TemplatePdfFolderPath = 10001,

        /// <summary>
        /// License number, will not be installed currently, but you might have your license at your local machine.
        /// </summary>
        LicenseNumber = 20001,

        /// <summary>
        /// SMTP figure out the port, this must be scanned automatically but will be held for compatibility reasons. Valid values are: 0 - 65535.
        /// </summary>
        SmtpServerPort = 25000,

        /// <summary>
        /// The user name for login at the SMTP server.
        /// </summary>
        SmtpUserName = 25001,

        /// <summary>
        /// The user's password for login at the SMTP server.
        /// </summary>
        SmtpUserPassword = 25002,

        /// <summary>
        /// Set this to TRUE to check whether the SMTP server supports SSL. Enter FALSE if not.
        /// </summary>
        SmtpEnableSSL = 25003,

        /// <summary>
        /// Remove meta tags from printjob or not
        /// </summary>
        RemoveMetaTagsFromPrintout = 402,

        /// <summary>
        /// Fax number suffix (e.g. @fax.at)
        /// </summary>
        FaxGatewaySuffix = 403,

        /// <summary>
        /// Sender email address that will be used to send out faxes
        /// </summary>
        FaxSenderAddress = 404,

        /// <summary>
        /// Fax method (Old=0, New=1)
        /// </summary>
        FaxMethod = 405,

        /// <summary>
        /// Always create a XML file even if not explicitly requested - this will be handy
        /// </summary>
        AlwaysCreateXmlFile = 406,

        /// <summary>
        /// PDF file name SETTING (gets overridden by custom printer tokens)
        /// </summary>
        PdfFileName = 502,

        /// <summary>
        /// Remove meta info start and end in BCBody for Fax job creation
        /// </summary>
        RemoveMetaInfoBCBodyForFax = 503,

        /// <summary>
        /// Remove meta info start and end in BCSubject for Fax job creation
        /// </summary>
        RemoveMetaInfoBCSubjectForFax = 504,

        /// <summary>
        /// Template ZOrder PdfForm Background on addingLState
        /// </summary>
        TemplateZOrderBackground = 505,

        /// <summary>
        /// Sys Caller Folder PAth
        /// </summary>
        SysCallerFolderPath = 506,

        /// <summary>
        /// Indicates if we shall launch the wizard on startup.
        /// </summary>
        LaunchWizardOnStartup = 26000,

        /// <summary>
        /// Enumerates (1/0) whether impersonation use
        /// </summary>
        ImpersonationUse = 600,
        /// <summary>
        /// Enumerates impersonation user name
        /// </summary>
        ImpersonationUserName = 601,
        /// <summary>
        /// Enumerates password for impersonation
        /// </summary>
        ImpersonationPassword = 602,
        /// <summary>
        /// Enumerates fomain for impersonation
        /// </summary>
        ImpersonationDomain = 603
    }
}
