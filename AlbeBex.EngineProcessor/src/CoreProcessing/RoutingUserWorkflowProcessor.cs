/*
 * Makes sure a routing user named by a user name exists, and checks whether that user falls within
 * the licensed user count; in each case the administrator gets a mail.
 * CheckHandleUserWithinCountLimit calls CheckHandleUnknownUser first, so the user row exists
 * before the count query runs. It then returns a stamp text when the user is outside the limit and
 * null otherwise. The class keeps only the settings and the user name, and every check queries the
 * database again.
 */
using System;
using System.Net.Mail;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Properties;
using Zeta.EnterpriseLibrary.Common;

namespace AlbeBex.EngineProcessor.Code.CoreProcessing
{
    class RoutingUserWorkflowProcessor
    {
        private readonly string _userName;
        private readonly ProcessorSettings _settings;


        /// <summary>
        /// Evaluated on each access, so the check inside createUserInRouting sees whether the user
        /// has been stored since the last check.
        /// </summary>
        private bool isUserKnown
        {
            get
            {                
                return RoutingUser.GetUserByName(this._userName) != null;
            }
        }

        private bool isUserWithinCountLimit
        {
            get
            {
                // A maximum of zero or less puts every user outside the limit, so the caller
                // always receives the stamp text in that case.
                if (LicenseManager.MaximumUserCount <= 0)
                {
                    return false;
                }

                DatabaseHelper databaseHelper = new DatabaseHelper();
                // The inner query takes the first MaximumUserCount users, ordered by ACTIVE and
                // then ID; the outer query counts 1 if this name is among them. For example, with
                // a limit of 2 and users with IDs 1, 2 and 3 sharing the same ACTIVE value, users
                // 1 and 2 count 1 and user 3 counts 0. A null name becomes empty, and single
                // quotes are doubled so the name stays one SQL literal.
                int queryLimittedCount = ConvertHelper.ToInt32(databaseHelper.ExecuteValue(string.Format
                    (@"SELECT COUNT(*)
									FROM USERS 
									WHERE USERID = '{0}' 
									AND USERID IN
									(
										SELECT TOP {1} r.USERID
										FROM USERS r
										ORDER BY r.[ACTIVE], r.[ID] ASC
									)", 
                                    
                                    (this._userName ?? string.Empty).Replace("'", "''"), 
                                    LicenseManager.MaximumUserCount
                                )
                            )
                       );

                // if 0 than user not in count limit
                return (queryLimittedCount > 0);
            }
        }



        public RoutingUserWorkflowProcessor(ProcessorSettings settings, string userName)
        {
            this._settings = settings;
            this._userName = userName;
        }



        /// <summary>
        /// Does nothing once the user exists, so repeated calls create at most one row.
        /// </summary>
        public void CheckHandleUnknownUser()
        {
            if (!this.isUserKnown)
            {
                this.createUserInRouting();
            }
        }



        /// <returns>A stamp text if user not within count limit, otherwise null</returns>
        public string CheckHandleUserWithinCountLimit()
        {
            // create routing user if needed
            this.CheckHandleUnknownUser();

            // The stamp text below is returned whether or not the notification mail was sent.
            if (!this.isUserWithinCountLimit)
            {
                try
                {
                    using (MailMessage mail = new MailMessage())
                    {
                        // Sender and From get the same address from the settings.
                        mail.Sender = mail.From = this._settings.SenderEMailAddress;
                        mail.To.Add(this._settings.AdministratorEMailAddress);


                        LogManager.Logger.Log(string.Format("The routing user '{0}' is not within the count limit (as licensed). The generated PDF will be stamped with a note about the exceeded count limit.", this._userName), LoggingType.Normal);

                        mail.Body = string.Format(Resources.SR_RoutingUserWorkflowProcessor_CheckHandleUserWithinCountLimit_ExceededLicensedNumberOfUsers2, this._userName);
                        // The body is formatted with the user name first; environment details are
                        // then appended by ProcessorSettings.
                        mail.Body = ProcessorSettings.AppendEnvironmentInfo(mail.Body);
                        mail.Subject = Resources.SR_RoutingUserWorkflowProcessor_CheckHandleUserWithinCountLimit_ExceededLicensedNumberOfUsers;

                        this._settings.SendMailMessage(mail);
                    }
                }
                catch (FormatException)
                {
                    // A FormatException during mail setup or sending, such as an address the mail
                    // classes cannot parse, is only logged, with the same message as above. Any
                    // other exception leaves the method.
                    LogManager.Logger.Log(string.Format("The routing user '{0}' is not within the count limit (as licensed). The generated PDF will be stamped with a note about the exceeded count limit.", this._userName), LoggingType.Normal);
                }

                return string.Format(Resources.SR_RoutingUserWorkflowProcessor_CheckHandleUserWithinCountLimit_UserExceededTheNumberOfLicensedUsers, this._userName);                
            }

            return null;
        }




        /// <summary>
        /// Creates the user in routing.
        /// </summary>
        private void createUserInRouting()
        {
            // The repeated check means that a direct call for an existing user stores nothing and
            // sends no mail.
            if (!this.isUserKnown)
            {
                RoutingUser routingUser = new RoutingUser() { UserID = this._userName, IsActive = true };
                // The user is stored before the mail is built, so the row exists even when the
                // notification fails.
                routingUser.Store();

                try
                {
                    using (MailMessage mail = new MailMessage())
                    {
                        mail.Sender = mail.From = this._settings.SenderEMailAddress;
                        mail.To.Add(this._settings.AdministratorEMailAddress);

                        LogManager.Logger.Log(string.Format("The routing user '{0}' was not found and therefore has been created as a new user in the routing table.", this._userName), LoggingType.Normal);

                        mail.Body = string.Format(Resources.SR_RoutingUserWorkflowProcessor_createUserInRouting_RoutingTable2, this._userName);
                        mail.Body = ProcessorSettings.AppendEnvironmentInfo(mail.Body);
                        mail.Subject = Resources.SR_RoutingUserWorkflowProcessor_createUserInRouting_RoutingTable;

                        this._settings.SendMailMessage(mail);
                    }
                }
                catch (FormatException)
                {
                    // As in the count-limit check, a FormatException only produces the log entry,
                    // and the new user stays stored.
                    LogManager.Logger.Log(string.Format("The routing user '{0}' was not found and therefore has been created as a new user in the routing table.", this._userName), LoggingType.Normal);
                }
            }
        }
    }
}
