namespace CLUBAPP.Views.SportsBooking;

using CLUBAPP.APIs.SportsBookingAPI;
using CLUBAPP.APIs.UserAccount;
using CLUBAPP.CustomDialogControls;
using CLUBAPP.DatabaseHelpers;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Models.User_Account;
using CLUBAPP.ModelValidations;
using CLUBAPP.ModelValidations.SportsBooking;
using CLUBAPP.Popups.Loader;
using CLUBAPP.Popups.SportsBooking;
using CLUBAPP.Popups.WrongPlayersPopup;
using CLUBAPP.Resources.Languages;
using CLUBAPP.ViewModels.SportsBooking;
using Microsoft.Maui.Controls.Xaml;

/// <summary>
/// Page for adding players to a sports booking.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
    /// <summary>
    /// Instance of SportsBookingAPI for making API calls.
    /// </summary>
    private SportsBookingAPI api = new SportsBookingAPI();

    /// <summary>
    /// Instance of UserAccountAPI for making API calls.
    /// </summary>
    private UserAccountAPI userApi = new UserAccountAPI();

    /// <summary>
    /// Flag to indicate whether a booking action is in progress.
    /// </summary>
    private bool bookingAction = false;

    /// <summary>
    /// Object used for locking to ensure thread safety.
    /// </summary>
    private object loc = new object(); // Used for thread locking

    /// <summary>
    /// Flag to indicate whether the costs factors page is loaded.
    /// </summary>
    private bool _isCostsFactorsPageLoaded = false;

    /// <summary>
    /// Callback to notify that players have been selected.
    /// </summary>
    private Action<List<UserAcc>>? onPlayersSelected;

    /// <summary>
    /// Callback to notify that booking is now visible for ratings update.
    /// </summary>
    private Action<bool>? onBookingVisible;
}
