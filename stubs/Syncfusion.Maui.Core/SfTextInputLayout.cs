// Stands in for Syncfusion.Maui.Core.SfTextInputLayout (a frame with a hint around an input view).
// A ContentView showing the Hint above its Content (the input view).
namespace Syncfusion.Maui.Core
{
    public enum ContainerType { Filled, Outlined, None }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).hint.Text = (string)n);

        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).OnInputViewChanged((View)o, (View)n));

        /// <summary>
        /// ContainerType, Stroke and ReserveSpaceForAssistiveLabels are ignored here: the hint is a
        /// fixed label above the input with no frame around them. Syncfusion draws a filled or
        /// outlined container with the hint floating inside it.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SfTextInputLayout), null);

        public static readonly BindableProperty ReserveSpaceForAssistiveLabelsProperty =
            BindableProperty.Create(nameof(ReserveSpaceForAssistiveLabels), typeof(bool), typeof(SfTextInputLayout), true);

        readonly Label hint = new Label();
        readonly VerticalStackLayout stack = new VerticalStackLayout();

        public SfTextInputLayout()
        {
            stack.Children.Add(hint);
            Content = stack;
        }

        public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public View InputView { get => (View)GetValue(InputViewProperty); set => SetValue(InputViewProperty, value); }
        public ContainerType ContainerType { get => (ContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
        public Color Stroke { get => (Color)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public bool ReserveSpaceForAssistiveLabels { get => (bool)GetValue(ReserveSpaceForAssistiveLabelsProperty); set => SetValue(ReserveSpaceForAssistiveLabelsProperty, value); }

        void OnInputViewChanged(View oldView, View newView)
        {
            if (oldView != null)
                stack.Children.Remove(oldView);
            if (newView != null)
                stack.Children.Add(newView);
        }
    }
}
