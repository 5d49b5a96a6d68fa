/*
 * A validation rule that passes a value only when its text is ten digits 0 to 9, so null, a
 * leading plus sign or spaces fail.
 */
using Microsoft.Maui.Controls.Internals;
using System;
using System.Text.RegularExpressions;

namespace CLUBAPP.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsTenDigitMobileNumberRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null) return false;
            // Needs exactly ten digits, checked by the value's text.
            return Regex.IsMatch($"{value}", "^[0-9]{10}$");
        }
    }
}
