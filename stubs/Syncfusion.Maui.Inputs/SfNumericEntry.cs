// Stands in for Syncfusion.Maui.Inputs.SfNumericEntry (a number box with up/down buttons).
// A MAUI Entry: the typed text sets Value (kept within Minimum..Maximum), Value is shown formatted
// with CustomFormat, and every change of Value raises ValueChanged.
using System.Globalization;

namespace Syncfusion.Maui.Inputs
{
    public enum NumericEntryUpDownPlacementMode { Hidden, Inline, InlineVertical }

    public enum ValueChangeMode { OnLostFocus, OnKeyFocus }

    public class SfNumericEntry : Entry
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double?), typeof(SfNumericEntry), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfNumericEntry)b).OnValueChanged((double?)n));

        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfNumericEntry), double.MinValue);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfNumericEntry), double.MaxValue);

        public static readonly BindableProperty CustomFormatProperty =
            BindableProperty.Create(nameof(CustomFormat), typeof(string), typeof(SfNumericEntry), null,
                propertyChanged: (b, o, n) => ((SfNumericEntry)b).ShowValue());

        public static readonly BindableProperty AllowNullProperty =
            BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(SfNumericEntry), true);

        /// <summary>
        /// This stub ignores ValueChangeMode: ReadText updates Value on every text change.
        /// Syncfusion's SfNumericEntry, with the default OnLostFocus, commits the typed value only
        /// when the box loses focus.
        /// </summary>
        public static readonly BindableProperty ValueChangeModeProperty =
            BindableProperty.Create(nameof(ValueChangeMode), typeof(ValueChangeMode), typeof(SfNumericEntry), ValueChangeMode.OnLostFocus);

        /// <summary>
        /// UpDownPlacementMode, UpDownButtonColor, ShowClearButton and Stroke are only stored here.
        /// This stub draws no up/down buttons, clear button or border, unlike Syncfusion's control.
        /// </summary>
        public static readonly BindableProperty UpDownPlacementModeProperty =
            BindableProperty.Create(nameof(UpDownPlacementMode), typeof(NumericEntryUpDownPlacementMode), typeof(SfNumericEntry), NumericEntryUpDownPlacementMode.Hidden);

        public static readonly BindableProperty UpDownButtonColorProperty =
            BindableProperty.Create(nameof(UpDownButtonColor), typeof(Color), typeof(SfNumericEntry), null);

        public static readonly BindableProperty ShowClearButtonProperty =
            BindableProperty.Create(nameof(ShowClearButton), typeof(bool), typeof(SfNumericEntry), true);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SfNumericEntry), null);

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(SfNumericEntry), default(Thickness));

        bool showing;

        public SfNumericEntry()
        {
            Keyboard = Keyboard.Numeric;
            TextChanged += (s, e) => ReadText();
        }

        public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public string CustomFormat { get => (string)GetValue(CustomFormatProperty); set => SetValue(CustomFormatProperty, value); }
        public bool AllowNull { get => (bool)GetValue(AllowNullProperty); set => SetValue(AllowNullProperty, value); }
        public ValueChangeMode ValueChangeMode { get => (ValueChangeMode)GetValue(ValueChangeModeProperty); set => SetValue(ValueChangeModeProperty, value); }
        public NumericEntryUpDownPlacementMode UpDownPlacementMode { get => (NumericEntryUpDownPlacementMode)GetValue(UpDownPlacementModeProperty); set => SetValue(UpDownPlacementModeProperty, value); }
        public Color UpDownButtonColor { get => (Color)GetValue(UpDownButtonColorProperty); set => SetValue(UpDownButtonColorProperty, value); }
        public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        public event EventHandler<NumericEntryValueChangedEventArgs> ValueChanged;

        void ReadText()
        {
            if (showing)
                return;
            if (string.IsNullOrWhiteSpace(Text))
            {
                if (AllowNull)
                    Value = null;
                return;
            }
            if (double.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
                Value = Math.Clamp(number, Minimum, Maximum);
        }

        void OnValueChanged(double? newValue)
        {
            ShowValue();
            ValueChanged?.Invoke(this, new NumericEntryValueChangedEventArgs(newValue));
        }

        void ShowValue()
        {
            if (Value.HasValue && double.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var typed) && typed == Value.Value)
                return;
            showing = true;
            Text = Value.HasValue ? Value.Value.ToString(CustomFormat ?? "0.##", CultureInfo.CurrentCulture) : string.Empty;
            showing = false;
        }
    }

    public class NumericEntryValueChangedEventArgs : EventArgs
    {
        public NumericEntryValueChangedEventArgs(double? newValue)
        {
            NewValue = newValue;
        }

        public double? NewValue { get; }
    }
}
