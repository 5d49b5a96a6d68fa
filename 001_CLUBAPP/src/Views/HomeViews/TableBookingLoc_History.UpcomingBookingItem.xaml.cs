/*
 * Builds, in code, the view for one upcoming table booking: a photo, a column of detail labels, a
 * colored status tag and a cancel button. Every shown value comes from a binding on the row's
 * BindingContext, so the view is created empty and fills in once a booking object is assigned.
 * Resource keys resolve page first, then application, and the status converter is fetched that
 * way. Clicking the cancel button runs UpcomingBooking_Clicked, with the bound booking as the
 * button's CommandParameter.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc_History : ContentPage
{
    /// <summary>
    /// A page-level key shadows an application-wide one with the same name; the method returns null
    /// when neither dictionary has the key or there is no current application.
    /// </summary>
    private object LookupResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }

    /// <summary>
    /// One upcoming booking row; its red-cross button asks to cancel the booking.
    /// </summary>
    private View CreateUpcomingBookingItem()
    {
        // If the key is missing or holds something other than an IValueConverter, the cast yields
        // null, and the status bindings below then apply no converter.
        var statusColorConverter = LookupResource("StringToColorConverter") as IValueConverter;

        // Fixed 140 for the photo and 30 for the cancel button; the star column takes the rest, so
        // a 400-wide row leaves 230 for the details.
        var itemGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(140)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(30))),
            ColumnSpacing = 0,
            RowSpacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        // A dynamic resource keeps tracking "WhiteColor" if that resource is replaced later,
        // unlike a one-time lookup.
        itemGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

        // 118 wide and centered inside the 140 column leaves 11 on each side.
        var photoFrame = new Frame
        {
            CornerRadius = 8,
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            WidthRequest = 118,
            HeightRequest = 120,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(photoFrame, 0);
        Grid.SetColumn(photoFrame, 0);
        photoFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

        var photo = new Image
        {
            Aspect = Aspect.AspectFill,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        photo.SetBinding(Image.SourceProperty, new Binding("RestPhoto"));
        photoFrame.Content = photo;
        itemGrid.Children.Add(photoFrame);

        var detailsStack = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Spacing = 0,
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(detailsStack, 0);
        Grid.SetColumn(detailsStack, 1);

        var restNameLabel = new Label
        {
            FontSize = 16,
            FontFamily = "Montserrat-Medium",
            FontAttributes = FontAttributes.Bold
        };
        restNameLabel.SetBinding(Label.TextProperty, new Binding("RestName"));
        restNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
        detailsStack.Children.Add(restNameLabel);

        detailsStack.Children.Add(CreateDetailLabel("BookingDate", "Booking on: {0}"));
        detailsStack.Children.Add(CreateDetailLabel("CombinedTimes", "Timings: {0}"));
        detailsStack.Children.Add(CreateDetailLabel("TotalPersons", "Total Pax: {0}"));
        detailsStack.Children.Add(CreateDetailLabel("PaymentMode", "Payment Mode: {0}"));
        // The "0" custom format rounds to a whole number, so a numeric BillAmount of 1249.6 shows
        // "Amount: ₹ 1250".
        detailsStack.Children.Add(CreateDetailLabel("BillAmount", "Amount: ₹ {0:0}"));

        var statusBorder = new Border
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            Stroke = Brush.Transparent,
            HeightRequest = 24,
            HorizontalOptions = LayoutOptions.Start
        };

        // The single Auto column sizes the tag to the label's width, and the BoxView and label
        // share that cell, so the tinted box sits directly behind the text.
        var statusGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto))
        };

        // At opacity 0.07 the status color appears as a faint fill, while the label below uses the
        // same color at full strength.
        var statusBackground = new BoxView
        {
            Opacity = 0.07,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetColumn(statusBackground, 0);
        statusBackground.SetBinding(VisualElement.BackgroundColorProperty,
            new Binding("BookingStatus", converter: statusColorConverter, converterParameter: "8"));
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
        // Same path, converter and parameter as the background binding, so the text and its tint
        // always get matching colors.
        statusLabel.SetBinding(Label.TextColorProperty,
            new Binding("BookingStatus", converter: statusColorConverter, converterParameter: "8"));
        statusGrid.Children.Add(statusLabel);

        statusBorder.Content = statusGrid;
        detailsStack.Children.Add(statusBorder);
        itemGrid.Children.Add(detailsStack);

        var cancelButton = new ImageButton
        {
            Source = ImageSource.FromFile("red_cross_round.png"),
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            HeightRequest = 16,
            WidthRequest = 16,
            Margin = new Thickness(0, 16, 0, 0),
            Aspect = Aspect.AspectFit
        };
        Grid.SetRow(cancelButton, 0);
        Grid.SetColumn(cancelButton, 2);
        // Binding "." sets the parameter to the BindingContext itself, the whole booking object
        // rather than one property.
        cancelButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
        // Clicked is an event, not a Command, so the handler receives the button as sender and can
        // read the booking from its CommandParameter.
        cancelButton.Clicked += UpcomingBooking_Clicked;
        itemGrid.Children.Add(cancelButton);

        return itemGrid;
    }

    /// <summary>
    /// Static because it uses no page state; the binding's stringFormat wraps the value, e.g.
    /// TotalPersons 4 shows "Total Pax: 4".
    /// </summary>
    private static Label CreateDetailLabel(string path, string format)
    {
        var label = new Label
        {
            FontSize = 12,
            FontFamily = "Montserrat-Medium",
            FontAttributes = FontAttributes.None
        };
        label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
        label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        return label;
    }

}
