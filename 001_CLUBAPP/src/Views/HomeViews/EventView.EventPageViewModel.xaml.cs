/*
 * Builds an event page that creates its own view model, gives it a fixed color, and then binds the
 * page to it; a static property supplies the template for group header cells.
 */
using CLUBAPP.ViewModels.EventsViewModels;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.DataSource.Helper;
using Syncfusion.Maui.ListView.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels.CategoryViewModels;
using CLUBAPP.Response.Event;
using CLUBAPP.Response;
using CLUBAPP.Response.Category;
using CLUBAPP.Enums;
using CLUBAPP.Controls.Bcino;
using CLUBAPP.Cells;
using CLUBAPP.Views.Favourites;
using CLUBAPP.Helpers;
using CLUBAPP.CustomView;
using static Java.Util.Jar.Attributes;
using Plugin.Firebase.CloudMessaging.EventArgs;
using CommunityToolkit.Maui.Converters;
using Android.Bluetooth;

namespace CLUBAPP.Views.HomeViews;

public partial class EventView : ContentPage
{
    private readonly EventPageViewModel _eventPageViewModel = new();
    public EventView()
    {
        InitializeComponent();
        // The color is set before BindingContext is assigned, so the first binding pass already
        // reads it.
        _eventPageViewModel.ModelColor = "#3170C7";
        BindingContext = _eventPageViewModel;
    }

    /// <summary>
    /// Each read of this property builds a new DataTemplate, and each use of that template creates
    /// a fresh header view.
    /// </summary>
    private static DataTemplate GroupHeaderTemplate => new(() => new ViewCell { View = new EvolveGroupHeaderView() });
}
