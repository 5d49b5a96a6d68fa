/*
 * Collects the players for a tee-time booking, either for a new booking or for changing an
 * existing one. The constructor makes its own TeeTimePlayersViewModel the binding context and
 * copies the course, starter point, date, time and holes into it. For an edit, it also builds a
 * header record from the existing booking lines. OnAppearing and the Reset toolbar item reload
 * member details or edit details, depending on ViewModel.IsNewBooking. OnDisappearing runs the
 * view model's cancel command. The selection handlers pass chosen players and friends to the view
 * model, which decides whether a friend may be added.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels.Golf;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using System.Collections.ObjectModel;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimePlayers : ContentPage
{
    TeeTimePlayersViewModel? vm;
    /// <summary>
    /// The view model is read from BindingContext on first use and cached in vm. If BindingContext
    /// is not yet a TeeTimePlayersViewModel, vm stays null and the next read tries again. Later
    /// changes to BindingContext are not picked up once vm is set.
    /// </summary>
    TeeTimePlayersViewModel ViewModel => vm ??= BindingContext as TeeTimePlayersViewModel;

    /// <summary>
    /// Only a transtype of exactly "ADD" takes the new-booking path. Any other value needs a
    /// non-null bookingdet, and when that list has no "SELF" row it must hold at least one entry.
    /// </summary>
    public TeeTimePlayers(string courseid,string holes,
                          string starterpoint,
                          string bookingdate,
                          string bookingtime,
                          string transtype 
                          ,List<TeeSlotBookingObj> bookingdet= null!)
    {
        InitializeComponent();
        // The player-search popup shows the add-player panel that LoadAddPlayerTemplate builds in code.
        PopupPlayerSearchView.ContentTemplate = new DataTemplate(LoadAddPlayerTemplate);
        
        // This must run before the first ViewModel read, because the getter caches whatever
        // BindingContext holds at that moment.
        BindingContext = new TeeTimePlayersViewModel();

        
        ViewModel.TransType = transtype;
        if (transtype == "ADD")
        {
                ViewModel.CourseId = courseid;
                ViewModel.StarterPoint = starterpoint;
                ViewModel.BookingDate = bookingdate;
                ViewModel.BookingTime = bookingtime;
                ViewModel.HolesPlaying=holes;                           
        }
        else
        {
            
                ViewModel.CourseId = courseid;
                ViewModel.StarterPoint = starterpoint;
                ViewModel.BookingDate = bookingdate;
                ViewModel.BookingTime = bookingtime;
                ViewModel.HolesPlaying = holes;
                // The caller's rows go into a new collection, so adding to or removing from
                // BookingDet does not change the caller's list. The row objects themselves are
                // shared.
                ViewModel.BookingDet = new ObservableCollection<TeeSlotBookingObj>(bookingdet);
            // The header is based on the row whose player type is "SELF", when one exists.
            var exisbookingHdr =bookingdet!.Where(x => x.PLAYERTYPE == "SELF").FirstOrDefault();
            if (exisbookingHdr != null)
            {
                    // The header copies the chosen row, marks itself with RECORDTYPE "HDR" and
                    // sets TEMPBKNO to "0".
                    ViewModel.BookingHdr = new TeeSlotBookingObj()
                    {

                        RECORDTYPE = "HDR",
                        COURSEID = exisbookingHdr.COURSEID,
                        HOLENO = exisbookingHdr.HOLENO,
                        STARTER_POINT = exisbookingHdr.STARTER_POINT,
                        BOOKINGDATE = exisbookingHdr.BOOKINGDATE,
                        SLOT_TIME = exisbookingHdr.SLOT_TIME,
                        BOOKINGNO = exisbookingHdr.BOOKINGNO,
                        PRIMARYMCODE = exisbookingHdr.PRIMARYMCODE,
                        PRIMARYMNAME = exisbookingHdr.PRIMARYMNAME,
                        PRIMARYMEMAIL = exisbookingHdr.PRIMARYMEMAIL,
                        PRIMARYMOBILE = exisbookingHdr.PRIMARYMOBILE,
                        TEMPBKNO = "0",
                        PLAYERTYPE = exisbookingHdr.PLAYERTYPE,
                        PLAYERNAME = exisbookingHdr.PLAYERNAME,
                        EMAIL = exisbookingHdr.EMAIL,
                        MOBILE = exisbookingHdr.MOBILE,
                        PLAYERNO = exisbookingHdr.PLAYERNO,
                        FRIENDID = exisbookingHdr.FRIENDID,
                        ENROLLNO = exisbookingHdr.ENROLLNO,
                        ADDUSER = exisbookingHdr.ADDUSER,
                        UDF1 = exisbookingHdr.UDF1,
                        UDF2 = exisbookingHdr.UDF2,
                        UDF3 = exisbookingHdr.UDF3,
                        UDF4 = exisbookingHdr.UDF4,
                        UDF5 = exisbookingHdr.UDF5

                    };
                }
                else
                {
                    // With no "SELF" row, the primary-member fields come from the logged-in user,
                    // and the other fields from the first booking row.
                    var userLogin = App.AccountDb.GetLoginUser();
                    var exisbooking = bookingdet.FirstOrDefault();
                    ViewModel.BookingHdr = new TeeSlotBookingObj()
                    {
                        RECORDTYPE = "HDR",
                        COURSEID = exisbooking.COURSEID,
                        HOLENO = exisbooking.HOLENO,
                        STARTER_POINT = exisbooking.STARTER_POINT,
                        BOOKINGDATE = exisbooking.BOOKINGDATE,
                        SLOT_TIME = exisbooking.SLOT_TIME,
                        BOOKINGNO = exisbooking.BOOKINGNO,
                        PRIMARYMCODE = userLogin.UserId,
                        PRIMARYMNAME = userLogin.Username,
                        PRIMARYMEMAIL = userLogin.EmailId,
                        PRIMARYMOBILE = userLogin.ContactNo,
                        TEMPBKNO = "0",
                        PLAYERTYPE = exisbooking.PLAYERTYPE,
                        PLAYERNAME = exisbooking.PLAYERNAME,
                        EMAIL = exisbooking.EMAIL,
                        MOBILE = exisbooking.MOBILE,
                        PLAYERNO = exisbooking.PLAYERNO,
                        FRIENDID = exisbooking.FRIENDID,
                        ENROLLNO = exisbooking.ENROLLNO,
                        ADDUSER = exisbooking.ADDUSER,
                        UDF1 = exisbooking.UDF1,
                        UDF2 = exisbooking.UDF2,
                        UDF3 = exisbooking.UDF3,
                        UDF4 = exisbooking.UDF4,
                        UDF5 = exisbooking.UDF5

                    };
                }
                // The header's booking number is kept as PrevBookingNo.
                ViewModel.PrevBookingNo = ViewModel.BookingHdr.BOOKINGNO;

            
        }

        // OnToolBarItemClicked finds this item by its Text, so the text "Reset" must stay the same
        // in both places.
        var toolbarresetItem = new ToolbarItem
        {
            Text = "Reset",
            IconImageSource = ImageSource.FromFile("ic_reset.png"),
            Order = ToolbarItemOrder.Primary,
            Priority = 0,
        };

        this.ToolbarItems.Add(toolbarresetItem);
        toolbarresetItem.Clicked += OnToolBarItemClicked;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // OnAppearing runs each time the page is shown again. For a new booking, member details
        // load only while TempBookingNo is null or empty, so a booking already under way is not
        // reloaded. Edit details reload on every appearance.
        if (ViewModel.IsNewBooking)
        {
            if(ViewModel.TempBookingNo is null || string.IsNullOrEmpty(ViewModel.TempBookingNo))
                 ViewModel.LoadMemberDetailCommand.Execute(false);
        }
        else
        {
            ViewModel.LoadEditDetailCommand.Execute(false);
        }
      
        
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // The cancel command runs whenever the page stops being shown, not only when it is closed.
        ViewModel.CancelBookingCommand.Execute(null);
    }

    void OnToolBarItemClicked(object sender, EventArgs e)
    {
        var item = (ToolbarItem)sender;

        if (item.Text == "Reset")
        {
            // Reset repeats the same reload that OnAppearing does, but for new bookings it does
            // not check TempBookingNo first.
            if(ViewModel.IsNewBooking)
                ViewModel.LoadMemberDetailCommand.Execute(false);
            else
                ViewModel.LoadEditDetailCommand.Execute(false);
        }
        
    }

    private void Player_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        // Only the first added item is used; a selection event that adds no item is ignored.
        if (e.AddedItems.Count == 0 || e.AddedItems[0] is not TeeBookingMemberObj selectedobj) return;

        ViewModel.SelectedPlayer = selectedobj;
    }

    public void PlayerSearch_Clicked(object sender, EventArgs e)
    {
        ViewModel.PoupPlayerSearchOpenCommand.Execute(null);
    }

    public void FriendList_Clicked(object sender, EventArgs e)
    {
        ViewModel.LoadFriendListCommand.Execute(null);
    }

    #region Friend
    /// <summary>
    /// The item is added to SelectedFriendList before validation and taken out again when the
    /// selection is cancelled.
    /// </summary>
    private void ValidatePlayerCount_SelectionChanging(object sender, ItemSelectionChangingEventArgs e)
    {
        // Only the last added item is checked. Added items take priority over removed ones in the
        // same event.
        if (e.AddedItems.Count > 0)
        {
            int index = e.AddedItems.Count - 1;
            var selitem =  e.AddedItems[index];
            if (selitem is null) return;

            // The list is created when first needed, so the first selection also works when the
            // view model has not set it.
            if(ViewModel.SelectedFriendList is null) ViewModel.SelectedFriendList= new ObservableCollection<object>();

            ViewModel.SelectedFriendList.Add(selitem);
            // A true result rejects the friend. The item, added earlier only so the check could
            // see it, is taken out again, and e.Cancel stops the list view from selecting it.
            if (ViewModel.validateFriendListPlayerSelectionAsync(selitem))
            {
                ViewModel.SelectedFriendList.Remove(selitem);
                e.Cancel = true;
            }
        }
        else if (e.RemovedItems.Count > 0)
        {
            // Only the last removed item is taken out of SelectedFriendList.
            int index = e.RemovedItems.Count - 1;
            var selitem = e.RemovedItems[index];
            if (selitem is null) return;
            ViewModel.SelectedFriendList.Remove(selitem);
        }
    }

    #endregion
}
