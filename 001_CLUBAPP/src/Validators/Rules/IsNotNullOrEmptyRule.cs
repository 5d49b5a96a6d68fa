/*
 * Validation rule that fails for null and for any value whose string form is empty or only
 * whitespace, so 0 or false still pass.
 */
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null) return false;
            return !string.IsNullOrWhiteSpace($"{value}");
        }
    }
}
