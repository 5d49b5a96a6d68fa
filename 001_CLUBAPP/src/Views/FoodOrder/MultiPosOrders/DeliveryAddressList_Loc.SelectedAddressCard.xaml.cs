/*
 * Builds, in code, the visual tree for one selected delivery address card: a rounded frame holding
 * a four-column, three-row grid with a name and address-type heading, edit and delete icon
 * buttons, a map-pin icon beside the full address, and a phone icon beside the mobile number. Text
 * comes from bindings on the card's own BindingContext (FullName, AddressType, FullAddress,
 * MobileNo1). The two buttons instead bind their commands through the element named "myAddress"
 * and pass the card's item as the parameter. Named elements and static resources are found by
 * walking parentValues in order, and static resources fall back to the application's resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders {
  public partial class DeliveryAddressList_Loc : ContentPage {
    private sealed partial class SelectedAddressCardTemplateLoader {
      /// <summary>
      /// Every call builds a new frame with its own controls and name scope, so each templated item
      /// gets an independent card, and the root frame is what gets returned.
      /// </summary>
      internal object LoadDataTemplate()
      {
        // Looked up once, before any control is built; the command bindings on both buttons use
        // this element as their source.
        var addressList = FindByName("myAddress");

        var frame = new Frame();
        var grid = new Grid();
        var addressTypeLabel = new Label();
        var editButton = new SfButton();
        var deleteButton = new SfButton();
        var mapPinLabel = new Label();
        var addressLabel = new Label();
        var phoneIconLabel = new Label();
        var mobileLabel = new Label();

        // A name scope rooted at the frame lets every card register the same button names without
        // clashing with other cards or with names on the page.
        var nameScope = new NameScope();
        NameScope.SetNameScope(frame, nameScope);
        ((INameScope)nameScope).RegisterName("SeditButton", editButton);
        // Only fills StyleId when it is still unset, so a value already present is kept.
        if (editButton.StyleId is null) {
          editButton.StyleId = "SeditButton";
        }
        ((INameScope)nameScope).RegisterName("SDeleteButton", deleteButton);
        if (deleteButton.StyleId is null) {
          deleteButton.StyleId = "SDeleteButton";
        }

        frame.Margin = new Thickness(8d);
        frame.Padding = new Thickness(16d, 16d, 8d, 16d);
        frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
        frame.CornerRadius = 8f;
        // The width is fixed at 343 and the card is centered, so on wider screens it keeps that
        // width instead of stretching.
        frame.HorizontalOptions = LayoutOptions.CenterAndExpand;
        frame.WidthRequest = 343d;

        // Columns are icon (Auto), text (Star, which takes whatever width is left), edit (Auto)
        // and delete (Auto); rows are heading (Auto), address (Star) and mobile (Auto).
        grid.ColumnDefinitions = new ColumnDefinitionCollection(
          new ColumnDefinition(GridLength.Auto),
          new ColumnDefinition(GridLength.Star),
          new ColumnDefinition(GridLength.Auto),
          new ColumnDefinition(GridLength.Auto));
        grid.ColumnSpacing = 8d;
        grid.RowDefinitions = new RowDefinitionCollection(
          new RowDefinition(GridLength.Auto),
          new RowDefinition(GridLength.Star),
          new RowDefinition(GridLength.Auto));
        grid.RowSpacing = 8d;

        // Spanning columns 0 and 1 keeps the heading clear of the two buttons in columns 2 and 3.
        Grid.SetColumnSpan(addressTypeLabel, 2);
        addressTypeLabel.HorizontalOptions = LayoutOptions.Start;
        addressTypeLabel.LineBreakMode = LineBreakMode.NoWrap;
        addressTypeLabel.LineHeight = 1.5d;
        addressTypeLabel.VerticalOptions = LayoutOptions.Center;
        // The heading is built from three spans: FullName at size 16, a fixed two-space gap, then
        // AddressType at size 12, all on one unwrapped line.
        var nameSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 16d };
        nameSpan.SetBinding(Span.TextProperty, new Binding("FullName"));
        nameSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
        var gapSpan = new Span { Text = "  " };
        var addressTypeSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 12d };
        addressTypeSpan.SetBinding(Span.TextProperty, new Binding("AddressType"));
        addressTypeSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
        var addressTypeText = new FormattedString();
        addressTypeText.Spans.Add(nameSpan);
        addressTypeText.Spans.Add(gapSpan);
        addressTypeText.Spans.Add(addressTypeSpan);
        addressTypeLabel.FormattedText = addressTypeText;
        grid.Children.Add(addressTypeLabel);

        Grid.SetColumn(editButton, 2);
        // The source is the list element rather than the item, so the path reaches
        // EditAddressCommand on that element's BindingContext. The "." parameter binding hands the
        // address item itself to the command.
        editButton.SetBinding(ButtonBase.CommandProperty, new Binding("BindingContext.EditAddressCommand", source: addressList));
        editButton.SetBinding(ButtonBase.CommandParameterProperty, new Binding("."));
        editButton.SetValue(SfButton.CornerRadiusProperty, new CornerRadius(16d));
        editButton.HeightRequest = 32d;
        editButton.HorizontalOptions = LayoutOptions.EndAndExpand;
        // The style is resolved once, at build time, through FindStaticResource; if the key is
        // found nowhere, Style is set to null.
        editButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
        editButton.SetDynamicResource(SfButton.TextColorProperty, "TextOnPrimaryColor");
        editButton.VerticalOptions = LayoutOptions.StartAndExpand;
        editButton.WidthRequest = 32d;
        editButton.SetDynamicResource(ButtonBase.FontFamilyProperty, "FontIcons");
        editButton.SetValue(ButtonBase.FontSizeProperty, 18d);
        editButton.SetValue(ButtonBase.HorizontalTextAlignmentProperty, TextAlignment.Center);
        // The label text and the icon font both come from dynamic resources, so changing those
        // resources updates the button after the card is built.
        editButton.SetDynamicResource(ButtonBase.TextProperty, "Edit");
        editButton.SetValue(ButtonBase.VerticalTextAlignmentProperty, TextAlignment.Center);
        grid.Children.Add(editButton);

        Grid.SetColumn(deleteButton, 3);
        // This mirrors the edit button's wiring, but targets DeleteAddressCommand and column 3.
        deleteButton.SetBinding(ButtonBase.CommandProperty, new Binding("BindingContext.DeleteAddressCommand", source: addressList));
        deleteButton.SetBinding(ButtonBase.CommandParameterProperty, new Binding("."));
        deleteButton.SetValue(SfButton.CornerRadiusProperty, new CornerRadius(16d));
        deleteButton.HeightRequest = 32d;
        deleteButton.HorizontalOptions = LayoutOptions.EndAndExpand;
        deleteButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
        deleteButton.SetDynamicResource(SfButton.TextColorProperty, "TextOnPrimaryColor");
        deleteButton.VerticalOptions = LayoutOptions.StartAndExpand;
        deleteButton.WidthRequest = 32d;
        deleteButton.SetDynamicResource(ButtonBase.FontFamilyProperty, "FontIcons");
        deleteButton.SetValue(ButtonBase.FontSizeProperty, 18d);
        deleteButton.SetValue(ButtonBase.HorizontalTextAlignmentProperty, TextAlignment.Center);
        deleteButton.SetDynamicResource(ButtonBase.TextProperty, "Delete");
        deleteButton.SetValue(ButtonBase.VerticalTextAlignmentProperty, TextAlignment.Center);
        grid.Children.Add(deleteButton);

        // The pin sits in column 0 of the Star row and is top-aligned, so it stays beside the
        // first line when the address wraps.
        Grid.SetRow(mapPinLabel, 1);
        Grid.SetColumn(mapPinLabel, 0);
        mapPinLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
        mapPinLabel.FontSize = 18d;
        mapPinLabel.LineHeight = 1.5d;
        mapPinLabel.SetDynamicResource(Label.TextProperty, "MapPin");
        mapPinLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
        mapPinLabel.VerticalOptions = LayoutOptions.Start;
        grid.Children.Add(mapPinLabel);

        Grid.SetRow(addressLabel, 1);
        Grid.SetColumn(addressLabel, 1);
        // The address spans columns 1 and 2, under the heading and the edit button but not the
        // delete column. Word wrap lets long addresses grow the Star row.
        Grid.SetColumnSpan(addressLabel, 2);
        addressLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
        addressLabel.HorizontalTextAlignment = TextAlignment.Start;
        addressLabel.LineBreakMode = LineBreakMode.WordWrap;
        addressLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
        addressLabel.SetBinding(Label.TextProperty, new Binding("FullAddress"));
        addressLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
        addressLabel.VerticalOptions = LayoutOptions.Start;
        grid.Children.Add(addressLabel);

        // The phone icon sets no VerticalOptions, unlike the pin, so it uses the label's default
        // alignment within row 2.
        Grid.SetRow(phoneIconLabel, 2);
        Grid.SetColumn(phoneIconLabel, 0);
        phoneIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
        phoneIconLabel.FontSize = 18d;
        phoneIconLabel.LineHeight = 1.5d;
        phoneIconLabel.SetDynamicResource(Label.TextProperty, "Phone");
        phoneIconLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
        grid.Children.Add(phoneIconLabel);

        Grid.SetRow(mobileLabel, 2);
        Grid.SetColumn(mobileLabel, 1);
        Grid.SetColumnSpan(mobileLabel, 2);
        mobileLabel.HorizontalOptions = LayoutOptions.Start;
        mobileLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
        mobileLabel.VerticalOptions = LayoutOptions.Start;
        // The caption is literal text and only the number is bound, so the caption shows even when
        // MobileNo1 is empty.
        var mobileCaptionSpan = new Span { Text = "Mobile: " };
        mobileCaptionSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
        var mobileNumberSpan = new Span();
        mobileNumberSpan.SetBinding(Span.TextProperty, new Binding("MobileNo1"));
        mobileNumberSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
        var mobileText = new FormattedString();
        mobileText.Spans.Add(mobileCaptionSpan);
        mobileText.Spans.Add(mobileNumberSpan);
        mobileLabel.FormattedText = mobileText;
        grid.Children.Add(mobileLabel);

        frame.Content = grid;
        return frame;
      }

      /// <summary>
      /// Checks each entry of parentValues in order, skipping any that are not Elements. It returns
      /// the first match and null if no entry has the name.
      /// </summary>
      private object FindByName(string name)
      {
        foreach (var parent in parentValues)
        {
          if (parent is Element element && element.FindByName(name) is object found)
            return found;
        }
        return null;
      }

      /// <summary>
      /// Searches the own Resources of each VisualElement in parentValues first, so the nearest
      /// match wins. Then it tries Application.Current, and returns null when the key is absent
      /// everywhere or there is no current application.
      /// </summary>
      private object FindStaticResource(string key)
      {
        foreach (var parent in parentValues)
        {
          if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
            return value;
        }
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
          return appValue;
        return null;
      }
    }
  }
}
