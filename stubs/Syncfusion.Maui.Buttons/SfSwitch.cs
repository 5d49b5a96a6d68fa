// Stands in for Syncfusion.Maui.Buttons.SfSwitch (an on/off switch) and its SwitchSettings.
// A MAUI Switch: IsOn follows IsToggled both ways, each change raises StateChanged, and the Switch's
// own visual states "On"/"Off" apply the app's SwitchSettings setters.
namespace Syncfusion.Maui.Buttons
{
    public class SfSwitch : Switch
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfSwitch)b).OnIsOnChanged((bool?)n));

        public static readonly BindableProperty SwitchSettingsProperty =
            BindableProperty.Create(nameof(SwitchSettings), typeof(SwitchSettings), typeof(SfSwitch), null);

        public SfSwitch()
        {
            Toggled += (s, e) => IsOn = e.Value;
        }

        public bool? IsOn { get => (bool?)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }
        public SwitchSettings SwitchSettings { get => (SwitchSettings)GetValue(SwitchSettingsProperty); set => SetValue(SwitchSettingsProperty, value); }

        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        void OnIsOnChanged(bool? newValue)
        {
            // A null IsOn shows as off here, because a MAUI Switch has only two states;
            // Syncfusion's switch can show null as an indeterminate state.
            IsToggled = newValue == true;
            StateChanged?.Invoke(this, new SwitchStateChangedEventArgs(newValue));
        }
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
        public SwitchStateChangedEventArgs(bool? newValue)
        {
            NewValue = newValue;
        }

        public bool? NewValue { get; }
    }

    public class SwitchSettings : Element
    {
        public static readonly BindableProperty ThumbBackgroundProperty =
            BindableProperty.Create(nameof(ThumbBackground), typeof(Brush), typeof(SwitchSettings), null);

        public static readonly BindableProperty ThumbStrokeProperty =
            BindableProperty.Create(nameof(ThumbStroke), typeof(Color), typeof(SwitchSettings), null);

        public static readonly BindableProperty TrackBackgroundProperty =
            BindableProperty.Create(nameof(TrackBackground), typeof(Brush), typeof(SwitchSettings), null);

        public static readonly BindableProperty TrackStrokeProperty =
            BindableProperty.Create(nameof(TrackStroke), typeof(Color), typeof(SwitchSettings), null);

        public Brush ThumbBackground { get => (Brush)GetValue(ThumbBackgroundProperty); set => SetValue(ThumbBackgroundProperty, value); }
        public Color ThumbStroke { get => (Color)GetValue(ThumbStrokeProperty); set => SetValue(ThumbStrokeProperty, value); }
        public Brush TrackBackground { get => (Brush)GetValue(TrackBackgroundProperty); set => SetValue(TrackBackgroundProperty, value); }
        public Color TrackStroke { get => (Color)GetValue(TrackStrokeProperty); set => SetValue(TrackStrokeProperty, value); }
        public double ThumbHeightRequest { get; set; }
        public double ThumbWidthRequest { get; set; }
        public double TrackHeightRequest { get; set; }
        public double TrackWidthRequest { get; set; }
    }
}
