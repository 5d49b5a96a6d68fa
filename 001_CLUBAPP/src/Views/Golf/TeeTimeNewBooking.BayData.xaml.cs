/*
 * Gives the TeeTimeNewBooking page a private BookingNewBayData field, created with each page
 * instance.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Plugin.Firebase.CloudMessaging;
using System.Data.Common;
using CLUBAPP.Models;
using System.Text.Json;
using CLUBAPP.Helper;
using CLUBAPP.Services;
using CommunityToolkit.Maui.Views;

namespace CLUBAPP.Views.Golf;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
    /// <summary>
    /// Field initializers run before the constructor body, so this object already exists when any
    /// constructor code executes.
    /// </summary>
    private BookingNewBayData BayData = new BookingNewBayData();
}
