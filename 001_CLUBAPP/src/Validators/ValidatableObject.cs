/*
 * Wraps a value together with a list of rules and records whether the value passed them, raising
 * PropertyChanged so that a bound view can show the errors. Setting Value does not validate. When
 * CleanOnChange is true, setting Value only resets IsValid to true until Validate is called again.
 * Validate runs every rule against the current value and keeps the messages of the rules that
 * fail.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Validators
{
    [Preserve(AllMembers = true)]
    public class ValidatableObject<T> : IValidatable<T>, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isValid = true;
        private List<string> errors = new List<string>();

        private bool cleanOnChange = true;


        /// <summary>
        /// Rules are checked in list order, and their messages appear in Errors in that same order.
        /// </summary>
        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public List<string> Errors
        {
            get => errors;
            internal set
            {
                errors = value;
                NotifyPropertyChanged(nameof(Errors));
            }
        }

        public bool CleanOnChange
        {
            get => this.cleanOnChange;
            set
            {
                this.cleanOnChange = value;
                NotifyPropertyChanged(nameof(CleanOnChange));
            }
        }

        private T value;
        /// <summary>
        /// The setter raises no PropertyChanged for Value itself; only the IsValid reset below
        /// notifies.
        /// </summary>
        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                // Only IsValid is reset here, and Errors keeps the messages from the last Validate
                // call.
                if (CleanOnChange)
                    IsValid = true;
            }
        }

        public bool IsValid
        {
            get => this.isValid;
            set
            {
                this.isValid = value;
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public virtual bool Validate()
        {
            // The old list is emptied in place before a new list replaces it, so any holder of the
            // old reference sees it empty.
            Errors.Clear();
            IEnumerable<string> errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage);
            this.Errors = errors.ToList();
            // Example: with two rules and one failing, Errors holds one message and IsValid is
            // false; with no rules at all, IsValid is true.
            IsValid = !this.Errors.Any();

            return this.IsValid;
        }

        public override string ToString()
        {
            return $"{Value}";
        }
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
