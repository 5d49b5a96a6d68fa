/*
 * Drives the member table-booking screen in two steps: search, where a location, slot, date and
 * party size are chosen and checked, then booking, where a payment mode is picked and the booking
 * is saved. Property setters chain the work: choosing a location fills its rates and limits and
 * loads its slots, choosing a slot loads seat counts and taxes, and the seat count rebuilds the
 * party-size list. ConfirmTableSlotValidity checks the choices locally and with the server, then
 * works out the amounts and switches to the booking step. BookTableAsync checks them again, checks
 * the member's balance for non-online modes and sends the booking, either to a payment web page or
 * as a direct save. Every loader and action shares the IsBusy flag, so a call made while another
 * holds it returns at once without doing anything.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CLUBAPP.ViewModels;

/// <summary>
/// Most state lives in change-notifying properties so the page binds to it directly; several
/// setters also start loads or recalculations as a side effect.
/// </summary>
public class TableBookingViewModel : BaseViewModel
{
    private string _UserCardCode;
    public string UserCardCode
    {
        get { return _UserCardCode; }
        set { SetProperty(ref _UserCardCode, value); }
    }
    private string _MemName;
    public string MemName
    {
        get { return _MemName; }
        set { SetProperty(ref _MemName, value); }
    }
    private string _Mcode;
    public string Mcode
    {
        get { return _Mcode; }
        set { SetProperty(ref _Mcode, value); }
    }
    private string _TermConditions;
    public string TermConditions
    {
        get { return _TermConditions; }
        set { SetProperty(ref _TermConditions, value); }
    }
    private bool _TermConditionsPopup;
    public bool TermConditionsPopup
    {
        get { return _TermConditionsPopup; }
        set { SetProperty(ref _TermConditionsPopup, value); }
    }

    private bool _TermsAccepted;
    public bool TermsAccepted
    {
        get { return _TermsAccepted; }
        set { SetProperty(ref _TermsAccepted, value); }
    }
    private bool _IsTableSearch;
    public bool IsTableSearch
    {
        get { return _IsTableSearch; }
        // IsTableBooking is always set to the opposite of IsTableSearch, so the page can bind each
        // step's panel to its own flag while only IsTableSearch is ever assigned.
        set { SetProperty(ref _IsTableSearch, value);
            IsTableBooking = !_IsTableSearch;
        }
    }
    private bool _IsTableBooking;
    public bool IsTableBooking
    {
        get { return _IsTableBooking; }
        set { SetProperty(ref _IsTableBooking, value); }
    }
    private TableBookingLocationApp _SelectedRestaurant;
    public TableBookingLocationApp SelectedRestaurant
    {
        get { return _SelectedRestaurant; }
        // The backing field is stored first, so SetSelectedResturant already reads the new
        // restaurant.
        set { SetProperty(ref _SelectedRestaurant, value); SetSelectedResturant(); }
    }
    /// <summary>
    /// Copies the chosen location's id, name, booking window, rate, tax, guest cap and terms text
    /// into the flat properties that validation and saving read. It then starts a slot load for
    /// that location. A null selection resets all of them, so any later check fails on the empty
    /// name or the zero ids.
    /// </summary>
    private void SetSelectedResturant()
    {
        if(SelectedRestaurant!=null)
        {
            RestId = SelectedRestaurant.LocCode;
            RestName = SelectedRestaurant.LocName;
            AdvDaysAllowed = SelectedRestaurant.DaysAdvBooking;
            // The window counts from TodaysDate, which is the server date once the restaurant list
            // has loaded. With DaysAdvBooking of 7, the last bookable day is seven days after that
            // date.
            MaxDate = TodaysDate.AddDays(SelectedRestaurant.DaysAdvBooking).Date;
            Rate = SelectedRestaurant.Rate;
            Tax = SelectedRestaurant.TaxAmt;
            // TotalGuest holds the location's MaxGuest, the most persons one booking may hold, and
            // the seat checks cap Pax with it.
            TotalGuest = SelectedRestaurant.MaxGuest;
            TermConditions = SelectedRestaurant.Udf1;
            // Execute does not wait for the load to finish, and the load returns at once if
            // another load holds IsBusy.
            LoadTimeSlotsCommand.Execute(null);
        }
        else
        {
            RestId = 0;
            RestName = string.Empty;
            AdvDaysAllowed = 0;
            // With no location, MaxDate equals today, so only a booking for today passes the date
            // checks.
            MaxDate = TodaysDate.Date;
            Rate = 0;
            Tax = 0;
            TotalGuest = 0;
            TermConditions = "";
        }
    }

    private RestaurantSlotsApp _SelectedSlot;
    public RestaurantSlotsApp SelectedSlot
    {
        get { return _SelectedSlot; }
        // The slot is stored before getAvailableSeats runs, so it reads the new SlotId.
        set { SetProperty(ref _SelectedSlot, value); getAvailableSeats(); }
    }
    /// <summary>
    /// A slot counts as real only when it is non-null and has a positive SlotId. For a real slot,
    /// the method records the id, drops the previous slot's seat data and starts a load of seats
    /// and taxes for RestId, SlotId and BookedDate. Any other slot clears SlotId to 0, and both
    /// confirm and book reject that value.
    /// </summary>
    public void getAvailableSeats()
    {
        if (SelectedSlot != null && SelectedSlot.SlotId > 0)
        {
            SlotId = SelectedSlot.SlotId;
            // Assigning AvailableSeats also runs UpdateAvailablePax, so the party-size list is
            // rebuilt from the fresh object before the fetch returns.
            AvailableSeats = new SeatsAvailable();
            // The false argument reaches ExecuteLoadSeatAvailablityAsync through the
            // Command<bool>.
            LoadAvailableDetailsCommand.Execute(false);
        }
        else {
            SlotId = 0;
            AvailableSeats = new SeatsAvailable();
        }
    }

    private SeatsAvailable _AvailableSeats;
    public SeatsAvailable AvailableSeats
    {
        get { return _AvailableSeats; }
        set { SetProperty(ref _AvailableSeats, value); UpdateAvailablePax(); }
    }
    /// <summary>
    /// Rebuilds the party-size picker each time AvailableSeats is assigned. Key and text are the
    /// same number as a string, and SelectedPax later parses the key back into Pax.
    /// </summary>
    private void UpdateAvailablePax()
    {
        List<KeyDescDetails> _List = new List<KeyDescDetails>();
        if (AvailableSeats != null)
        {
            // Builds one entry per free seat: 4 free seats give entries 1 to 4, and 0 or a
            // negative count gives an empty list.
            for (int i = 1; i <= AvailableSeats.AvailableSeats; i++)
            {
                _List.Add(new KeyDescDetails() { DataKey = i.ToString(), DataDet = i.ToString() });
            }
            TotPax = _List;
        }
        else
        {
            // With no seat data, for example when the service returned null, the picker falls back
            // to sizes 1 to 10.
            for (int i = 1; i <= 10; i++)
            {
                _List.Add(new KeyDescDetails() { DataKey = i.ToString(), DataDet = i.ToString() });
            }
            TotPax = _List;
        }
    }
    /// <summary>
    /// Works out the amounts for the booking step. For example, a rate of 500, Pax of 3 and two tax
    /// lines at 2.5% each give a basic amount of 1500, two lines of 37.5 each, a tax total of 75
    /// and a payable amount of 1575. TaxList is the one from the last seat-availability load, so
    /// the figures follow the most recently loaded slot and date.
    /// </summary>
    public void SetPaymentAmount()
    {
        // This local takes the rate straight from the selected restaurant and hides the Rate
        // property inside this method. SelectedRestaurant must be non-null here, and
        // ConfirmTableSlotValidity checks that before it calls the method.
        var Rate = SelectedRestaurant.Rate;
        // Each figure is rounded to 2 places on its own. The tax is the sum of the tax lines that
        // BookTableAsync sends, each worked out the same way, so the header and the lines agree.
        BasicAmt = Math.Round(Rate * Pax, 2);
        TotTax = Math.Round(TaxList.Sum(bt => Math.Round(((Rate * bt.TaxPerCentage) / 100) * Pax, 2)), 2);
        // BasicAmt and TotTax are already rounded, so this outer Round only tidies floating-point
        // noise from the addition.
        PayableAmt = Math.Round(BasicAmt + TotTax, 2);
    }
    private List<KeyDescDetails> _Totpax;
    public List<KeyDescDetails> TotPax
    {
        get { return _Totpax; }
        set { SetProperty(ref _Totpax, value); }
    }
    private KeyDescDetails _SelectedPax;
    /// <summary>
    /// Choosing an entry sets Pax from its numeric key. A null entry or null key sets Pax to 0, and
    /// confirm and book reject that value.
    /// </summary>
    public KeyDescDetails SelectedPax
    {
        get { return _SelectedPax; }
        set
        {
            SetProperty(ref _SelectedPax, value);
            if (_SelectedPax != null && _SelectedPax.DataKey != null)
            {
                // Convert.ToInt32 throws on a key that is not a whole number. The keys built by
                // UpdateAvailablePax are always "1" upward.
                Pax = Convert.ToInt32(_SelectedPax.DataKey);
            }
            else
            {
                Pax = 0;
            }
        }
    }
    private DateTime _TodaysDate;
    /// <summary>
    /// Lower bound for booking dates: the device date at construction, replaced by the server date
    /// in ExecuteLoadRestaurantList.
    /// </summary>
    public DateTime TodaysDate
    {
        get { return _TodaysDate; }
        set { SetProperty(ref _TodaysDate, value); }
    }
    private DateTime _MaxDate;
    /// <summary>
    /// Upper bound for booking dates, compared by date only in both confirm and book.
    /// </summary>
    public DateTime MaxDate
    {
        get { return _MaxDate; }
        set { SetProperty(ref _MaxDate, value); }
    }
    private DateTime _BookedDate;
    /// <summary>
    /// BookedDate is sent to the service as yyyy-MM-dd for availability, taxes, validation and
    /// saving.
    /// </summary>
    public DateTime BookedDate
    {
        get { return _BookedDate; }
        set { SetProperty(ref _BookedDate, value); }
    }
    private int _RestId;
    public int RestId
    {
        get { return _RestId; }
        set { SetProperty(ref _RestId, value); }
    }
    private string _RestName;
    public string RestName
    {
        get { return _RestName; }
        set { SetProperty(ref _RestName, value); }
    }
    private int _AdvDaysAllowed;
    public int AdvDaysAllowed
    {
        get { return _AdvDaysAllowed; }
        set { SetProperty(ref _AdvDaysAllowed, value); }
    }
    private double _Rate;
    public double Rate
    {
        get { return _Rate; }
        set { SetProperty(ref _Rate, value); }
    }
    private double _Tax;
    public double Tax
    {
        get { return _Tax; }
        set { SetProperty(ref _Tax, value); }
    }
    private int _Pax;
    /// <summary>
    /// Party size taken from SelectedPax. It sets the basic amount, each tax line's quantity and
    /// the seat-cap checks.
    /// </summary>
    public int Pax
    {
        get { return _Pax; }
        set { SetProperty(ref _Pax, value); }
    }
    /// <summary>
    /// Tax lines for the current location, slot and date. The same list feeds TotTax in
    /// SetPaymentAmount and the tax rows saved by BookTableAsync, so both use one set of
    /// percentages.
    /// </summary>
    public List<TableBookingTax> TaxList { get; set; } = new List<TableBookingTax>();
    private double _BasicAmt;
    public double BasicAmt
    {
        get { return _BasicAmt; }
        set { SetProperty(ref _BasicAmt, value); }
    }
    private double _TotTax;
    public double TotTax
    {
        get { return _TotTax; }
        set { SetProperty(ref _TotTax, value); }
    }
    private double _PayableAmt;
    public double PayableAmt
    {
        get { return _PayableAmt; }
        set { SetProperty(ref _PayableAmt, value); }
    }
    /// <summary>
    /// ReplaceRange swaps a collection's whole contents in one step, so bound lists refresh once
    /// and not once per item.
    /// </summary>
    public ObservableRangeCollection<TableBookingLocationApp> RestaurantList { get; } = new();
    public ObservableRangeCollection<RestaurantSlotsApp> SlotList { get; } = new();

    /// <summary>
    /// Sets up the search step with booking defaults and the signed-in member's card code, name and
    /// member code taken from UserInfo. Locations, payment modes and the server date arrive later
    /// through LoadRestaurantListCommand.
    /// </summary>
    public TableBookingViewModel()
    {
        Title = "Table Booking";
        IsTableSearch = true;
        TodaysDate = DateTime.Now.Date;
        BookedDate = TodaysDate;
        // This 30-day window is the default only until a location is chosen; SetSelectedResturant
        // then replaces it with that location's own window.
        MaxDate = TodaysDate.AddDays(30).Date;
        AvailableSeats = new SeatsAvailable();
        UserCardCode = UserInfo.GetCardCode();
        MemName = UserInfo.GetUserName();
        Mcode = UserInfo.GetMcode();
    }
    private int _SlotId;
    public int SlotId
    {
        get { return _SlotId; }
        set { SetProperty(ref _SlotId, value); }
    }
    private int _TotalGuest;
    public int TotalGuest
    {
        get { return _TotalGuest; }
        set { SetProperty(ref _TotalGuest, value); }
    }
    private bool _Confirmed;
    public bool Confirmed
    {
        get { return _Confirmed; }
        set { SetProperty(ref _Confirmed, value); }
    }
    private bool _HasUpcomingBookingData;
    /// <summary>
    /// These two flags let the page show an empty-state view per tab; ExecuteLoadPreviousBookings
    /// sets them from the collection counts.
    /// </summary>
    public bool HasUpcomingBookingData
    {
        get { return _HasUpcomingBookingData; }
        set { SetProperty(ref _HasUpcomingBookingData, value); }
    }
    public ObservableRangeCollection<TableBookingDetailLocApp> UpcomingBookings { get; } = new();

    private bool _HasPrevBookingData;
    public bool HasPrevBookingData
    {
        get { return _HasPrevBookingData; }
        set { SetProperty(ref _HasPrevBookingData, value); }
    }
    public ObservableRangeCollection<TableBookingDetailLocApp> CompletedBookings { get; } = new();

    /// <summary>
    /// Payment modes come from the service. BookTableAsync branches on the trimmed, upper-cased
    /// PaymentCode: ONLINE, CREDIT, SMART CARD or any other value.
    /// </summary>
    public ObservableRangeCollection<PaymentMode> PaymentMenuList { get; } = new();
    private PaymentMode _SelectedPayment;
    public PaymentMode SelectedPayment
    {
        get { return _SelectedPayment; }
        set
        {
            SetProperty(ref _SelectedPayment, value);
        }
    }

    /// <summary>
    /// Each command is created on first read and kept in its field, so bindings and code calls
    /// always get the same instance.
    /// </summary>
    ICommand loadRestaurantListCommand;
    public ICommand LoadRestaurantListCommand =>
       loadRestaurantListCommand ?? (loadRestaurantListCommand = new Command(async () => await ExecuteLoadRestaurantList()));
    ICommand loadTimeSlotsCommand;
    public ICommand LoadTimeSlotsCommand =>
       loadTimeSlotsCommand ?? (loadTimeSlotsCommand = new Command(async () => await ExecuteLoadTimeSlots()));
    ICommand loadAvailableDetailsCommand;
    /// <summary>
    /// Command&lt;bool&gt; passes its bool parameter through as the force flag.
    /// </summary>
    public ICommand LoadAvailableDetailsCommand =>
       loadAvailableDetailsCommand ?? (loadAvailableDetailsCommand = new Command<bool>(async (bool f) => await ExecuteLoadSeatAvailablityAsync(f)));
    ICommand loadPreviousBookingsCommand;
    /// <summary>
    /// The bool parameter is accepted so the command can be executed with false, but the lambda
    /// always passes false on.
    /// </summary>
    public ICommand LoadPreviousBookingsCommand =>
       loadPreviousBookingsCommand ?? (loadPreviousBookingsCommand = new Command<bool>(async (bool f) => await ExecuteLoadPreviousBookings(false)));

    Command validateTableSlotCommand;
    public Command ValidateTableSlotCommand =>
         validateTableSlotCommand ?? (validateTableSlotCommand = new Command(ConfirmTableSlotValidity));
    Command bookTableCommand;
    public Command BookTableCommand =>
        bookTableCommand ?? (bookTableCommand = new Command(BookTableAsync));
    Command cancelBookingCommand;
    public Command CancelBookingCommand =>
         cancelBookingCommand ?? (cancelBookingCommand = new Command(ExecuteCancelBooking));
    Command closeTermConditionPopupCommand;
    public Command CloseTermConditionsPopupCommand =>
        closeTermConditionPopupCommand ?? (closeTermConditionPopupCommand = new Command(CloseTermConditionPopup));
    Command showTermConditionsPopupCommand;
    public Command ShowTermConditionsPopupCommand =>
        showTermConditionsPopupCommand ?? (showTermConditionsPopupCommand = new Command(ViewTermConditionPopup));

    /// <summary>
    /// Loads the locations, the payment modes and the server date one after another under IsBusy.
    /// If the first location has terms text, that text is shown in the popup right away. An
    /// exception leaves the later steps undone, shows no message, and the finally still clears
    /// IsBusy.
    /// </summary>
    public async Task ExecuteLoadRestaurantList()
    {
        if (IsBusy) return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }
        try
        {
            IsBusy = true;
            RestaurantList.ReplaceRange(await App.ClubService.GetRestaurantList());
            PaymentMenuList.ReplaceRange(await App.ClubService.getTBPaymentModeAll());
            // Using the server date makes the earliest allowed booking date independent of the
            // device clock.
            TodaysDate=await App.ClubService.GetServerDate();
            
            // The popup shows only the first location's terms; SetSelectedResturant later replaces
            // TermConditions with the chosen location's text but does not open the popup.
            if (RestaurantList != null && RestaurantList.Count > 0 && !string.IsNullOrEmpty(RestaurantList[0].Udf1))
            {
                TermConditions=RestaurantList[0].Udf1;
                TermConditionsPopup = true;
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false; 
        }
    }
    /// <summary>
    /// Loads the time slots for the current RestId into SlotList. It is started from
    /// SetSelectedResturant, so RestId is already set when it runs.
    /// </summary>
    public async Task ExecuteLoadTimeSlots()
    {
        if (IsBusy) return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }
        // A location cleared to 0 loads nothing, and SlotList keeps its old contents.
        if (RestId <= 0) return;
        try
        {
            IsBusy = true;             
            SlotList.ReplaceRange(await App.ClubService.GetRestaurantSlots(RestId));
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false; 
        }
    }
    /// <summary>
    /// Fetches seat availability and taxes for the selected location, slot and date. It returns
    /// false when a guard stops it and true otherwise, even when a service call threw. An exception
    /// is caught without a message, so the values set before it stay in place.
    /// </summary>
    private async Task<bool> ExecuteLoadSeatAvailablityAsync(bool force = false)
    {
        if (IsBusy) return false;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return false;
        }
        if (RestId == 0) return false;
        if (SlotId == 0) return false;
        try
        {
            IsBusy = true;
            
            SeatsAvailable   seatsAvailable = await App.ClubService.GetAvailableSeats(RestId, SlotId, BookedDate.ToString("yyyy-MM-dd"));
            // Assigning here rebuilds the party-size list at once, before the tax list arrives.
            AvailableSeats=seatsAvailable;
            List<TableBookingTax> bookingtaxList=await App.ClubService.GetTableBookingTax(RestId, SlotId, BookedDate.ToString("yyyy-MM-dd"));
            TaxList = bookingtaxList;
            // A full slot still loads normally; the alert only tells the member, and the empty
            // party-size list stops a valid Pax from being chosen.
            if (AvailableSeats!=null && AvailableSeats.AvailableSeats <= 0)
            {
                await Shell.Current.DisplayAlert("Alert", "All tables are booked for this slot!", "OK");
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false;
        }
        return true;
    }
    /// <summary>
    /// Same guards and tax request as the availability loader, but it refreshes only TaxList and
    /// leaves the seat data alone.
    /// </summary>
    private async Task<bool> ExecuteLoadTaxDetailsAsync(bool force = false)
    {
        if (IsBusy) return false;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return false;
        }
        if (RestId == 0) return false;
        if (SlotId == 0) return false;
        try
        {
            IsBusy = true;
            List<TableBookingTax> bookingtaxList = await App.ClubService.GetTableBookingTax(RestId, SlotId, BookedDate.ToString("yyyy-MM-dd"));
            TaxList = bookingtaxList;
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false;
        }
        return true;
    }
    /// <summary>
    /// First step of booking: checks the selection locally, then asks the server whether this
    /// member may book this slot, date and party size. The checks run in a fixed order and stop at
    /// the first failure with its own alert. IsBusy is set before any await, so a second tap while
    /// the first is still running returns at once.
    /// </summary>
    private async void ConfirmTableSlotValidity(object objd)
    {
        if (IsBusy) return;

        IsBusy = true;
        try
        {
            if (SelectedRestaurant == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid Location !", "OK");
                return;
            }
            if (SelectedSlot == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid Time slot!", "OK");
                return;
            }
            if (AvailableSeats == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Time slot details not found!", "OK");
                return;
            }
            if (SelectedPax == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Select No. of persons!", "OK");
                return;
            }
            if (String.IsNullOrEmpty(RestName))
            {
                await Shell.Current.DisplayAlert("Alert", "Please select service location!", "OK");
                return;
            }
            // Both date checks compare dates only, so the time of day on BookedDate does not
            // matter.
            if (BookedDate.Date<TodaysDate.Date)
            {
                await Shell.Current.DisplayAlert("Alert", "Booking date can't be less than " + TodaysDate.ToString("dd-MMM-yyyy"), "OK");
                return;
            }
            if (BookedDate.Date > MaxDate.Date)
            {
                await Shell.Current.DisplayAlert("Alert", "Booking date can't be more than " + MaxDate.ToString("dd-MMM-yyyy") + "!", "OK");
                return;
            }
            if (SlotId == 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Provided Time slot is not valid!", "OK");
                return;
            }
            if (Pax == 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Please select No. of persons!", "OK");
                return;
            }
            var availableseats = AvailableSeats;
            if (availableseats == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Seat availability not found!", "OK");
                return;
            }
            // The party-size cap is the smaller of the free seats and the location's TotalGuest.
            // For example, with 20 free and a cap of 8, a party of 10 fails against 8; with 5 free
            // and a cap of 8, a party of 6 fails against 5. When the two are equal, the else
            // branch uses the free seats, which gives the same number.
            if (availableseats.AvailableSeats > 0)
            {
                if (availableseats.AvailableSeats > TotalGuest)
                {
                    if (Pax > TotalGuest)
                    {
                        await Shell.Current.DisplayAlert("Alert", "No. of persons can't be more than allowed seats " + TotalGuest.ToString() + "!", "OK");
                        return;
                    }
                }
                else
                {
                    if (Pax > availableseats.AvailableSeats)
                    {
                        await Shell.Current.DisplayAlert("Alert", "No. of persons can't be more than available seats " + availableseats.AvailableSeats.ToString() + "!", "OK");
                        return;
                    }
                }

            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", "Seats are not available for selected time slot!", "OK");
                return;
            }
            if (isConnection())
            {
                // The server gets the last word on slot validity, for example when seats were
                // taken after the local count loaded.
                var data = await App.ClubService.ConfirmTableSlotValidity(Mcode, RestId, SlotId, BookedDate.ToString("yyyy-MM-dd"), Pax);
                if (data != null)
                {
                    // The reply's DataKey is compared trimmed and case-insensitively. Any other
                    // value is shown as the alert title, with DataDet as its message.
                    if (data.DataKey.ToLower().Trim() == "ok")
                    {
                        SetPaymentAmount();
                        // The amounts are worked out first, so they are already filled in when the
                        // booking panel replaces the search panel.
                        IsTableSearch = false;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(data.DataKey, data.DataDet, "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return;
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// Second step: repeats every check from ConfirmTableSlotValidity, validates the payment mode
    /// and balances, builds the booking entry and sends it. ONLINE payments save a temporary
    /// booking and open a payment web page. Any other mode saves the booking directly and closes
    /// the page. PayableAmt and the other amounts set during confirmation are used as they are and
    /// are not recalculated here.
    /// </summary>
    private async void BookTableAsync(object objd)
    {
        if (IsBusy) return;
        
        IsBusy = true;
        try
        {
            // The payment mode is checked first because every later branch reads PaymentCode.
            if (SelectedPayment == null || String.IsNullOrEmpty(SelectedPayment.PaymentCode))
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid Payment Type!", "OK");
                return;
            }
            if (SelectedRestaurant == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid Location !", "OK");
                return;
            }
            if (SelectedSlot == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid Time slot!", "OK");
                return;
            }
            if (AvailableSeats == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Time slot details not found!", "OK");
                return;
            }
            if (SelectedPax == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Select No. of persons!", "OK");
                return;
            }
            if (String.IsNullOrEmpty(RestName))
            {
                await Shell.Current.DisplayAlert("Alert", "Please select service location!", "OK");
                return;
            }
            if (BookedDate.Date < TodaysDate.Date)
            {
                await Shell.Current.DisplayAlert("Alert", "Booking date can't be less than " + TodaysDate.ToString("dd-MMM-yyyy"), "OK");
                return;
            }
            if (BookedDate.Date>MaxDate.Date)
            {
                await Shell.Current.DisplayAlert("Alert", "Booking date can't be more than " + MaxDate.ToString("dd-MMM-yyyy") + "!", "OK");
                return;
            }
            if (SlotId == 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Provided Time slot is not valid!!", "OK");
                return;
            }
            if (Pax == 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Please select No. of persons!", "OK");
                return;
            }
            var availableseats = AvailableSeats;
            if (availableseats == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Seat availability not found!", "OK");
                return;
            }
            if (availableseats.AvailableSeats > 0)
            {
                if (availableseats.AvailableSeats > TotalGuest)
                {
                    if (Pax > TotalGuest)
                    {
                        await Shell.Current.DisplayAlert("Alert", "No. of persons can't be more than allowed seats " + TotalGuest.ToString() + "!", "OK");
                        return;
                    }
                }
                else
                {
                    if (Pax > availableseats.AvailableSeats)
                    {
                        await Shell.Current.DisplayAlert("Alert", "No. of persons can't be more than available seats " + availableseats.AvailableSeats.ToString() + "!", "OK");
                        return;
                    }
                }    
            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", "Seats are not available for selected time slot!", "OK");
                return;
            }
            // Every non-online mode needs a member record with a card code. CREDIT also needs
            // credit to be allowed and, when the limit is enforced, PayableAmt no higher than
            // CreditBal. SMART CARD needs PayableAmt no higher than SmartBal unless a zero balance
            // is allowed. Any other code only needs the member lookup to succeed.
            if (SelectedPayment.PaymentCode.Trim().ToUpper() != "ONLINE")
            {
                var memberdet = await App.ClubService.GetMemberDetail(Mcode, UserCardCode);
                if (memberdet == null || string.IsNullOrEmpty(memberdet.CardCode))
                {
                    await Shell.Current.DisplayAlert("Credits Not Found!", "Failed to get member credit details, please try again.", "OK");
                    return;
                }
                if (SelectedPayment.PaymentCode.Trim().ToUpper() == "CREDIT")
                {
                    if (memberdet.CreditAllowedYn.Trim().ToUpper() != "Y")
                    {
                        await Shell.Current.DisplayAlert("Credit Not Allowed!", "Payment mode credit is not allowed!", "OK");
                        return;
                    }
                    // Only a Y flag turns the limit check on; any other value lets the credit
                    // booking through however large it is.
                    if (memberdet.CheckCreditLimitYn.Trim().ToUpper() == "Y")
                    {
                        if (PayableAmt > memberdet.CreditBal)
                        {
                            await Shell.Current.DisplayAlert("Insufficient funds!", "Insufficient credit balance!", "OK");
                            return;
                        }
                    }
                }
                else if (SelectedPayment.PaymentCode.Trim().ToUpper() == "SMART CARD")
                {
                    if (memberdet.AllowZeroSmartBal.Trim().ToUpper() != "Y")
                    {
                        if (PayableAmt > memberdet.SmartBal)
                        {
                            await Shell.Current.DisplayAlert("Insufficient balance!", "Insufficient smart card balance,please topup your card!", "OK");
                            return;
                        }
                    }
                }
            }
            // The entry holds one header, one detail row carrying Pax, and one tax row per TaxList
            // item. AutoId and BookingNo are 0 in all of them, so no booking number exists on the
            // client.
            var tableBookingEntry = new TableBookingEntry();
            tableBookingEntry.bookinghdr = new BookTableHdr_Loc();
            tableBookingEntry.bookingdet = new List<BookTableDet_Loc>();
            tableBookingEntry.bookingtax = new List<BookTableDetTax_Loc>();
            tableBookingEntry.bookinghdr.AutoId = 0;
            tableBookingEntry.bookinghdr.BookingNo = 0;
            tableBookingEntry.bookinghdr.Mcode = Mcode;
            tableBookingEntry.bookinghdr.CardCode = UserCardCode;
            tableBookingEntry.bookinghdr.RestId = RestId;
            tableBookingEntry.bookinghdr.RestName = RestName;
            tableBookingEntry.bookinghdr.SlotId = SlotId;
            tableBookingEntry.bookinghdr.BookingDate = BookedDate.ToString("yyyy-MM-dd");
            tableBookingEntry.bookinghdr.FromTime = SelectedSlot.FromTime;
            tableBookingEntry.bookinghdr.ToTime = SelectedSlot.ToTime;
            tableBookingEntry.bookinghdr.Remarks = "";
            tableBookingEntry.bookinghdr.BookingStatus = "";
            tableBookingEntry.bookinghdr.CancelFlag = "N";
            tableBookingEntry.bookinghdr.CanceledBy = "";
            tableBookingEntry.bookinghdr.CanceledOn = "";
            tableBookingEntry.bookinghdr.CancelRemarks = "";
            tableBookingEntry.bookinghdr.Pax = Pax;
            tableBookingEntry.bookinghdr.PaymentMode = SelectedPayment.PaymentCode;
            // These header totals come from SetPaymentAmount, and the tax rows below repeat its
            // per-line rounding, so TotalTax equals the sum of the saved TaxAmt values.
            tableBookingEntry.bookinghdr.TotalAmount = BasicAmt;
            tableBookingEntry.bookinghdr.TotalTax = TotTax;
            tableBookingEntry.bookinghdr.BillAmount = PayableAmt;
            tableBookingEntry.bookinghdr.RestType = "R";
            tableBookingEntry.bookinghdr.Void = "N";
            tableBookingEntry.bookinghdr.AddUserId = App.UserAccount.UserId;
            var bookdet = new BookTableDet_Loc();
            bookdet.AutoId = 0;
            bookdet.BookingNo = 0;
            bookdet.GuestType = "";
            bookdet.Pax = Pax;
            bookdet.Void = "N";
            bookdet.AddUserId = App.UserAccount.UserId;
            tableBookingEntry.bookingdet.Add(bookdet);
            foreach(var bt in TaxList)
            {
                var taxdet = new BookTableDetTax_Loc();
                taxdet.AutoId = 0;
                taxdet.BookingNo = 0;
                taxdet.BookingDate = BookedDate.ToString("yyyy-MM-dd");
                taxdet.LocationId = RestId;
                taxdet.TaxCode = bt.TaxCode;
                taxdet.TaxOn = bt.TaxOn;
                taxdet.Rate = Rate;
                taxdet.Qty = Pax;
                taxdet.TaxPercent = bt.TaxPerCentage;
                // With a rate of 500, 5% and 3 persons, this gives round(25 × 3, 2) = 75. The same
                // formula appears in SetPaymentAmount.
                taxdet.TaxAmt = Math.Round(((Rate * bt.TaxPerCentage) / 100) * Pax, 2);
                // Every tax row gets SlNo 1, so rows are told apart by TaxCode and not by this
                // number.
                taxdet.SlNo = 1;
                taxdet.Add_User = App.UserAccount.UserId;
                tableBookingEntry.bookingtax.Add(taxdet);
            }

            if (isConnection())
            {
                KeyDescDetails details = new KeyDescDetails();
                if (SelectedPayment.PaymentCode.Trim().ToUpper() == "ONLINE")
                {
                    // On success, the temporary save returns the booking number in DataDet, and
                    // that number is passed on to the payment page.
                    details = await App.ClubService.SaveTableBookingTemp(tableBookingEntry);
                    if (details != null)
                    {
                        if (details.DataKey.ToLower().Trim() == "success")
                        {
                            TermsAccepted = false;
                            // The member code, payable amount and booking number are each
                            // encrypted by CryptoClass with the same key and IV, then URL-escaped
                            // into the zm, za and zo query values.
                            var cryp=new CryptoClass();
                            var txt_mobile_number = cryp.encrypt(Mcode, "YOUR_PAYMENT_ENCRYPTION_KEY", "YOUR_PAYMENT_IV");
                            var txt_amount = cryp.encrypt(PayableAmt.ToString(), "YOUR_PAYMENT_ENCRYPTION_KEY", "YOUR_PAYMENT_IV");
                            var txt_bookingno = cryp.encrypt(details.DataDet.Trim(),"YOUR_PAYMENT_ENCRYPTION_KEY", "YOUR_PAYMENT_IV");
                            string url = GlobalSetting.HostId+"/Mobile/TableBookingPayment/Index?zm=" + Uri.EscapeDataString(txt_mobile_number) + "&za=" + Uri.EscapeDataString(txt_amount) + "&zo=" + Uri.EscapeDataString(txt_bookingno);
                            // The payment page is pushed onto the navigation stack, so the booking
                            // page stays underneath when the web view closes.
                            await Application.Current.MainPage.Navigation.PushAsync (new NewWebVeiwPage(url, "Table Booking"));
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(details.DataKey, details.DataDet, "OK");
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                    }
                }
                else
                {
                    
                    // A direct save records the booking at once; on success the member sees the
                    // server's message and the page is popped.
                    details = await App.ClubService.SaveTableBooking(tableBookingEntry);
                    if (details != null)
                    {
                        if (details.DataKey.ToLower().Trim() == "success")
                        {
                            await Shell.Current.DisplayAlert("Table Booked!", details.DataDet, "OK");
                            TermsAccepted = false;
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(details.DataKey, details.DataDet, "OK");
                        }
                    }
                    else
                    {

                        await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                    }
                }


            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Loads all of the member's bookings and splits them on UPCO. A value of UPCOMING, in any
    /// letter case, goes to UpcomingBookings and everything else goes to CompletedBookings. A null
    /// or empty result leaves both collections as they were, and the flags then follow whatever the
    /// collections still hold.
    /// </summary>
    private async Task<bool> ExecuteLoadPreviousBookings(bool force = false)
    {
        if (IsBusy) return false;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return false;
        }
        try
        {
            IsBusy = true;
            var result = await App.ClubService.GetMemberTableBookingList(Mcode);
            if (result != null && result.Count > 0)
            {
                // ToUpper throws on a null UPCO; the catch then leaves both collections unchanged.
                UpcomingBookings.ReplaceRange(result.Where(x => x.UPCO.ToUpper() == "UPCOMING").ToList());
                CompletedBookings.ReplaceRange(result.Where(x => x.UPCO.ToUpper() != "UPCOMING").ToList());
            }
            if (UpcomingBookings != null && UpcomingBookings.Count > 0)
            {
                HasUpcomingBookingData = true;
            }
            else
            {
                HasUpcomingBookingData = false;
            }
            if (CompletedBookings != null && CompletedBookings.Count > 0)
            {
                HasPrevBookingData = true;
            }
            else
            {
                HasPrevBookingData = false;
            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false;
        }
        return true;
    }
    /// <summary>
    /// Cancels the booking passed as the command parameter after the member confirms. A parameter
    /// of any other type returns quietly. The connection check runs before IsBusy is set, and a
    /// declined confirmation sends nothing.
    /// </summary>
    private async void ExecuteCancelBooking(object obj)
    {
        if (IsBusy) return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return;
        }
        try
        {
            TableBookingDetailLocApp cancelmodel = obj as TableBookingDetailLocApp;
            if (cancelmodel == null)
            {
                return;
            }
            IsBusy = true;
            var answer = await Application.Current.MainPage.DisplayAlert("Confirm!", "Are you sure to cancel this booking?", "Yes", "No");
            if (answer)
            {
                // The header copies the booking's own fields, with CanceledBy set to the signed-in
                // member's code. The booking is found by BookingNo, and AutoId stays 0 as in new
                // bookings.
                var cancelentry = new BookTableHdr_Loc();
                cancelentry.AutoId = 0;
                cancelentry.BookingNo = cancelmodel.BookingNo;
                cancelentry.Mcode = cancelmodel.Mcode;
                cancelentry.CardCode = "";
                cancelentry.RestId = cancelmodel.RestId;
                cancelentry.RestName = cancelmodel.RestName;
                cancelentry.SlotId = cancelmodel.SlotId;
                cancelentry.BookingDate = cancelmodel.BookingDate;
                cancelentry.FromTime = cancelmodel.FromTime;
                cancelentry.ToTime = cancelmodel.ToTime;
                cancelentry.Remarks = cancelmodel.Remarks;
                cancelentry.BookingStatus = cancelmodel.BookingStatus;
                cancelentry.CancelFlag = cancelmodel.CancelFlag;
                cancelentry.CanceledBy = Mcode;
                cancelentry.CanceledOn = "";
                cancelentry.CancelRemarks = "";
                cancelentry.Pax = cancelmodel.TotalPersons;
                cancelentry.PaymentMode = cancelmodel.PaymentMode;
                cancelentry.TotalAmount = cancelmodel.TotalAmount;
                cancelentry.TotalTax = cancelmodel.TotalTax;
                cancelentry.BillAmount = cancelmodel.BillAmount;
                cancelentry.RestType = cancelmodel.RestType;
                cancelentry.Void = "";
                cancelentry.AddUserId = "";
                var res = await App.ClubService.TableBookingCancellation(cancelentry);
                if (res != null)
                {
                    if (res.DataKey.ToLower().Trim() == "success")
                    {
                        await Shell.Current.DisplayAlert("Alert", res.DataDet, "OK");
                        // IsBusy is cleared before the reload because ExecuteLoadPreviousBookings
                        // returns at once while it is set, so the list would not refresh.
                        this.IsBusy = false;
                        LoadPreviousBookingsCommand.Execute(false);
                    }                    
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", res.DataDet, "OK");
                    }
                }

            }
        }
        catch (Exception ex)
        {

        }
        finally
        {
            IsBusy = false;
        }
    }

    private void CloseTermConditionPopup(object obj)
    {
        TermConditionsPopup=false;
    }
    private void ViewTermConditionPopup(object obj)
    {
        TermConditionsPopup = true;
    }
    /// <summary>
    /// Only full internet access counts as connected; constrained, local-only or unknown access all
    /// return false.
    /// </summary>
    public bool isConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }
}
