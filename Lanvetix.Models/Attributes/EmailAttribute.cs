/*
 * Validation attribute that runs the framework's EmailAddressAttribute on a string and reports the
 * error against the member name. Null and empty strings pass.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Attributes
{
    public class EmailAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The cast throws InvalidCastException when the value is not a string.
            if (!String.IsNullOrEmpty((string)value))
            {
                if (!new EmailAddressAttribute().IsValid(value))
                {
                    return new ValidationResult("The field is not a valid email address", new[] { validationContext.MemberName });
                }
            }

            return ValidationResult.Success;
        }
    }
}
