/*
 * Builds, in code, the visual tree for one delivery-address card: a shadowed frame holding a
 * four-column, three-row grid with a title, edit and delete icon buttons, the address beside a
 * map-pin icon, and the mobile number beside a phone icon. Text binds to the current item's
 * FullName, AddressType, FullAddress and MobileNo1. Colors, fonts and icon glyphs come from
 * dynamic resources, so they follow later resource changes. The two buttons take their commands
 * from the element named "myAddress", found by searching several name scopes, and pass the item
 * itself as the command parameter. The button style is instead resolved once, through parent
 * resources and then application resources.
 */
using CLUBAPP.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;

namespace CLUBAPP.Views.FoodOrder
{
    public partial class DeliveryAddressList : ContentPage
    {
        private sealed partial class AddressItemTemplate
        {
            /// <summary>
            /// Each call builds and returns a new frame with its own grid and name scope, so every
            /// item the template is applied to gets a separate card.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new CustomShadowFrame
                {
                    Margin = new Thickness(8),
                    Padding = new Thickness(16, 16, 8, 16),
                    CornerRadius = 4f,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 343
                };
                // A dynamic resource keeps the background tied to the "PrimaryColor" key, so the
                // card recolors if that resource is replaced at runtime.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
                frame.SetValue(CustomShadowFrame.BorderWidthProperty, 0);
                frame.SetValue(CustomShadowFrame.RadiusProperty, 4f);

                // A fresh name scope per card lets every card register the same button names
                // without clashing with other cards.
                var nameScope = new NameScope();
                NameScope.SetNameScope(frame, nameScope);

                // Column 0 holds the icons, column 1 (Star) takes the remaining width, and columns
                // 2 and 3 size to the edit and delete buttons; row 1 (Star) takes the extra height
                // for the wrapped address.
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
                nameSpan.SetBinding(Span.TextProperty, new Binding("FullName"));
                nameSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");

                var typeSpan = new Span { FontFamily = "Montserrat-SemiBold", FontSize = 12 };
                typeSpan.SetBinding(Span.TextProperty, new Binding("AddressType"));
                typeSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");

                var titleText = new FormattedString();
                titleText.Spans.Add(nameSpan);
                // An unbound two-space span separates the bound name from the bound address type.
                titleText.Spans.Add(new Span { Text = "  " });
                titleText.Spans.Add(typeSpan);

                var titleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    LineHeight = 1.5,
                    VerticalOptions = LayoutOptions.Center,
                    FormattedText = titleText
                };
                // Spanning columns 0 and 1 keeps the title clear of columns 2 and 3, where the
                // buttons sit in row 0.
                Grid.SetColumnSpan(titleLabel, 2);
                grid.Children.Add(titleLabel);

                // Edit button
                var editButton = CreateIconButton("BindingContext.EditAddressCommand", "Edit");
                // The StyleId and the name registered on the next line are the same string, so
                // FindByName on this card's scope returns this button.
                editButton.StyleId = "SeditButton";
                ((INameScope)nameScope).RegisterName("SeditButton", editButton);
                Grid.SetColumn(editButton, 2);
                grid.Children.Add(editButton);

                // Delete button
                var deleteButton = CreateIconButton("BindingContext.DeleteAddressCommand", "Delete");
                deleteButton.StyleId = "SDeleteButton";
                ((INameScope)nameScope).RegisterName("SDeleteButton", deleteButton);
                // Delete goes in column 3, to the right of edit in column 2.
                Grid.SetColumn(deleteButton, 3);
                grid.Children.Add(deleteButton);

                // Address
                var mapPinLabel = CreateIconLabel("MapPin");
                // Icons sit in column 0 so the map pin and phone line up with their text in column
                // 1.
                Grid.SetRow(mapPinLabel, 1);
                Grid.SetColumn(mapPinLabel, 0);
                grid.Children.Add(mapPinLabel);

