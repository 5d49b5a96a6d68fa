/*
 * Backs a room booking screen. Dates, guest fields and counters are held as bindable properties.
 * It loads a room status list from App.ClubService for the chosen guest type and date range, and
 * sends a member request through the same service. The constructor and ResetRequestModel set the
 * same defaults; ResetRequestModel then fires LoadRoomStatusCommand and builds a fresh
 * MemberRequest from UserInfo. Both async paths return early while IsBusy is set, and network work
 * only starts after a connectivity check.
 */
using System.Net.Mail;
using System.Net.NetworkInformation;
using NLog;
using System.Windows.Input;
using CLUBAPP.Data;
using CLUBAPP.Models;
using MvvmHelpers.Commands;
using MvvmHelpers;
using CLUBAPP.Helpers;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels
{
    public class RoomBookingModelView : BaseViewModel
    {
        /// <summary>
        /// Bound by the view; each load swaps the whole contents with ReplaceRange rather than
        /// adding items.
        /// </summary>
        public ObservableRangeCollection<RoomStatusRate> RoomStatusList { get; } = new ObservableRangeCollection<RoomStatusRate>();

        private bool _NotSendingRequest;
        private bool _SendingRequest;
        private string _UserCardCode;
        private bool _GuestBooking;
        private string _GuestTypeCode;
        private string _GuestName;
        private string _GuestCity;
        private string _GuestCellNo;
        private string _RoomTypeCode;
        private Int32 _TotBookedRooms;
        private Int32 _TotRoomsAvailable;
        private DateTime _FromDate;
        private DateTime _ToDate;
        private DateTime _TodaysDate;
        private DateTime _MaxDate;
        /// <summary>
        /// Replaced with a new object on every reset, so anything holding the old instance no
        /// longer sees the form.
        /// </summary>
        private MemberRequest memRequest;

        /// <summary>
        /// Sets the defaults: FromDate is today's local date with no time part, ToDate is the next
        /// day and MaxDate is six months after today.
        /// </summary>
        public RoomBookingModelView()
        {
            this.Title = "Room Booking";
            this.GuestBooking = false;
            this.GuestTypeCode = "MEM";
            TodaysDate = System.DateTime.Now.Date;
            MaxDate = TodaysDate.AddMonths(6);
            this.ToDate = TodaysDate.AddDays(1);
            this.FromDate = TodaysDate;
            this.RoomTypeCode = "";
            this.TotBookedRooms = 0;
            this.TotRoomsAvailable = 0;
            this.UserCardCode = UserInfo.GetCardCode();

            // Set before ResetRequestModel so the view starts in the not-sending state.
            NotSendingRequest = true;

            // Repeats the defaults above, starts the first room status load and creates the
            // request model.
            ResetRequestModel();
        }

        public bool NotSendingRequest
        {
            get => _NotSendingRequest;
            set => SetProperty(ref _NotSendingRequest, value);
        }

        public bool SendingRequest
        {
            get => _SendingRequest;
            // Keeps NotSendingRequest as the inverse of SendingRequest, so the view can bind
            // either flag.
            set
            {
                SetProperty(ref _SendingRequest, value);
                if (_SendingRequest == true)
                    NotSendingRequest = false;
                else
                    NotSendingRequest = true;
            }

        }
        public string UserCardCode
        {
            get => _UserCardCode;
            set => SetProperty(ref _UserCardCode, value);
        }
        public bool GuestBooking
        {
            get => _GuestBooking;
            set => SetProperty(ref _GuestBooking, value);
        }
        public string GuestTypeCode
        {
            get => _GuestTypeCode;
            set => SetProperty(ref _GuestTypeCode, value);
        }
        public string GuestName
        {
            get => _GuestName;
            set => SetProperty(ref _GuestName, value);
        }
        public string GuestCity
        {
            get => _GuestCity;
            set => SetProperty(ref _GuestCity, value);
        }
        public string GuestCellNo
        {
            get => _GuestCellNo;
            set => SetProperty(ref _GuestCellNo, value);
        }
        public string RoomTypeCode
        {
            get => _RoomTypeCode;
            set => SetProperty(ref _RoomTypeCode, value);
        }
        public Int32 TotBookedRooms
        {
            get => _TotBookedRooms;
            set => SetProperty(ref _TotBookedRooms, value);
        }

        public Int32 TotRoomsAvailable
        {
            get => _TotRoomsAvailable;
            set => SetProperty(ref _TotRoomsAvailable, value);
        }

        public DateTime FromDate
        {
            get => _FromDate;
            set => SetProperty(ref _FromDate, value);
        }

        public DateTime ToDate
        {
            get => _ToDate;
            set => SetProperty(ref _ToDate, value);
        }

        public DateTime TodaysDate
        {
            get => _TodaysDate;
            set => SetProperty(ref _TodaysDate, value);
        }

        public DateTime MaxDate
        {
            get => _MaxDate;
            set => SetProperty(ref _MaxDate, value);
        }

        public MemberRequest MemRequest
        {
            get => memRequest;
            set => SetProperty(ref memRequest, value);
        }

        ICommand loadRoomStatusCommand;
        /// <summary>
        /// Created on first access. The bool command parameter is ignored, and
        /// ExecuteLoadRoomStatusDetail runs with force left false.
        /// </summary>
        public ICommand LoadRoomStatusCommand => loadRoomStatusCommand ?? (loadRoomStatusCommand = new Microsoft.Maui.Controls.Command<bool>(async (f) => await ExecuteLoadRoomStatusDetail()));

        Microsoft.Maui.Controls.Command sendRoomBookingRequest;
        /// <summary>
        /// Wraps SubmitRoomBookingRequest, which receives the command parameter and ignores it.
        /// </summary>
        public Microsoft.Maui.Controls.Command SendRoomBookingRequest => sendRoomBookingRequest ?? (sendRoomBookingRequest = new Microsoft.Maui.Controls.Command(SubmitRoomBookingRequest));

        /// <summary>
        /// Returns false when already busy or offline. Otherwise it returns true, even when the
        /// service throws, because the catch block is empty.
        /// </summary>
        async Task<bool> ExecuteLoadRoomStatusDetail(bool force = false)
        {
            if (IsBusy) return false;

            if (!isConnection())
            {
                await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                // Dates are sent as yyyy-MM-dd strings, so only the date part of FromDate and
                // ToDate reaches the service.
                RoomStatusList.ReplaceRange(await App.ClubService.GetRoomStatusDet(GuestTypeCode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));
                // Replaces the device date with the server date and recomputes MaxDate from it.
                // This is skipped if the room status call throws.
                TodaysDate = await App.ClubService.GetServerDate();
                MaxDate = TodaysDate.AddMonths(6);
            }
            catch (Exception ) { }
        finally { IsBusy = false; }

            return true;
        }

        /// <summary>
        /// async void because Command needs a void handler. All exceptions are caught inside and
        /// shown as an alert.
        /// </summary>
        private async void SubmitRoomBookingRequest(object fb)
        {
            if (IsBusy)
                return;

            // Together with IsBusy, this stops a second tap from sending a duplicate request while
            // one is in flight.
            if (SendingRequest == true)
                return;

            try
            {
                // The message is checked before connectivity. A null MemRequest would throw here
                // and surface through the catch.
                if (string.IsNullOrEmpty(MemRequest.Msg))
                {
                    await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Alert", "Room booking message is required!", "OK");
                    return;
                }

                if (isConnection())
                {
                    IsBusy = true;
                    SendingRequest = true;
                    MemRequest.RequestType = "Room Booking";

                    // For Mname X and Mcode M01 this gives "Room booking request sent by X[M01]".
                    MemRequest.Sub = $"Room booking request sent by " + MemRequest.Mname + "[" + MemRequest.Mcode + "]";
                    // The empty branch cannot be reached here because of the earlier check. A
                    // message like " Need room's AC " becomes "Need rooms AC".
                    if (string.IsNullOrEmpty(MemRequest.Msg))
                        MemRequest.Msg = "";
                    else
                        MemRequest.Msg = MemRequest.Msg.Replace("'", "").Trim();

                    var op = await App.ClubService.SendMemberRequest(MemRequest);
                    // The reply is compared case-insensitively with "ok"; a null reply throws into
                    // the catch.
                    if (op.ToLower() == "ok")
                    {
                        await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Alert", "Booking Request sent successfully!", "OK");
                        // Resets only on success, so after a failure the typed message stays for a
                        // retry. IsBusy is still true at this point, so the load started by the
                        // reset returns at once without refreshing the list.
                        ResetRequestModel();
                    }
                    else
                        await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Alert", "Failed to connect, please try again!", "OK");
                }
                else
                    await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            }
            catch (Exception ex)
            {
                await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            }
            finally { IsBusy = false; SendingRequest = false; }
            
        }

        /// <summary>
        /// Restores the defaults and replaces MemRequest. The constructor calls it once, and it
        /// runs again after each successful send.
        /// </summary>
        private void ResetRequestModel()
        {
            this.GuestBooking = false;
            this.GuestTypeCode = "MEM";
            TodaysDate = System.DateTime.Now.Date;
            MaxDate = TodaysDate.AddMonths(6);
            this.ToDate = TodaysDate.AddDays(1);
            this.FromDate = TodaysDate;
            this.RoomTypeCode = "";
            this.TotBookedRooms = 0;
            this.TotRoomsAvailable = 0;
            this.UserCardCode = UserInfo.GetCardCode();

            // Execute starts the async load without awaiting it, so the request model below is
            // built before the room status list arrives.
            this.LoadRoomStatusCommand.Execute(false);

            MemRequest = new MemberRequest();

            MemRequest.Mcode = UserInfo.GetMcode();
            MemRequest.Mname = UserInfo.GetUserName();
            MemRequest.RequestType = "Room Booking";
            // The dates are copied once. Later changes to FromDate or ToDate are not written into
            // MemRequest here.
            MemRequest.FromDate = this.FromDate;
            MemRequest.ToDate = this.ToDate;
            MemRequest.NoOfRooms = 0;
            MemRequest.TotPax = 0;
            MemRequest.Msg = String.Empty;
            MemRequest.Sub = String.Empty;
        }

        /// <summary>
        /// Returns true only for NetworkAccess.Internet; ConstrainedInternet, Local, None and
        /// Unknown all count as offline.
        /// </summary>
        public bool isConnection()
        {
            var internet = Connectivity.Current.NetworkAccess;
            if (internet != NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
    }
}
