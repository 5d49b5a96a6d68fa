/*
 * Backs a screen that lists the signed-in user's past sports bookings and lets them cancel one.
 * The load command fetches the history from the club service and replaces the bound collection.
 * The cancel command asks the user to confirm, calls the service, and on success runs the load
 * again. IsBusy covers loading and IsLoadingItems covers cancelling, and each keeps an inverted
 * twin for binding. Cancel refuses to start while either flag is set, but load checks only IsBusy.
 * Failures are reported through alert dialogs rather than thrown to the caller.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CLUBAPP.Models;
using CLUBAPP.Models.SportsBooking;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels.SportsBooking
{
    public class SportsBookingHistoryViewModel : BaseViewModelNew
    {
        /// <summary>
        /// Setting IsBusy also updates IsNotBusy, so views can bind to either one; the two stay
        /// consistent only when code sets the property rather than the field.
        /// </summary>
        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
        }

        bool isNotBusy = true;
        public bool IsNotBusy
        {
            get { return isNotBusy; }
            set { isNotBusy = value; NotifyPropertyChanged("IsNotBusy"); }
        }

        /// <summary>
        /// Set only around the cancel call, so CancelTeeTimeBookingAsync can reject a second cancel
        /// tapped while one is in flight.
        /// </summary>
        bool isLoadingItems = false;
        public bool IsLoadingItems
        {
            get { return isLoadingItems; }
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");
            }
        }

        bool isNotLoadingItems = true;
        public bool IsNotLoadingItems
        {
            get { return isNotLoadingItems; }
            set { isNotLoadingItems = value; NotifyPropertyChanged("IsNotLoadingItems"); }
        }

        ObservableCollection<SportsBookingHistoryList> bookingHistory = null;
        public ObservableCollection<SportsBookingHistoryList> BookingHistory
        {
            get { return bookingHistory; }
            set
            {
                // Skipping the same reference avoids a redundant notification; each load assigns a
                // fresh collection, so the list is rebound rather than edited in place.
                if (bookingHistory == value)
                {
                    return;
                }

                bookingHistory = value;
                NotifyPropertyChanged(nameof(BookingHistory));
            }
        }

        Command loadPreviousBookingsCommand = null;
        public Command LoadPreviousBookingsCommand
        {
            get
            {
                // Created on first access; the bool argument passed to Execute is ignored, and the
                // load always runs with force set to false.
                return loadPreviousBookingsCommand ?? (loadPreviousBookingsCommand = new Command<bool>(async (f) => await ExecuteGetExistingBookingsAsync(false)));
            }
        }

        Command cancelBookingCommand = null;
        public Command CancelBookingCommand
        {
            get
            {
                return cancelBookingCommand ?? (cancelBookingCommand = new Command(CancelTeeTimeBookingAsync));
            }
        }

        public SportsBookingHistoryViewModel()
        {
            BookingHistory = new ObservableCollection<SportsBookingHistoryList>();
        }

        /// <summary>
        /// Returns true only when at least one booking was loaded; every other outcome shows an
        /// alert and returns false. The IsBusy guard drops a call made while an earlier load is
        /// still running.
        /// </summary>
        async Task<bool> ExecuteGetExistingBookingsAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try // Fetching booking details
            {
                IsBusy = true;
                var UserId = App.UserAccount.UserId;

                var dataFromServer = await App.ClubService.GetSportsBookingHistory(UserId);

                // If the service returns null, the collection constructor throws
                // ArgumentNullException, which the catch below reports as a connection issue.
                BookingHistory = new ObservableCollection<SportsBookingHistoryList>(dataFromServer);

                if (BookingHistory == null ||  BookingHistory.Count == 0)
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Previous bookings does not exist or server may not be reachable at this time!", "OK");
                    return false;
                }

            }
            catch(Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue!", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // Cleared in finally, so the empty-result return or an exception cannot leave the
                // view stuck busy.
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// async void because it is the Command's handler, so service errors are caught and shown
        /// here instead of being rethrown.
        /// </summary>
        async void CancelTeeTimeBookingAsync(object obj)
        {

            if (IsBusy)
            {
                return;
            }

            if (IsLoadingItems)
            {
                return;
            }

            var selectedItem = obj as SportsBookingHistoryList;

            if (selectedItem == null)
            {
                return;
            }

            try
            {

                var bookingNo = selectedItem.BOOKINGNO.ToString();
                var sportId = selectedItem.SPORTID;
                var UserId = App.UserAccount.UserId;

                // A booking with no number or with a sport id of zero or less is ignored silently,
                // before any confirmation is shown.
                if(string.IsNullOrEmpty(bookingNo) || sportId <= 0)
                {
                    return;
                }

                var result = await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to cancel booking?", "Yes", "No");

                if (!result)
                {
                    return;
                }

                // Connectivity is checked only after the user confirms, so the confirmation dialog
                // still appears when the device is offline.
                if (!isConnection())
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    return;
                }

                // Set just before the server call and reset in finally, so the guard above covers
                // exactly the round trip.
                IsLoadingItems = true;

                var dataFromServer = await App.ClubService.CancelSportsBooking(bookingNo, UserId, sportId);

                if (dataFromServer != null && !string.IsNullOrEmpty(dataFromServer.DataKey))
                {
                    // Only the exact lowercase key "success" triggers a refresh; any other
                    // non-empty key is shown as the alert title, with DataDet as the message.
                    if (dataFromServer.DataKey == "success")
                    {
                        await Shell.Current.DisplayAlert(dataFromServer.DataKey, dataFromServer.DataDet, "OK");

                        // Execute starts the reload without awaiting it, so the finally below can
                        // clear IsLoadingItems while the refreshed list is still being fetched.
                        LoadPreviousBookingsCommand.Execute(false);
                    }
                    else
                        await Shell.Current.DisplayAlert(dataFromServer.DataKey, dataFromServer.DataDet, "OK");
                }
                else
                {
                    await Shell.Current.DisplayAlert("Communication Issue", "There was some issue while communicating with server!", "OK");
                    return;
                }

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }


        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected; constrained, local-only, unknown or no
        /// access is treated as offline.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            else
                return true;
        }

    }
}
