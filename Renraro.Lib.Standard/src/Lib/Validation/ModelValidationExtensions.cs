using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Renraro.Lib.Exceptions;

namespace Renraro.Lib.Validation
{
    public static class ModelValidationExtensions
    {
        /// <summary>
        /// Validates a model using System.ComponentModel.DataAnnotations 
        /// and returns a list of failed validation attributes.
        /// </summary>
        /// <param name="instance">The object to validate.</param>
        public static IList<ValidationResult> Validate(this object instance)
        {
            // Throws for null instead of returning an empty list.
            ArgumentValidation.ThrowIfNull(instance, nameof(instance));

            // Create validation context
            var context = new ValidationContext(instance);

            // Collect validation errors
            var results = new List<ValidationResult>();

            // Validate object properties with attributes
            Validator.TryValidateObject(instance, context, results, true);

            // An empty list means the instance passed validation.
            return results;
        }

        public static void ValidateAndThrow(this object instance)
        {
            ArgumentValidation.ThrowIfNull(instance, nameof(instance));

            var errors = instance.Validate();

            if (errors.Any())
            {
                // All error messages are joined with "; " into a single exception, e.g. "A is
                // required; B too long".
                throw new ValidationException(string.Join("; ", errors.Select(r => r.ErrorMessage)));
            }
        }
    }
}
