/*
 * Validation rule that passes only when a value's string form is exactly six digits with no
 * leading zero; it returns false for null and when any exception occurs.
 */
using Microsoft.Maui.Controls.Internals;
using System;
using System.Text.RegularExpressions;

namespace CLUBAPP.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsSixDigitPinCodeRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null) return false;
            try
            {
                // The pattern is anchored and needs a first digit from 1 to 9 followed by five
                // more digits, so "560001" passes while "056001" and "5600012" fail.
                Regex reg = new Regex("^[1-9][0-9]{5}$");
                string val = $"{value}";
                if (reg.IsMatch(val))
                    return true;
                else
                    return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
