/*
 * Collects a banquet hall booking request from the page and sends it through
 * App.ClubService.SendMemberRequest. The request holds a date range, a guest count and an optional
 * message. The constructor calls ResetRequestModel, which sets today's date, a MaxDate 12 months
 * ahead, a one-night default range and a new MemberRequest holding the member's code and name.
 * SubmitCommand runs SubmitBanquetBookingRequest. The bound date and pax properties are copied
 * onto MemRequest only at submit time, and a successful send resets everything again.
 */
using MvvmHelpers;
using CLUBAPP.Models;
using CLUBAPP.Helpers;

namespace CLUBAPP.ViewModels;

public class BanquetBookingRequestViewModel : BaseViewModel
{
    /// <summary>
    /// This first instance is replaced in the constructor, because ResetRequestModel assigns a new
    /// MemberRequest.
    /// </summary>
    MemberRequest memRequest = new MemberRequest();
    DateTime _FromDate;
    DateTime _ToDate;
    /// <summary>
    /// Midnight of the day the model was last reset. FromDate is checked against it on submit.
    /// </summary>
    DateTime _TodaysDate;
    /// <summary>
    /// Set to twelve months after TodaysDate and exposed for binding; the submit checks here do not
    /// read it.
    /// </summary>
    DateTime _MaxDate;
    int _TotPax;
    public BanquetBookingRequestViewModel()
    {
        Title = "Banquet Booking Request";
        ResetRequestModel();
        SubmitCommand = new Command(SubmitBanquetBookingRequest);
    }
    public MemberRequest MemRequest
    {
        get { return memRequest; }
        set { SetProperty(ref memRequest, value); }
    }
    public DateTime FromDate
    {
        get { return _FromDate; }
        set { SetProperty(ref _FromDate, value); }
    }
    public DateTime ToDate
    {
        get { return _ToDate; }
        set { SetProperty(ref _ToDate, value); }
    }
    public DateTime TodaysDate
    {
        get { return _TodaysDate; }
        set { SetProperty(ref _TodaysDate, value); }
    }
    public DateTime MaxDate
    {
        get { return _MaxDate; }
        set { SetProperty(ref _MaxDate, value); }
    }
    public int TotPax
    {
        get { return _TotPax; }
        set { SetProperty(ref _TotPax, value); }
    }
    public Command SubmitCommand { get; set; }
    /// <summary>
    /// The checks run in this order: FromDate must not be before today, ToDate must not be before
    /// FromDate, and TotPax must be above zero. For example, with today's date on the 10th, a
    /// FromDate on the 9th stops at the first alert. Each failed check returns before IsBusy is
    /// set, and the finally block then sets it to false.
    /// </summary>
    private async void SubmitBanquetBookingRequest(Object fb)
    {
        if (IsBusy)
            return;
        try
        {
            if (FromDate.Date < TodaysDate.Date)
            {
                await Shell.Current.DisplayAlert("Alert", "From date can't be less than " + TodaysDate.ToString("dd-MMM-yyyy"), "Ok");
                return;
            }
            if (ToDate.Date < FromDate.Date)
            {
                await Shell.Current.DisplayAlert("Alert", "From date can't be less than to date!", "Ok");
                return;
            }
            if (TotPax <= 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid value for total pax!", "Ok");
                return;
            }
            if (isConnection())
            {
                IsBusy = true;
                string memid = App.UserAccount.UserId;
                string mcode = UserInfo.GetMcode();
                MemRequest.RequestType = "Banquet Hall Booking";
                // The subject uses the name and code set by ResetRequestModel, not values entered
                // on the page.
                MemRequest.Sub = "Banquet booking request sent by " + MemRequest.Mname + "[" + MemRequest.Mcode+ "]";
                // With no message typed, one is built from both dates in dd-MMM-yyyy format and
                // the pax count. Otherwise the typed text has apostrophes removed and is trimmed.
                if (string.IsNullOrEmpty(MemRequest.Msg))
                {
                    string Msg = "I want to book banquet hall from " + FromDate.ToString("dd-MMM-yyyy") + " to " + ToDate.ToString("dd-MMM-yyyy") + " total pax would be " + Convert.ToString(TotPax) + ", please confirm the avaliablity.";
                    MemRequest.Msg = Msg;
                }
                else
                    MemRequest.Msg = MemRequest.Msg.Replace("'", "").Trim();
                MemRequest.TotPax = TotPax;
                MemRequest.FromDate = FromDate;
                MemRequest.ToDate = ToDate;
                // Success means the returned string equals "ok" in any letter case. Any other
                // reply shows a failure alert and keeps what the member entered. A null reply
                // throws, and the catch block reports it.
                string msg = await App.ClubService.SendMemberRequest(MemRequest);
                if (msg.ToLower() == "ok")
                {
                    await Shell.Current.DisplayAlert("Alert", "Booking Request sent successfully!", "Ok");
                    ResetRequestModel();
                }
                else
                    await Shell.Current.DisplayAlert("Alert", "Failed to connect, please try again!", "Ok");
            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", "Please check your internet connection!", "Ok");
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "Ok");
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// Resets the resevation reauest model to defalut value
    /// </summary>
    private void ResetRequestModel()
    {
        // Only the date part of now is kept, so comparisons on submit are by whole days.
        TodaysDate = DateTime.Now.Date;
        MaxDate = TodaysDate.AddMonths(12);
        FromDate = TodaysDate;
        ToDate = TodaysDate.AddDays(1);
        // The pax count starts at zero, so the member must enter a positive count before a submit
        // passes.
        TotPax = 0;
        // A new object is used so the message and subject from a request that was sent are not
        // reused.
        MemRequest = new MemberRequest();
        MemRequest.Mcode = UserInfo.GetMcode();
        MemRequest.Mname = UserInfo.GetUserName();
        MemRequest.RequestType = "Banquet Hall Booking";
        MemRequest.FromDate = FromDate;
        MemRequest.ToDate = ToDate;
        MemRequest.NoOfRooms = 0;
        MemRequest.TotPax = 0;
        MemRequest.Msg = string.Empty;
        MemRequest.Sub = string.Empty;
    }
    /// <summary>
    /// used to check is there active internet connection
    /// </summary>
    /// <returns></returns>
    public bool isConnection()
    {
        // Returns true only when NetworkAccess is Internet. Constrained, local or unknown access
        // counts as offline.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        else
            return true;
    }
}
