/*
 * Reads the engine's configuration from a SETTINGS database table, one row per SettingParameter
 * ID, and turns each stored string into a typed property such as a flag, number, mail address,
 * time span or folder. Almost every getter goes through readSetting, which inserts the getter's
 * default when its row is missing. Calling Initialize after construction reads every
 * AutoCallAttribute property once, which seeds the table and creates the configured folders, since
 * folder getters create their directory on each read. Only the SMTP port and the maximum file size
 * are cached after the first read; other settings are read from the database on each access.
 * SendMailMessage builds an SMTP client from these settings and logs failures instead of throwing.
 */
using System;
using AlbeBex.EngineProcessor.Code.Helper;
using Zeta.EnterpriseLibrary.Common.IO;
using Zeta.EnterpriseLibrary.Logging;
using System.Configuration;
using System.IO;
using System.Reflection;
using Zeta.EnterpriseLibrary.Common;
using System.Net.Mail;
using AlbeBex.EngineProcessor.Properties;
using System.Data.SqlClient;
using AlbeBex.Runtime.Code.ErrorHandling;
using System.Net;

namespace AlbeBex.EngineProcessor.Code.CoreProcessing
{
    public sealed class ProcessorSettings
    {
		/// <summary>
		/// Runs every SELECT and INSERT in readSetting; set once by the constructor.
		/// </summary>
		private readonly DatabaseHelper _databaseHelper;
		/// <summary>
		/// Filled on the first read of SmtpServerPort and reused afterwards, so a port changed in
		/// the table is only picked up by a new ProcessorSettings instance.
		/// </summary>
		private int? _smtpServerPort;
		/// <summary>
		/// Cache for MaximumFileSizeInKBytes, filled on first read and kept for the life of the
		/// instance, like _smtpServerPort.
		/// </summary>
		private int? _maxFileSizeInKBytes;

		/// <summary>
		/// Appends a line of four dashes and LoggingInformation.WindowsEnvironment below the text,
		/// trimming trailing whitespace before and after. For example "Error  " becomes "Error",
		/// two newlines, "----", a newline and the environment text. A null or empty body yields
		/// the block alone, which still starts with the two newlines because only the end is
		/// trimmed.
		/// </summary>
		public static string AppendEnvironmentInfo( string body )
		{
			if( string.IsNullOrEmpty( body ) )
			{
				body = string.Empty;
			}
			body = body.TrimEnd();
			body += string.Format( "{0}{0}----{0}{1}{0}", Environment.NewLine, LoggingInformation.WindowsEnvironment );
			return body.TrimEnd();
		}

		public ProcessorSettings( DatabaseHelper databaseHelper )
		{
			this._databaseHelper = databaseHelper;
		}

		/// <summary>
		/// Call once after construction while the database is reachable: reading the AutoCall
		/// properties inserts defaults for missing rows and creates the configured folders, so
		/// later reads find both.
		/// </summary>
		public void Initialize()
		{
			callAutoCallProperties();
		}

		/// <summary>
		/// No exception leaves this method: a failure while reading settings, building the client
		/// or sending is logged and the call returns, so callers cannot tell from here whether the
		/// mail went out.
		/// </summary>
		public void SendMailMessage(MailMessage message)
		{
			try
			{
				SmtpClient mailClient = new SmtpClient(SmtpServerName, SmtpServerPort);

				try
				{
					SetMailCredentialsTo(ref mailClient);
					mailClient.Send(message);
				}
				finally
				{
					// Disposed in finally so the client is released even when Send throws; the
					// exception still reaches the outer catch.
					mailClient.Dispose();
				}
			}
			catch(Exception exception)
			{
                // A null message or one with no To recipients would make To[0] below throw inside
                // the catch block, so that case gets a generic log line instead.
                if (message == null || message.To.Count < 1)
                {
                    LogManager.Logger.Log("Errors sending Mail, no message or no recipient  found", LoggingType.Normal);
                    return;
                }
                
                // The failure is reported twice, to LogCentral with the exception and to
                // LogManager's logger as plain text, naming only the first recipient; the server
                // name and port are read again here.
                LogCentral.Current.LogError(
                    String.Format("Error sending e-mail message to '{0}', through SMTP server '{1}', port '{2}'.", 
                    message.To[0].Address, SmtpServerName, SmtpServerPort), exception);

				LogManager.Logger.Log(String.Format("Error sending e-mail message to '{0}', through SMTP server '{1}', port '{2}'.",
					message.To[0].Address, SmtpServerName, SmtpServerPort), LoggingType.Normal);


				return;
			}
		}

