/*
 * Code-behind for a tee-time booking page. It binds a new TeeTimeNewBookingViewModel, adds a Reset
 * toolbar item, and passes list taps and popup closes to view-model commands. Each time the page
 * appears, it loads courses if none are loaded. It then reads a device ID from a stored cookie and
 * asks the club service whether the session was taken over elsewhere, sending the user to the
 * login page if so. After the OTP is checked, it asks the service again whether the slot is free
 * and, if it is, pushes the players page in ADD or PARTIALEDIT mode.
 */
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels.Golf;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeNewBooking : ContentPage
{
    /// <summary>
    /// Backing field for ViewModel. Once it is filled, it no longer follows later BindingContext
    /// changes.
    /// </summary>
    private TeeTimeNewBookingViewModel vm;
    /// <summary>
    /// Stops device-login checks from overlapping, since OnAppearing can fire again while the
    /// service call is still awaited.
    /// </summary>
    private bool IsCheckingStatus;
    /// <summary>
    /// Yields null when BindingContext is not this view-model type, and then keeps re-reading it on
    /// each access.
    /// </summary>
    private TeeTimeNewBookingViewModel ViewModel => vm ??= this.BindingContext as TeeTimeNewBookingViewModel;

    public TeeTimeNewBooking()
    {
        InitializeComponent();

        // Set before anything reads ViewModel, so the lazy getter caches this instance.
        this.BindingContext = new TeeTimeNewBookingViewModel();
        var addItem = new ToolbarItem
        {
            Text = "Reset",
            IconImageSource = ImageSource.FromFile("ic_reset.png"),
            Order = ToolbarItemOrder.Primary,
            Priority = 0
        };
        this.ToolbarItems.Add(addItem);
        // The handler matches on the Text "Reset", so renaming the item's Text breaks the reload.
        addItem.Clicked += OnToolBarItemClicked;

        // Changing the starter point clears dependent fields through ResetForm(1).
        StarterPointListView.SelectionChanged += StarterPoint_OnSelectionChanged;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Courses are fetched only when the list is empty, so returning to the page does not
        // refetch them. Reset forces a refetch.
        if (ViewModel.CourseList == null || ViewModel.CourseList.Count == 0)
        {
            ViewModel.LoadCourseListCommand.Execute(false);
        }

        // The course command is started without being awaited, so the login check runs alongside
        // it.
        await ValidateDeviceLogin();
    }

    protected async Task ValidateDeviceLogin()
    {
        if (IsCheckingStatus)
        {
            return;
        }

        // When offline, the whole check is skipped and the user stays on the page.
        if (this.isConnection())
        {
            try
            {
                IsCheckingStatus = true;

                string deviceID = string.Empty;
                // Matches the cookie key case-insensitively and takes the first match.
                var UserCookies = App.AccountDb.GetUserCookie().Where(x => x.key.ToLower() == "chs.rm.mod").FirstOrDefault();
                if (UserCookies != null && !string.IsNullOrEmpty(UserCookies.key))
                {
                    // Keeps only the first '&'-separated pair and takes its value after '='. For
                    // example, "k=ABC&x=1" gives "k=ABC", then ["k","ABC"], then deviceID "ABC".
                    string[] ckValues = UserCookies.Value.Split('&')[0].Split('=');
                    if (ckValues != null && ckValues.Length > 1)
                    {
                        deviceID = ckValues[1];
                    }
                }
                else
                {
                    // deviceID stays empty on this path, so the branch below also assigns the
                    // login page.
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }

                if (deviceID != null && !string.IsNullOrEmpty(deviceID))
                {
                    var result = await App.ClubService.CheckDeviceLogin(deviceID);
                    // Only the exact DataKey "1" logs the user out. Any other value, or a null
                    // result, leaves the session as it is.
                    if (result != null && !string.IsNullOrEmpty(result.DataKey) && result.DataKey == "1")
                    {
                        await this.DisplayAlert("Alert", "You are logged out of this device, as user has login from different device.\nLogin session of this device is deactivated!", "Ok");
                        // Local user data and stored credentials are removed before the main page
                        // is replaced with login.
                        App.AccountDb.DeleteUser();
                        App.UserAccount.DeleteCredentials();
                        Application.Current.MainPage = new NavigationPage(new LoginPage());
                        return;
                    }
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }

                return;
            }
            catch
            {
                // Any exception, including from the service call, is ignored and the page stays
                // shown.
                return;
            }
            finally
            {
                // Cleared on every exit path so the next appearance can check again.
                IsCheckingStatus = false;
            }
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void OnToolBarItemClicked(object sender, EventArgs e)
    {
        var item = (ToolbarItem)sender;
        if (item.Text == "Reset")
        {
            // Same reload call with false as in OnAppearing, but without the empty-list condition.
            ViewModel.LoadCourseListCommand.Execute(false);
        }
    }

    private void StarterPoint_OnSelectionChanged(object sender, Syncfusion.Maui.ListView.ItemSelectionChangedEventArgs e)
    {
        ViewModel.ResetForm(1);
    }

    public void BookingDate_Clicked(object sender, EventArgs e)
    {
        ViewModel.PoupDateOpenCommand.Execute(null);
    }

    public void Set_BookingDate(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        var selecteddate = e.DataItem as Models.TeeBookingDates;
        if (selecteddate is not null)
        {
            // The date is stored as a yyyy-MM-dd string, which is what CheckSlotAvailability later
            // receives.
            ViewModel.BookingDate = selecteddate.BookingDate.ToString("yyyy-MM-dd");
            ViewModel.BookingDay = selecteddate.BookingDay;
            ViewModel.PopupDateCloseCommand.Execute(null);
            // A date change calls ResetForm with 2, while a starter-point change calls it with 1.
            ViewModel.ResetForm(2);
        }
    }

    public async void Set_BookingTime(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        var selectedtime = e.DataItem as Models.TeeBookingSlotStatus;
        if (selectedtime is not null)
        {
            if (selectedtime.IsAvailable)
            {
                // Only available slots set BookingTime and close the slot popup.
                ViewModel.BookingTime = selectedtime.SLOT_TIME;
                ViewModel.PopupOnlineSlotCloseCommand.Execute(null);
            }
            else
            {
                var slistview = sender as Syncfusion.Maui.ListView.SfListView;
                // Clears the selection and whites out its background so an unavailable slot does
                // not look chosen.
                slistview.SelectedItem = null;
                slistview.SelectionBackground = Colors.White;

                if (selectedtime.IsPartialAvailable)
                {
                    // Remaining balls are the maximum minus those booked. For example, a maximum
                    // of 4 with 3 booked gives 1.
                    var CNT = selectedtime.MAX_PLAYER_PER_SLOT - selectedtime.TOTALSLOTBOOKED;
                    var RECORDTYPE = selectedtime.ACTIONN;
                    var userID = App.UserAccount.UserId;
                    var IsResult = await this.DisplayAlert("Partially Booked!", "Booked Balls:" + selectedtime.TOTALSLOTBOOKED.ToString() + "\nAvailable Balls:" + CNT.ToString() + "\nPlayer Details:\n" + selectedtime.PlayerList + "\n\nWould you like to make booking in this slot?", "Yes", "No");

                    if (IsResult == true)
                    {
                        // Runs only when the user answers Yes. Answering No leaves the form
                        // unchanged.
                        ViewModel.GetPartialBookingDetailsCommand.Execute(selectedtime);
                    }
                }
                else if (selectedtime.DETAILS.ToLower() == "booking in progress")
                {
                    // Matched case-insensitively against DETAILS. This branch is reached only when
                    // the slot is neither available nor partly available.
                    await this.DisplayAlert("Booking In Progress...", "Different user has blocked this slot, it is temporarily not available. Please try after some time!", "OK");
                }
                else
                {
                    // Any other unavailable slot just shows who holds it.
                    await this.DisplayAlert("Player Details!", selectedtime.PlayerList, "OK");
                }
            }
        }
    }

    private void PopupDate_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupDateCloseCommand.Execute(null);
    }

    private void PopupOnlineSlot_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupOnlineSlotCloseCommand.Execute(null);
    }

    private void PopupManualSlot_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupManualSlotCloseCommand.Execute(null);
    }

    private async void VerifyOtp_ClickedAsync(object sender, EventArgs e)
    {

        // Both flags guard against repeated taps while the checks and navigation are awaited, and
        // finally clears them.
        if (ViewModel.IsBusy)
        {
            return;
        }

        if (ViewModel.IsLoadingItems)
        {
            return;
        }

        try
        {
            ViewModel.IsBusy = true;
            ViewModel.IsLoadingItems = true;
            // Compares the entered OTP with the one held from the server response.
            if (ViewModel.Otp == ViewModel.OtpResponse.Otp)
            {
                if (!this.isConnection())
                {
                    await this.DisplayAlert("Alert", "Please check Internet connection!", "Ok");
                    return;
                }

                if (ViewModel.BookingType == "PARTIALEDIT")
                {
                    if (ViewModel.PartialBookingDet.Count > 0)
                    {
                        var userID = App.UserAccount.UserId;
                        // The first detail row serves as the header for course, starter point,
                        // date, slot and hole.
                        var BookingHdr = ViewModel.PartialBookingDet.FirstOrDefault();
                        if (BookingHdr != null && !string.IsNullOrEmpty(BookingHdr.BOOKINGNO))
                        {
                            // Any returned row means the slot is taken. The first row's
                            // BOOKINGTYPE picks the message: TEMP means temporarily blocked,
                            // anything else means booked.
                            var result = await App.ClubService.CheckSlotAvailability(BookingHdr.COURSEID, BookingHdr.STARTER_POINT, BookingHdr.BOOKINGDATE, BookingHdr.SLOT_TIME);
                            if (result != null && result.Any())
                            {
                                string slotMsg = "";
                                if (result[0].BOOKINGTYPE.ToUpper() == "TEMP")
                                {
                                    slotMsg = "Sorry, selected slot is temporarily blocked by user!";
                                }
                                else
                                {
                                    slotMsg = "Sorry, selected slot is booked by other member!";
                                }
                                await this.DisplayAlert("Slot is not available!", slotMsg, "Ok");
                                return;
                            }

                            foreach (TeeSlotBookingObj books in ViewModel.PartialBookingDet)
                            {
                                books.RECORDTYPE = "DET";
                                // Trimmed and case-insensitive. A row is editable only when the
                                // current user is its primary member and the row's friend is
                                // someone else. For example, primary "M1", user "m1 " and friend
                                // "F2" gives true, while friend "M1" gives false.
                                if (books.PRIMARYMCODE.Trim().ToUpper() == userID.Trim().ToUpper() && books.PRIMARYMCODE.Trim().ToUpper() != books.FRIENDID.Trim().ToUpper())
                                {
                                    books.IsPartialEditable = true;
                                }
                                else
                                {
                                    books.IsPartialEditable = false;
                                }
                            }
                            var courseId = BookingHdr.COURSEID;
                            var starter = BookingHdr.STARTER_POINT;
                            var bookingdate = BookingHdr.BOOKINGDATE;
                            var slot = BookingHdr.SLOT_TIME;
                            var holeNo = BookingHdr.HOLENO;
                            // The list whose RECORDTYPE and IsPartialEditable were just set is
                            // passed on to the players page.
                            await Application.Current.MainPage.Navigation.PushAsync(new TeeTimePlayers(courseId, holeNo, starter, bookingdate, slot, "PARTIALEDIT",ViewModel.PartialBookingDet));

                        }
                    }
                    else
                    {
                        await this.DisplayAlert("Record not found!", "Previous booking details not found.", "Ok");
                        return;
                    }
                }
                else
                {
                    // For a new booking, the page's current selections are checked instead of a
                    // stored booking.
                    var result = await App.ClubService.CheckSlotAvailability(ViewModel.CourseId, ViewModel.SelectedStarterPoint.DataDet, ViewModel.BookingDate, ViewModel.BookingTime);
                    if (result != null && result.Any())
                    {
                        string slotMsg = "";
                        if (result[0].BOOKINGTYPE.ToUpper() == "TEMP")
                        {
                            slotMsg = "Sorry, selected slot is temporarily blocked by user!";
                        }
                        else
                        {
                            slotMsg = "Sorry, selected slot is booked by other member!";
                        }
                        await this.DisplayAlert("Slot is not available!", slotMsg, "Ok");
                        return;
                    }

                    await Application.Current.MainPage.Navigation.PushAsync(new TeeTimePlayers(ViewModel.CourseId, ViewModel.SelectedHole.DataDet, ViewModel.SelectedStarterPoint.DataDet, ViewModel.BookingDate, ViewModel.BookingTime, "ADD", null));
                }
            }
            else
            {
                //Invalid OTP
                ViewModel.WrongOtpCnt++;
                await this.DisplayAlert("Alert", "Invalid OTP!", "Ok");
                // With the count starting at 0, the first two wrong entries keep the popup open.
                // The third makes the count 3, which closes the popup and resets the count.
                if (ViewModel.WrongOtpCnt > 2)
                {
                    ViewModel.WrongOtpCnt = 0;
                    ViewModel.PopupOtpCloseCommand.Execute(null);
                }
            }

            return;
        }
        catch
        {
            // Any failure, such as a null selection or a service error, ends in this generic
            // alert.
            await this.DisplayAlert("Alert", "Something went wrong. Please try again!", "Ok");
            return;
        }
        finally
        {
            ViewModel.IsBusy = false;
            ViewModel.IsLoadingItems = false;
        }
    }

    private void PopupOtp_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupOtpCloseCommand.Execute(null);
    }

    public bool isConnection()
    {
        // Only full Internet access counts. Constrained, local or unknown access returns false.
        NetworkAccess internetStatus = Connectivity.Current.NetworkAccess;
        if (internetStatus != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }
}
