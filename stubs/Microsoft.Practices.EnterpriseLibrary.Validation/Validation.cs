// Stand-in for the Enterprise Library Validation Application Block: the entry point that
// validates an object with the attributes declared on a type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    public static class Validation
    {
        /// <summary>
        /// Validates target with the validation attributes declared on the public properties of T
        /// (T may be an interface the object implements) and the SelfValidation methods of a
        /// HasSelfValidation type T, for each named ruleset, or the default ruleset "" when none is
        /// named.
        /// </summary>
        public static ValidationResults Validate<T>(T target, params string[] rulesets)
        {
            var results = new ValidationResults();
            if (target == null)
                return results;

            foreach (var ruleset in rulesets == null || rulesets.Length == 0 ? new[] { string.Empty } : rulesets)
            {
                foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var validator = createValidator(property, ruleset ?? string.Empty);
                    if (validator != null)
                        validator.DoValidate(property.GetValue(target, null), target, property.Name, results);
                }
                selfValidate(typeof(T), target, ruleset ?? string.Empty, results);
            }
            return results;
        }

        /// <summary>The validators of one ruleset on a property, joined as its ValidatorComposition says (And by default).</summary>
        private static Validator createValidator(PropertyInfo property, string ruleset)
        {
            var validators = property.GetCustomAttributes(typeof(ValueValidatorAttribute), true).Cast<ValueValidatorAttribute>()
                .Where(a => a.Ruleset == ruleset).Select(a => a.CreateValidator(property.PropertyType)).ToList();
            if (validators.Count == 0)
                return null;

            var composition = property.GetCustomAttributes(typeof(ValidatorCompositionAttribute), true).Cast<ValidatorCompositionAttribute>()
                .FirstOrDefault(a => a.Ruleset == ruleset);
            return composition == null
                ? new CompositeValidator(CompositionType.And, validators, null, null)
                : new CompositeValidator(composition.CompositionType, validators, composition.GetMessageTemplate(), composition.Tag);
        }

        private static void selfValidate(Type type, object target, string ruleset, ValidationResults results)
        {
            if (!type.IsDefined(typeof(HasSelfValidationAttribute), false))
                return;

            var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.ReturnType == typeof(void) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(ValidationResults) }))
                .Where(m => m.GetCustomAttributes(typeof(SelfValidationAttribute), false).Cast<SelfValidationAttribute>().Any(a => a.Ruleset == ruleset));
            foreach (var method in methods)
                method.Invoke(target, new object[] { results });
        }
    }
}
