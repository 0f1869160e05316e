/*
 * Sends each log call to up to three sinks, each switched on by an application setting: the
 * LogCentral logger, a new row in the Events table, and an email. Database writes run through a
 * RetryCounter bound to this instance's RetryQueue, which WaitForQueue drains. Every constructor
 * call replaces the static Logger with the new instance, so Logger is null until one is built and
 * callers check for that. Text written to the database is also collected in LoggingInformation.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net.Mail;
using System.Threading;

using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Common.IO;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;
using Zeta.EnterpriseLibrary.Data.OleDB;
using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Data;

using AlbeBex.EngineProcessor.Code.CoreProcessing;
using AlbeBex.Runtime.Code.ErrorHandling;
using AlbeBex.Runtime.Code.Settings;

using AlbeBex.EngineProcessor.Properties;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	internal sealed class LogManager : ILogTarget
	{
		#region Private fields

		private readonly DatabaseHelper _databaseHelper;
		private readonly ProcessorSettings _settings;
		private readonly RetryQueue _retryQueue;

		private int _loggingCounter;
		private string _loggingInformation;

		/// <summary>
		/// Set by the constructor, so Logger returns the LogManager built last.
		/// </summary>
		private static LogManager _logManager;

		#endregion

		#region Constructors

		public LogManager(DatabaseHelper databaseHelper, ProcessorSettings settings)
		{
			_databaseHelper = databaseHelper;
			_settings = settings;
		
			// Each instance owns its own RetryQueue, whose settings take the connection string
			// from a new DatabaseHelper.
			_retryQueue = new RetryQueue(new InternalSettings());
			_logManager = this;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Holds only the numbered lines of events sent to the database by this instance, one per
		/// line; null before the first such event.
		/// </summary>
		public string LoggingInformation
		{
			get
			{
				return _loggingInformation;
			}
		}

		/// <summary>
		/// Waits for the queue. Should call at end of application, to prevent termination of the parent thread,
		/// while there are still non-terminated childs backgrounded.
		/// </summary>
		public void WaitForQueue()
		{
			RetryQueue.ProcessAndWaitUntilQueueFinished();
		}

		static public LogManager Logger
		{
			get
			{
				return _logManager;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Logs only an event as information message. Does not go into blame lists.
		/// </summary>
		/// <param name="textToLog"></param>
		public void Log(string textToLog, string userName, LoggingType loggingType)
		{
			this.Log(textToLog, userName, loggingType, null);
		}

		/// <summary>
		/// Logs only an event as information message. Does not go into blame lists.
		/// </summary>
		/// <param name="textToLog"></param>
		public void Log(string textToLog, LoggingType loggingType)
		{
			this.Log(textToLog, string.Empty, loggingType, null);
		}

		public void Log(string textToLog, LoggingType loggingType, Exception exception)
		{
			this.Log(textToLog, string.Empty, loggingType, exception);
		}

		/// <summary>
		/// LoggingType picks the route: Unknown reaches only the database, Error goes to LogError
		/// and an admin mail, Information to LogInfo and a mail to the named user, Notification to
		/// LogInfo and an admin mail, and any other type to LogInfo only, besides the database.
		/// </summary>
		public void Log(string textToLog, string userName, LoggingType loggingType, Exception exception)
		{
			// in den Loggingkatalogen ablegen
			if (isLoggingToLog4NetEnabled)
			{
				switch (loggingType)
				{
					case LoggingType.Unknown:
						break;

					case LoggingType.Error:
						LogCentral.Current.LogError(textToLog, exception);
						break;

					default:
						LogCentral.Current.LogInfo(textToLog, exception);
						break;
				}
			}

			if (isLoggingToDatabaseEnabled)
			{
				#region Db log

				// speichern in der Datenbank
				{
					// The counter advances only when database logging is on, so the numbering is
					// per instance and per database event; e.g. the 7th such call with "Done"
					// yields "007 - Done", and the 1000th prints all four digits.
					_loggingCounter++;

					string eventText = string.Format("{0:000} - {1}", _loggingCounter, textToLog);
					_loggingInformation = LoggingInformation + eventText + Environment.NewLine;
					RetryCounter counter = new RetryCounter(RetryQueue.Settings, RetryQueue);
					counter.Guard(delegate(object e)
					{
						AdoNetOleDBQuerier querier = new AdoNetOleDBQuerier();
						querier.ConnectionString = _databaseHelper.ConnectionString;

						using (IAdoNetUpdater updater = querier.CreateUpdater())
						{
							// The query opens the Events table so that AddNewRow yields a row with
							// its columns.
							updater.Open("SELECT TOP 1 * FROM [Events]");
							System.Data.DataRow row = updater.AddNewRow();

							row["UserID"] = DBHelper.WriteField(userName);
							row["EventText"] = DBHelper.WriteField(eventText);
							row["Type"] = DBHelper.WriteField((int)loggingType);
							row["DateTime"] = DBHelper.WriteField(DateTime.Now);
							// Source is optional, so tables without that column still accept the
							// row; when present it gets the process and managed thread ids, e.g.
							// "P=4120, T=9".
							if (row.Table.Columns.Contains("Source"))
								row["Source"] = DBHelper.WriteField(string.Format("P={0}, T={1}",
									Process.GetCurrentProcess().Id, Thread.CurrentThread.ManagedThreadId));

							updater.Update(IdentityControl.KeepIdentity);
						}
						return null;
					},
						putToQueue: true
					);
				}

				#endregion
			}

			// Mail is tried only when both configured addresses can be read.
			if (isLoggingToEMailEnabled)
				if (CanLoggingMailsBeSentWithoutExceptions())
				{
					if (loggingType == LoggingType.Information)
					{
						#region Log to activeUser

						// No mail is sent when no active user matches the name or that user has no
						// email address.
						RoutingUser activeUser = RoutingUser.GetActiveUserByName(userName);
						if (activeUser != null && !string.IsNullOrEmpty(activeUser.EMailAddress))
						{
							using (MailMessage message = new MailMessage())
							{
								message.Sender = message.From = _settings.SenderEMailAddress;
								message.To.Add(
									new MailAddress(
										activeUser.EMailAddress,
										activeUser.FullName));

								message.Body = textToLog;
								message.Body = ProcessorSettings.AppendEnvironmentInfo(message.Body);
								message.Subject = Resources.SR_Processor_Log_AlbebexInformation;

								_settings.SendMailMessage(message);
							}
						}

						#endregion
					}
					else if (loggingType == LoggingType.Error)
					{
						#region Error to admin

						using (MailMessage message = new MailMessage())
						{
							message.Sender = message.From = _settings.SenderEMailAddress;
							message.To.Add(_settings.AdministratorEMailAddress);

							message.Body = textToLog;
							message.Body = ProcessorSettings.AppendEnvironmentInfo(message.Body);
							message.Subject = Resources.SR_Processor_Log_ErrorOnAlbebex;

							_settings.SendMailMessage(message);
						}

						#endregion
					}
					else if (loggingType == LoggingType.Notification)
					{
						#region Notification to admin

						using (MailMessage message = new MailMessage())
						{
							message.Sender = message.From = _settings.SenderEMailAddress;
							message.To.Add(_settings.AdministratorEMailAddress);

							message.Body = textToLog;
							message.Body = ProcessorSettings.AppendEnvironmentInfo(message.Body);
							message.Subject = Resources.SR_Processor_Log_NotificationAboutEventOnAlbebex;

							_settings.SendMailMessage(message);
						}

						#endregion
					}
				}
		}

		#endregion

		#region SwitchSettings

		public static bool IsExtendedLoggingEnabled
		{
			get
			{
				// Each switch reads appSettings on every access, so nothing is cached; the second
				// argument is passed as the default, which is false here and true for the three
				// sink switches.
				return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["isExtendedLoggingEnabled"], false);
			}
		}

		private static bool isLoggingToEMailEnabled
		{
			get
			{
				return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["isLoggingToEMailEnabled"], true);
			}
		}

		/// <summary>
		/// Reads the Address of both sender and administrator; any exception, including one from a
		/// null address, yields false, so a broken mail setup skips the mail instead of breaking
		/// the Log call.
		/// </summary>
		private bool CanLoggingMailsBeSentWithoutExceptions()
		{
			try
			{
				string senderEMailAddress = _settings.SenderEMailAddress.Address;
				string administratorEMailAddress = _settings.AdministratorEMailAddress.Address;

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool isLoggingToDatabaseEnabled
		{
			get
			{
				return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["isLoggingToDatabaseEnabled"], true);
			}
		}

		private static bool isLoggingToLog4NetEnabled
		{
			get
			{
				return ConvertHelper.ToBoolean(ConfigurationManager.AppSettings["isLoggingToLog4NetEnabled"], true);
			}
		}

		#endregion

		public RetryQueue RetryQueue
		{
			get
			{
				return _retryQueue;
			}
		}

		public void LogDebug(string textToLog)
		{
			// Passes the marker as the user name, so the database row's UserID shows it; as Normal
			// it gets LogInfo and no mail.
			this.Log(textToLog, @"### DEBUGINFO ###", LoggingType.Normal);
		}
	}
}
