/*
 * Holds four brushes in one object nested in the booking page, with settable properties and no
 * logic of its own.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.Golf;
using CLUBAPP.Services.API.Golf;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Views.Golf.Events;
using CommunityToolkit.Mvvm.Messaging;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
    public class EventDraggedColor
    {
        /// <summary>
        /// Each brush stays null until a caller assigns it, because no property sets a default
        /// value.
        /// </summary>
        public SolidColorBrush PanelColor { get; set; }
        public SolidColorBrush BorderColor { get; set; }
        public SolidColorBrush TextColor { get; set; }
        public SolidColorBrush Selected { get; set; }
    }
}
