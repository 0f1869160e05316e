// Stand-in for the Enterprise Library Validation Application Block: the base of every validator.
using System;
using System.Globalization;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>Checks a value and adds a result for each rule it breaks.</summary>
    public abstract class Validator
    {
        protected Validator(string messageTemplate, string tag)
        {
            MessageTemplate = messageTemplate;
            Tag = tag;
        }

        /// <summary>The message of a failure; {0} is the value, {1} the key, {2} the tag.</summary>
        public string MessageTemplate { get; set; }

        public string Tag { get; set; }

        protected abstract string DefaultMessageTemplate { get; }

        /// <summary>Checks objectToValidate, found as member key of currentTarget.</summary>
        public abstract void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults);

        /// <summary>Arguments {3}, {4}, … of the message template, after value, key and tag.</summary>
        protected virtual object[] GetMessageArguments()
        {
            return new object[0];
        }

        protected string GetMessage(object objectToValidate, string key)
        {
            var arguments = new[] { objectToValidate, key, Tag }.Concat(GetMessageArguments()).ToArray();
            return string.Format(CultureInfo.CurrentCulture, MessageTemplate ?? DefaultMessageTemplate, arguments);
        }

        protected void LogValidationResult(ValidationResults validationResults, string message, object target, string key)
        {
            validationResults.AddResult(new ValidationResult(message, target, key, Tag, this));
        }
    }
}