		/// <summary>
		/// Sets the SMTP credentials and SSL from the settings. (The app settings are read-only at
		/// run time, so the e-mail log is not switched off meanwhile: reading a setting logs no mail.)
		/// </summary>
		private void SetMailCredentialsTo(ref SmtpClient client)
		{

			// Credentials are set only when a non-blank user name is stored; the password is used
			// as stored, empty when missing.
			if (!String.IsNullOrWhiteSpace(SmtpUserName))
			{
				client.Credentials = new NetworkCredential(SmtpUserName, SmtpUserPassword);
			}
			// SSL is only switched on here, never off, so with the setting false the client keeps
			// its own default.
			if (SmtpEnableSSL)
			{
				client.EnableSsl = SmtpEnableSSL;
			}
			
		}

		/// <summary>
		/// Like the other getters that use DoConvertToBoolean, a missing row becomes the default
		/// written here, while an existing blank row reads as an empty string and so as false.
		/// </summary>
		[AutoCallAttribute()]
		public bool AlwaysUseSenderEMail
		{
			get
			{
				return DoConvertToBoolean(ConvertHelper.ToString(this.readSetting(SettingParameter.AlwaysUseSenderEMail, "0", "Always use sender e-mail address.")));
			}
		}

		[AutoCallAttribute()]
		public bool AlwaysCreateXmlFile
		{
			get
			{
				return DoConvertToBoolean(ConvertHelper.ToString(this.readSetting(SettingParameter.AlwaysCreateXmlFile, "0", "Always create xml-file.")));
			}
		}

		[AutoCallAttribute()]
		public bool RemoveMetaInfoBCBodyForFax
		{
			get
			{
				return DoConvertToBoolean(ConvertHelper.ToString(this.readSetting(SettingParameter.RemoveMetaInfoBCBodyForFax, "0", "Remove 'bcbody' meta info when sending a fax.")));
			}
		}

		[AutoCallAttribute()]
		public bool TemplateZOrderBackground
		{
			get
			{
				// The only flag here whose default is "1", so a fresh table stores it as true.
				return DoConvertToBoolean(ConvertHelper.ToString(this.readSetting(SettingParameter.TemplateZOrderBackground, "1", "Configure whether template is in the background (TRUE) or the foreground (FALSE).")));
			}
		}

		[AutoCallAttribute()]
		public bool RemoveMetaInfoBCSubjectForFax
		{
			get
			{
				return DoConvertToBoolean(ConvertHelper.ToString(this.readSetting(SettingParameter.RemoveMetaInfoBCSubjectForFax, "0", "Remove 'bcsubject' meta info when sending a fax.")));
			}
		}

		/// <summary>
		/// Not cached: each read, including the ones in SendMailMessage, queries the table.
		/// </summary>
		[AutoCallAttribute()]
		public string SmtpServerName
		{
			get
			{
				return this.readSetting(SettingParameter.SmtpServerName, "EnterYourEMailServerHere", "Use following SMTP server. Name or IP of server.");
			}
		}

		/// <summary>
		/// Builds a new MailAddress on every read; a stored value that is not a valid address makes
		/// the getter throw, which Initialize ignores but other callers will see.
		/// </summary>
		[AutoCallAttribute()]
		public MailAddress AdministratorEMailAddress
		{
			get
			{
				string administratorAddress = this.readSetting(SettingParameter.AdministratorEMailAddress, "your@admin-email-address-here.com", "E-mail address of the administrator to send notifications to.");
				return new MailAddress(administratorAddress, Resources.SR_ProcessorSettings_AdministratorEMailAddress_AlbebexAdministrator);
			}
		}

		[AutoCallAttribute()]
		public MailAddress SenderEMailAddress
		{
			get
			{
				// Address and display name are two separate settings, each with its own row and
				// default, combined into one MailAddress.
				return new MailAddress(this.readSetting(SettingParameter.SenderEMailAddress, "your@sender-email-address-here.com", "Use e-mail address to send e-mail messages to."), this.readSetting(SettingParameter.SenderDisplayName, "Your Sender Display Name here", "Use display name to send e-mail messages to."));
			}
		}

