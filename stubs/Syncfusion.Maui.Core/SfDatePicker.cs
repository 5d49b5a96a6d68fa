// Stands in for Syncfusion.Maui.Picker (SfDatePicker), kept in this Syncfusion.Maui.Core stand-in
// because only C# names it.
// A MAUI DatePicker: SelectedDate follows its Date both ways, and a picked date raises SelectionChanged.
namespace Syncfusion.Maui.Picker
{
    public enum PickerMode { Default, Dialog, RelativeDialog }

    public enum PickerDateFormat { dd_MM_yyyy, dd_MMM_yyyy, MM_dd_yyyy, yyyy_MM_dd, Default }

    /// <summary>
    /// Syncfusion's SfDatePicker is its own column picker with a header, but this one is a MAUI
    /// DatePicker. Format, Mode and HeaderView are stored here but never change what is shown.
    /// </summary>
    public class SfDatePicker : DatePicker
    {
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfDatePicker), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfDatePicker)b).OnSelectedDateChanged((DateTime?)n));

        public static readonly new BindableProperty FormatProperty =
            BindableProperty.Create(nameof(Format), typeof(PickerDateFormat), typeof(SfDatePicker), PickerDateFormat.Default);

        public static readonly BindableProperty ModeProperty =
            BindableProperty.Create(nameof(Mode), typeof(PickerMode), typeof(SfDatePicker), PickerMode.Default);

        public static readonly BindableProperty HeaderViewProperty =
            BindableProperty.Create(nameof(HeaderView), typeof(PickerHeaderView), typeof(SfDatePicker), null);

        public SfDatePicker()
        {
            DateSelected += (s, e) => SelectedDate = e.NewDate;
        }

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public new PickerDateFormat Format { get => (PickerDateFormat)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public PickerMode Mode { get => (PickerMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }
        public PickerHeaderView HeaderView { get => (PickerHeaderView)GetValue(HeaderViewProperty); set => SetValue(HeaderViewProperty, value); }

        public event EventHandler<DatePickerSelectionChangedEventArgs> SelectionChanged;

        void OnSelectedDateChanged(DateTime? newDate)
        {
            if (newDate.HasValue)
                Date = newDate.Value;
            SelectionChanged?.Invoke(this, new DatePickerSelectionChangedEventArgs(newDate));
        }
    }

    public class PickerHeaderView
    {
        public double Height { get; set; }
        public string Text { get; set; }
    }

    public class DatePickerSelectionChangedEventArgs : EventArgs
    {
        public DatePickerSelectionChangedEventArgs(DateTime? newValue)
        {
            NewValue = newValue;
        }

        public DateTime? NewValue { get; }
    }
}
