/*
 * Validation attribute for password strings. A non-empty value must hold a lowercase ASCII letter,
 * an uppercase ASCII letter and a symbol from a fixed set, and must be 8 to 25 characters long.
 * Null and empty strings pass.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Attributes
{
    public class PasswordAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!String.IsNullOrEmpty((string)value))
            {
                string password = value.ToString();
                var hasLowerCase = new System.Text.RegularExpressions.Regex("[a-z]+");
                var hasUpperCase = new System.Text.RegularExpressions.Regex("[A-Z]+");
                // Accepted symbols are ! @ # $ % ^ & * ( ) ? < > - _ + = and the dot. "Passw0rd!"
                // passes, while "Password1" fails for lack of a symbol. Digits are never required.
                var hasSpecial = new System.Text.RegularExpressions.Regex(@"[!@#$%^&*\(\)\?<>\-_+=\.]+");

                // Length bounds are inclusive, so 8 and 25 characters both pass.
                var isValid = hasLowerCase.IsMatch(password) && hasUpperCase.IsMatch(password) &&
                              hasSpecial.IsMatch(password) && password.Length >= 8 && password.Length <= 25;

                if (!isValid)
                {
                    return new ValidationResult("The password does not meet the requirements", new[] { validationContext.MemberName });
                }
            }

            return ValidationResult.Success;
        }
    }
}
