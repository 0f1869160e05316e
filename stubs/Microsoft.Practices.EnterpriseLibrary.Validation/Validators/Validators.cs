// Stand-in for the Enterprise Library Validation Application Block: the validators the
// validation attributes stand for (not-null, string length, range, And/Or composition).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    /// <summary>A check of one value; Negated turns the check round.</summary>
    internal abstract class ValueValidator : Validator
    {
        protected ValueValidator(string messageTemplate, string tag, bool negated)
            : base(messageTemplate, tag)
        {
            Negated = negated;
        }

        public bool Negated { get; private set; }

        protected abstract bool IsValid(object objectToValidate);

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (IsValid(objectToValidate) == Negated)
            {
                LogValidationResult(validationResults, GetMessage(objectToValidate, key), currentTarget, key);
            }
        }
    }

    internal class NotNullValidator : ValueValidator
    {
        public NotNullValidator(string messageTemplate, string tag, bool negated)
            : base(messageTemplate, tag, negated)
        {
        }

        protected override string DefaultMessageTemplate
        {
            get { return Negated ? "The value must be null." : "The value cannot be null."; }
        }

        protected override bool IsValid(object objectToValidate)
        {
            return objectToValidate != null;
        }
    }

    /// <summary>Compares a value with its bounds; {3}..{6} are lower bound and type, upper bound and type.</summary>
    internal class RangeValidator : ValueValidator
    {
        private readonly IComparable lowerBound;
        private readonly RangeBoundaryType lowerBoundType;
        private readonly IComparable upperBound;
        private readonly RangeBoundaryType upperBoundType;

        public RangeValidator(IComparable lowerBound, RangeBoundaryType lowerBoundType, IComparable upperBound, RangeBoundaryType upperBoundType,
            string messageTemplate, string tag, bool negated)
            : base(messageTemplate, tag, negated)
        {
            this.lowerBound = lowerBound;
            this.lowerBoundType = lowerBoundType;
            this.upperBound = upperBound;
            this.upperBoundType = upperBoundType;
        }

        protected override string DefaultMessageTemplate
        {
            get
            {
                return Negated
                    ? "The value must not fall within the range \"{3}\" ({4}) - \"{5}\" ({6})."
                    : "The value must fall within the range \"{3}\" ({4}) - \"{5}\" ({6}).";
            }
        }

        protected override object[] GetMessageArguments()
        {
            return new object[] { lowerBound, lowerBoundType, upperBound, upperBoundType };
        }

        protected override bool IsValid(object objectToValidate)
        {
            return objectToValidate != null && IsInRange(objectToValidate);
        }

        protected virtual bool IsInRange(object value)
        {
            return fits(value, lowerBound, lowerBoundType, 1) && fits(value, upperBound, upperBoundType, -1);
        }

        /// <summary>sign 1: value must lie above the bound, -1: below it.</summary>
        private static bool fits(object value, IComparable bound, RangeBoundaryType boundType, int sign)
        {
            if (boundType == RangeBoundaryType.Ignore)
                return true;
            var comparison = sign * -bound.CompareTo(Convert.ChangeType(value, bound.GetType()));
            return comparison > 0 || (comparison == 0 && boundType == RangeBoundaryType.Inclusive);
        }
    }

    /// <summary>A range over the length of a string; null has no length to check and passes.</summary>
    internal class StringLengthValidator : RangeValidator
    {
        public StringLengthValidator(int lowerBound, RangeBoundaryType lowerBoundType, int upperBound, RangeBoundaryType upperBoundType,
            string messageTemplate, string tag, bool negated)
            : base(lowerBound, lowerBoundType, upperBound, upperBoundType, messageTemplate, tag, negated)
        {
        }

        protected override string DefaultMessageTemplate
        {
            get
            {
                return Negated
                    ? "The length of the value must not fall within the range \"{3}\" ({4}) - \"{5}\" ({6})."
                    : "The length of the value must fall within the range \"{3}\" ({4}) - \"{5}\" ({6}).";
            }
        }

        protected override bool IsValid(object objectToValidate)
        {
            // A null string passes here; Enterprise Library's StringLengthValidator instead logs a
            // failure for null, whether or not it is negated.
            return objectToValidate == null || IsInRange(objectToValidate.ToString().Length);
        }
    }

    /// <summary>And: every validator adds its own results. Or: valid when one validator passes,
    /// else one result for the failures.</summary>
    internal class CompositeValidator : Validator
    {
        private readonly List<Validator> validators;
        private readonly CompositionType compositionType;

        public CompositeValidator(CompositionType compositionType, IEnumerable<Validator> validators, string messageTemplate, string tag)
            : base(messageTemplate, tag)
        {
            this.compositionType = compositionType;
            this.validators = validators.ToList();
        }

        /// <summary>Without a template of its own an Or failure says what each validator said.</summary>
        protected override string DefaultMessageTemplate
        {
            get { return "{3}"; }
        }

        private string nestedMessages;

        protected override object[] GetMessageArguments()
        {
            return new object[] { nestedMessages };
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (compositionType == CompositionType.And)
            {
                validators.ForEach(v => v.DoValidate(objectToValidate, currentTarget, key, validationResults));
                return;
            }

            var failures = new List<ValidationResult>();
            foreach (var validator in validators)
            {
                var results = new ValidationResults();
                validator.DoValidate(objectToValidate, currentTarget, key, results);
                if (results.IsValid)
                    return;
                failures.AddRange(results);
            }
            nestedMessages = string.Join(Environment.NewLine, failures.Select(f => f.Message));
            validationResults.AddResult(new ValidationResult(GetMessage(objectToValidate, key), currentTarget, key, Tag, this));
        }
    }
}
