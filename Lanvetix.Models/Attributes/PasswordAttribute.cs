using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Attributes
{
    /// <summary>
    /// Null or empty passes; otherwise it needs a lowercase letter, an uppercase letter, one of the
    /// listed symbols, and a length of 8 to 25.
    /// </summary>
    public class PasswordAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!String.IsNullOrEmpty((string)value))
            {
                string password = value.ToString();
                var notHasLowerCase = new System.Text.RegularExpressions.Regex("[a-z]+");
                var notHasUpperCase = new System.Text.RegularExpressions.Regex("[A-Z]+");
                // Only these symbols count; a digit or a space does not meet the symbol rule.
                var notHasSpecial = new System.Text.RegularExpressions.Regex(@"[!@#$%^&*\(\)\?<>\-_+=\.]+");

                var isValid = notHasLowerCase.IsMatch(password) && notHasUpperCase.IsMatch(password) &&
                               notHasSpecial.IsMatch(password) && password.Length >= 8 && password.Length <= 25;

                if (!isValid)
                {
                    return new ValidationResult("The password does not meet the requirements", new[] { validationContext.MemberName });
                }
            }

            return ValidationResult.Success;
        }
    }
}