		[AutoCallAttribute()]
		public string EMailSubject
		{
			get
			{
				return this.readSetting(SettingParameter.EMailSubject, "Default e-mail subject", "Default e-mail subject.");
			}
		}

		[AutoCallAttribute()]
		public string EMailBody
		{
			get
			{
				return this.readSetting(SettingParameter.EMailBody, "Default e-mail body", "Default e-mail body.");
			}
		}

		[AutoCallAttribute()]
		public string PdfFileName
		{
			get
			{
				string value = this.readSetting(SettingParameter.PdfFileName, "[yyyy]-[MM]-[dd]_[hh]-[mm]-[ss]_[un]", "The file name of the generated PDF file.");
				// An existing blank row makes readSetting return an empty string, so the same
				// pattern is used whether the row is missing or blank.
				if (String.IsNullOrEmpty(value))
				{
					return "[yyyy]-[MM]-[dd]_[hh]-[mm]-[ss]_[un]";
				}
				return value;
			}
		}

		[AutoCallAttribute()]
		public string AddedEMailSignatureFooter
		{
			get
			{
				// First create normal footer
				string footer = this.readSetting(SettingParameter.AddedEMailSignatureFooter, "http://www.albebex.example", "E-mail signature that is added to BCBODY.");

				// Is it a freeware?
				if (LicenseManager.MaximumUserCount == 1)
				{	// Extend footer
					footer = footer + "\n\n" + Resources.SR_Processor_EMailFooter_FreewareHint;
				}

				// return final footer
				return footer;
			}
		}

		[AutoCallAttribute()]
		public string FaxGatewaySuffix
		{
			get
			{
				return this.readSetting(SettingParameter.FaxGatewaySuffix, "MYDOMAIN.COM", "Suffix for fax number.");
			}
		}

		[AutoCallAttribute()]
		public string FaxSenderAddress
		{
			get
			{
				return this.readSetting(SettingParameter.FaxSenderAddress, "service.faxmaker@faxgateway.example", "Fax sender address.");
			}
		}

		[AutoCallAttribute()]
		public DirectoryInfo DefaultFolderPath
		{
			get
			{
				// The default handed to readSetting is already absolute (assembly folder plus
				// "Default"), so a first run stores an absolute path; the bare name "Default" is
				// only used by checkMakeAbsoluteFolder when the stored value is blank. The other
				// folder getters below follow the same steps with their own subfolder names.
				string defaultFolderPath = PathHelper.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Default");
				return ProcessorSettings.checkCreateDirectory(
					new DirectoryInfo(
						ProcessorSettings.checkMakeAbsoluteFolder(
							this.readSetting(SettingParameter.DefaultFolderPath, defaultFolderPath, "Default folder path for users not in routing table."), "Default")));
			}
		}

		[AutoCallAttribute()]
		public DirectoryInfo TemporaryFolderPath
		{
			get
			{
				string tempFolderPath = PathHelper.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Temp");
				return ProcessorSettings.checkCreateDirectory(
					new DirectoryInfo(
						ProcessorSettings.checkMakeAbsoluteFolder(
							this.readSetting(SettingParameter.TemporaryFolderPath, tempFolderPath, "Folder path for temporary files."), "Temp")));
			}
		}

		[AutoCallAttribute()]
		public DirectoryInfo FaxFolderPath
		{
			get
			{
				string faxFolderPath = PathHelper.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "FaxFolder");
				return checkCreateDirectory(
					new DirectoryInfo(
						checkMakeAbsoluteFolder(
							this.readSetting(SettingParameter.FaxFolderPath, faxFolderPath, "The folder path for facsimile handover."), "FaxFolder")));
			}
		}

		[AutoCallAttribute()]
		public DirectoryInfo SysCallerFolderPath
		{
			get
			{
				string sysCallerPath = PathHelper.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SysCallerFolder");
				return ProcessorSettings.checkCreateDirectory(
					new DirectoryInfo(
						ProcessorSettings.checkMakeAbsoluteFolder(
							this.readSetting(SettingParameter.SysCallerFolderPath, sysCallerPath, "Folder path for batch and script files that can be executed after printing."), "SysCallerFolder")));
			}
		}

