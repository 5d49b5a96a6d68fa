/*
 * Builds in code the visual tree for one selected delivery-address card. It is a framed grid that
 * shows the bound name and address type, the full address and the first mobile number, plus edit
 * and delete icon buttons. LoadDataTemplate creates every element and binds it to the item's
 * binding context, and CreateIconButton builds both buttons the same way. The buttons take their
 * commands from the element found under the name "myAddress" through FindReference, and they pass
 * the card's item as the command parameter. Colours, fonts, glyphs and label styles are dynamic
 * resources, so they follow resource changes; only the button style is looked up once, through
 * FindStaticResource.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.TabView;
namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class DeliveryAddressLis_Accordion : ContentPage
{
    private sealed partial class SelectedAddressCardTemplateLoader
    {
        internal object LoadDataTemplate()
        {
            // The scope is attached to the frame so the two buttons that CreateIconButton
            // registers can be found by name inside this card.
            var nameScope = new NameScope();

            var frame = new Frame
            {
                Margin = new Thickness(8d),
                Padding = new Thickness(16d, 16d, 8d, 16d),
                CornerRadius = 4f,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 343
            };
            NameScope.SetNameScope(frame, nameScope);
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FoodMenuBg");

            // Four columns (icon, stretching text, edit, delete) and three rows (name line,
            // address, phone), with 8 units of spacing both ways.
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

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                LineHeight = 1.5,
                VerticalOptions = LayoutOptions.Center
            };
            // Spanning columns 0 and 1 keeps columns 2 and 3 of row 0 free for the buttons. NoWrap
            // cuts a long name off instead of pushing the buttons aside.
            Grid.SetColumnSpan(nameLabel, 2);
            var fullNameSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 16 };
            fullNameSpan.SetBinding(Span.TextProperty, new Binding("FullName"));
            fullNameSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
            // Two fixed spaces separate the full name from the address type on the same line.
            var separatorSpan = new Span { Text = "  " };
            var addressTypeSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 12 };
            addressTypeSpan.SetBinding(Span.TextProperty, new Binding("AddressType"));
            addressTypeSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
            nameLabel.FormattedText = new FormattedString { Spans = { fullNameSpan, separatorSpan, addressTypeSpan } };
            grid.Children.Add(nameLabel);

            // Neither button gets a row, so both sit in row 0, on the name line.
            var editButton = CreateIconButton("SeditButton", nameScope, "BindingContext.EditAddressCommand", "Edit");
            Grid.SetColumn(editButton, 2);
            grid.Children.Add(editButton);

            var deleteButton = CreateIconButton("SDeleteButton", nameScope, "BindingContext.DeleteAddressCommand", "Delete");
            Grid.SetColumn(deleteButton, 3);
            grid.Children.Add(deleteButton);

            var mapPinLabel = new Label { FontSize = 18, LineHeight = 1.5, VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(mapPinLabel, 1);
            Grid.SetColumn(mapPinLabel, 0);
            mapPinLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
            mapPinLabel.SetDynamicResource(Label.TextProperty, "MapPin");
            mapPinLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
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
            // Spanning columns 1 and 2 lets the address run under the edit button but keeps it out
            // of the delete button's column.
            Grid.SetColumnSpan(addressLabel, 2);
            addressLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
            addressLabel.SetBinding(Label.TextProperty, new Binding("FullAddress"));
            addressLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
            grid.Children.Add(addressLabel);

            var phoneIconLabel = new Label { FontSize = 18, LineHeight = 1.5 };
            Grid.SetRow(phoneIconLabel, 2);
            Grid.SetColumn(phoneIconLabel, 0);
            phoneIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
            phoneIconLabel.SetDynamicResource(Label.TextProperty, "Phone");
            phoneIconLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
            grid.Children.Add(phoneIconLabel);

            var mobileLabel = new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(mobileLabel, 2);
            Grid.SetColumn(mobileLabel, 1);
            Grid.SetColumnSpan(mobileLabel, 2);
            mobileLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
            var mobileCaptionSpan = new Span { Text = "Mobile: " };
            mobileCaptionSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
            var mobileNumberSpan = new Span();
            // Only MobileNo1 is shown, after the fixed caption "Mobile: ".
            mobileNumberSpan.SetBinding(Span.TextProperty, new Binding("MobileNo1"));
            mobileNumberSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");
            mobileLabel.FormattedText = new FormattedString { Spans = { mobileCaptionSpan, mobileNumberSpan } };
            grid.Children.Add(mobileLabel);

            frame.Content = grid;
            // The frame is the root of the card and is returned as a plain object for use as the
            // template's content.
            return frame;
        }

        /// <summary>
        /// Makes a round 32 by 32 button. The name is used both as StyleId and as the key
        /// registered in the card's scope, and textKey is a resource key for the icon glyph, not
        /// literal text.
        /// </summary>
        SfButton CreateIconButton(string name, NameScope nameScope, string commandPath, string textKey)
        {
            var button = new SfButton
            {
                StyleId = name,
                CornerRadius = new CornerRadius(16d),
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 32,
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ((INameScope)nameScope).RegisterName(name, button);
            // The path starts with BindingContext and is resolved against the element named
            // "myAddress". The command therefore comes from that element's binding context, not
            // from the address item.
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath, source: FindReference("myAddress")));
            // "." binds to the card's own binding context, so the command receives the address
            // item this card shows.
            button.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
            // The style value is read once, when the button is built. Unlike the dynamic resources
            // below, it does not follow later resource changes.
            button.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
            button.SetDynamicResource(SfButton.TextColorProperty, "TextOnPrimaryColor");
            button.SetDynamicResource(SfButton.FontFamilyProperty, "FontIcons");
            button.SetDynamicResource(SfButton.TextProperty, textKey);
            return button;
        }

        object FindReference(string name)
        {
            // Scopes are searched in this fixed order and the first match wins. A null scope is
            // skipped by the null-conditional call, and null is returned when no scope knows the
            // name.
            foreach (var scope in new NameScope[] { _scope42, _scope26, _scope17, _scope11, _scope0 })
            {
                var found = ((INameScope)scope)?.FindByName(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        object FindStaticResource(string key)
        {
            // parentValues is walked in order. An element is checked through its own Resources,
            // and a dictionary is checked directly; the first hit is returned.
            foreach (var parent in parentValues)
            {
                if (parent is VisualElement element && element.Resources.TryGetValue(key, out var elementValue))
                    return elementValue;
                if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                    return dictionaryValue;
            }
            // Application resources are the last fallback; when the key is found nowhere, the
            // result is null.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
