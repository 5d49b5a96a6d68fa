/*
 * Builds, in code, the view for one sports booking history entry: an expander whose header grid
 * shows booking fields and a cancel button, and whose body lists the booking's players.
 * CreateBookingItem assembles the row, calling CreateDetailRow for each caption-and-value line and
 * using CreatePlayerItem as the template for each player. CreateDetailLabel and FindResource
 * supply the shared styling. Text comes from bindings against the row's binding context rather
 * than from assigned values, so the views take their values from whichever item they are bound to.
 * Styles are looked up first in page resources and then in application resources.
 */
using CLUBAPP.ViewModels.SportsBooking;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Expander;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsBookingHistory : ContentPage
{
    public SportsBookingHistory()
    {
        InitializeComponent();
        // Each page instance constructs its own view model and uses it as its binding context.
        this.BindingContext = new SportsBookingHistoryViewModel();
    }

    private object CreateBookingItem()
    {
        var layout = new StackLayout { Spacing = 0 };
        INameScope nameScope = new NameScope();
        // Each row gets its own name scope, so the "expander" name registered below stays unique
        // per row instead of clashing across many rows.
        NameScope.SetNameScope(layout, nameScope);
        // A dynamic resource follows later changes to the "Gray-White" resource instead of copying
        // the colour once.
        layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

        var expander = new SfExpander
        {
            StyleId = "expander",
            Margin = new Thickness(16, 0),
            HeaderIconPosition = ExpanderIconPosition.End
        };
        // Registering the expander under this name lets lookups by name within this row's scope
        // find it; setting StyleId alone does not register it.
        nameScope.RegisterName("expander", expander);
        expander.SetDynamicResource(SfExpander.HeaderIconColorProperty, "Gray-600");
        expander.SetDynamicResource(SfExpander.HeaderBackgroundProperty, "Gray-White");

        var header = new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            Padding = new Thickness(0, 8),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        // The two 5-star columns split the width evenly, so each column gets half.
        header.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(5, GridUnitType.Star)));
        header.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(5, GridUnitType.Star)));
        // Six fixed 24-unit rows hold the detail lines (rows 0 to 5), and a seventh 40-unit row at
        // index 6 holds the action row. That gives 6 × 24 + 40 = 184 units, plus the 8-unit top
        // and bottom padding.
        for (int row = 0; row < 6; row++)
            header.RowDefinitions.Add(new RowDefinition(new GridLength(24)));
        header.RowDefinitions.Add(new RowDefinition(new GridLength(40)));

        // Rows 0 and 1 place two fields side by side, one per column. Rows 2 to 5 span both
        // columns.
        header.Children.Add(CreateDetailRow(0, 0, 1, null, LayoutOptions.Start, "Booking No: ", "BOOKINGNO"));
        header.Children.Add(CreateDetailRow(0, 1, 1, LayoutOptions.EndAndExpand, LayoutOptions.End, "Type: ", "BOOKINGTYPE"));
        header.Children.Add(CreateDetailRow(1, 0, 1, LayoutOptions.StartAndExpand, LayoutOptions.Start, "Date: ", "BOOKINGDATE"));
        header.Children.Add(CreateDetailRow(1, 1, 1, LayoutOptions.EndAndExpand, LayoutOptions.End, "Time: ", "SLOTTIME"));
        header.Children.Add(CreateDetailRow(2, 0, 2, LayoutOptions.StartAndExpand, LayoutOptions.Start, "Court: ", "COURTNAME"));
        header.Children.Add(CreateDetailRow(3, 0, 2, LayoutOptions.StartAndExpand, LayoutOptions.End, "Sports: ", "SPORTNAME"));
        header.Children.Add(CreateDetailRow(4, 0, 2, LayoutOptions.StartAndExpand, LayoutOptions.End, "Coach: ", "CoachName"));
        header.Children.Add(CreateDetailRow(5, 0, 2, LayoutOptions.StartAndExpand, LayoutOptions.End, "Marker: ", "MarkerName"));

        var actionRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Padding = new Thickness(0),
            Spacing = 0
        };
        Grid.SetRow(actionRow, 6);
        Grid.SetColumn(actionRow, 0);
        Grid.SetColumnSpan(actionRow, 2);

        var cancelButton = new SfButton
        {
            Text = "Cancel",
            Margin = new Thickness(0, 0, 16, 0),
            TextColor = Colors.Red,
            Style = (Style)FindResource("SfButtonStyle"),
            FontSize = 14,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        // The button is shown only while the bound item's IsEditable is true.
        cancelButton.SetBinding(VisualElement.IsVisibleProperty, "IsEditable");
        // The command is resolved on the binding context of TeeTimeBookingHistoryListView, not on
        // the row item. The "." parameter then passes the row's own bound item, so the command
        // receives the booking it should act on.
        cancelButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.CancelBookingCommand", source: TeeTimeBookingHistoryListView));
        cancelButton.SetBinding(SfButton.CommandParameterProperty, ".");
        actionRow.Children.Add(cancelButton);
        header.Children.Add(actionRow);

        expander.Header = header;

        var players = new StackLayout
        {
            Spacing = 8,
            Padding = new Thickness(0, 8, 0, 8)
        };
        players.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
        // One CreatePlayerItem label is generated for each entry in the bound PlayerList.
        players.SetBinding(BindableLayout.ItemsSourceProperty, "PlayerList");
        BindableLayout.SetItemTemplate(players, new DataTemplate(CreatePlayerItem));

        expander.Content = players;
        layout.Children.Add(expander);

        // A separator below each expander divides consecutive entries.
        layout.Children.Add(new BoxView { Style = (Style)FindResource("SeparatorStyle") });

        return layout;
    }

    /// <summary>
    /// One player of the booking; PlayerList holds plain strings.
    /// </summary>
    private object CreatePlayerItem()
    {
        var label = new Label
        {
            Margin = new Thickness(16, 0),
            Style = (Style)FindResource("CommonLabelStyle")
        };
        // Binding to "." shows the item itself, so each string in PlayerList becomes a label's
        // text.
        label.SetBinding(Label.TextProperty, ".");
        return label;
    }

    private StackLayout CreateDetailRow(int row, int column, int columnSpan, LayoutOptions? rowOptions, LayoutOptions labelOptions, string caption, string bindingPath)
    {
        var detailRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.Center,
            Spacing = 0
        };
        // A null value, as used for the booking number line, keeps the layout's default horizontal
        // options.
        if (rowOptions.HasValue)
            detailRow.HorizontalOptions = rowOptions.Value;
        Grid.SetRow(detailRow, row);
        Grid.SetColumn(detailRow, column);
        // The span is set only above 1, because 1 is already the default.
        if (columnSpan > 1)
            Grid.SetColumnSpan(detailRow, columnSpan);

        var captionLabel = CreateDetailLabel(labelOptions);
        captionLabel.Text = caption;
        detailRow.Children.Add(captionLabel);

        var valueLabel = CreateDetailLabel(labelOptions);
        // Only the value label is bound, while the caption stays fixed text. For example, "Court:
        // " is followed by the bound COURTNAME value on the same line.
        valueLabel.SetBinding(Label.TextProperty, bindingPath);
        detailRow.Children.Add(valueLabel);

        return detailRow;
    }

    /// <summary>
    /// Caption and value labels share these settings, so both halves of a detail line align
    /// vertically and look alike.
    /// </summary>
    private Label CreateDetailLabel(LayoutOptions horizontalOptions)
    {
        return new Label
        {
            FontFamily = "Montserrat-Medium",
            HorizontalOptions = horizontalOptions,
            Style = (Style)FindResource("CommonLabelStyle"),
            VerticalOptions = LayoutOptions.Center
        };
    }

    private object FindResource(string key)
    {
        // A page-level resource takes precedence over an application resource with the same key.
        // If neither has the key, null is returned, and the callers' Style casts then yield no
        // style.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources.TryGetValue(key, out value) == true)
            return value;
        return null;
    }
}
