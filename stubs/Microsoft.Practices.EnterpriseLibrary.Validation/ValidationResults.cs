// Stand-in for the Enterprise Library Validation Application Block: the results of a validation.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>One failed rule: its message, the object and member (key) it was found on.</summary>
    public class ValidationResult
    {
        public ValidationResult(string message, object target, string key, string tag, Validator validator)
        {
            Message = message;
            Target = target;
            Key = key;
        }

        public string Message { get; private set; }
        public object Target { get; private set; }
        public string Key { get; private set; }
    }

    /// <summary>The failures of a validation; empty means valid.</summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return results.Count == 0; }
        }

        public int Count
        {
            get { return results.Count; }
        }

        public void AddResult(ValidationResult validationResult)
        {
            results.Add(validationResult);
        }

        public void AddAllResults(IEnumerable<ValidationResult> sourceValidationResults)
        {
            results.AddRange(sourceValidationResults);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
