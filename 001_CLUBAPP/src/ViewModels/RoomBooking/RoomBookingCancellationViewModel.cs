/*
 * Drives the cancellation screen for one room booking passed in at construction. The constructor
 * copies the member's card code, name and code from UserInfo into bindable properties, along with
 * a fixed club address and the booking's check-in and check-out days.
 * LoadCancelVerificationCommand asks the club service what a cancellation would cost and turns the
 * reply into IsCancelOk and CancelMsg. CancelBookingCommand sends the cancellation itself and, on
 * success, pops the page from the navigation stack. Both commands share IsBusy, so one is refused
 * while the other runs.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CLUBAPP.Views;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CLUBAPP.ViewModels.RoomBooking
{
    public class RoomBookingCancellationViewModel : BaseViewModel
    {
        #region Property Decleration
        private RoomBookingHistory selectedRoomBooking;
        private bool _IsCancelOk;
        private string _CancelMsg, _UserCardCode, _MemName, _Mcode, _ClubAddress;
        private DateTime _FromDate, _ToDate;

        public RoomBookingHistory SelectedRoomBooking
        {
            get { return selectedRoomBooking; }
            set { SetProperty(ref selectedRoomBooking, value); }
        }

        public bool IsCancelOk
        {
            get { return _IsCancelOk; }
            set { SetProperty(ref _IsCancelOk, value); }
        }

        public string CancelMsg
        {
            get { return _CancelMsg; }
            set { SetProperty(ref _CancelMsg, value); }
        }
        public string UserCardCode
        {
            get { return _UserCardCode; }
            set { SetProperty(ref _UserCardCode, value); }
        }

        public string MemName
        {
            get { return _MemName; }
            set { SetProperty(ref _MemName, value); }
        }

        public string Mcode
        {
            get { return _Mcode; }
            set { SetProperty(ref _Mcode, value); }
        }

        public string ClubAddress
        {
            get { return _ClubAddress; }
            set { SetProperty(ref _ClubAddress, value); }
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

        #endregion

        #region Command Variable Decleration
        private ICommand loadCancelVerificationCommand;
        private ICommand cancelBookingCommand;

        #endregion

        #region Constructor
        /// <summary>
        /// selectedRoomBooking must not be null, since its dates are read a few lines below.
        /// </summary>
        public RoomBookingCancellationViewModel(RoomBookingHistory selectedRoomBooking)
        {
            Title = "Cancel Booking";
            SelectedRoomBooking = selectedRoomBooking;
            UserCardCode = UserInfo.GetCardCode();
            MemName = UserInfo.GetUserName();
            Mcode = UserInfo.GetMcode();
            ClubAddress = "Northbridge Members Association";
            // .Date drops any time of day, so only the calendar day is bound.
            FromDate = Convert.ToDateTime(SelectedRoomBooking.CheckinDate).Date;
            ToDate = Convert.ToDateTime(SelectedRoomBooking.CheckOutDate).Date;
        }
        #endregion

        #region Properties
        public ICommand LoadCancelVerificationCommand
        {
            // The bool command parameter is accepted but not used; false is always passed on.
            get { return loadCancelVerificationCommand ?? (loadCancelVerificationCommand = new Command<bool>(async (f) => await ExecuteVerifyCancellation(false))); }
        }
        public ICommand CancelBookingCommand
        {
            get { return cancelBookingCommand ?? (cancelBookingCommand = new Command<bool>(async (f) => await ExecuteCancelBooking(false))); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false only when refused for being busy or offline; otherwise it returns true,
        /// whether or not the server accepted the cancellation.
        /// </summary>
        async Task<bool> ExecuteCancelBooking(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }
            try
            {
                IsBusy = true;

                var ThisKeyDesc = await App.ClubService.CancelRoomBooking(SelectedRoomBooking.BookingId);

                // The key is lower-cased and trimmed, so " Success " matches. The server's message
                // is awaited before the pop, so the user sees it while still on this page.
                if (ThisKeyDesc != null && ThisKeyDesc.DataKey.ToLower().Trim() == "success")
                {
                    await Shell.Current.DisplayAlert("Alert", ThisKeyDesc.DataDet, "OK");
                    // Goes back through the main page's navigation stack, leaving the previous
                    // page showing.
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", ThisKeyDesc.DataDet, "OK");
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Return value follows the same rule as ExecuteCancelBooking: false only when refused for
        /// being busy or offline.
        /// </summary>
        async Task<bool> ExecuteVerifyCancellation(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }
            try
            {
                IsBusy = true;

                var ThisRec = await App.ClubService.GetRoomCancellingDet(SelectedRoomBooking.BookingId);

                // MsgType is upper-cased and trimmed, so "ok" counts. Any other value leaves
                // IsCancelOk false and shows only the server's Msg.
                if (ThisRec != null && ThisRec.MsgType.ToUpper().Trim() == "OK")
                {
                    IsCancelOk = true;
                    // Three outcomes, each added on a new line after the server's Msg. With
                    // DeductPercent 20 and RefundAmt 800, the text ends "amount of Rs. 800 will be
                    // refunded.". With DeductPercent 20 and RefundAmt 0, it ends "charges are 20%
                    // of booking amount.". With DeductPercent 0, it says charges are not applied.
                    if (ThisRec.DeductPercent > 0)
                    {
                        if (ThisRec.RefundAmt > 0)
                            CancelMsg = ThisRec.Msg + "\nCancellation charges are applied, amount of Rs. " + Convert.ToString(ThisRec.RefundAmt) + " will be refunded.";
                        else
                            CancelMsg = ThisRec.Msg + "\nCancellation charges are " + ThisRec.DeductPercent.ToString() + "% of booking amount.";
                    }
                    else
                        CancelMsg = ThisRec.Msg + "\nCancellation charges are not applied";
                }
                else
                {
                    IsCancelOk = false;
                    CancelMsg = ThisRec.Msg;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }
        public bool isConnection()
        {
            // Only NetworkAccess.Internet counts as online; every other access level fails the
            // check.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;
            return true;
        }
        #endregion 
    }
}
