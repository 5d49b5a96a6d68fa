/*
 * Code-behind for a page where a member adds players, a coach and a marker to a sports court
 * booking slot. The constructor creates the view model and copies the sport, court, slot, date and
 * time into it. When the transaction type is not "ADD", it also loads the existing booking rows
 * and builds a header row from them. Each time the page appears, and whenever Reset is tapped, the
 * view model reloads either member details or edit details, depending on its IsNewBooking flag.
 * Leaving the page runs the view model's cancel command. The remaining handlers pass list, popup
 * and selection events to view model state and commands.
 */
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.ViewModels.SportsBooking;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;
using System.Collections.ObjectModel;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.SportsBooking;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
    SportsAddPlayersViewModel vm;
    /// <summary>
    /// Casts BindingContext on first use and caches the result. If this is read before a view model
    /// is assigned, the `??=` stores null, so the cast is tried again on the next read.
    /// </summary>
    SportsAddPlayersViewModel ViewModel => vm ??= BindingContext as SportsAddPlayersViewModel;

    public SportsAddPlayers(SportsTypeMaster stm, SportsCourtMaster scm, string bookingdate, string bookingtime,string slotid, string transtype,string tempbookingno, List<SportsBookingObj> bookingdet = null)
	{
		
        InitializeComponent();
        // The player-search popup shows the panel that LoadAddPlayerTemplate builds in code.
        PopupPlayerSearchView.ContentTemplate = new DataTemplate(LoadAddPlayerTemplate);
        BindingContext = new SportsAddPlayersViewModel() ;
        // Only the exact string "ADD" takes the first branch; any other value takes the edit
        // branch, which needs the existing booking rows.
        ViewModel.TransType = transtype;
        if (transtype == "ADD")
        {
            ViewModel.SportsType = stm;
            ViewModel.SportId = stm.SportId.ToString();
            ViewModel.SportName = stm.SportName;
            ViewModel.CourtId = scm.CourtId.ToString();
            ViewModel.CourtName = scm.CourtName;
            ViewModel.SlotId = slotid;
            ViewModel.SessionTime = stm.SessionDuration;
            ViewModel.BookingDate = bookingdate;
            ViewModel.BookingTime = bookingtime;
            ViewModel.TempBookingNo = tempbookingno;
        }
        else
        {
            ViewModel.SportsType = stm;
            ViewModel.SportId = stm.SportId.ToString();
            ViewModel.SportName = stm.SportName;
            ViewModel.CourtId = scm.CourtId.ToString();
            ViewModel.CourtName = scm.CourtName;
            ViewModel.SlotId = slotid;
            ViewModel.SessionTime = stm.SessionDuration;            
            ViewModel.BookingDate = bookingdate;
            ViewModel.BookingTime = bookingtime;
            // In the edit branch, bookingdet must be non-null, because the ObservableCollection
            // constructor throws on a null collection.
            ViewModel.BookingDet= new ObservableCollection<SportsBookingObj>(bookingdet);
            // The first row whose PLAYERTYPE is "SELF" becomes the source of the header. The next
            // line dereferences it, so bookingdet must contain such a row.
            var bkhdr = bookingdet.Where(x => x.PLAYERTYPE == "SELF").FirstOrDefault();
            // The header copies the SELF row's booking, primary-member, player, coach, marker and
            // UDF fields. RECORDTYPE is set to "HDR" and TEMPBKNO to "0" instead of being copied.
            ViewModel.BookingHdr = new SportsBookingObj { RECORDTYPE = "HDR", SPORTID = bkhdr.SPORTID, COURTID = bkhdr.COURTID, SLOTID = bkhdr.SLOTID, BOOKINGDATE = bkhdr.BOOKINGDATE, SLOT_TIME = bkhdr.SLOT_TIME, BOOKINGNO = bkhdr.BOOKINGNO, PRIMARYMCODE = bkhdr.PRIMARYMCODE, PRIMARYMNAME = bkhdr.PRIMARYMNAME, PRIMARYMEMAIL = bkhdr.PRIMARYMEMAIL, PRIMARYMOBILE = bkhdr.PRIMARYMOBILE, TEMPBKNO = "0",
                PLAYERTYPE = bkhdr.PLAYERTYPE, PLAYERNAME=bkhdr.PLAYERNAME, EMAIL=bkhdr.EMAIL,MOBILE=bkhdr.MOBILE,PLAYERNO=bkhdr.PLAYERNO,FRIENDID=bkhdr.FRIENDID,ENROLLNO=bkhdr.ENROLLNO,
                ADDUSER=bkhdr.ADDUSER,COACHID=bkhdr.COACHID,MARKERID=bkhdr.MARKERID,UDF1=bkhdr.UDF1,UDF2=bkhdr.UDF2,UDF3=bkhdr.UDF3,UDF4=bkhdr.UDF4,UDF5=bkhdr.UDF5};
            // Keeps the existing booking number separately, apart from the header object that
            // later handlers change.
            ViewModel.PrevBookingNo = ViewModel.BookingHdr.BOOKINGNO;
        }
        
        // The click handler recognises this item only by its Text, so the text and the check in
        // OnToolBarItemClicked must stay the same.
        ToolbarItem toolBarItem = new ToolbarItem
        {
            Text = "Reset",
            IconImageSource = ImageSource.FromFile("ic_reset.png"),
            Order = ToolbarItemOrder.Primary,
            Priority = 0
        };
        ToolbarItems.Add(toolBarItem);
        toolBarItem.Clicked += OnToolBarItemClicked;
    }
    protected override bool OnBackButtonPressed()
    {
        // The pop is started without being awaited. Returning true stops the platform's default
        // back handling, so the page is popped only once.
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    protected override void OnAppearing()
	{
		base.OnAppearing();
        // Runs on every appearance, not only the first, so returning from another page reloads the
        // details.
        if(ViewModel.IsNewBooking)
        {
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
        // Runs whenever the page disappears, including when it is popped by the back button.
        ViewModel.CancelBookingCommand.Execute(null);
    }
    void OnToolBarItemClicked(object sender, EventArgs e)
    { 
        ToolbarItem item = (ToolbarItem)sender;
        // Repeats the OnAppearing load, which puts the details back as they were loaded.
        if (item.Text == "Reset")
        {
            if(ViewModel.IsNewBooking)
            {
                ViewModel.LoadMemberDetailCommand.Execute(false);
            }
            else
            {
                ViewModel.LoadEditDetailCommand.Execute(false);
            }        
        }        
    }
    public void PlayerSearch_Clicked(object sender, EventArgs e)
    {
        // Opens the search popup only when a slot allows more than one player; for example, a
        // limit of 1 shows the alert.
        if(ViewModel.SportsType.MAX_PLAYER_PER_SLOT > 1)
        {
            ViewModel.PoupPlayerSearchOpenCommand.Execute(null);
        }
        else
        {
            DisplayAlert("Not Required!", "Additional players are not required!", "OK");
        }        
    }
    public void FriendList_Clicked(object sender, EventArgs e)
    {
        if(ViewModel.SportsType.MAX_PLAYER_PER_SLOT > 1)
        {
            ViewModel.LoadFriendListCommand.Execute(null);
        }
        else
        {
            DisplayAlert("Not Allowed!", "Additional players are not required!", "OK");
        }        
    }
    private void ValidatePlayerCount_SelectionChanging(object sender, ItemSelectionChangingEventArgs e)
    {
        if (e.AddedItems.Count > 0)
        {

            // Uses only the last item in AddedItems, so with a multi-item change the earlier items
            // are neither recorded nor validated.
            int index = e.AddedItems.Count - 1;
            var selitem = e.AddedItems[index];
            if (selitem == null)
            {
                return;
            }

            if(ViewModel.SelectedFriendList==null)
            {
                ViewModel.SelectedFriendList = new ObservableCollection<object>();
                
            }
            // The item is added to SelectedFriendList before validation. If
            // validateFriendListPlayerSelectionAsync returns true, the list view's selection is
            // cancelled.
            ViewModel.SelectedFriendList.Add(selitem);
            if (ViewModel.validateFriendListPlayerSelectionAsync(selitem))
            {
                e.Cancel = true;
                return;
            }
        }
        else if (e.RemovedItems.Count > 0)
        {
            int index = e.RemovedItems.Count - 1;
            var selitem = e.RemovedItems[index];
            if (selitem == null)
            {
                return;
            }
            // Removal also uses only the last removed item. It assumes SelectedFriendList was
            // created by an earlier add.
            ViewModel.SelectedFriendList.Remove(selitem);
        }

    }
    private void GestCoach_Clicked(object sender, TappedEventArgs e)
    {        
        return;
    }
    private void GestMarker_Clicked(object sender, TappedEventArgs e)
    {
        return;
    }
    private void PopupCoach_Closed(object sender, EventArgs e)
    {
        // Closing the popup by any means is passed to the view model's close command.
        ViewModel.PopupCoachCloseCommand.Execute(null);
    }
    private void PopupMarker_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupMarkerCloseCommand.Execute(null);
    }
    private void Player_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
         // Ignores an empty selection and any item that is not a SportsBookingMemberObj; otherwise
         // the first added item becomes the selected player.
         if(e.AddedItems == null || e.AddedItems.Count == 0 || !(e.AddedItems[0] is SportsBookingMemberObj selectedItem))
         {
             return;
         }
        ViewModel.SelectedPlayer = selectedItem;
    }
    void Set_CoachDetail(object sender, Microsoft.Maui.Controls.ItemTappedEventArgs e)
    {               
        if (e.Item is SportsCoachMaster item)
        {
            var coach = item;
            ViewModel.SelectedCoach = coach;
            // The header keeps the coach id as a string, and then the coach popup is closed.
            ViewModel.BookingHdr.COACHID = coach.CoachId.ToString();
            ViewModel.PopupCoachCloseCommand.Execute(null);
        }

    }
    void Set_MarkerDetail(object sender, Microsoft.Maui.Controls.ItemTappedEventArgs e)
    {                
        if (e.Item is SportsMarkerMaster item)
        {
            var marker = item;
            ViewModel.SelectedMarker = marker;
            // The header keeps the marker id as a string, as with the coach, and then the marker
            // popup is closed.
            ViewModel.BookingHdr.MARKERID = marker.MarkerId.ToString();
            ViewModel.PopupMarkerCloseCommand.Execute(null);
        }
    }
}
