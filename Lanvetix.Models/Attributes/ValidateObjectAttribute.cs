/*
 * Validation attribute that runs DataAnnotations validation, with every property checked, on a
 * nested object or on each item of a non-empty list. It reports only the first error found, with
 * that error's member names prefixed by the owning property's display name.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Lanvetix.Models.Attributes
{
    public class ValidateObjectAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();
            var list = value as IList;
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    ValidateObject(item, results);
                }
            }
            else if(value != null)
            {
                ValidateObject(value, results);
            }
            // A property shown as "Items" whose child fails on Name yields "Items.Name". Errors
            // from every list item share one list, so the item's index never appears.
            return results.Count > 0
                ? new ValidationResult(results[0].ErrorMessage, results[0].MemberNames.Select(x => validationContext.DisplayName + "." + x))
                : ValidationResult.Success;
        }

        private void ValidateObject(object value, List<ValidationResult> results)
        {
            var context = new ValidationContext(value, null, null);
            // Passing true checks all attributes, not only Required. A nested property is only
            // validated in turn if it carries this attribute too.
            Validator.TryValidateObject(value, context, results, true);
        }
    }
}
