/*
 * Declares, inside the partial TeeTimeNewBooking page, a private SlotDragContext class that nests
 * a SlotDragInfo class; neither declares any fields.
 */
using CLUBAPP.Models;
using CLUBAPP.Services;
using CommunityToolkit.Maui.Views;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Rotator;
using Syncfusion.Maui.Popup;
using static CLUBAPP.Models.Email_Notification;
using Microsoft.Maui.Layouts;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeNewBooking : ContentPage
{
    /// <summary>
    /// Private and sealed, so only TeeTimeNewBooking code can use it and no class can derive from
    /// it.
    /// </summary>
    private sealed class SlotDragContext
    {
        internal sealed class SlotDragInfo
        {
            /// <summary>
            /// Takes no arguments and sets no state.
            /// </summary>
            public SlotDragInfo() { }
        }
    }
}
