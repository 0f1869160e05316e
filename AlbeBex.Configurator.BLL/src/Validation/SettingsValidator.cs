/*
 * Checks configuration settings, one at a time or across a whole repository, and collects
 * Enterprise Library ValidationResults. The single-setting overload picks its rule by casting the
 * setting's ID to an engine processor SettingParameter. The repository overload runs that check
 * for each setting and merges the results. A static field holds the setting being checked so that
 * NewValidateResult can attach it as each result's target. That field must be assigned before any
 * result is built.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using System;
using System.IO;
using System.Net.Mail;
namespace AlbeBex.Configurator.BLL.Validation
{
    // Inside the namespace, so it is found before the namespace AlbeBex.EngineProcessor.
    using EngineProcessor = AlbeBex.EngineProcessor.Code;
    /// <summary>
    /// Class representing the settings validation functionality.
    /// </summary>
    public class SettingsValidator
    {
        /// <summary>
        /// Shared static state: Validate(ISetting) writes it, and NewValidateResult reads it as the
        /// target of each result it creates.
        /// </summary>
        private static ISetting currentlyValidatingItem;

        /// <summary>
        /// Validate all settings in given setting collection
        /// </summary>
        /// <param name="settingRepository">Setting collection</param>
        /// <returns>Returns ValidationsResults of the given setting collection</returns>
        public static ValidationResults Validate(ISettingRepository settingRepository)
        {
            ValidationResults validationResults = new ValidationResults();

            // validate all settings
            foreach (ISetting setting in settingRepository)
            {
                // Each setting adds its own results; an empty repository gives an empty, valid
                // result set.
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

            // Assigned before the switch so every result built below points at this setting and
            // not at the one checked before it.
            currentlyValidatingItem = setting;
            // An ID that matches no case skips the switch, so that setting always counts as valid.
            switch ((EngineProcessor.SettingParameter)setting.ID)
            {
                //Mail settings
                case EngineProcessor.SettingParameter.AdministratorEMailAddress:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Administrator email must not be null"));
                        }

                        // This check runs even after the blank check above, so a null or blank
                        // address yields two results, because MailAddress rejects those values
                        // too.
                        if (!IsMail(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult(string.Format("{0} is not a valid email address", setting.SettingsValue)));
                        }
                        break;
                    }
                //SMTP 
                case EngineProcessor.SettingParameter.SmtpServerName:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("SMTP Server must not be null"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.SmtpUserName:
                // The user name and the password share one rule and the same message.
                case EngineProcessor.SettingParameter.SmtpUserPassword:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Please enter a value"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.SenderEMailAddress:
                    {
                        if (setting.SettingsValue == null)
                        {
                            validationResults.AddResult(NewValidateResult("Field must not be null"));
                        }
                        // An empty string is allowed here, but whitespace is not: "  " is not
                        // empty and fails IsMail. A null value adds both this result and the one
                        // above, since null is not string.Empty.
                        if (!IsMail(setting.SettingsValue) && setting.SettingsValue != string.Empty)
                        {
                            validationResults.AddResult(NewValidateResult(string.Format("{0} is not a valid email address", setting.SettingsValue)));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.FormFeedCharacters:
                    {
                        if (string.IsNullOrWhiteSpace(setting.SettingsValue))
                        {
                            validationResults.AddResult(NewValidateResult("Please enter a form feed string"));
                        }
                        break;
                    }
                case EngineProcessor.SettingParameter.SmtpServerPort:
                    {
                        // TryParse overwrites the -1 in every case. "8080" passes. "70000" parses
                        // but is above 65535, "-1" parses but is below 0, and "abc" does not
                        // parse, so each of those three adds the same result.
                        int port = -1;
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
            // The key and tag are empty and no validator is given, so only the message and the
            // target identify the failure.
            return new ValidationResult(message, currentlyValidatingItem, "", "", null);         
        }

        /// <summary>
        /// Checks if the value is a valid email format
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <returns>Returns True if value is email</returns>
        private static bool IsMail(string value)
        {
            try
            {
                // The new object is discarded; only whether its constructor throws matters. Any
                // exception, including one for null or empty input, gives false.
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
