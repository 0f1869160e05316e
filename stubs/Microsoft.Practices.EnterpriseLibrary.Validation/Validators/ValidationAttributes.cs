// Stand-in for the Enterprise Library Validation Application Block: the validation attributes.
// An attribute without Ruleset belongs to the default ruleset "".
using System;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    /// <summary>
    /// This stub's RangeBoundaryType has only Ignore and Inclusive; Enterprise Library's also has
    /// Exclusive, which excludes the bound itself.
    /// </summary>
    public enum RangeBoundaryType
    {
        Ignore,
        Inclusive
    }

    public enum CompositionType
    {
        And,
        Or
    }

    public abstract class BaseValidationAttribute : Attribute
    {
        private string ruleset = string.Empty;

        public string Ruleset
        {
            get { return ruleset; }
            set { ruleset = value ?? string.Empty; }
        }

        public string Tag { get; set; }
        public string MessageTemplate { get; set; }
        public string MessageTemplateResourceName { get; set; }
        public Type MessageTemplateResourceType { get; set; }

        /// <summary>
        /// MessageTemplate, else the string property MessageTemplateResourceName of
        /// MessageTemplateResourceType (a strongly typed resource class), else null.
        /// </summary>
        protected internal string GetMessageTemplate()
        {
            if (MessageTemplate != null || MessageTemplateResourceName == null)
                return MessageTemplate;

            var property = MessageTemplateResourceType == null ? null :
                MessageTemplateResourceType.GetProperty(MessageTemplateResourceName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var template = property == null ? null : property.GetValue(null, null) as string;
            if (template == null)
                throw new InvalidOperationException(string.Format("The message template resource \"{0}\" was not found in {1}.",
                    MessageTemplateResourceName, MessageTemplateResourceType));
            return template;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter, AllowMultiple = true, Inherited = false)]
    public abstract class ValueValidatorAttribute : BaseValidationAttribute
    {
        public bool Negated { get; set; }

        protected internal abstract Validator CreateValidator(Type targetType);
    }

    public sealed class NotNullValidatorAttribute : ValueValidatorAttribute
    {
        protected internal override Validator CreateValidator(Type targetType)
        {
            return new NotNullValidator(GetMessageTemplate(), Tag, Negated);
        }
    }

    public sealed class StringLengthValidatorAttribute : ValueValidatorAttribute
    {
        private readonly int lowerBound;
        private readonly RangeBoundaryType lowerBoundType;
        private readonly int upperBound;
        private readonly RangeBoundaryType upperBoundType;

        public StringLengthValidatorAttribute(int upperBound)
            : this(0, RangeBoundaryType.Ignore, upperBound, RangeBoundaryType.Inclusive)
        {
        }

        public StringLengthValidatorAttribute(int lowerBound, int upperBound)
            : this(lowerBound, RangeBoundaryType.Inclusive, upperBound, RangeBoundaryType.Inclusive)
        {
        }

        public StringLengthValidatorAttribute(int lowerBound, RangeBoundaryType lowerBoundType, int upperBound, RangeBoundaryType upperBoundType)
        {
            this.lowerBound = lowerBound;
            this.lowerBoundType = lowerBoundType;
            this.upperBound = upperBound;
            this.upperBoundType = upperBoundType;
        }

        protected internal override Validator CreateValidator(Type targetType)
        {
            return new StringLengthValidator(lowerBound, lowerBoundType, upperBound, upperBoundType, GetMessageTemplate(), Tag, Negated);
        }
    }

    public sealed class RangeValidatorAttribute : ValueValidatorAttribute
    {
        private readonly IComparable lowerBound;
        private readonly RangeBoundaryType lowerBoundType;
        private readonly IComparable upperBound;
        private readonly RangeBoundaryType upperBoundType;

        /// <summary>
        /// This stub takes int bounds only; Enterprise Library's RangeValidatorAttribute also has
        /// constructors for other bound types, such as double, DateTime and string.
        /// </summary>
        public RangeValidatorAttribute(int lowerBound, RangeBoundaryType lowerBoundType, int upperBound, RangeBoundaryType upperBoundType)
        {
            this.lowerBound = lowerBound;
            this.lowerBoundType = lowerBoundType;
            this.upperBound = upperBound;
            this.upperBoundType = upperBoundType;
        }

        protected internal override Validator CreateValidator(Type targetType)
        {
            return new RangeValidator(lowerBound, lowerBoundType, upperBound, upperBoundType, GetMessageTemplate(), Tag, Negated);
        }
    }

    /// <summary>How the validators of the same ruleset on the same member are joined.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter, AllowMultiple = true, Inherited = false)]
    public sealed class ValidatorCompositionAttribute : BaseValidationAttribute
    {
        public ValidatorCompositionAttribute(CompositionType compositionType)
        {
            CompositionType = compositionType;
        }

        public CompositionType CompositionType { get; private set; }
    }

    /// <summary>The class has methods marked SelfValidation that validation calls.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class HasSelfValidationAttribute : Attribute
    {
    }

    /// <summary>Marks a method void M(ValidationResults) that adds the results of its own checks.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class SelfValidationAttribute : Attribute
    {
        private string ruleset = string.Empty;

        public string Ruleset
        {
            get { return ruleset; }
            set { ruleset = value ?? string.Empty; }
        }
    }
}
