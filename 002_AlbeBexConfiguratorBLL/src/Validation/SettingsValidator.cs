using Microsoft.Practices.EnterpriseLibrary.Validation;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using System;
using System.IO;
using System.Net.Mail;
using EngineProcessor = AlbeBex.EngineProcessor.Code;
namespace AlbeBex.Configurator.BLL.Validation
{
    /// <summary>
    /// Class representing the settings validation functionality.
    /// </summary>
    public class SettingsValidator
    {
        /// <summary>
        /// Shared by all calls so NewValidateResult can tag each result with its setting; Validate
        /// sets it before any result is built, so concurrent validation on several threads would
        /// mix up targets.
        /// </summary>
        private static ISetting currentlyValidatingItem;

        /// <summary>
        /// Validate all settings in given setting collection
        /// </summary>
        /// <param name="settingRepository">Setting collection</param>
        /// <returns>Returns ValidationsResults of the given setting collection</returns>
        public static ValidationResults Validate(ISettingRepository settingRepository)
        {
            // Starts empty, so an empty repository yields no results, which callers read as valid.
            ValidationResults validationResults = new ValidationResults();

            // validate all settings
            foreach (ISetting setting in settingRepository)
            {
                // Results of every setting are gathered; one invalid setting does not stop the
                // rest from being checked.
                validationResults.AddAllResults(Validate(setting));
            }

            return validationResults;
        }

        /// <summary>
        /// Validate given setting
        /// </summary>
        /// <param name="setting">Setting to validate</param>
        /// <returns>Returns ValidationsResults of the given setting</returns>
        public static ValidationResults Validate(ISetting setting)
        {
            ValidationResults validationResults = new ValidationResults();

            // Must be assigned before the switch, because every NewValidateResult call below reads
            // it.
            currentlyValidatingItem = setting;
            // IDs that match no case fall through the switch and are treated as valid.
            switch ((EngineProcessor.SettingParameter)setting.ID)
            {
                //Mail settings
                case EngineProcessor.SettingParameter.ADMINISTRATOR_EMAIL:
                    {
                        // A blank value adds this result and then also fails the mail check below,
                        // so the user sees two messages.
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Administrator email must not be null"));
                        }

                        // Runs even after the blank check, since there is no else.
                        if (!IsMail(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult(string.Format("{0} is not a valid email address", setting.SettingsValue)));
                        }
                        break;
                    }
                //Pdftk settings
                case EngineProcessor.SettingParameter.PDFTK_EXECUTABLE:
                case EngineProcessor.SettingParameter.PDFTK_WORKINGDIRECTORY:
                case EngineProcessor.SettingParameter.INBOUND_PDFTK_WORKFOLDER:
                    {
                        // Directory.Exists returns false for null, empty or inaccessible paths, so
                        // all of these are reported as invalid folders.
                        if (!Directory.Exists(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Please select a valid folder"));
                        }
                        break;
                    }
                //SMTP 
                case EngineProcessor.SettingParameter.SMTP_SERVER:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("SMTP Server must not be null"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.SMTP_USER_NAME:
                case EngineProcessor.SettingParameter.SMTP_PASSWORD:
                case EngineProcessor.SettingParameter.MAIL_ResendWaitTimeSeconds:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Please enter a value"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.LOGFILE_PFAD:
                    {
                        // An empty string is allowed and means no log folder; null is not excluded
                        // and still fails Directory.Exists.
                        if (!Directory.Exists(setting.SettingsValue) && setting.SettingsValue != string.Empty)
                        {
                            validationResults.AddResult(NewValidateResult("Please select a valid folder or leave field blank"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.SMTP_EMAIL:
                    {
                        // Null adds this result and then also fails the mail check below; an empty
                        // string passes both checks.
                        if (setting.SettingsValue == null)
                        {
                            validationResults.AddResult(NewValidateResult("Field must not be null"));
                        }
                        if (!IsMail(setting.SettingsValue) && setting.SettingsValue != string.Empty)
                        {
                            validationResults.AddResult(NewValidateResult(string.Format("{0} is not a valid email address", setting.SettingsValue)));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.FORMFEED:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Please enter a form feed string"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.PCLXpressFormFeedEnabled:
                    {
                        if (setting.SettingsValue == null)
                        {
                            validationResults.AddResult(NewValidateResult("Field must not be null"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.PDFTK_HPR_MaxPagesPerDocument:
                    {
                        int temp;
                        // Convert.ToInt32 runs only after TryParse succeeded, so it cannot throw
                        // here; the accepted range is 1 to Int32.MaxValue, for example "0" and
                        // "-5" fail and "2147483648" fails parsing.
                        if (!int.TryParse(setting.SettingsValue, out temp) || Convert.ToInt32(setting.SettingsValue) <= 0)
                        {
                            validationResults.AddResult(NewValidateResult(string.Format("Please enter a number between 1 and {0}", Int32.MaxValue)));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.PDFTK_SessionPageLimit:
                    {
                        int sessionPageLimit = -1;
                        // Accepts 1 through 1000000; for example "1000001", "0" and "abc" are
                        // rejected.
                        if (!int.TryParse(setting.SettingsValue, out sessionPageLimit) || sessionPageLimit <= 0 || sessionPageLimit > 1000000)
                        {
                            validationResults.AddResult(NewValidateResult("Please select a value between 1 and 1.000.000"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.ADMINISTRATOR_EMAIL_RTC:
                    {
                        // Unlike ADMINISTRATOR_EMAIL there is no separate blank check, so an empty
                        // value gives only the invalid address message.
                        if (!IsMail(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult(string.Format("{0} is not a valid email address", setting.SettingsValue)));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.Syslog_Server_Port:
                    {
                        int port = -1;
                        // Port 0 is accepted; the upper bound 65535 is the largest TCP/UDP port
                        // number.
                        if (!int.TryParse(setting.SettingsValue, out port) || port < 0 || port > 65535)
                        {
                            validationResults.AddResult(NewValidateResult("Please enter a number between 0 and 65535"));
                        }
                        break;
                    }
            }
            return validationResults;
        }

        /// <summary>
        /// Function that creates a new validation and returns a new validationresult
        /// </summary>
        /// <param name="message">Message shown if the validation failes</param>
        /// <returns>Returns a new validationresult</returns>
        private static ValidationResult NewValidateResult(string message)
        {
            // The validated setting is passed as the result's target so callers can map the
            // message back to the setting.
            return new ValidationResult(message, currentlyValidatingItem, "", "", null);         
        }

        /// <summary>
        /// Checks if the value is a valid email format
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <returns>Returns True if value is email</returns>
        private static bool IsMail(string value)
        {
            // MailAddress throws on null, empty or malformed input, so any exception is read as
            // not a mail address.
            try
            {
                new MailAddress(value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
