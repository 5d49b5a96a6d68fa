// Stands in for Syncfusion.Maui.Inputs.SfComboBox (a drop-down list to pick one item from).
// A MAUI Picker (see DropDownListBase); CustomView and DropDownButtonSettings are kept but not drawn.
namespace Syncfusion.Maui.Inputs
{
    public enum ComboBoxSelectionMode { Single, Multiple }

    public class SfComboBox : DropDownControls.DropDownListBase
    {
        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(ComboBoxSelectionMode), typeof(SfComboBox), ComboBoxSelectionMode.Single);

        public static readonly BindableProperty CustomViewProperty =
            BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfComboBox), null);

        public static readonly BindableProperty DropDownButtonSettingsProperty =
            BindableProperty.Create(nameof(DropDownButtonSettings), typeof(DropDownButtonSettings), typeof(SfComboBox), null);

        public ComboBoxSelectionMode SelectionMode { get => (ComboBoxSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public View CustomView { get => (View)GetValue(CustomViewProperty); set => SetValue(CustomViewProperty, value); }
        public DropDownButtonSettings DropDownButtonSettings { get => (DropDownButtonSettings)GetValue(DropDownButtonSettingsProperty); set => SetValue(DropDownButtonSettingsProperty, value); }
    }

    /// <summary>The look of the drop-down button: its size and the view drawn in it.</summary>
    [ContentProperty(nameof(View))]
    public class DropDownButtonSettings : BindableObject
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public View View { get; set; }
    }
}
