using AlbeBex.Configurator.DAL.EntityInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace AlbeBex.Configurator.BLL.Validation
{
    /// <summary>
    /// The user rules beyond the default ruleset: the "UserValidation" ruleset of IUser (a user ID
    /// is required; an object GUID, when set, has at most 255 characters).
    /// </summary>
    public static class UserValidator
    {
        public const string UserValidationRuleset = "UserValidation";

        /// <summary>
        /// Adds the results of the user to the given results and returns them.
        /// </summary>
        public static ValidationResults Validate(IUser user, ValidationResults validationResults)
        {
            validationResults.AddAllResults(global::Microsoft.Practices.EnterpriseLibrary.Validation.Validation.Validate<IUser>(user, UserValidationRuleset));

            return validationResults;
        }
    }
}
