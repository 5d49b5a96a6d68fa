/*
 * Colors an attached Entry red while its text differs from the bound Text value and resets the
 * color once they match, as for a confirm field.
 */
namespace CLUBAPP.BehaviorValidators
{
    public class CompareValidationBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Two-way bindable; its empty default lets an empty Entry count as matching.
        /// </summary>
        public static readonly BindableProperty TextProperty =
                                                BindableProperty.Create(nameof(Text), typeof(string), typeof(CompareValidationBehavior), string.Empty, BindingMode.TwoWay);
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {         
            bindable.TextChanged += HandleTextChanged;            
            base.OnAttachedTo(bindable);
        }

        private void HandleTextChanged(object? sender, TextChangedEventArgs e)
        {
            bool isValid = false;           
            // Case-sensitive exact match; only Entry edits re-run it, so changing Text alone
            // leaves the color as is.
            isValid = e.NewTextValue == this.Text;           
            ((Entry)sender).TextColor = isValid ? null : Colors.Red;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;          
            base.OnDetachingFrom(bindable);
        }
    }
}
