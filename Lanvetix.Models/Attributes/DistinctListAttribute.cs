/*
 * Validation attribute that rejects a non-empty IList containing the same item more than once. A
 * null value, an empty list or a value that is not an IList passes.
 */
using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Lanvetix.Models.Attributes
{
    public class DistinctListAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var list = value as IList;
            if (list != null && list.Count > 0)
            {
                // Items are grouped by their own Equals and GetHashCode, so ["a","b","a"] gives a
                // group "a" of two and fails. Distinct objects with equal fields pass unless their
                // type overrides equality.
                bool hasDuplicates = list.Cast<object>().GroupBy(t => t, t => t).Any(g => g.Count() > 1);
                if (hasDuplicates)
                {
                    return new ValidationResult("The list cannot contain duplicate items", new[] {validationContext.MemberName});
                }
            }

            return ValidationResult.Success;
        }
    }
}