		[AutoCallAttribute()]
		public int SmtpServerPort
		{
			get
			{
				if (!this._smtpServerPort.HasValue)
				{
					// The empty description means a row inserted here gets no description text.
					this._smtpServerPort = ConvertHelper.ToInt32(this.readSetting(SettingParameter.SmtpServerPort, "25", string.Empty), 25);
				}
				return this._smtpServerPort.Value;
			}
		}

		/// <summary>
		/// Not marked AutoCall and defaulting to empty, so this getter never inserts a row, and an
		/// empty result leaves SetMailCredentialsTo without credentials.
		/// </summary>
		public string SmtpUserName
		{
			get
			{
				return this.readSetting(SettingParameter.SmtpUserName, string.Empty, "SmtpUsername");
			}
		}

		public string SmtpUserPassword
		{
			get
			{
				return this.readSetting(SettingParameter.SmtpUserPassword, string.Empty, "SmtpPassword");
			}
		}

		/// <summary>
		/// Converted with ConvertHelper.ToBoolean directly, so the word list in DoConvertToBoolean
		/// does not apply; its "0" row is inserted only on the first read of this getter, since
		/// Initialize skips it.
		/// </summary>
		public bool SmtpEnableSSL
		{
			get
			{
				return ConvertHelper.ToBoolean(this.readSetting(SettingParameter.SmtpEnableSSL, "0", "SmtpEnableSSL"));
			}
		}

		[AutoCallAttribute()]
		public int MaximumFileSizeInKBytes
		{
			get
			{
				if (!this._maxFileSizeInKBytes.HasValue)
				{
					// Read once and cached like the port; both the stored default and the second
					// ToInt32 argument are 30000000.
					this._maxFileSizeInKBytes = ConvertHelper.ToInt32(this.readSetting(SettingParameter.MaxFileSizeBytes, "30000000", "MaxFileSizeInBytes"), 30000000);
				}
				return this._maxFileSizeInKBytes.Value;
			}
		}

		[AutoCallAttribute()]
		public int MaximumNumberOfLogLines
		{
			get
			{
				return ConvertHelper.ToInt32(this.readSetting(SettingParameter.MaximumNumberOfLogLines, "10000", "Maximum number of log lines."));
			}
		}

		[AutoCallAttribute()]
		public string AdministratorPassword
		{
			get
			{
				return this.readSetting(SettingParameter.AdministratorPassword, string.Empty, "Password to enable remote commands.");
			}
		}

		[AutoCallAttribute()]
		public string FormFeedCharacters
		{
			get
			{
				return this.readSetting(SettingParameter.FormFeedCharacters, "##$##", "Characters used as form feed for 'BCBODY' data.");
			}
		}

		[AutoCallAttribute()]
		public TimeSpan FaxWaitDelay
		{
			get
			{
				// The stored number is taken as whole seconds, so "5" gives a five-second
				// TimeSpan.
				int delayInSeconds = ConvertHelper.ToInt32(this.readSetting(SettingParameter.FaxWaitDelayInSeconds, "0", "Wait x seconds for fax success (Values: 0 - 15)."));
				return TimeSpan.FromSeconds(delayInSeconds);
			}
		}

		[AutoCallAttribute()]
		public bool CreateFaxFiles
		{
			get
			{
				return DoConvertToBoolean(this.readSetting(SettingParameter.CreateFaxFiles, "0", "Create fax files for albebex_Fax (Values: 1,0)."));
			}
		}

