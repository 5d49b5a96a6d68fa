// Stands in for Syncfusion.Maui.Inputs.SfAutocomplete (a text box that offers matching items).
// A MAUI Picker (see DropDownListBase) whose Text is the typed search text: the app fills
// ItemsSource from it, and picking an item raises SelectionChanged and puts its text in Text.
namespace Syncfusion.Maui.Inputs
{
    public enum AutocompleteTextSearchMode { StartsWith, Contains }

    public class SfAutocomplete : DropDownControls.DropDownListBase
    {
        public static readonly BindableProperty MinimumPrefixCharactersProperty =
            BindableProperty.Create(nameof(MinimumPrefixCharacters), typeof(int), typeof(SfAutocomplete), 1);

        public static readonly BindableProperty ShowSuggestionsOnFocusProperty =
            BindableProperty.Create(nameof(ShowSuggestionsOnFocus), typeof(bool), typeof(SfAutocomplete), false);

        public static readonly BindableProperty TextSearchModeProperty =
            BindableProperty.Create(nameof(TextSearchMode), typeof(AutocompleteTextSearchMode), typeof(SfAutocomplete), AutocompleteTextSearchMode.StartsWith);

        public int MinimumPrefixCharacters { get => (int)GetValue(MinimumPrefixCharactersProperty); set => SetValue(MinimumPrefixCharactersProperty, value); }
        public bool ShowSuggestionsOnFocus { get => (bool)GetValue(ShowSuggestionsOnFocusProperty); set => SetValue(ShowSuggestionsOnFocusProperty, value); }
        public AutocompleteTextSearchMode TextSearchMode { get => (AutocompleteTextSearchMode)GetValue(TextSearchModeProperty); set => SetValue(TextSearchModeProperty, value); }
    }
}
