/*
 * Prepares a read-only details view for one room booking, with no commands or service calls. The
 * constructor copies into bindable properties the member details from UserInfo, a fixed club
 * address string and the booking's check-in and check-out days. It then maps the booking's status
 * to a label and to the IsCancelled flag.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Services;
using MvvmHelpers;
using System;

namespace CLUBAPP.ViewModels.RoomBooking
{
    public class RoomBookingInfoViewModel : BaseViewModel
    {
        #region Property Decleration
        private RoomBookingHistory selectedRoomBooking;
        private bool _IsCancelled;
        private string _UserCardCode, _MemName, _Mcode, _ClubAddress, _BookingStatusText;
        private DateTime _FromDate, _ToDate;

        public RoomBookingHistory SelectedRoomBooking
        {
            get { return selectedRoomBooking; }
            set { SetProperty(ref selectedRoomBooking, value); }
        }

        public bool IsCancelled
        {
            get { return _IsCancelled; }
            set { SetProperty(ref _IsCancelled, value); }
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

        public string BookingStatusText
        {
            get { return _BookingStatusText; }
            set { SetProperty(ref _BookingStatusText, value); }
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

        #region Constructor
        /// <summary>
        /// selectedRoomBooking and its BookingStatus must both be non-null, since both are
        /// dereferenced here.
        /// </summary>
        public RoomBookingInfoViewModel(RoomBookingHistory selectedRoomBooking)
        {
            Title = "Booking Details";
            SelectedRoomBooking = selectedRoomBooking;
            UserCardCode = UserInfo.GetCardCode();
            MemName = UserInfo.GetUserName();
            Mcode = UserInfo.GetMcode();
            ClubAddress = "Northbridge Members Association";
            // .Date keeps only the calendar day, dropping any time portion.
            FromDate = Convert.ToDateTime(SelectedRoomBooking.CheckinDate).Date;
            ToDate = Convert.ToDateTime(SelectedRoomBooking.CheckOutDate).Date;
            // Status is upper-cased and trimmed, so "Cancelled" or " cancelled" both match. Every
            // other value, such as "Confirmed", is labelled "Booking Completed" with IsCancelled
            // false.
            if (SelectedRoomBooking.BookingStatus.ToUpper().Trim() == "CANCELLED")
            {
                BookingStatusText = "Booking Cancelled";
                IsCancelled = true;
            }
            else
            {
                BookingStatusText = "Booking Completed";
                IsCancelled = false;
            }
        }
        #endregion
    }
}
