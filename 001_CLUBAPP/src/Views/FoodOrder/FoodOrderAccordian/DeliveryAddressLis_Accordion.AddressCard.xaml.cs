/*
 * Builds, in code, the visual tree for one delivery address card: a frame around a grid. The grid
 * holds the name and address type, edit and delete icon buttons, a map pin beside the wrapped
 * address, and a phone icon beside the mobile number. LoadDataTemplate creates every element,
 * registers the two buttons in a new name scope on the frame, then sets layout, resources and
 * bindings and adds each child to the grid. Text binds to the card's own binding context
 * (FullName, AddressType, FullAddress, MobileNo1). The buttons' commands bind to an element named
 * "myAddress", located through FindReference, while styles come from FindStaticResource.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class DeliveryAddressLis_Accordion : ContentPage
{
    private sealed partial class AddressCardTemplateLoader
    {
        /// <summary>
        /// Each call builds a fresh tree with its own name scope, so cards created from this
        /// template never share elements; the frame is returned as object.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var frame = new Frame();
            var nameScope = new NameScope();
            // Attaching the scope to the frame keeps the names registered below local to this
            // card, and FindReference searches this scope before any other.
            NameScope.SetNameScope(frame, nameScope);

            var grid = new Grid();
            var nameLabel = new Label();
            var nameText = new FormattedString();
            var fullNameSpan = new Span();
            var gapSpan = new Span();
            var addressTypeSpan = new Span();
            var editButton = new SfButton();
            var deleteButton = new SfButton();
            var mapPinLabel = new Label();
            var addressLabel = new Label();
            var phoneIconLabel = new Label();
            var mobileLabel = new Label();
            var mobileText = new FormattedString();
            var mobileCaptionSpan = new Span();
            var mobileNumberSpan = new Span();

            ((INameScope)nameScope).RegisterName("editButton", editButton);
            // StyleId falls back to the registered name only when it is still unset, so an
            // existing value is kept.
            if (editButton.StyleId == null)
                editButton.StyleId = "editButton";
            ((INameScope)nameScope).RegisterName("DeleteButton", deleteButton);
            if (deleteButton.StyleId == null)
                deleteButton.StyleId = "DeleteButton";

            frame.Margin = new Thickness(8d);
            frame.Padding = new Thickness(16d, 16d, 8d, 16d);
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-300");
            frame.CornerRadius = 4f;
            frame.HasShadow = false;
            frame.HorizontalOptions = LayoutOptions.CenterAndExpand;
            frame.WidthRequest = 343d;

            // Column 0 holds the icons, column 1 stretches for text, and columns 2 and 3 size to
            // the edit and delete buttons; the rows are the name line, the address (which takes
            // the remaining height) and the mobile line.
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

            // No row is set, so the label sits in row 0; spanning columns 0 and 1 starts the name
            // at the left edge above the icons, and NoWrap keeps it on one line.
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.HorizontalOptions = LayoutOptions.Start;
            nameLabel.LineBreakMode = LineBreakMode.NoWrap;
            nameLabel.LineHeight = 1.5;
            nameLabel.VerticalOptions = LayoutOptions.Center;
            fullNameSpan.FontFamily = "Montserrat-SemiBold";
            fullNameSpan.FontSize = 16d;
            fullNameSpan.SetBinding(Span.TextProperty, new Binding("FullName"));
            fullNameSpan.SetDynamicResource(Span.TextColorProperty, "Gray-900");
            nameText.Spans.Add(fullNameSpan);
            // The two-space span separates the name from the smaller address type inside the same
            // label.
            gapSpan.Text = "  ";
            nameText.Spans.Add(gapSpan);
            addressTypeSpan.FontFamily = "Montserrat-SemiBold";
            addressTypeSpan.FontSize = 12d;
            addressTypeSpan.SetBinding(Span.TextProperty, new Binding("AddressType"));
            addressTypeSpan.SetDynamicResource(Span.TextColorProperty, "Gray-800");
            nameText.Spans.Add(addressTypeSpan);
            nameLabel.FormattedText = nameText;
            grid.Children.Add(nameLabel);

            Grid.SetColumn(editButton, 2);
            // The command is read from the binding context of the element named "myAddress", not
            // from the card's own context, while the "." binding passes the card's item as the
            // parameter, so the command receives the address whose button was tapped.
            editButton.SetBinding(ButtonBase.CommandProperty, new Binding("BindingContext.EditAddressCommand", source: FindReference(nameScope, "myAddress")));
            editButton.SetBinding(ButtonBase.CommandParameterProperty, new Binding("."));
            editButton.SetValue(SfButton.CornerRadiusProperty, new CornerRadius(16d));
            editButton.HeightRequest = 32d;
            editButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            // The style is looked up once while the card is built, whereas colours and the glyph
            // text use dynamic resources and follow later resource changes; if the key is not
            // found, null is assigned as the style.
            editButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
            editButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-900");
            editButton.VerticalOptions = LayoutOptions.StartAndExpand;
            editButton.WidthRequest = 32d;
            editButton.SetDynamicResource(ButtonBase.FontFamilyProperty, "FontIcons");
            editButton.SetValue(ButtonBase.FontSizeProperty, 18d);
            // The button's text is the glyph stored under the "Edit" resource, drawn with the
            // FontIcons font family.
            editButton.SetDynamicResource(ButtonBase.TextProperty, "Edit");
            editButton.SetValue(ButtonBase.VerticalTextAlignmentProperty, TextAlignment.Center);
            editButton.SetValue(ButtonBase.HorizontalTextAlignmentProperty, TextAlignment.Center);
            grid.Children.Add(editButton);

            Grid.SetColumn(deleteButton, 3);
            // The delete button repeats the edit button's setup in column 3, binding
            // DeleteAddressCommand instead and passing the same item as its parameter.
            deleteButton.SetBinding(ButtonBase.CommandProperty, new Binding("BindingContext.DeleteAddressCommand", source: FindReference(nameScope, "myAddress")));
            deleteButton.SetBinding(ButtonBase.CommandParameterProperty, new Binding("."));
            deleteButton.SetValue(SfButton.CornerRadiusProperty, new CornerRadius(16d));
            deleteButton.HeightRequest = 32d;
            deleteButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            deleteButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
            deleteButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-900");
            deleteButton.VerticalOptions = LayoutOptions.StartAndExpand;
            deleteButton.WidthRequest = 32d;
            deleteButton.SetDynamicResource(ButtonBase.FontFamilyProperty, "FontIcons");
            deleteButton.SetValue(ButtonBase.FontSizeProperty, 18d);
            deleteButton.SetValue(ButtonBase.HorizontalTextAlignmentProperty, TextAlignment.Center);
            deleteButton.SetDynamicResource(ButtonBase.TextProperty, "Delete");
            deleteButton.SetValue(ButtonBase.VerticalTextAlignmentProperty, TextAlignment.Center);
            grid.Children.Add(deleteButton);

            Grid.SetRow(mapPinLabel, 1);
            Grid.SetColumn(mapPinLabel, 0);
            mapPinLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
            mapPinLabel.FontSize = 18d;
            mapPinLabel.LineHeight = 1.5;
            mapPinLabel.SetDynamicResource(Label.TextProperty, "MapPin");
            mapPinLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
            // Start alignment keeps the pin level with the first line of a multi-line address
            // instead of centring it in the row.
            mapPinLabel.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(mapPinLabel);

            Grid.SetRow(addressLabel, 1);
            Grid.SetColumn(addressLabel, 1);
            // The address spans columns 1 and 2, under the name and the edit button but not the
            // delete column, and WordWrap lets a long address grow the star-sized middle row.
            Grid.SetColumnSpan(addressLabel, 2);
            addressLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            addressLabel.HorizontalTextAlignment = TextAlignment.Start;
            addressLabel.LineBreakMode = LineBreakMode.WordWrap;
            addressLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
            addressLabel.SetBinding(Label.TextProperty, new Binding("FullAddress"));
            addressLabel.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(addressLabel);

            Grid.SetRow(phoneIconLabel, 2);
            Grid.SetColumn(phoneIconLabel, 0);
            phoneIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
            phoneIconLabel.FontSize = 18d;
            phoneIconLabel.LineHeight = 1.5;
            phoneIconLabel.SetDynamicResource(Label.TextProperty, "Phone");
            phoneIconLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
            grid.Children.Add(phoneIconLabel);

            Grid.SetRow(mobileLabel, 2);
            Grid.SetColumn(mobileLabel, 1);
            Grid.SetColumnSpan(mobileLabel, 2);
            mobileLabel.HorizontalOptions = LayoutOptions.Start;
            mobileLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
            mobileLabel.VerticalOptions = LayoutOptions.Start;
            // The fixed caption and the bound number share one label, so it reads "Mobile: "
            // followed by the MobileNo1 value.
            mobileCaptionSpan.Text = "Mobile: ";
            mobileText.Spans.Add(mobileCaptionSpan);
            mobileNumberSpan.SetBinding(Span.TextProperty, new Binding("MobileNo1"));
            mobileNumberSpan.SetDynamicResource(Span.TextColorProperty, "Gray-900");
            mobileText.Spans.Add(mobileNumberSpan);
            mobileLabel.FormattedText = mobileText;
            grid.Children.Add(mobileLabel);

            // The grid is set as the frame's content only after all of its children have been
            // added.
            frame.Content = grid;
            return frame;
        }

        private object FindReference(INameScope templateScope, string name)
        {
            // Scopes are checked in the listed order, starting with the card's own scope; null
            // scopes are skipped by the null-conditional call, and the first element found with
            // the name wins.
            foreach (var scope in new INameScope[] { templateScope, _scope41, _scope26, _scope17, _scope11, _scope0 })
            {
                var element = scope?.FindByName(name);
                if (element != null)
                    return element;
            }
            // Null is returned when no scope knows the name.
            return null;
        }

        private object FindStaticResource(string key)
        {
            // Each entry of parentValues is read as an element's, an application's or a
            // dictionary's resources, other kinds are skipped, and the first dictionary containing
            // the key supplies the value.
            foreach (var parent in parentValues)
            {
                ResourceDictionary resources = parent switch
                {
                    VisualElement element => element.Resources,
                    Application application => application.Resources,
                    ResourceDictionary dictionary => dictionary,
                    _ => null
                };
                if (resources != null && resources.TryGetValue(key, out var value))
                    return value;
            }
            // As a last step the current application's resources are tried; the result is null
            // when there is no current application or the key is missing there too.
            var current = Application.Current;
            if (current != null && current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
