/*
 * Builds the tee-time page's add-player panel in code and returns it as a scroll view. The panel
 * is a six-row grid holding a colour picker, a member autocomplete search, three player-detail
 * entries, a friend-list checkbox and Clear/Add buttons. No binding context is set here, so every
 * binding path (ColurList, SelectedColur, Term, PlayerSearchList, ReadOnlyPlayerDet, the
 * SelectedPlayer fields and both commands) resolves against whatever context the returned view
 * inherits. Named controls go into a name scope on the scroll view. Styles and glyphs come from
 * LookupStaticResource, and two helpers build the repeated field and button pieces.
 */
using CLUBAPP.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;
using System;
using DropDownListBase = Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase;
using SfDropdownEntry = Syncfusion.Maui.Core.SfDropdownEntry;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimePlayers : ContentPage
    {
        /// <summary>
        /// Creates a fresh control tree and name scope on every call, so each returned panel has
        /// its own named controls. Each child gets its row through Grid.SetRow before it is added
        /// to the grid.
        /// </summary>
        private object LoadAddPlayerTemplate()
        {
            var scrollView = new ScrollView();
            // The scope is attached to the scroll view so the names registered below can be found
            // from the panel's root. Each name must be unique within this one scope.
            var nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(scrollView, nameScope);
            Microsoft.Maui.Controls.Internals.INameScope names = nameScope;

            // The six auto-height rows are used as follows: 0 for colour, 1 for search, 2 to 4 for
            // the name, email and cell fields, and 5 for the checkbox and buttons. All of them
            // share one star column.
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)),
                Padding = new Thickness(8)
            };
            // A dynamic resource keeps following the dictionary entry, so a later change to
            // "Gray-100" recolours the grid without rebuilding it.
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Colour selection
            var colorBorder = new Border
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(colorBorder, 0);
            Grid.SetColumn(colorBorder, 0);
            colorBorder.SetDynamicResource(Border.StrokeProperty, "Gray-600");
            colorBorder.SetDynamicResource(VisualElement.BackgroundProperty, "Transparent");
            colorBorder.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            colorBorder.StrokeThickness = 2;
            colorBorder.HeightRequest = 50;
            colorBorder.HorizontalOptions = LayoutOptions.FillAndExpand;
            colorBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8, 8, 8, 8) };

            // The colour list comes from ColurList, and the chosen item is written back two-way to
            // SelectedColur. The DataDet property of each item supplies its display text.
            var colorComboBox = new SfComboBox();
            names.RegisterName("ColorComboBox", colorComboBox);
            colorComboBox.SetDynamicResource(SfDropdownEntry.StrokeProperty, "Gray-600");
            colorComboBox.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("ColurList"));
            colorComboBox.HorizontalOptions = LayoutOptions.FillAndExpand;
            colorComboBox.IsClearButtonVisible = false;
            colorComboBox.SelectionMode = ComboBoxSelectionMode.Single;
            colorComboBox.SetBinding(DropDownListBase.SelectedItemProperty, new Binding("SelectedColur", BindingMode.TwoWay));
            colorComboBox.ShowBorder = false;
            colorComboBox.HeightRequest = 50;
            colorComboBox.DisplayMemberPath = "DataDet";
            // LookupStaticResource returns null for a missing key, which leaves the control with
            // no explicit style.
            colorComboBox.SetValue(VisualElement.StyleProperty, LookupStaticResource("SfComboBoxStyle"));
            // The combo's own text is coloured with the "Transparent" resource, and the label
            // assigned as CustomView below carries the visible text.
            colorComboBox.SetDynamicResource(SfDropdownEntry.TextColorProperty, "Transparent");

            var selectedColorLabel = new Label
            {
                Margin = new Thickness(10, 0, 24, 0),
                BackgroundColor = Colors.Transparent,
                FontFamily = "Montserrat-Regular",
                FontSize = 14,
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            selectedColorLabel.SetValue(VisualElement.StyleProperty, LookupStaticResource("LabelStyle"));
            // The source is the combo box itself, so the path reads SelectedColur through the
            // combo's inherited binding context. That is the same property its SelectedItem
            // writes, which keeps the label in step with the selection. When SelectedColur is
            // null, the label shows no text.
            selectedColorLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.SelectedColur.DataDet", source: colorComboBox));
            colorComboBox.CustomView = selectedColorLabel;

            var dropDownIcon = new Label
            {
                Margin = new Thickness(0),
                FontFamily = "FontIcons",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The glyph is read once from the "DropDownButtonIcon" resource and drawn with the
            // "FontIcons" font family.
            dropDownIcon.SetValue(Label.TextProperty, LookupStaticResource("DropDownButtonIcon"));
            dropDownIcon.SetDynamicResource(Label.TextColorProperty, "Gray-800");
            dropDownIcon.VerticalTextAlignment = TextAlignment.Center;
            // Replaces the combo's default drop-down button with a 30 by 30 area that holds the
            // icon label.
            colorComboBox.DropDownButtonSettings = new DropDownButtonSettings
            {
                Width = 30,
                Height = 30,
                View = dropDownIcon
            };

            colorBorder.Content = colorComboBox;
            grid.Children.Add(colorBorder);

            // Member search
            var searchLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(searchLayout, 1);
            Grid.SetColumn(searchLayout, 0);

            var searchBorder = new Border();
            searchBorder.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");
            searchBorder.SetDynamicResource(VisualElement.BackgroundProperty, "Transparent");
            searchBorder.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

            // With MinimumPrefixCharacters at 1 and Contains matching, one typed character is
            // enough to filter suggestions on any substring of MemberText. ShowSuggestionsOnFocus
            // is false, so focusing the box alone does not open the list.
            var autoSearchPlayers = new SfAutocomplete
            {
                Margin = new Thickness(0),
                MinimumPrefixCharacters = 1
            };
            names.RegisterName("AutoSearchPlayers", autoSearchPlayers);
            // The same ReadOnlyPlayerDet value sets the detail entries' IsReadOnly. When it is
            // true, the search box is shown and the entries are locked. When it is false, the
            // search box is hidden and the entries can be edited.
            autoSearchPlayers.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReadOnlyPlayerDet"));
            // Typed text is pushed two-way into Term, and the suggestions shown come from
            // PlayerSearchList.
            autoSearchPlayers.SetBinding(DropDownListBase.TextProperty, new Binding("Term", BindingMode.TwoWay));
            autoSearchPlayers.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("PlayerSearchList"));
            autoSearchPlayers.TextColor = Colors.Blue;
            autoSearchPlayers.SetDynamicResource(SfDropdownEntry.StrokeProperty, "Gray-300");
            autoSearchPlayers.ShowSuggestionsOnFocus = false;
            autoSearchPlayers.TextSearchMode = AutocompleteTextSearchMode.Contains;
            autoSearchPlayers.DisplayMemberPath = "MemberText";
            autoSearchPlayers.Placeholder = "Search by Code/Name";
            autoSearchPlayers.SetDynamicResource(SfDropdownEntry.PlaceholderColorProperty, "Gray-300");
            autoSearchPlayers.HeightRequest = 40;
            autoSearchPlayers.DropDownItemHeight = 40;
            autoSearchPlayers.SetDynamicResource(DropDownListBase.DropDownBackgroundProperty, "Gray-White");
            autoSearchPlayers.DropDownItemFontSize = Device.GetNamedSize(NamedSize.Small, typeof(SfAutocomplete));
            autoSearchPlayers.ShowBorder = false;
            // Picking a suggestion raises Player_SelectionChanged.
            autoSearchPlayers.SelectionChanged += Player_SelectionChanged;
            // With 40-unit items, a 200-unit cap shows five suggestions before the list scrolls.
            autoSearchPlayers.MaxDropDownHeight = 200;

            searchBorder.Content = autoSearchPlayers;
            searchLayout.Children.Add(searchBorder);
            grid.Children.Add(searchLayout);

            // Player details
            grid.Children.Add(CreatePlayerField(names, 2, "Player Name", 12, "Full Name", "SelectedPlayer.Mname", "GolferNameEntry"));
            grid.Children.Add(CreatePlayerField(names, 3, "Player Email", 14, "Email Id", "SelectedPlayer.Email", "GolferEmailEntry"));
            grid.Children.Add(CreatePlayerField(names, 4, "Player Cell No.", 12, "Contact No.", "SelectedPlayer.CellNo", "GolferCellNoEntry"));

            // Friend list option and actions
            var actionGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The 4* and 6* columns split the action row 40/60 between the checkbox and the
            // buttons.
            Grid.SetRow(actionGrid, 5);
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

            var checkBox = new SfCheckBox();
            names.RegisterName("checkBox", checkBox);
            Grid.SetColumn(checkBox, 0);
            // Ticking the box writes AddToFriendList on the current SelectedPlayer. If
            // SelectedPlayer changes, the box follows the new player's value.
            checkBox.SetBinding(SfCheckBox.IsCheckedProperty, new Binding("SelectedPlayer.AddToFriendList", BindingMode.TwoWay));
            checkBox.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(SfCheckBox));
            checkBox.FontFamily = "OpenSansRegular";
            checkBox.Text = "Add To Friend List";
            checkBox.SetDynamicResource(SfCheckBox.TextColorProperty, "Magenta");
            actionGrid.Children.Add(checkBox);

            var buttonLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(buttonLayout, 1);
            // Each button binds its command by path, so Clear and Add run whatever commands the
            // binding context exposes under those names.
            buttonLayout.Children.Add(CreateLinkButton("Clear", "ClearSearchPlayerCommand"));
            buttonLayout.Children.Add(CreateLinkButton("Add", "AddSearchPlayerToListCommand"));
            actionGrid.Children.Add(buttonLayout);

            grid.Children.Add(actionGrid);

            scrollView.Content = grid;
            return scrollView;
        }

        /// <summary>
        /// Builds one caption-over-entry block and places it in the given row of the parent grid.
        /// The caller still has to add the returned layout to that grid. The entry is registered
        /// under entryName in the caller's scope, so each call needs a distinct name.
        /// </summary>
        private StackLayout CreatePlayerField(Microsoft.Maui.Controls.Internals.INameScope names, int row, string caption, double captionFontSize, string placeholder, string textPath, string entryName)
        {
            var fieldLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(fieldLayout, row);
            Grid.SetColumn(fieldLayout, 0);

            var captionLabel = new Label
            {
                FontFamily = "Montserrat-Medium",
                Margin = new Thickness(0, 0, 0, 4),
                HeightRequest = 18,
                FontSize = captionFontSize,
                Text = caption
            };
            captionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-800");
            fieldLayout.Children.Add(captionLabel);

            var entryBorder = new Border();
            entryBorder.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");

            var entry = new BorderlessEntry { Placeholder = placeholder };
            names.RegisterName(entryName, entry);
            // Read-only state follows ReadOnlyPlayerDet, the same flag that shows or hides the
            // search box.
            entry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReadOnlyPlayerDet"));
            entry.SetBinding(Entry.TextProperty, new Binding(textPath));
            // A null from a missing "EntryTextBoxStyleSmall" key leaves the entry unstyled instead
            // of failing.
            entry.SetValue(VisualElement.StyleProperty, LookupStaticResource("EntryTextBoxStyleSmall"));

            entryBorder.Content = entry;
            fieldLayout.Children.Add(entryBorder);
            return fieldLayout;
        }

        /// <summary>
        /// Gives every button the same base style, an 8-unit right margin and the "WebLinkColor"
        /// text resource. EndAndExpand pushes the buttons toward the right end of the horizontal
        /// layout.
        /// </summary>
        private SfButton CreateLinkButton(string text, string commandPath)
        {
            var button = new SfButton { Text = text };
            // The base style is read once at build time.
            button.SetValue(VisualElement.StyleProperty, LookupStaticResource("SfButtonStyle"));
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
            button.Margin = new Thickness(0, 0, 8, 0);
            // The text colour is a dynamic resource, so unlike the style it follows later changes
            // to "WebLinkColor".
            button.SetDynamicResource(SfButton.TextColorProperty, "WebLinkColor");
            button.HorizontalOptions = LayoutOptions.EndAndExpand;
            return button;
        }

        /// <summary>
        /// Looks the key up in the page's own Resources first, then in the application's. Unlike
        /// SetDynamicResource, the value is read only once, so later dictionary changes do not
        /// reach controls built with it.
        /// </summary>
        private object LookupStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Neither dictionary has the key, so callers receive null and pass it straight to
            // SetValue.
            return null;
        }
    }
}
