/*
 * Builds in code the add-player panel of the sports booking page: a colour picker, a player search
 * box, three player detail fields, a friend-list checkbox and Clear/Add link buttons, stacked in a
 * six-row grid inside a ScrollView. The controls get their data only through bindings to the
 * page's binding context (ColurList, SelectedColur, Term, PlayerSearchList, SelectedPlayer,
 * ReadOnlyPlayerDet and two commands), so that context must be set before they show anything.
 * Colours come from dynamic resources and follow later changes to those keys, while styles are
 * fetched once by key through GetStaticResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CLUBAPP.Controls;
using CLUBAPP.Models;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using MvvmHelpers;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsAddPlayers : ContentPage
{ 
    /// <summary>
    /// Returns the finished panel without attaching it anywhere, so the caller decides where it
    /// goes. Grid rows 0 to 5 each take exactly one Add call below, from the colour picker down to
    /// the action buttons.
    /// </summary>
    private ScrollView LoadAddPlayerTemplate()
    {
        var layoutGrid = new Grid
        {
            Padding = new Thickness(8),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) }
        };
        layoutGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");

        // The fixed height of 50 matches the combo box height, so the rounded outline wraps the
        // picker without clipping it.
        var colorBorder = new Border
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            StrokeThickness = 2,
            HeightRequest = 50,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8, 8, 8, 8) }
        };
        colorBorder.SetDynamicResource(Border.StrokeProperty, "Gray-600");
        colorBorder.SetDynamicResource(VisualElement.BackgroundProperty, "Transparent");
        colorBorder.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

        var colorComboBox = new SfComboBox
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsClearButtonVisible = false,
            SelectionMode = ComboBoxSelectionMode.Single,
            ShowBorder = false,
            HeightRequest = 50,
            DisplayMemberPath = "DataDet",
            Style = GetStaticResource("SfComboBoxStyle") as Style
        };
        colorComboBox.SetDynamicResource(SfComboBox.StrokeProperty, "Gray-600");
        // ItemsSource reads ColurList, and the TwoWay SelectedItem binding writes each pick back
        // to SelectedColur, which the custom label below then displays.
        colorComboBox.SetBinding(SfComboBox.ItemsSourceProperty, "ColurList");
        colorComboBox.SetBinding(SfComboBox.SelectedItemProperty, "SelectedColur", BindingMode.TwoWay);
        // The transparent text hides the combo box's own text, so the choice is seen only through
        // the CustomView label.
        colorComboBox.SetDynamicResource(SfComboBox.TextColorProperty, "Transparent");

        var selectedColorLabel = new Label
        {
            Margin = new Thickness(10, 0, 24, 0),
            BackgroundColor = Colors.Transparent,
            FontFamily = "Montserrat-Regular",
            FontSize = 14,
            HeightRequest = 40,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Style = GetStaticResource("LabelStyle") as Style
        };
        // With source set to the page, the path goes through the page's BindingContext rather than
        // whatever context the label inherits, so it still tracks SelectedColur.DataDet when the
        // label sits inside the combo box's own view tree.
        selectedColorLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.SelectedColur.DataDet", source: this));
        colorComboBox.CustomView = selectedColorLabel;

        var dropDownIcon = new Label
        {
            Margin = new Thickness(0),
            FontFamily = "FontIcons",
            FontSize = 20,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        // If the DropDownButtonIcon key is in neither dictionary, GetStaticResource returns null
        // and the icon label shows no text.
        dropDownIcon.SetValue(Label.TextProperty, GetStaticResource("DropDownButtonIcon"));
        dropDownIcon.SetDynamicResource(Label.TextColorProperty, "Gray-800");
        colorComboBox.DropDownButtonSettings = new DropDownButtonSettings
        {
            Width = 30,
            Height = 30,
            View = dropDownIcon
        };

        colorBorder.Content = colorComboBox;
        layoutGrid.Add(colorBorder, 0, 0);

        // With one prefix character and Contains matching, typing "an" already lists any member
        // whose MemberText holds "an" anywhere, not just at the start; suggestions appear only
        // after typing, not on focus.
        var autoSearchPlayers = new SfAutocomplete
        {
            Margin = new Thickness(0),
            MinimumPrefixCharacters = 1,
            TextColor = Colors.Blue,
            ShowSuggestionsOnFocus = false,
            TextSearchMode = AutocompleteTextSearchMode.Contains,
            DisplayMemberPath = "MemberText",
            Placeholder = "Search by Code/Name",
            HeightRequest = 40,
            DropDownItemHeight = 30,
            ShowBorder = false,
            MaxDropDownHeight = 200
        };
        // ReadOnlyPlayerDet drives both this visibility and the read-only state of the three entry
        // fields: when true the search box shows and the fields are locked, and when false the
        // search box hides and the fields become editable.
        autoSearchPlayers.SetBinding(VisualElement.IsVisibleProperty, "ReadOnlyPlayerDet");
        autoSearchPlayers.SetBinding(SfAutocomplete.TextProperty, "Term", BindingMode.TwoWay);
        autoSearchPlayers.SetBinding(SfAutocomplete.ItemsSourceProperty, "PlayerSearchList");
        autoSearchPlayers.SetDynamicResource(SfAutocomplete.StrokeProperty, "Gray-300");
        autoSearchPlayers.SelectionChanged += Player_SelectionChanged;

        var searchBorder = new Border { Content = autoSearchPlayers };
        searchBorder.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");
        searchBorder.SetDynamicResource(VisualElement.BackgroundProperty, "Transparent");
        searchBorder.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

        var searchStack = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Children = { searchBorder }
        };
        layoutGrid.Add(searchStack, 0, 1);

        // Rows 2 to 4 each take a caption plus an entry whose text path is relative to the binding
        // context, for example SelectedPlayer.Email for the email row.
        layoutGrid.Add(CreatePlayerEntryRow("Player Name", 12, "Full Name", "SelectedPlayer.Mname"), 0, 2);
        layoutGrid.Add(CreatePlayerEntryRow("Player Email", 14, "Email Id", "SelectedPlayer.Email"), 0, 3);
        layoutGrid.Add(CreatePlayerEntryRow("Player Cell No.", 12, "Contact No.", "SelectedPlayer.CellNo"), 0, 4);

        // Star widths 4 and 6 give the checkbox 40 percent and the buttons 60 percent of the row
        // width.
        var actionsGrid = new Grid
        {
            ColumnSpacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(4, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(6, GridUnitType.Star))
            }
        };

        var checkBox = new SfCheckBox
        {
            FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(SfCheckBox)),
            FontFamily = "OpenSansRegular",
            Text = "Add To Friend List"
        };
        // TwoWay writes each tick straight into SelectedPlayer.AddToFriendList, so the flag
        // travels with whichever player object is selected.
        checkBox.SetBinding(SfCheckBox.IsCheckedProperty, "SelectedPlayer.AddToFriendList", BindingMode.TwoWay);
        checkBox.SetDynamicResource(SfCheckBox.TextColorProperty, "Magenta");
        actionsGrid.Add(checkBox, 0, 0);

        var buttonStack = new StackLayout
        {
            Spacing = 0,
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Children =
            {
                CreateLinkButton("Clear", "ClearSearchPlayerCommand"),
                CreateLinkButton("Add", "AddSearchPlayerToListCommand")
            }
        };
        actionsGrid.Add(buttonStack, 1, 0);

        layoutGrid.Add(actionsGrid, 0, 5);

        // The ScrollView lets all six rows stay reachable when the screen is too short to show
        // them at once.
        return new ScrollView { Content = layoutGrid };
    }

    /// <summary>
    /// Builds one caption-over-entry block. Entry.Text binds TwoWay by default in MAUI, so typing
    /// into the entry writes back to the property named by textPath.
    /// </summary>
    private StackLayout CreatePlayerEntryRow(string caption, double captionFontSize, string placeholder, string textPath)
    {
        var captionLabel = new Label
        {
            FontFamily = "Montserrat-Medium",
            Margin = new Thickness(0, 0, 0, 4),
            HeightRequest = 18,
            FontSize = captionFontSize,
            Text = caption
        };
        captionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-800");

        var entry = new BorderlessEntry
        {
            Placeholder = placeholder,
            Style = GetStaticResource("EntryTextBoxStyleSmall") as Style
        };
        entry.SetBinding(InputView.IsReadOnlyProperty, "ReadOnlyPlayerDet");
        entry.SetBinding(Entry.TextProperty, textPath);

        var entryBorder = new Border { Content = entry };
        entryBorder.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");

        return new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Children = { captionLabel, entryBorder }
        };
    }

    /// <summary>
    /// The button gets a command by binding path only, with no parameter set, so the bound command
    /// executes with a null parameter.
    /// </summary>
    private SfButton CreateLinkButton(string text, string commandPath)
    {
        var button = new SfButton
        {
            Text = text,
            Style = GetStaticResource("SfButtonStyle") as Style,
            Margin = new Thickness(0, 0, 8, 0),
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        button.SetBinding(SfButton.CommandProperty, commandPath);
        button.SetDynamicResource(SfButton.TextColorProperty, "WebLinkColor");
        return button;
    }

    /// <summary>
    /// Looks in the page's own Resources first, so a page key overrides an application key with the
    /// same name; an unknown key yields null, which the "as Style" callers turn into the control's
    /// default style.
    /// </summary>
    private object GetStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
