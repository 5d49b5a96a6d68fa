/*
 * Backs a table-booking history screen: it loads the signed-in member's bookings from the club
 * service into a bindable list, and it can cancel the booking held in BookingDet using the text
 * typed into Reason. Both operations are reached through commands that build their async handler
 * on first access. Both share IsBusy, so a call is turned away while that flag is set. The
 * constructor starts the switches at list shown, reason hidden and not cancelled; a successful
 * cancel returns them to that shape with CancellationFlag raised.
 */
using CLUBAPP.Models.OldTableBooking;
using CLUBAPP.Services;
using CLUBAPP.Views;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CLUBAPP.ViewModels.OldTableBooking
{
    public class TableBookingHistoryViewModel: BaseViewModel
    {
        #region Property Decleration
        TableBookingDetail _BookingDet;
        string _Reason;
        bool _ReasonDisplay, _ListDisplay, _CancellationFlag;

        /// <summary>
        /// Filled by each load; ReplaceRange swaps the whole contents and raises a single change
        /// notification instead of one per item.
        /// </summary>
        public ObservableRangeCollection<TableBookingDetail> BookingHistory { get; }
            = new ObservableRangeCollection<TableBookingDetail>();

        public TableBookingDetail BookingDet
        {
            get { return _BookingDet; }
            set { SetProperty(ref _BookingDet, value); }
        }
        public string Reason
        {
            get { return _Reason; }
            set { SetProperty(ref _Reason, value); }
        }
        public bool ReasonDisplay
        {
            get { return _ReasonDisplay; }
            set { SetProperty(ref _ReasonDisplay, value); }
        }
        public bool ListDisplay
        {
            get { return _ListDisplay; }
            set { SetProperty(ref _ListDisplay, value); }
        }

        public bool CancellationFlag
        {
            get { return _CancellationFlag; }
            set { SetProperty(ref _CancellationFlag, value); }
        }
        #endregion

        #region Command Variable Decleration
        ICommand forceRefreshCommand, loadEventsCommand, cancelBookingCommand;

        #endregion

        #region Constructor
        public TableBookingHistoryViewModel()
        {
            Title = "My Bookings";
            ListDisplay = true;
            ReasonDisplay = false;
            CancellationFlag = false;
            // Starts with an empty detail rather than null, so ExecuteCancelBookingAsync can read
            // BookingNo before a booking is chosen; a null or empty number is then rejected by its
            // validation.
            BookingDet = new TableBookingDetail();
        }
        #endregion

        #region Properties
        public ICommand ForceRefreshCommand
        {
            // Always asks for a forced load; the button or gesture needs no parameter.
            get { return forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync())); }
        }
        private async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadBookingsAsync(true);
        }

        public ICommand LoadEventsCommand
        {
            // The bound command parameter is forwarded as the force flag.
            get { return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadBookingsAsync(f))); }
        }
        public ICommand CancelBookingCommand
        {
            get { return cancelBookingCommand ?? (cancelBookingCommand = new Command(async () => await(ExecuteCancelBookingAsync()))); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false when no load was attempted (already busy or offline) and true otherwise,
        /// including when the service call threw and its message was shown. The list keeps its old
        /// contents on failure because ReplaceRange only runs after the await succeeds.
        /// </summary>
        async Task<bool> ExecuteLoadBookingsAsync(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert!", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;

                var _userid = App.UserAccount.UserId;
                BookingHistory.ReplaceRange( await App.ClubService.GetMemberTableBookingListOld(_userid));
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Alert!", ex.Message,"OK");
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order: booking number, reason, then connectivity. Each failure shows its
        /// own alert and returns before IsBusy is set.
        /// </summary>
        async public Task ExecuteCancelBookingAsync()
        {
            if (IsBusy)
                return;
            try
            {
                // Cleared first so it reads true only after this attempt succeeds; every failure
                // path leaves it false.
                CancellationFlag = false;

                var _bookingno = BookingDet.BookingNo;
                if (_bookingno == null || string.IsNullOrEmpty(_bookingno))
                {
                    await Shell.Current.DisplayAlert("Alert!", "Booking detail is not valid!", "OK");
                    return;
                }

                if (Reason == null || string.IsNullOrEmpty(Reason))
                {
                    await Shell.Current.DisplayAlert("Alert!", "Please provide a valid reason!", "OK");
                    return;
                }

                if (!isConnection())
                {
                    await Shell.Current.DisplayAlert("Alert!", "Please check Internet connection!", "OK");
                    return;
                }

                IsBusy = true;
                Models.KeyDescDetails apiResult = new Models.KeyDescDetails();
                TableBookingHdrApp RequestData = new TableBookingHdrApp();
                RequestData.CanceledBy= App.UserAccount.UserId;
                // int.Parse throws FormatException for a non-numeric booking number; the catch
                // below shows that as an Error alert.
                RequestData.BookingNo = int.Parse(_bookingno);
                RequestData.CancelRemarks= Reason;
                apiResult = await App.ClubService.TableBookingCancellationOld(RequestData);
                if (apiResult != null)
                {
                    // Compared in lower case, so "Success" or "SUCCESS" also count; any other key
                    // shows the server's DataDet text instead.
                    if (apiResult.DataKey.ToLower() == "success")
                    {
                        ListDisplay = true;
                        ReasonDisplay = false;
                        CancellationFlag = true;
                        await Shell.Current.DisplayAlert("Success", apiResult.DataDet, "OK");
                        return;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert!", apiResult.DataDet, "OK");
                        return;
                    }
                }
                // Reached only when the service returned null.
                await Shell.Current.DisplayAlert("Alert!", "Server is not reachable, please try again!", "OK");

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
        public bool isConnection()
        {
            // Only full internet access counts; Local, ConstrainedInternet, None and Unknown are
            // all treated as offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;
            return true;
        }
        #endregion
    }
}
