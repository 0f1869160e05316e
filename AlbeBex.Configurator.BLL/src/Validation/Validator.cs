using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace AlbeBex.Configurator.BLL.Validation
{
    /// <summary>
    /// The Enterprise Library validation of one object, or of a sequence with the results of all
    /// items joined, by the validation attributes (and self validation) of T.
    /// </summary>
    public static class Validator
    {
        public static ValidationResults Validate<T>(T target)
        {
            return global::Microsoft.Practices.EnterpriseLibrary.Validation.Validation.Validate<T>(target);
        }

        public static ValidationResults Validate<T>(IEnumerable<T> targets)
        {
            ValidationResults validationResults = new ValidationResults();

            foreach (T target in targets)
            {
                validationResults.AddAllResults(Validate<T>(target));
            }

            return validationResults;
        }
    }
}
