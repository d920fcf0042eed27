/*
 * Validation attribute that succeeds only when the value is an IList with at least one element. A
 * null, empty or non-list value fails against the member name.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Attributes
{
    public class RequiredListAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var list = value as IList;
            if (list!=null && list.Count > 0)
            {
                return ValidationResult.Success;
            }

            return new ValidationResult("The list must contain at least 1 element", new[] { validationContext.MemberName });
        }
    }
}
