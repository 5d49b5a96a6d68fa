/*
 * Caps an attached Entry's text at MaxLength by cutting it back whenever an edit reaches or passes
 * that length.
 */
namespace CLUBAPP.BehaviorValidators
{
    public class MaxLengthValidatorBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(MaxLengthValidatorBehavior), 0, BindingMode.TwoWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += bindable_TextChanged;
        }

        private void bindable_TextChanged(object? sender, TextChangedEventArgs e)
        {
            // Null text is skipped. Example: MaxLength 5 and typed "abcdef" gives "abcde"; left at
            // the default 0, any text is cut to empty.
            if (e.NewTextValue != null && e.NewTextValue.Length >= MaxLength)
            {
                ((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
        }
    }
}
