// Stands in for Syncfusion.Maui.TabView (SfTabView, SfTabItem), kept in this Syncfusion.Maui.Core
// stand-in: XAML names it with assembly=Syncfusion.Maui.Core.
// SfTabView shows a bar with one button per item's Header and, under it (or above it with
// TabBarPlacement Bottom), every item with only the selected one visible. Tapping a header selects
// its item; each change of SelectedIndex raises SelectionChanged.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.TabView
{
    public enum TabBarPlacement { Top, Bottom }

    public enum TabIndicatorPlacement { Top, Bottom, Fill }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged((int)n));

        /// <summary>
        /// TabBarHeight, IndicatorPlacement and TabBarBackground are stored here but never read.
        /// The bar therefore keeps its buttons' own height, has no selection indicator and has no
        /// set background, unlike Syncfusion's tab view.
        /// </summary>
        public static readonly BindableProperty TabBarHeightProperty =
            BindableProperty.Create(nameof(TabBarHeight), typeof(double), typeof(SfTabView), 48d);

        public static readonly BindableProperty TabBarPlacementProperty =
            BindableProperty.Create(nameof(TabBarPlacement), typeof(TabBarPlacement), typeof(SfTabView), TabBarPlacement.Top,
                propertyChanged: (b, o, n) => ((SfTabView)b).PlaceBar());

        public static readonly BindableProperty IndicatorPlacementProperty =
            BindableProperty.Create(nameof(IndicatorPlacement), typeof(TabIndicatorPlacement), typeof(SfTabView), TabIndicatorPlacement.Bottom);

        public static readonly BindableProperty TabBarBackgroundProperty =
            BindableProperty.Create(nameof(TabBarBackground), typeof(Brush), typeof(SfTabView), null);

        readonly HorizontalStackLayout bar = new HorizontalStackLayout();
        readonly Grid pages = new Grid();
        readonly VerticalStackLayout layout = new VerticalStackLayout();

        public SfTabView()
        {
            Items.CollectionChanged += OnItemsChanged;
            PlaceBar();
            Content = layout;
        }

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public double TabBarHeight { get => (double)GetValue(TabBarHeightProperty); set => SetValue(TabBarHeightProperty, value); }
        public TabBarPlacement TabBarPlacement { get => (TabBarPlacement)GetValue(TabBarPlacementProperty); set => SetValue(TabBarPlacementProperty, value); }
        public TabIndicatorPlacement IndicatorPlacement { get => (TabIndicatorPlacement)GetValue(IndicatorPlacementProperty); set => SetValue(IndicatorPlacementProperty, value); }
        public Brush TabBarBackground { get => (Brush)GetValue(TabBarBackgroundProperty); set => SetValue(TabBarBackgroundProperty, value); }

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        void PlaceBar()
        {
            layout.Children.Clear();
            if (TabBarPlacement == TabBarPlacement.Bottom)
            {
                layout.Children.Add(pages);
                layout.Children.Add(bar);
            }
            else
            {
                layout.Children.Add(bar);
                layout.Children.Add(pages);
            }
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bar.Children.Clear();
            pages.Children.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var header = new Button { Command = new Command(() => SelectedIndex = index) };
                header.SetBinding(Button.TextProperty, new Binding(nameof(SfTabItem.Header), source: Items[i]));
                bar.Children.Add(header);
                pages.Children.Add(Items[i]);
            }
            ShowSelected();
        }

        void OnSelectedIndexChanged(int newIndex)
        {
            ShowSelected();
            SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs(newIndex));
        }

        void ShowSelected()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // The selected header is marked only by bold text. The item's own TextColor,
                // FontSize and FontAttributes are never applied to its header button, whereas
                // Syncfusion's SfTabItem styles its header with them.
                Items[i].IsVisible = i == SelectedIndex;
                ((Button)bar.Children[i]).FontAttributes = i == SelectedIndex ? FontAttributes.Bold : FontAttributes.None;
            }
        }
    }

    /// <summary>One tab: its Header text in the tab bar and its Content below.</summary>
    public class SfTabItem : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(string), typeof(SfTabItem), string.Empty);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfTabItem), null);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfTabItem), 14d);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SfTabItem), FontAttributes.None);

        public string Header { get => (string)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    }

    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(int newIndex)
        {
            NewIndex = newIndex;
        }

        public int NewIndex { get; }
    }
}
