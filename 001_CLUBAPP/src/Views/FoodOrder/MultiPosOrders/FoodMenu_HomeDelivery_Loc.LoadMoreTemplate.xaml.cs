/*
 * Builds the footer template for a list view's "load more" row: a label and a red spinner that
 * both bind to the IsBusy property of the element named WishlistLayout. While IsBusy is false the
 * label shows; while it is true the spinner shows and runs. The label gets its inverted visibility
 * from a converter looked up by key.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using CLUBAPP.Views.Templates;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class FoodMenu_HomeDelivery_Loc : ContentPage
{
    #region fields

    private object lastTappedItem;
    #endregion fields

    #region Commands

    private RelayCommand copyCommand;

    #endregion Commands

    #region Templates

    private DataTemplate CreateLoadMoreTemplate()
    {
        return new DataTemplate(() =>
        {
            object wishlistLayout = FindByName("WishlistLayout");
            var grid = new Grid();

            var loadMoreLabel = new Label
            {
                Text = "Load More Items",
                TextColor = Colors.Black,
                BackgroundColor = Colors.AliceBlue,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // If no converter is found under this key, the binding passes IsBusy through
            // unchanged, so the label would show only while busy.
            loadMoreLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsBusy", converter: FindConverter("inverseBoolConverter"), source: wishlistLayout));
            grid.Children.Add(loadMoreLabel);

            var loadMoreIndicator = new ListViewLoadMoreIndicator
            {
                Color = Colors.Red
            };
            // IsRunning and IsVisible share one source, so the spinner animates only while it is
            // shown.
            loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: wishlistLayout));
            loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: wishlistLayout));
            loadMoreIndicator.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(loadMoreIndicator);

            return grid;
        });
    }

    /// <summary>
    /// Page resources are checked before application resources, so a page-level entry overrides an
    /// app-level one with the same key. A missing key, a null Application.Current, or a value that
    /// is not an IValueConverter all give null.
    /// </summary>
    private IValueConverter FindConverter(string key)
    {
        if (Resources.TryGetValue(key, out object value))
            return value as IValueConverter;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value as IValueConverter;

        return null;
    }

    #endregion Templates
}
