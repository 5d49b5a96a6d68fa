/*
 * Builds the visual card for one delivery address in a list: a rounded Frame holding a
 * four-column, three-row Grid with the name and address type, edit and delete icon buttons, a
 * map-pin icon beside the full address, and a phone icon beside the mobile number. Item text comes
 * from relative bindings on the card's own data, while both buttons bind their commands through
 * the BindingContext of the element named "myAddress". That element is found by FindReference,
 * which tries the card's new name scope before the outer scopes. The shared "IconButtonStyle"
 * comes from FindStaticResource, which checks parentValues and then the application resources.
 */
#pragma warning disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders
{
	public partial class DeliveryAddressList_Loc : ContentPage
	{
		private sealed partial class AddressCardTemplateLoader
		{
			/// <summary>
			/// Each call creates a new, independent Frame tree, so every list item gets its own
			/// controls and its own name scope; the relative bindings take their values from
			/// whatever BindingContext the returned frame later receives.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var frame = new Frame();
				// A fresh scope per card lets "editButton" and "DeleteButton" be registered again
				// for every card without clashing with the names of other cards.
				var nameScope = new NameScope();
				NameScope.SetNameScope(frame, nameScope);
				frame.SetValue(View.MarginProperty, new Thickness(8));
				// Thickness takes left, top, right, bottom, so the right inset (8) is half the
				// others (16).
				frame.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(16, 16, 8, 16));
				// A dynamic resource re-reads "Gray-200" whenever that resource entry is replaced,
				// unlike the one-time lookup used for the button style.
				frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
				frame.SetValue(Microsoft.Maui.Controls.Frame.CornerRadiusProperty, 8f);
				frame.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				frame.SetValue(VisualElement.WidthRequestProperty, 343d);

				var grid = new Grid();
				// Columns are 0 = icon (Auto), 1 = text (Star, takes the leftover width), 2 = edit
				// button (Auto) and 3 = delete button (Auto).
				grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto)));
				grid.SetValue(Grid.ColumnSpacingProperty, 8d);
				// Rows are 0 = name header, 1 = address (Star, grows with wrapped text) and 2 =
				// phone line.
				grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto)));
				grid.SetValue(Grid.RowSpacingProperty, 8d);

				var nameLabel = new Label();
				// With no row set the label sits in row 0, and spanning only columns 0–1 keeps it
				// clear of the buttons in columns 2 and 3.
				nameLabel.SetValue(Grid.ColumnSpanProperty, 2);
				nameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
				nameLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.NoWrap);
				nameLabel.SetValue(Label.LineHeightProperty, 1.5);
				nameLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
				var nameFormatted = new FormattedString();
				var fullNameSpan = new Span();
				fullNameSpan.SetValue(Span.FontFamilyProperty, "Montserrat-SemiBold");
				fullNameSpan.SetValue(Span.FontSizeProperty, 16d);
				fullNameSpan.SetBinding(Span.TextProperty, new Binding("FullName"));
				fullNameSpan.SetDynamicResource(Span.TextColorProperty, "Gray-900");
				nameFormatted.Spans.Add(fullNameSpan);
				var separatorSpan = new Span();
				// Two literal spaces separate the bound name from the smaller address-type text
				// inside one label.
				separatorSpan.SetValue(Span.TextProperty, "  ");
				nameFormatted.Spans.Add(separatorSpan);
				var addressTypeSpan = new Span();
				addressTypeSpan.SetValue(Span.FontFamilyProperty, "Montserrat-SemiBold");
				addressTypeSpan.SetValue(Span.FontSizeProperty, 12d);
				addressTypeSpan.SetBinding(Span.TextProperty, new Binding("AddressType"));
				addressTypeSpan.SetDynamicResource(Span.TextColorProperty, "Gray-800");
				nameFormatted.Spans.Add(addressTypeSpan);
				nameLabel.SetValue(Label.FormattedTextProperty, nameFormatted);
				grid.Children.Add(nameLabel);

				var editButton = new Syncfusion.Maui.Buttons.SfButton();
				((INameScope)nameScope).RegisterName("editButton", editButton);
				// The StyleId is filled in only when nothing has set it already, so an existing
				// identifier is kept.
				if (editButton.StyleId == null)
				{
					editButton.StyleId = "editButton";
				}
				editButton.SetValue(Grid.ColumnProperty, 2);
				// The source is the element named "myAddress", so the path reaches the command on
				// that element's BindingContext rather than on the address item, which is the
				// card's own context.
				editButton.SetBinding(Syncfusion.Maui.Core.ButtonBase.CommandProperty, new Binding("BindingContext.EditAddressCommand", source: FindReference(nameScope, "myAddress")));
				// The path "." passes the whole address item bound to this card as the command
				// parameter.
				editButton.SetBinding(Syncfusion.Maui.Core.ButtonBase.CommandParameterProperty, new Binding("."));
				editButton.SetValue(Syncfusion.Maui.Buttons.SfButton.CornerRadiusProperty, new CornerRadius(16));
				editButton.SetValue(VisualElement.HeightRequestProperty, 32d);
				editButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
				// The style is looked up once, while the card is built; if "IconButtonStyle" is
				// found nowhere, FindStaticResource returns null.
				editButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
				editButton.SetDynamicResource(Syncfusion.Maui.Buttons.SfButton.TextColorProperty, "Gray-900");
				editButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
				editButton.SetValue(VisualElement.WidthRequestProperty, 32d);
				editButton.SetDynamicResource(Syncfusion.Maui.Core.ButtonBase.FontFamilyProperty, "FontIcons");
				editButton.SetValue(Syncfusion.Maui.Core.ButtonBase.FontSizeProperty, 18d);
				editButton.SetValue(Syncfusion.Maui.Core.ButtonBase.HorizontalTextAlignmentProperty, TextAlignment.Center);
				// The button text comes from the "Edit" resource and is drawn with the FontIcons
				// family set above, so it shows as an icon glyph.
				editButton.SetDynamicResource(Syncfusion.Maui.Core.ButtonBase.TextProperty, "Edit");
				editButton.SetValue(Syncfusion.Maui.Core.ButtonBase.VerticalTextAlignmentProperty, TextAlignment.Center);
				grid.Children.Add(editButton);

				var deleteButton = new Syncfusion.Maui.Buttons.SfButton();
				((INameScope)nameScope).RegisterName("DeleteButton", deleteButton);
				if (deleteButton.StyleId == null)
				{
					deleteButton.StyleId = "DeleteButton";
				}
				deleteButton.SetValue(Grid.ColumnProperty, 3);
				// Same binding pattern as the edit button, but it targets DeleteAddressCommand and
				// sits in column 3.
				deleteButton.SetBinding(Syncfusion.Maui.Core.ButtonBase.CommandProperty, new Binding("BindingContext.DeleteAddressCommand", source: FindReference(nameScope, "myAddress")));
				deleteButton.SetBinding(Syncfusion.Maui.Core.ButtonBase.CommandParameterProperty, new Binding("."));
				deleteButton.SetValue(Syncfusion.Maui.Buttons.SfButton.CornerRadiusProperty, new CornerRadius(16));
				deleteButton.SetValue(VisualElement.HeightRequestProperty, 32d);
				deleteButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
				deleteButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
				deleteButton.SetDynamicResource(Syncfusion.Maui.Buttons.SfButton.TextColorProperty, "Gray-900");
				deleteButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
				deleteButton.SetValue(VisualElement.WidthRequestProperty, 32d);
				deleteButton.SetDynamicResource(Syncfusion.Maui.Core.ButtonBase.FontFamilyProperty, "FontIcons");
				deleteButton.SetValue(Syncfusion.Maui.Core.ButtonBase.FontSizeProperty, 18d);
				deleteButton.SetValue(Syncfusion.Maui.Core.ButtonBase.HorizontalTextAlignmentProperty, TextAlignment.Center);
				deleteButton.SetDynamicResource(Syncfusion.Maui.Core.ButtonBase.TextProperty, "Delete");
				deleteButton.SetValue(Syncfusion.Maui.Core.ButtonBase.VerticalTextAlignmentProperty, TextAlignment.Center);
				grid.Children.Add(deleteButton);

				var mapPinLabel = new Label();
				// Row 1, column 0 puts the pin icon to the left of the address text.
				mapPinLabel.SetValue(Grid.RowProperty, 1);
				mapPinLabel.SetValue(Grid.ColumnProperty, 0);
				mapPinLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
				mapPinLabel.SetValue(Label.FontSizeProperty, 18d);
				mapPinLabel.SetValue(Label.LineHeightProperty, 1.5);
				mapPinLabel.SetDynamicResource(Label.TextProperty, "MapPin");
				mapPinLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
				mapPinLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
				grid.Children.Add(mapPinLabel);

				var addressLabel = new Label();
				addressLabel.SetValue(Grid.RowProperty, 1);
				addressLabel.SetValue(Grid.ColumnProperty, 1);
				// The address spans columns 1–2 and leaves column 3 empty in this row.
				addressLabel.SetValue(Grid.ColumnSpanProperty, 2);
				addressLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
				addressLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
				// WordWrap lets a long address wrap onto more lines, and the Star row grows to
				// hold them.
				addressLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
				addressLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
				addressLabel.SetBinding(Label.TextProperty, new Binding("FullAddress"));
				addressLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
				grid.Children.Add(addressLabel);

				var phoneIconLabel = new Label();
				phoneIconLabel.SetValue(Grid.RowProperty, 2);
				phoneIconLabel.SetValue(Grid.ColumnProperty, 0);
				phoneIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
				phoneIconLabel.SetValue(Label.FontSizeProperty, 18d);
				phoneIconLabel.SetValue(Label.LineHeightProperty, 1.5);
				phoneIconLabel.SetDynamicResource(Label.TextProperty, "Phone");
				phoneIconLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
				// Unlike the map pin, this icon sets no VerticalOptions and keeps the default
				// alignment in row 2.
				grid.Children.Add(phoneIconLabel);

				var mobileLabel = new Label();
				mobileLabel.SetValue(Grid.RowProperty, 2);
				mobileLabel.SetValue(Grid.ColumnProperty, 1);
				mobileLabel.SetValue(Grid.ColumnSpanProperty, 2);
				mobileLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
				mobileLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
				mobileLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
				var mobileFormatted = new FormattedString();
				var mobileCaptionSpan = new Span();
				// The caption is a fixed literal; only the number span that follows is bound.
				mobileCaptionSpan.SetValue(Span.TextProperty, "Mobile: ");
				mobileFormatted.Spans.Add(mobileCaptionSpan);
				var mobileNumberSpan = new Span();
				mobileNumberSpan.SetBinding(Span.TextProperty, new Binding("MobileNo1"));
				mobileNumberSpan.SetDynamicResource(Span.TextColorProperty, "Gray-900");
				mobileFormatted.Spans.Add(mobileNumberSpan);
				mobileLabel.SetValue(Label.FormattedTextProperty, mobileFormatted);
				grid.Children.Add(mobileLabel);

				// The grid becomes the frame's single content, and the frame is the root handed
				// back to the caller.
				frame.SetValue(ContentView.ContentProperty, grid);
				return frame;
			}

			/// <summary>
			/// Tries each scope in turn and returns the first non-null match; null scopes are
			/// skipped through the ?. check, and null comes back if no scope has the name. For
			/// "myAddress" the card's own scope holds only the two buttons, so the search moves on
			/// to _scope43, then _scope27, _scope18, _scope12 and _scope0.
			/// </summary>
			private object FindReference(NameScope nameScope, string name)
			{
				foreach (INameScope scope in new INameScope[] { nameScope, _scope43, _scope27, _scope18, _scope12, _scope0 })
				{
					var value = scope?.FindByName(name);
					if (value != null)
					{
						return value;
					}
				}
				return null;
			}

			/// <summary>
			/// Only VisualElement entries in parentValues are searched, in their stored order, and
			/// the first one whose Resources contain the key wins.
			/// </summary>
			private object FindStaticResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}
				// When no parent holds the key, the application-level dictionary is used; null is
				// returned when there is no current application or the key is missing there too.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}
				return null;
			}
		}
	}
}
