/*
 * Ties a value's list of rules to its error list, a Validate call and a settable IsValid flag, and
 * raises property-change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CLUBAPP.Validators
{
    public interface IValidatable<T> : INotifyPropertyChanged
    {
        List<IValidationRule<T>> Validations { get; }

        List<string> Errors { get;  }

        bool IsValid { get; set; }

        bool Validate();
    }
}
