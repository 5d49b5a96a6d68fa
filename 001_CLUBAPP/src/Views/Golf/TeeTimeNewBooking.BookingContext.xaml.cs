/*
 * Adds to the partial page a nested class that holds no state and whose only member is an empty
 * parameterless constructor.
 */
using CLUBAPP.TemplateSelector;
using CLUBAPP.ViewModels;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Popup;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.DataGrid;
using CLUBAPP.Control;
using CLUBAPP.Helpers;
using CLUBAPP.Models;


namespace CLUBAPP.Views.Golf;


public partial class TeeTimeNewBooking : ContentPage
{
    /// <summary>
    /// Being private and sealed, it can only be created by code inside this page, and no class can
    /// derive from it.
    /// </summary>
    private sealed class BookingContext
    {
        public BookingContext()
        {
        }
    }
}
