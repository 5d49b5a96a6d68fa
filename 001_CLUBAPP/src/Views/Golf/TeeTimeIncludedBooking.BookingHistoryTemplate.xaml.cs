/*
 * Builds the visual row for one tee-time booking in a history list, and a nested loader builds the
 * rows of that booking's player list. LoadDataTemplate creates a ViewCell holding an SfExpander
 * and a separator. The expander's header shows booking fields bound from the row's data context
 * and an Upload Score button. Its body repeats a label per entry of PlayerList. Styles are
 * resolved by walking parentValues, nearest element first, before falling back to application
 * resources; root must be set before any template loads, because the button's command source is
 * found through it.
 */
using System;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Expander;
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Views.Golf
{
	public partial class TeeTimeIncludedBooking : ContentPage
	{
		private sealed partial class BookingHistoryTemplateLoader
		{
			/// <summary>
			/// Ancestor chain used for resource lookup, nearest first; empty means only application
			/// resources are searched.
			/// </summary>
			internal object[] parentValues = new object[0];
			internal TeeTimeIncludedBooking root;

			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				var layout = new StackLayout();
				var expander = new SfExpander();

				var nameScope = new NameScope();
				// The scope is attached to the cell so that the name "expander" resolves within
				// this row only, not across other rows built from the same template.
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("expander", expander);
				if (expander.StyleId == null)
				{
					expander.StyleId = "expander";
				}

				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
				layout.Spacing = 0;

				expander.Margin = new Thickness(16, 0);
				expander.HeaderIconPosition = ExpanderIconPosition.End;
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
				// Two equal star columns split the header width 50/50, so left and right fields
				// each get half; three 24-unit text rows sit above a 40-unit row for the button.
				header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
				header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
				header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
				header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
				header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
				header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

				var bookingNo = CreateHeaderCell(0, 0,
					CreateTextLabel("Booking No: ", LayoutOptions.Start),
					CreateBoundLabel("BOOKINGNO", LayoutOptions.Start));
				header.Children.Add(bookingNo);

				var bookingType = CreateHeaderCell(0, 1,
					CreateTextLabel("Type: ", LayoutOptions.End),
					CreateBoundLabel("BOOKINGTYPE", LayoutOptions.End));
				// The right column's cells push to the end, so their caption and value align right
				// against the expander icon side.
				bookingType.HorizontalOptions = LayoutOptions.EndAndExpand;
				header.Children.Add(bookingType);

				var bookingDate = CreateHeaderCell(1, 0,
					CreateTextLabel("Date: ", LayoutOptions.Start),
					CreateBoundLabel("BOOKINGDATE", LayoutOptions.Start));
				bookingDate.HorizontalOptions = LayoutOptions.StartAndExpand;
				header.Children.Add(bookingDate);

				var slotTime = CreateHeaderCell(1, 1,
					CreateTextLabel("Time: ", LayoutOptions.End),
					CreateBoundLabel("SLOTTIME", LayoutOptions.End));
				slotTime.HorizontalOptions = LayoutOptions.EndAndExpand;
				header.Children.Add(slotTime);

				var holes = CreateHeaderCell(2, 0,
					CreateTextLabel("Holes: ", LayoutOptions.Start),
					CreateBoundLabel("HOLES", LayoutOptions.Start));
				holes.HorizontalOptions = LayoutOptions.StartAndExpand;
				header.Children.Add(holes);

				var startPoint = CreateHeaderCell(2, 1,
					CreateTextLabel("Start Point: ", LayoutOptions.End),
					CreateBoundLabel("STARTER_POINT", LayoutOptions.End));
				startPoint.HorizontalOptions = LayoutOptions.EndAndExpand;
				header.Children.Add(startPoint);

				var actions = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Padding = new Thickness(0),
					Spacing = 0
				};
				Grid.SetRow(actions, 3);
				Grid.SetColumn(actions, 0);
				Grid.SetColumnSpan(actions, 2);

				var uploadButton = new SfButton();
				uploadButton.Text = "Upload Score";
				uploadButton.Margin = new Thickness(0, 0, 16, 0);
				// Hidden unless the booking's CanUploadScore binds true; a hidden button still
				// keeps its command binding.
				uploadButton.SetBinding(VisualElement.IsVisibleProperty, "CanUploadScore");
				uploadButton.SetDynamicResource(SfButton.TextColorProperty, "WebLinkColor");
				uploadButton.Style = (Style)FindStaticResource("SfButtonStyle");
				// The command lives on the list view's context, not on the row item, so the
				// binding's source is the named list view on root; this throws if root is null.
				uploadButton.SetBinding(SfButton.CommandProperty,
					new Binding("BindingContext.UploadScoreCommand", source: root.FindByName<object>("TeeTimeBookingHistoryListView")));
				// The path "." passes the row's own booking item to the command.
				uploadButton.SetBinding(SfButton.CommandParameterProperty, ".");
				uploadButton.FontSize = 14;
				uploadButton.HorizontalOptions = LayoutOptions.End;
				uploadButton.VerticalOptions = LayoutOptions.Center;
				actions.Children.Add(uploadButton);
				header.Children.Add(actions);

				expander.Header = header;

				var players = new StackLayout();
				players.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
				players.Spacing = 8;
				players.Padding = new Thickness(0, 8, 0, 8);
				// Each PlayerList entry becomes one child created by playerTemplate; a null or
				// empty list shows an empty body.
				players.SetBinding(BindableLayout.ItemsSourceProperty, "PlayerList");

				var playerTemplate = new DataTemplate();
				var playerTemplateLoader = new PlayerTemplateLoader();
				// The player rows search resources from the template outward through cell and then
				// this row's ancestors; for example, two inherited parents give a chain of seven.
				playerTemplateLoader.parentValues = WithParents(parentValues, playerTemplate, players, expander, layout, cell);
				playerTemplateLoader.root = root;
				playerTemplate.LoadTemplate = new Func<object>(playerTemplateLoader.LoadDataTemplate);
				BindableLayout.SetItemTemplate(players, playerTemplate);

				expander.Content = players;
				layout.Children.Add(expander);

				var separator = new BoxView();
				separator.Style = (Style)FindStaticResource("SeparatorStyle");
				layout.Children.Add(separator);

				cell.View = layout;
				return cell;
			}

			private static StackLayout CreateHeaderCell(int row, int column, View caption, View value)
			{
				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center,
					Spacing = 0
				};
				Grid.SetRow(stack, row);
				Grid.SetColumn(stack, column);
				stack.Children.Add(caption);
				stack.Children.Add(value);
				return stack;
			}

			private Label CreateTextLabel(string text, LayoutOptions horizontalOptions)
			{
				var label = CreateLabel(horizontalOptions);
				label.Text = text;
				ApplyLabelStyle(label);
				return label;
			}

			private Label CreateBoundLabel(string path, LayoutOptions horizontalOptions)
			{
				var label = CreateLabel(horizontalOptions);
				// The path is resolved against the row's binding context, so a missing property
				// leaves the label empty rather than failing.
				label.SetBinding(Label.TextProperty, path);
				ApplyLabelStyle(label);
				return label;
			}

			private static Label CreateLabel(LayoutOptions horizontalOptions)
			{
				var label = new Label();
				// Set before the style, and as a dynamic resource, so it overrides any font family
				// the common style sets.
				label.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
				label.HorizontalOptions = horizontalOptions;
				return label;
			}

			private void ApplyLabelStyle(Label label)
			{
				label.Style = (Style)FindStaticResource("CommonLabelStyle");
				label.VerticalOptions = LayoutOptions.Center;
			}

			/// <summary>
			/// Returns the first match among ancestors whose Resources contain the key; non-visual
			/// entries such as DataTemplate are skipped. Otherwise it falls back to
			/// Application.Current.Resources.
			/// </summary>
			private object FindStaticResource(string key)
			{
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}
				return Application.Current.Resources[key];
			}

			/// <summary>
			/// Puts the new elements ahead of the inherited parents so lookups hit the closest
			/// ancestor first: parents [A, B] with elements [C, D] yields [C, D, A, B].
			/// </summary>
			private static object[] WithParents(object[] parents, params object[] elements)
			{
				var result = new object[elements.Length + parents.Length];
				elements.CopyTo(result, 0);
				parents.CopyTo(result, elements.Length);
				return result;
			}
		}

		/// <summary>
		/// Builds one line of a booking's player list (the expander's body): the player's text in
		/// the common label style, looked up along parentValues first, as the row loader does.
		/// </summary>
		private sealed class PlayerTemplateLoader
		{
			/// <summary>
			/// Set by the row loader before LoadDataTemplate runs; a null array would throw in the
			/// loop below.
			/// </summary>
			internal object[] parentValues;
			internal TeeTimeIncludedBooking root;

			internal object LoadDataTemplate()
			{
				var label = new Label { Margin = new Thickness(16, 0) };
				// Binds to the entry itself, so the label shows the entry's string form.
				label.SetBinding(Label.TextProperty, ".");
				// The first ancestor holding CommonLabelStyle wins and ends the search; later
				// ancestors are not consulted.
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue("CommonLabelStyle", out var style))
					{
						label.Style = (Style)style;
						return label;
					}
				}
				label.Style = (Style)Application.Current.Resources["CommonLabelStyle"];
				return label;
			}
		}
	}
}
