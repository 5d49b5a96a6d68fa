/*
 * Code-behind for a sports booking page that passes the user's choices to a shared view model
 * taken from SportsBookingBaseModel. Picking a sport, court, date or time slot updates that view
 * model or runs its commands. On appearing, the page loads courts and dates when none are held,
 * then reloads slots once a sport and a court with positive ids are both chosen. A toolbar button
 * opens the booking history page.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.ViewModels.SportsBooking;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;
using ZXing.Aztec.Internal;
using ZXing.PDF417.Internal;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsNewBooking : ContentPage
{
    SportsBookingViewModel vm;
    /// <summary>
    /// The cast result is cached on first use; because ??= retries while vm is null, a binding
    /// context of another type leaves ViewModel null.
    /// </summary>
    private SportsBookingViewModel ViewModel => vm ??= this.BindingContext as SportsBookingViewModel;

    public SportsNewBooking()
    {
        InitializeComponent();
        this.BindingContext = SportsBookingBaseModel.SportsBookinMainViewModel;

        SportsTypeListView.ItemTapped += (sender, e) =>
        {
            // Clearing SelectedItem on each tap raises ItemSelected again with a null item, which
            // the null check below ignores.
            SportsTypeListView.SelectedItem = null;
        };
        SportsTypeListView.ItemSelected += (sender, e) =>
        {
            var _sports = SportsTypeListView.SelectedItem as SportsTypeMaster;
            if (_sports == null)
                return;
            ViewModel.SelectedSports = _sports;
        };

        var app = new ToolbarItem
        {
            Text = "My Bookings",
            Order = ToolbarItemOrder.Primary,
            Priority = 0
        };
        this.ToolbarItems.Add(app);
        app.Clicked += OnToolBarItemClicked;

    }
    private async void OnToolBarItemClicked(object sender, EventArgs e)
    {
        var item = (ToolbarItem)sender;
        // The handler matches on the button text, so changing the Text above without changing this
        // check stops the navigation.
        if (item.Text == "My Bookings")
        {
            await NavigationService.PushAsync(Navigation, new SportsBookingHistory(), false);
        }
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true consumes the system back press; the page is popped through Shell's
        // navigation without awaiting it.
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (ViewModel.CourtList == null || ViewModel.CourtList.Count == 0)
        {
            ViewModel.LoadCourtListAndBookingDatesCommand.Execute(false);
        }
        var _date = ViewModel.SelectedDate.BookingDate;
        if (ViewModel.SelectedSports != null && ViewModel.SelectedSports.SportId > 0 &&
            ViewModel.SelectedCourt != null && ViewModel.SelectedCourt.CourtId > 0)
        {
            ViewModel.LoadOnlineSlotsCommand.Execute(false);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
      
    }

    private void GestDate_Clicked(object sender, TappedEventArgs e)
    {
        ViewModel.PoupDateOpenCommand.Execute(null);
    }
    private void PopupDate_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupDateCloseCommand.Execute(null);
    }

    public void Set_BookingDate(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        var _dateitem = e.DataItem as SportsBookingDates;
        if (_dateitem != null)
        {
            var datecheck = _dateitem;
            ViewModel.SelectedDate = datecheck;
            // A tapped date becomes the selection, its slots are reloaded and the date popup is
            // closed.
            ViewModel.LoadOnlineSlotsCommand.Execute(true);
            ViewModel.PopupDateCloseCommand.Execute(null);
        }            
    }
    
    void OnTappedListItem(object sender, EventArgs e)
    {

    }

    void Set_BookingTime(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        var _timeslot= e.DataItem as SportsSlotMaster;
        if (_timeslot != null)
        {
            if (_timeslot.IsAvailable)
            {
                ViewModel.SelectedTimeSlot = _timeslot;
        }
            else
            {
                // A tap on an unavailable slot replaces any earlier choice with an empty slot, so
                // no time stays selected.
                ViewModel.SelectedTimeSlot = new SportsSlotMaster();
            }
        }
    }

    private void PopupManualSlot_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupManualSlotCloseCommand.Execute(null);
    }

    void Court_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        // Only the first added item is used; a cleared selection or a court id of 0 or less runs
        // no command.
        var _selcourt = e.AddedItems != null && e.AddedItems.Count > 0 ? e.AddedItems[0] as SportsCourtMaster : null;

            if (_selcourt != null && _selcourt != null && _selcourt.CourtId > 0)
            {
                ViewModel.CourtChangedCommand.Execute(_selcourt);
            }
        
    }


}