		[AutoCallAttribute()]
		public DirectoryInfo TemplatePdfFolderPath
		{
			get
			{
				string tempFolderPath = PathHelper.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "TP_Templates");
				return ProcessorSettings.checkCreateDirectory(
					new DirectoryInfo(
						ProcessorSettings.checkMakeAbsoluteFolder(
							this.readSetting(SettingParameter.TemplatePdfFolderPath, tempFolderPath, "Folder path for template files."), "TP_Templates")));
			}
		}

        [AutoCallAttribute()]
		public string LicenseNumber
		{
			get
			{
				// An empty default means no row is ever inserted by this getter, and a missing
				// setting reads as an empty string.
				return this.readSetting(SettingParameter.LicenseNumber, "", "License number for albebex.");
			}
		}
		
		[AutoCallAttribute()]
		public bool SendSuccessEMailMessageToSender
		{
			get
			{
				return DoConvertToBoolean(this.readSetting(SettingParameter.SendSuccessEMailMessageToSender, "0", "Send success e-mail message to sender (Values: 1,0)."));
			}
		}

		[AutoCallAttribute()]
		public bool RemoveMetaTagsFromPrintout
		{
			get
			{
				return DoConvertToBoolean(this.readSetting(SettingParameter.RemoveMetaTagsFromPrintout, "0", "Remove meta tags from printout."));
			}
		}

		public MailAddress VendorEMailAddress
		{
			get
			{
				// Fixed in code, not read from the table.
				return new MailAddress("info@albebex.example", "albebex");
			}
		}

		public bool ImpersonationUse
		{
			get
			{
				// Not marked AutoCall: this "0" row is inserted only on the first read, while the
				// user name, domain and password getters below have empty defaults and never
				// insert rows.
				return DoConvertToBoolean(this.readSetting(SettingParameter.ImpersonationUse, "0", "Use impersonation"));
			}
		}

		public string ImpersonationUserName
		{
			get
			{
				return this.readSetting(SettingParameter.ImpersonationUserName, string.Empty, "User name used for impersonation");
			}
		}

		public string ImpersonationDomain
		{
			get
			{
				return this.readSetting(SettingParameter.ImpersonationDomain, string.Empty, "Domain used for impersonation");
			}
		}

		public string ImpersonationPassword
		{
			get
			{
				// The table holds the password in the form StringHelper.DecryptString takes, and
				// the stored string is passed to it as read.
				return Zeta.EnterpriseLibrary.Tools.StringHelper.DecryptString(this.readSetting(SettingParameter.ImpersonationPassword, string.Empty, "Password for the impersonation user"));
			}
		}

		/// <summary>
		/// Looks up SETTINGS by the enum's integer ID inside RetryCounter.Guard and casts the
		/// result to string. A non-empty value is returned after placeholder expansion. When the
		/// value is empty and the default is empty, an empty string is returned and nothing is
		/// written. With no row, the default and description are inserted and the expanded default
		/// is returned. With an existing blank row, the blank is returned and the default ignored.
		/// Example: the first read of AlwaysCreateXmlFile inserts "0" and yields "0"; once that row
		/// is cleared, reads yield "".
		/// </summary>
		private string readSetting(SettingParameter settingParameter, string defaultValue, string defaultDescription)
		{
			return new RetryCounter(new InternalSettings(), null).Guard( 
				delegate( object state )
				{
					string value = ConvertHelper.ToString(this._databaseHelper.ExecuteValue(
						String.Format(@"SELECT [SETTINGSVALUE] 
											FROM [SETTINGS] 
											WHERE [ID] = {0}", (int)settingParameter)));
					if( string.IsNullOrEmpty( value ) )
					{
						if (LogManager.Logger != null)
						{
							LogManager.Logger.Log(String.Format("Did not find setting ID '{0}' ({1}).", (int)settingParameter, settingParameter), LoggingType.Normal);
						}

						if( string.IsNullOrEmpty( defaultValue ) )
						{
							if (LogManager.Logger != null)
							{
								LogManager.Logger.Log(String.Format("No default value given for setting ID '{0}' ({1}).", (int)settingParameter, settingParameter), LoggingType.Normal);
							}
							return string.Empty;
						}

						// An empty value can mean either no row or a row holding an empty value,
						// so the row count decides whether to insert.
						int count = ConvertHelper.ToInt32(this._databaseHelper.ExecuteValue(
							String.Format(@"SELECT COUNT(*)
													FROM [SETTINGS] 
													WHERE [ID] = {0}", (int)settingParameter)));
						if( count <= 0 )
						{
							// Double quotes in the description and default are doubled because
							// both are placed inside double-quoted literals in this statement.
							this._databaseHelper.ExecuteNonQuery(
								String.Format(@"INSERT INTO [settings] 
												(
													ID, 
													Description, 
													SettingsValue
												) 
												VALUES ({0} ,""{1}"", ""{2}"")", (int)settingParameter, 
												(defaultDescription ?? string.Empty).Replace("\"", "\"\""), 
												defaultValue.Replace("\"", "\"\"")));

							if (LogManager.Logger != null)
							{
								LogManager.Logger.Log(String.Format("Use and update settings with given default value '{0}' for ID '{1}' ({2}).", 
									defaultValue, (int)settingParameter, settingParameter), LoggingType.Normal);
							}
							return ProcessorSettings.expandPlaceholders(defaultValue);
						}
						else
						{
							// The blank row is left as it is and not filled with the default.
							LogCentral.Current.LogInfo(String.Format("Found empty setting value '{0}' ({1}) in database. Using and returning this empty setting value.", (int)settingParameter, settingParameter));
						}
						return value;
					}
					else
					{
						// Found values are logged only when extended logging is on, which keeps
						// routine reads out of the log.
						if (LogManager.Logger != null && LogManager.IsExtendedLoggingEnabled)
						{
							LogManager.Logger.Log(String.Format("Using value '{0}' for setting ID '{1}' ({2}).", value, (int)settingParameter, settingParameter), LoggingType.Normal);
						}
					}
					return ProcessorSettings.expandPlaceholders(value);
				}, false) as string;
		}
        
        /// <summary>
        /// expands environment variables in the provided text string and returns the resulting string
        /// </summary>
        /// <param name="text">The text that will be used to look for environment variables</param>
        /// <returns>The resulting text after replacing the environment variables</returns>
        private static string expandPlaceholders(string text)
        {
            if (String.IsNullOrEmpty(text)) return text;
            return LogCentral.ExpandFilePathMacros(text);
        }

		/// <summary>
		/// Creates the folder when it is missing, so each read of a folder property can create a
		/// directory; a null argument is returned as null.
		/// </summary>
		private static DirectoryInfo checkCreateDirectory(DirectoryInfo folderPath)
		{
			if (folderPath != null && !folderPath.Exists)
			{
				folderPath.Create();
			}
			return folderPath;
		}

		/// <summary>
		/// A blank value falls back to the given subfolder name, file path macros are expanded, and
		/// a relative result is anchored to the folder of the executing assembly; for example a
		/// stored "Out" or a blank value with default "Temp" becomes that name under the assembly
		/// folder.
		/// </summary>
		private static string checkMakeAbsoluteFolder(string folderPath, string defaultFolderPath)
		{
			if (string.IsNullOrEmpty(folderPath))
			{
				folderPath = defaultFolderPath;
			}
            folderPath = LogCentral.ExpandFilePathMacros(folderPath);
			if (!PathHelper.IsAbsolutePath(folderPath))
			{
				folderPath = PathHelper.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), folderPath);
			}
			return folderPath;
		}

        /// <summary>
        /// Null, empty or all-whitespace input is false. Otherwise the trimmed, lower-cased text is
        /// matched against the digits 1 and 0 and English and German yes/no words, so " YES " gives
        /// true. Any other text goes untrimmed to ConvertHelper.ToBoolean.
        /// </summary>
        public static bool DoConvertToBoolean(string s)
		{
			if (string.IsNullOrEmpty(s) || s.Trim().Length <= 0)
			{
				return false;
			}
			switch (s.Trim().ToLowerInvariant())
			{
				case "1":
				case "ja":
				case "yes":
				case "true":
				case "wahr":
					return true;
				case "0":
				case "nein":
				case "no":
				case "false":
				case "falsch":
					return false;

				default:
					return ConvertHelper.ToBoolean(s);
			}
		}

        /// <summary>
        /// Carries no data; its presence alone marks a property whose getter Initialize runs.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        internal class AutoCallAttribute : Attribute
        {
            public AutoCallAttribute()
            {
            }
        }

        /// <summary>
        /// Uses reflection to run the getter of each public property carrying AutoCallAttribute,
        /// discarding the results. Exceptions from a getter, which reflection wraps in
        /// TargetInvocationException, are swallowed so the remaining properties are still read; an
        /// invalid stored mail address therefore does not stop initialization.
        /// </summary>
        private void callAutoCallProperties()
        {
            PropertyInfo[] properties = GetType().GetProperties();
            if (properties != null)
            {
                foreach (PropertyInfo pi in properties)
                {
                    AutoCallAttribute[] attribs = (AutoCallAttribute[])pi.GetCustomAttributes(typeof(AutoCallAttribute), false);
                    if (attribs != null && attribs.Length > 0)
                    {
                        MethodInfo mi = pi.GetGetMethod();
                        try
                        {
                            mi.Invoke(this, new object[] { });
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

    }
}
