/*
 * Builds in code the view for one completed table booking. It is a two-column grid with a tappable
 * photo on the left and, on the right, a vertical stack of bound text lines ending in a coloured
 * status badge. Every displayed value comes from a binding against the item's binding context, so
 * one tree works for any booking object that exposes the bound property names. FindConverter
 * supplies the status colour converter, looking in page resources before application resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc_History : ContentPage
{
    /// <summary>
    /// One completed booking row; the list builds a fresh visual tree for every item it realises.
    /// </summary>
    private object CreateCompletedBookingItem()
    {
        // The fixed 140-unit first column holds the 118-wide centred photo frame, leaving about 11
        // units either side. The star column takes whatever width remains for the details.
        var itemGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(140)),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 0,
            RowSpacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        itemGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

        var photo = new Image
        {
            Aspect = Aspect.AspectFill,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        photo.SetBinding(Image.SourceProperty, new Binding("RestPhoto"));

        var photoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        photoTap.Tapped += ViewFullImage;
        // Binding to "." sets the recognizer's CommandParameter to the whole bound booking, so the
        // tap handler can tell which item's photo was tapped.
        photoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        photo.GestureRecognizers.Add(photoTap);

        var photoFrame = new Frame
        {
            CornerRadius = 8,
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            WidthRequest = 118,
            HeightRequest = 120,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Content = photo
        };
        photoFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
        Grid.SetRow(photoFrame, 0);
        Grid.SetColumn(photoFrame, 0);
        itemGrid.Children.Add(photoFrame);

        var details = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Spacing = 0,
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        // Placement is set here, but the stack is only added to the grid after all its lines and
        // the badge are filled in.
        Grid.SetRow(details, 0);
        Grid.SetColumn(details, 1);

        var restaurantName = new Label
        {
            FontSize = 16,
            FontFamily = "Montserrat-Medium",
            FontAttributes = FontAttributes.Bold
        };
        restaurantName.SetBinding(Label.TextProperty, new Binding("RestName"));
        restaurantName.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
        details.Children.Add(restaurantName);

        details.Children.Add(CreateDetailLabel("BookingDate", "Booking on: {0}"));
        details.Children.Add(CreateDetailLabel("CombinedTimes", "Timings: {0}"));
        details.Children.Add(CreateDetailLabel("TotalPersons", "Total Pax: {0}"));
        details.Children.Add(CreateDetailLabel("PaymentMode", "Payment Mode: {0}"));
        // The custom format "0" rounds to a whole number, so a BillAmount of 1499.6 shows as
        // "Amount: ₹ 1500".
        details.Children.Add(CreateDetailLabel("BillAmount", "Amount: ₹ {0:0}"));

        // One converter instance feeds both the badge background and the badge text colour. If the
        // key is found in neither dictionary this is null, and both bindings run without a
        // converter.
        var statusConverter = FindConverter("StringToColorConverter");

        var statusGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto) }
        };

        // At opacity 0.07 the box shows only a faint tint of the same colour the label text gets.
        // Sharing the single Auto column makes it exactly as wide as the padded label.
        var statusBackground = new BoxView
        {
            Opacity = 0.07,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetColumn(statusBackground, 0);
        statusBackground.SetBinding(VisualElement.BackgroundColorProperty,
            new Binding("BookingStatus", converter: statusConverter, converterParameter: "8"));
        statusGrid.Children.Add(statusBackground);

        var statusLabel = new Label
        {
            FontFamily = "Montserrat-Medium",
            Padding = new Thickness(8, 0),
            FontSize = 11,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(statusLabel, 0);
        statusLabel.SetBinding(Label.TextProperty, new Binding("BookingStatus"));
        statusLabel.SetBinding(Label.TextColorProperty,
            new Binding("BookingStatus", converter: statusConverter, converterParameter: "8"));
        statusGrid.Children.Add(statusLabel);

        // The transparent stroke draws no outline. Start alignment keeps the badge only as wide as
        // its text rather than stretching across the details column.
        var statusBorder = new Border
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            Stroke = Brush.Transparent,
            HeightRequest = 24,
            HorizontalOptions = LayoutOptions.Start,
            Content = statusGrid
        };
        details.Children.Add(statusBorder);

        itemGrid.Children.Add(details);
        return itemGrid;
    }

    private IValueConverter FindConverter(string key)
    {
        // Page resources are checked first, so a page-level entry overrides an application-wide
        // one with the same key. The as cast returns null when the key holds something other than
        // a converter.
        if (Resources.TryGetValue(key, out var value))
            return value as IValueConverter;
        // Application.Current is checked for null before its resources are read, so the lookup
        // simply returns null when no application object exists.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value as IValueConverter;
        return null;
    }
}