                var addressLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Start
                };
                addressLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
                addressLabel.SetBinding(Label.TextProperty, new Binding("FullAddress"));
                addressLabel.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
                Grid.SetRow(addressLabel, 1);
                Grid.SetColumn(addressLabel, 1);
                // Spanning columns 1 and 2 lets the address run under the edit button's column but
                // never into the delete column.
                Grid.SetColumnSpan(addressLabel, 2);
                grid.Children.Add(addressLabel);

                // Mobile number
                var phoneLabel = CreateIconLabel("Phone");
                Grid.SetRow(phoneLabel, 2);
                Grid.SetColumn(phoneLabel, 0);
                grid.Children.Add(phoneLabel);

                // Only the number span is bound; the "Mobile: " caption is fixed text.
                var mobileCaptionSpan = new Span { Text = "Mobile: " };
                mobileCaptionSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");

                var mobileNumberSpan = new Span();
                mobileNumberSpan.SetBinding(Span.TextProperty, new Binding("MobileNo1"));
                mobileNumberSpan.SetDynamicResource(Span.TextColorProperty, "TextOnPrimaryColor");

                var mobileText = new FormattedString();
                mobileText.Spans.Add(mobileCaptionSpan);
                mobileText.Spans.Add(mobileNumberSpan);

                var mobileLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                mobileLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
                mobileLabel.FormattedText = mobileText;
                Grid.SetRow(mobileLabel, 2);
                Grid.SetColumn(mobileLabel, 1);
                Grid.SetColumnSpan(mobileLabel, 2);
                grid.Children.Add(mobileLabel);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Callers pass a command path relative to the "myAddress" element and the resource key
            /// of the glyph to show.
            /// </summary>
            private SfButton CreateIconButton(string commandPath, string iconKey)
            {
                var button = new SfButton
                {
                    CornerRadius = new CornerRadius(16),
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 32,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 18
                };
                // The command is read from the "myAddress" element's binding context, while the
                // parameter "." is this card's own binding context, so the command receives the
                // address item that was tapped.
                button.SetBinding(SfButton.CommandProperty, new Binding(commandPath, source: FindReference("myAddress")));
                button.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
                // The style is set from a one-time lookup, so later changes to "IconButtonStyle"
                // do not reach existing buttons; if the key is not found, null is assigned.
                button.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
                button.SetDynamicResource(SfButton.FontFamilyProperty, "FontIcons");
                // iconKey is a resource key whose value is the glyph text, drawn in the
                // "FontIcons" font.
                button.SetDynamicResource(SfButton.TextProperty, iconKey);
                button.SetDynamicResource(SfButton.TextColorProperty, "TextOnPrimaryColor");
                return button;
            }

            /// <summary>
            /// Static because it uses no instance state; every label it makes has the same size,
            /// font and color keys, and only the glyph key differs.
            /// </summary>
            private static Label CreateIconLabel(string iconKey)
            {
                var label = new Label
                {
                    FontSize = 18,
                    LineHeight = 1.5,
                    VerticalOptions = LayoutOptions.Start
                };
                label.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
                label.SetDynamicResource(Label.TextProperty, iconKey);
                label.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
                return label;
            }

            private object FindReference(string name)
            {
                // Scopes are searched in the listed order and the first non-null match wins, so an
                // earlier scope hides a same-named element in a later one; null scopes are skipped
                // by the null-conditional call, and null is returned when nothing matches.
                foreach (var scope in new[] { _scope42, _scope26, _scope17, _scope11, _scope0 })
                {
                    var value = ((INameScope)scope)?.FindByName(name);
                    if (value != null)
                        return value;
                }
                return null;
            }

            private object FindStaticResource(string key)
            {
                // Entries that are not VisualElements, or that have no resource dictionary, are
                // skipped; the first element whose resources contain the key wins.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Application resources are only consulted after every parent misses, and null is
                // returned if the key is not found there either.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
