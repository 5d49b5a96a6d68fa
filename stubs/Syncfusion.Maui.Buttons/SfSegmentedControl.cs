// Stands in for Syncfusion.Maui.Buttons.SfSegmentedControl (a row of segments, one selected).
// Shows one button per item of ItemsSource (a string, or an SfSegmentItem's Text); tapping a segment
// makes it the SelectedIndex, and each change of SelectedIndex raises SelectionChanged.
using System.Collections;

namespace Syncfusion.Maui.Buttons
{
    public enum SelectionIndicatorPlacement { Fill, Border, TopBorder, BottomBorder }

    /// <summary>
    /// Only Text is read from an item here; other content the Syncfusion segment item can carry,
    /// such as an image, is not shown.
    /// </summary>
    public class SfSegmentItem
    {
        public string Text { get; set; }
    }

    public class SfSegmentedControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl), null,
                propertyChanged: (b, o, n) => ((SfSegmentedControl)b).BuildSegments());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfSegmentedControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfSegmentedControl)b).OnSelectedIndexChanged((int)n));

        /// <summary>
        /// CornerRadius, SegmentCornerRadius, SegmentHeight, VisibleSegmentsCount, Stroke,
        /// StrokeThickness, TextStyle and SelectionIndicatorSettings are only stored in this stub;
        /// none of them reaches the buttons, unlike Syncfusion's control, which draws its segments
        /// with them.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SfSegmentedControl), default(CornerRadius));

        public static readonly BindableProperty SegmentCornerRadiusProperty =
            BindableProperty.Create(nameof(SegmentCornerRadius), typeof(CornerRadius), typeof(SfSegmentedControl), default(CornerRadius));

        public static readonly BindableProperty SegmentHeightProperty =
            BindableProperty.Create(nameof(SegmentHeight), typeof(double), typeof(SfSegmentedControl), 40d);

        public static readonly BindableProperty VisibleSegmentsCountProperty =
            BindableProperty.Create(nameof(VisibleSegmentsCount), typeof(int), typeof(SfSegmentedControl), 0);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SfSegmentedControl), null);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SfSegmentedControl), 1d);

        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SegmentTextStyle), typeof(SfSegmentedControl), null);

        public static readonly BindableProperty SelectionIndicatorSettingsProperty =
            BindableProperty.Create(nameof(SelectionIndicatorSettings), typeof(SelectionIndicatorSettings), typeof(SfSegmentedControl), null);

        /// <summary>
        /// Segments are plain MAUI Buttons in a horizontal stack, and the selected one is marked
        /// only by bold text, with no selection indicator drawn as Syncfusion's control does.
        /// </summary>
        readonly HorizontalStackLayout segments = new HorizontalStackLayout();

        public SfSegmentedControl()
        {
            Content = segments;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public CornerRadius SegmentCornerRadius { get => (CornerRadius)GetValue(SegmentCornerRadiusProperty); set => SetValue(SegmentCornerRadiusProperty, value); }
        public double SegmentHeight { get => (double)GetValue(SegmentHeightProperty); set => SetValue(SegmentHeightProperty, value); }
        public int VisibleSegmentsCount { get => (int)GetValue(VisibleSegmentsCountProperty); set => SetValue(VisibleSegmentsCountProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public SegmentTextStyle TextStyle { get => (SegmentTextStyle)GetValue(TextStyleProperty); set => SetValue(TextStyleProperty, value); }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get => (SelectionIndicatorSettings)GetValue(SelectionIndicatorSettingsProperty); set => SetValue(SelectionIndicatorSettingsProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void BuildSegments()
        {
            segments.Children.Clear();
            if (ItemsSource == null)
                return;
            int index = 0;
            foreach (var item in ItemsSource)
            {
                int segment = index++;
                segments.Children.Add(new Button
                {
                    Text = item is SfSegmentItem segmentItem ? segmentItem.Text : item?.ToString(),
                    Command = new Command(() => SelectedIndex = segment)
                });
            }
            ShowSelection();
        }

        void OnSelectedIndexChanged(int newIndex)
        {
            ShowSelection();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(newIndex));
        }

        void ShowSelection()
        {
            for (int i = 0; i < segments.Children.Count; i++)
                ((Button)segments.Children[i]).FontAttributes = i == SelectedIndex ? FontAttributes.Bold : FontAttributes.None;
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int newIndex)
        {
            NewIndex = newIndex;
        }

        public int NewIndex { get; }
    }

    public class SegmentTextStyle : Element
    {
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SegmentTextStyle), null);

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
    }

    public class SelectionIndicatorSettings : Element
    {
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SelectionIndicatorSettings), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SelectionIndicatorSettings), null);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SelectionIndicatorSettings), null);

        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color Stroke { get => (Color)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public SelectionIndicatorPlacement SelectionIndicatorPlacement { get; set; }
    }
}
