/*
 * Decides how many routed users the engine may serve and whether the printing user may go on. A
 * LicenseKeyer, built on first use from the license number in ProcessorSettings, answers
 * IsLicensed, feature options and the user limit. LicenceCheck compares that limit with the
 * RoutingUser data. It deactivates users above the limit and mails the administrator. It then
 * reports whether the user named in Processor.TokenBag is active, and mails the administrator and
 * that user when not.
 */
namespace AlbeBex.EngineProcessor.Code.Helper
{
    using System;
    using System.Linq;
    using System.Text;
    using AlbeBex.Runtime.Code.Licensing;
    using AlbeBex.EngineProcessor.Code.CoreProcessing;
    using System.Net.Mail;

    internal sealed class LicenseManager
    {        
        /// <summary>
        /// Created once, on first access through licenseKeyer, and never reset here, so all callers
        /// share one keyer.
        /// </summary>
        private static LicenseKeyer _licenseKeyer;

        public static bool IsLicensed
        {
            get { return licenseKeyer.IsLicenseNumberValid(320498343); }
        }

        /// <summary>
        /// A new DatabaseHelper feeds ProcessorSettings, whose LicenseNumber initialises the keyer;
        /// later calls reuse the stored instance.
        /// </summary>
        private static LicenseKeyer licenseKeyer 
        { 
            get 
            {
                if (_licenseKeyer == null)
                {
                    _licenseKeyer = new LicenseKeyer();
                    var helper = new Helper.DatabaseHelper();
                    var settings = new ProcessorSettings(helper);
                    _licenseKeyer.Initialize(settings.LicenseNumber); 
                }

                return _licenseKeyer;
            }
        }

        public static bool HasFeatureOption(FeatureOption option)
        {
            return licenseKeyer.OptionIsActivated((int)option);
        }

        public static int MaximumUserCount
        {
            get
            {
                // A licensed install takes the limit from the keyer's NumericValue; otherwise the
                // limit is MaximumUnlicensedUserCount, which is 1.
                return IsLicensed ? licenseKeyer.NumericValue : MaximumUnlicensedUserCount;
            }
        }

        public static int MaximumUnlicensedUserCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns true only when the user in Processor.TokenBag exists and is active. An
        /// unlicensed install logs a notice here but still runs the same limit check, with a limit
        /// of 1.
        /// </summary>
        public static bool LicenceCheck()
        {
            if (!LicenseManager.IsLicensed)
            {
                LogManager.Logger.Log(Properties.Resources.SR_TrialVersionStamper_StampTrialVersionInfo_Httpwwwalbebexcom, LoggingType.Normal);
            }

            if (RoutingUser.NumberOfActiveRoutedUsers > LicenseManager.MaximumUserCount)
            {
                // Example: 5 active users and a limit of 3 give 2, so the two users returned by
                // GetTopUsersOrderByNameDesc(2) are listed and deactivated.
                var exceedsByCount = RoutingUser.NumberOfActiveRoutedUsers - LicenseManager.MaximumUserCount;
                var exceedingUserNames = RoutingUser.GetTopUsersOrderByNameDesc(exceedsByCount);

                StringBuilder messageToAdministrator = new StringBuilder();
                // The message is formatted before the loop below deactivates anyone, so it reports
                // the active count read before any change.
                messageToAdministrator.AppendFormat(Properties.Resources.SR_Processor_ExtendedCheckAndNotifyLicensing_ActiveUsers, RoutingUser.NumberOfActiveRoutedUsers, LicenseManager.MaximumUserCount);
                messageToAdministrator.Append(Environment.NewLine);
                foreach (System.Data.DataRow exceedingUserRow in exceedingUserNames.Rows)
                {
                    messageToAdministrator.AppendLine(exceedingUserRow["UserID"].ToString());
                    var user = RoutingUser.GetUserByName(exceedingUserRow["UserID"].ToString());
                    user.IsActive = false;
                    user.Store();
                }

                Mailing.PrepareAndSendMail(new MailAddress(AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.ProcessorSettings.AdministratorEMailAddress.Address,
                    AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.ProcessorSettings.AdministratorEMailAddress.DisplayName), Properties.Resources.SR_Processor_ExtendedCheckAndNotifyLicensing_LicenseLimitReached, messageToAdministrator.ToString());
            }

            // The printing user is looked up after the deactivation loop. A missing or inactive
            // user falls through to the notifications and a false result.
            var routedUser = RoutingUser.GetUserByName(AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.UserName);
            if ((routedUser != null) && (routedUser.IsActive == true))
            {
                return true;
            }

            Mailing.PrepareAndSendMail(new MailAddress(AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.ProcessorSettings.AdministratorEMailAddress.Address,
                    AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.ProcessorSettings.AdministratorEMailAddress.DisplayName), Properties.Resources.SR_RoutingUserWorkflowProcessor_CheckHandleUserWithinCountLimit_ExceededLicensedNumberOfUsers,
                    string.Format(Properties.Resources.SR_RoutingUserWorkflowProcessor_CheckHandleUserWithinCountLimit_ExceededLicensedNumberOfUsers2,
                    AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.UserName));

            // The user is mailed only when found and holding a non-blank address; the
            // administrator mail above is sent in either case.
            if (routedUser != null && (!string.IsNullOrWhiteSpace(routedUser.EMailAddress)))
            {
                Mailing.PrepareAndSendMail(new MailAddress(routedUser.EMailAddress), Properties.Resources.SR_RoutingUserWorkflowProcessor_InactiveUserPrinting,
                      string.Format(Properties.Resources.SR_RoutingUserWorkflowProcessor_InactiveUserPrinting2,
                      AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.UserName,
                      AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.TokenBag.ProcessorSettings.AdministratorEMailAddress)
                );
            }

            return false;
        }
    }
}
