/*
 * Builds a three-column grid (auto, star, auto) with the title label fixed in the middle column.
 * Each bindable property's change callback writes straight into that grid: Title sets the label's
 * text, and LeadingView or TrailingView swaps the view in column 0 or 2.
 */
namespace CLUBAPP.Controls
{
    /// <summary>
    /// A page's title bar: LeadingView, the title and TrailingView in one row.
    /// </summary>
    public class TitleView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TitleView), null, propertyChanged: (b, o, n) => ((TitleView)b).title.Text = (string)n);
        public static readonly BindableProperty LeadingViewProperty = BindableProperty.Create(nameof(LeadingView), typeof(View), typeof(TitleView), null, propertyChanged: (b, o, n) => ((TitleView)b).SetView((View)o, (View)n, 0));
        public static readonly BindableProperty TrailingViewProperty = BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(TitleView), null, propertyChanged: (b, o, n) => ((TitleView)b).SetView((View)o, (View)n, 2));

        /// <summary>
        /// The star middle column gets the width the two auto-sized side columns leave.
        /// </summary>
        readonly Grid grid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto)) };
        readonly Label title = new Label { VerticalOptions = LayoutOptions.Center, FontSize = 16 };

        public TitleView()
        {
            grid.Add(title, 1);
            Content = grid;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public View LeadingView { get => (View)GetValue(LeadingViewProperty); set => SetValue(LeadingViewProperty, value); }
        public View TrailingView { get => (View)GetValue(TrailingViewProperty); set => SetValue(TrailingViewProperty, value); }

        /// <summary>
        /// Removes the previous view before adding the new one, so the column holds at most the
        /// current view. A null old or new view skips that step, so setting a side view to null
        /// just clears the column.
        /// </summary>
        void SetView(View oldView, View newView, int column)
        {
            if (oldView != null)
                grid.Remove(oldView);
            if (newView != null)
                grid.Add(newView, column);
        }
    }
}
