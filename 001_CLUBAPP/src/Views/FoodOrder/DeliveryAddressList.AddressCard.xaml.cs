/*
 * Builds in code the card shown for one delivery address: a shadowed frame around a grid of four
 * columns and three rows. Its labels and spans bind to FullName, AddressType, FullAddress and
 * MobileNo1, so the returned view expects an address item as its BindingContext. The edit and
 * delete buttons take their commands from the BindingContext of the element named "myAddress" and
 * pass the item itself as the parameter. Colors, icon glyphs and the description style are set as
 * dynamic resources, so later changes to those resource keys reach cards that are already built.
 */
using CLUBAPP.Controls;
using Syncfusion.Maui.Buttons;

namespace CLUBAPP.Views.FoodOrder;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeliveryAddressList : ContentPage
{
    private View LoadAddressItemTemplate()
    {
        // The command bindings below use this element as their source because the card's own
        // BindingContext is the address item, not the page's view model. FindByName returns null
        // when no element has this name.
        object addressList = this.FindByName("myAddress");

        // A style defined on the page wins. Otherwise the application-level style is used, and
        // that indexer throws KeyNotFoundException if neither dictionary has the key.
        Style iconButtonStyle = Resources.TryGetValue("IconButtonStyle", out var pageStyle)
            ? (Style)pageStyle
            : (Style)Application.Current.Resources["IconButtonStyle"];

        var frame = new CustomShadowFrame
        {
            Margin = new Thickness(8),
            Padding = new Thickness(16, 16, 8, 16),
            CornerRadius = 4f,
            HasShadow = true,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            WidthRequest = 343
        };
        // Dynamic resources keep following their key, unlike a one-time lookup.
        frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
        frame.SetValue(CustomShadowFrame.BorderWidthProperty, 0);
        frame.SetValue(CustomShadowFrame.RadiusProperty, 4f);

        // Row 0 holds the name (columns 0–1), edit (column 2) and delete (column 3). Rows 1 and 2
        // put an icon in column 0 and text across columns 1–2. The star column takes whatever
        // width the auto columns leave out of the 343 requested on the frame.
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            },
            ColumnSpacing = 8,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 8
        };

        // Name and address type
        var nameSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 16 };
        nameSpan.SetBinding(Span.TextProperty, "FullName");
        nameSpan.SetDynamicResource(Span.TextColorProperty, "Gray-900");

        var addressTypeSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 12 };
        addressTypeSpan.SetBinding(Span.TextProperty, "AddressType");
        addressTypeSpan.SetDynamicResource(Span.TextColorProperty, "Gray-800");

        var nameLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            LineBreakMode = LineBreakMode.NoWrap,
            LineHeight = 1.5,
            VerticalOptions = LayoutOptions.Center,
            FormattedText = new FormattedString
            {
                Spans = { nameSpan, new Span { Text = "  " }, addressTypeSpan }
            }
        };
        // There is no row or column set, so the label sits at row 0, column 0. Spanning into the
        // star column gives the name the room left of the two buttons.
        Grid.SetColumnSpan(nameLabel, 2);
        grid.Children.Add(nameLabel);

        // Edit button
        var editButton = new SfButton
        {
            StyleId = "editButton",
            CornerRadius = new CornerRadius(16),
            HeightRequest = 32,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Style = iconButtonStyle,
            VerticalOptions = LayoutOptions.StartAndExpand,
            WidthRequest = 32,
            FontSize = 18
        };
        Grid.SetColumn(editButton, 2);
        // The path walks from the named element to its BindingContext and then to the command. The
        // button's own BindingContext, the address, supplies only the parameter.
        editButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.EditAddressCommand", source: addressList));
        // "." binds the whole address item, so the command receives the item to edit rather than
        // one of its properties.
        editButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
        editButton.SetDynamicResource(SfButton.FontFamilyProperty, "FontIcons");
        // The text is a glyph key resolved from resources and drawn in the FontIcons font set on
        // the line above.
        editButton.SetDynamicResource(SfButton.TextProperty, "Edit");
        editButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-700");
        grid.Children.Add(editButton);

        // Delete button
        var deleteButton = new SfButton
        {
            StyleId = "DeleteButton",
            CornerRadius = new CornerRadius(16),
            HeightRequest = 32,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Style = iconButtonStyle,
            VerticalOptions = LayoutOptions.StartAndExpand,
            WidthRequest = 32,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            FontSize = 18
        };
        Grid.SetColumn(deleteButton, 3);
        // This uses the same pattern as the edit button: the command comes from the named
        // element's context and the parameter is the current item.
        deleteButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.DeleteAddressCommand", source: addressList));
        deleteButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
        deleteButton.SetDynamicResource(SfButton.FontFamilyProperty, "FontIcons");
        deleteButton.SetDynamicResource(SfButton.TextProperty, "Delete");
        deleteButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-700");
        grid.Children.Add(deleteButton);

        // Address
        var mapPinLabel = new Label
        {
            FontSize = 18,
            LineHeight = 1.5,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(mapPinLabel, 1);
        Grid.SetColumn(mapPinLabel, 0);
        mapPinLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
        mapPinLabel.SetDynamicResource(Label.TextProperty, "MapPin");
        mapPinLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
        grid.Children.Add(mapPinLabel);

        var addressLabel = new Label
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            LineBreakMode = LineBreakMode.WordWrap,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(addressLabel, 1);
        Grid.SetColumn(addressLabel, 1);
        // Spanning columns 1–2 stops the wrapped address at the delete button's column, so long
        // text never runs under it.
        Grid.SetColumnSpan(addressLabel, 2);
        addressLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
        // WordWrap lets this label grow taller. The star row it sits in absorbs that growth while
        // the name and mobile rows stay at their auto height.
        addressLabel.SetBinding(Label.TextProperty, "FullAddress");
        grid.Children.Add(addressLabel);

        // Mobile number
        var phoneLabel = new Label
        {
            FontSize = 18,
            LineHeight = 1.5
        };
        Grid.SetRow(phoneLabel, 2);
        Grid.SetColumn(phoneLabel, 0);
        phoneLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
        phoneLabel.SetDynamicResource(Label.TextProperty, "Phone");
        phoneLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
        grid.Children.Add(phoneLabel);

        var mobileSpan = new Span();
        mobileSpan.SetBinding(Span.TextProperty, "MobileNo1");
        mobileSpan.SetDynamicResource(Span.TextColorProperty, "Gray-900");

        var mobileLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start,
            FormattedText = new FormattedString
            {
                Spans = { new Span { Text = "Mobile: " }, mobileSpan }
            }
        };
        Grid.SetRow(mobileLabel, 2);
        Grid.SetColumn(mobileLabel, 1);
        Grid.SetColumnSpan(mobileLabel, 2);
        mobileLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
        grid.Children.Add(mobileLabel);

        // Nothing shows data until the host list assigns a BindingContext to the returned frame.
        frame.Content = grid;
        return frame;
    }
}
