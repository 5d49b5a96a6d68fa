// Stands in for Syncfusion.Maui.Buttons.SfRadioButton and SfRadioGroup (one choice out of several).
// SfRadioButton is a MAUI RadioButton whose Text is its content. SfRadioGroup is a stack layout that
// makes the radio buttons inside it one group and raises CheckedChanged with the newly checked one.
namespace Syncfusion.Maui.Buttons
{
    public class SfRadioButton : RadioButton
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfRadioButton), string.Empty,
                propertyChanged: (b, o, n) => ((RadioButton)b).Content = n);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    public class SfRadioGroup : StackLayout
    {
        public SfRadioGroup()
        {
            RadioButtonGroup.SetGroupName(this, "SfRadioGroup" + Guid.NewGuid().ToString("N"));
            DescendantAdded += (s, e) =>
            {
                if (e.Element is SfRadioButton radio)
                    radio.CheckedChanged += OnRadioCheckedChanged;
            };
            DescendantRemoved += (s, e) =>
            {
                if (e.Element is SfRadioButton radio)
                    radio.CheckedChanged -= OnRadioCheckedChanged;
            };
        }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        void OnRadioCheckedChanged(object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
        {
            if (!e.Value)
                return;
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs((SfRadioButton)sender));
        }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(SfRadioButton currentItem)
        {
            CurrentItem = currentItem;
        }

        public SfRadioButton CurrentItem { get; }
    }
}
