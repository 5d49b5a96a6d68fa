/*
 * Validates two values in two steps: first each one against its own rules, then both together
 * against the pair rules. Pair rules run only when both items pass on their own. Their messages
 * are copied into Item2's errors, so the second value's view shows them. The pair's IsValid is
 * worked out from the error lists of both items.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Validators
{
    [Preserve(AllMembers = true)]
    public class ValidatablePair<T> : IValidatable<ValidatablePair<T>>, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isValid = true;

        /// <summary>
        /// Pair rules receive the whole pair, so each rule can compare Item1.Value with
        /// Item2.Value.
        /// </summary>
        public List<IValidationRule<ValidatablePair<T>>> Validations { get; } = new List<IValidationRule<ValidatablePair<T>>>();

        public List<string> Errors { get; private set; } = new List<string>();

        public ValidatableObject<T> Item1 { get; set; } = new ValidatableObject<T>();
        public ValidatableObject<T> Item2 { get; set; } = new ValidatableObject<T>();

        public bool IsValid
        {
            get => isValid;
            set
            {
                isValid = value;
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public bool Validate()
        {
            // The two items are validated in separate statements, so Item2 is checked even when
            // Item1 fails and each item shows its own errors.
            var res1 = Item1.Validate();
            var res2 = Item2.Validate();

            if (res1 && res2)
            {
                Errors.Clear();
                var errors = Validations.Where(v => !v.Check(this)).Select(v => v.ValidationMessage);
                this.Errors = errors.ToList();
                // A fresh copy, so a later change to the pair's Errors does not alter Item2's
                // list; this replaces whatever Item2's own validation produced, which was empty
                // because it passed.
                this.Item2.Errors = new List<string>(this.Errors);
                this.Item2.IsValid = !this.Item2.Errors.Any();
            }

            // This reads the items' lists rather than this.Errors, and pair errors count because
            // they were copied into Item2. When either item fails, this.Errors is not updated by
            // this call.
            this.IsValid = !Item1.Errors.Any() && !Item2.Errors.Any();
            return this.IsValid;
        }

        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = null)
            => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
