using System;
using System.Collections.Generic;
using MvvmHelpers;
using Newtonsoft.Json;

namespace CLUBAPP.Models
{
    /// <summary>
    /// A key and its text. Most service calls answer with one (DataKey "success" or an error code,
    /// DataDet the message), and lists of them fill pickers. ClubAppDB also keeps the home page's
    /// slide images in a table of this type; the table is cleared and refilled, so it needs no key.
    /// </summary>
    public class KeyDescDetails
    {
        public string DataKey { get; set; }
        public string DataDet { get; set; }
    }

    /// <summary>
    /// One club contact, kept in ClubAppDB (the table is cleared and refilled) and shown as a phone
    /// sub-menu "DepartMent,PersonName".
    /// </summary>
    public class ClubContactDetails
    {
        public string ContactType { get; set; }
        public string DepartMent { get; set; }
        public string PersonName { get; set; }
        public string ContactNo1 { get; set; }
    }

    /// <summary>
    /// The member's e-mail verification state, kept in ClubAppDB as a single row. sqlite-net needs
    /// at least one column to create the table; these are the fields the home page shows for it.
    /// </summary>
    public class EmailVerification
    {
        public string PrimaryEmail { get; set; }
        public bool EmailIsNotVerified { get; set; }
        public int GraceDays { get; set; }
    }

    /// <summary>
    /// A club document or waiting list; DocumentLink is the URL that opens it.
    /// </summary>
    public class ClubDocs
    {
        public int AutoId { get; set; }
        public string DocumentType { get; set; }
        public string DocumentLink { get; set; }
    }

    /// <summary>
    /// A club or sports facility; Det is HTML text, FacilityImage an image URL.
    /// </summary>
    public class ClubFacility
    {
        public string ID { get; set; }
        public string Header { get; set; }
        public string Det { get; set; }
        public string FacilityImage { get; set; }
    }

    /// <summary>
    /// A food menu shown as an image.
    /// </summary>
    public class ClubFoodMenuApp
    {
        public string Header { get; set; }
        public string MenuImage { get; set; }
    }

    /// <summary>
    /// A food menu kept as a PDF document; DocumentLink is the URL the viewer opens (as for
    /// ClubDocs).
    /// </summary>
    public class ClubFoodMenuAppDoc
    {
        public string DocumentType { get; set; }
        public string DocumentLink { get; set; }
    }

    /// <summary>
    /// A newsletter; ThumbImage is shown in the list and DocumentLink opens it.
    /// </summary>
    public class ClubNewsLetterApp
    {
        public string DocumentType { get; set; }
        public string DocumentLink { get; set; }
        public string ThumbImage { get; set; }
    }

    /// <summary>
    /// An offer. FrmDt and ToDt may be missing; such offers are grouped under "Not Announced"
    /// (OfferExtensions) and sorted after the dated ones.
    /// </summary>
    public class ClubOffersApp
    {
        public string Header { get; set; }
        public string Msg { get; set; }
        public string OfferImage { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public DateTime? FrmDt { get; set; }
        public DateTime? ToDt { get; set; }

        [JsonIgnore]
        public DateTime StartTimeOrderBy => FrmDt ?? DateTime.MaxValue;
    }

    /// <summary>
    /// One club event in the events list; FrmDt and ToDt are its start and end (EventsViewModel
    /// splits upcoming from past events by ToDt).
    /// </summary>
    public class ClubEventList
    {
        public string ID { get; set; }
        public string Header { get; set; }
        public DateTime? FrmDt { get; set; }
        public DateTime? ToDt { get; set; }
    }

    /// <summary>
    /// One event's detail page; Msg is HTML text, EventImage an image URL.
    /// </summary>
    public class ClubEventDet
    {
        public string Header { get; set; }
        public string Msg { get; set; }
        public string EventImage { get; set; }
        public string CombinedDates { get; set; }
        public string CombinedTimes { get; set; }
    }

    /// <summary>
    /// An event of the home page's combined event list. BookFlag shows the message and the book
    /// button, DetailFlag the header and the details button.
    /// </summary>
    public class ClubEventCombinedList
    {
        public string Header { get; set; }
        public string Msg { get; set; }
        public DateTime? FrmDt { get; set; }
        public DateTime? ToDt { get; set; }
        public bool BookFlag { get; set; }
        public bool DetailFlag { get; set; }
    }

    /// <summary>
    /// An affiliated club with its address and contacts.
    /// </summary>
    public class AffiliatedClub
    {
        public string ClubName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Country { get; set; }
        public string Phone1 { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
    }

    /// <summary>
    /// A committee member; Seq gives the order in the list and DesignationSort the group it is
    /// listed under. MemberImage is an image URL.
    /// </summary>
    public class CommitteeMember
    {
        public int Seq { get; set; }
        public string DesignationSort { get; set; }
        public string Designation { get; set; }
        public string Mname { get; set; }
        public string CellNo { get; set; }
        public string Email { get; set; }
        public string MemberImage { get; set; }
    }

    /// <summary>
    /// A club staff contact shown on the home page.
    /// </summary>
    public class ClubStaffsContactApp
    {
        public string DepartMent { get; set; }
        public string PersonName { get; set; }
        public string ContactNo1 { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// A notice board announcement; CombinedDates is the period as display text.
    /// </summary>
    public class Announcements
    {
        public string Msg { get; set; }
        public string CombinedDates { get; set; }
    }

    /// <summary>
    /// One card of the home page carousel: either the member's own details (IsUserDetails) or an
    /// announcement (IsAnnounceMentDetails, DataDet the shortened text).
    /// </summary>
    public class HomeAnnouncementsList
    {
        public bool IsUserDetails { get; set; }
        public bool IsAnnounceMentDetails { get; set; }
        public string DataKey { get; set; }
        public string DataDet { get; set; }
        public string MemCode { get; set; }
    }

    /// <summary>
    /// A notification kept on the server. AddDateTime is date text (NotificationExtensions parses
    /// it); DataForm names the job it belongs to (e.g. "FOODORDER") and DataId that job's record.
    /// </summary>
    public class AppNotificationModel
    {
        public int AutoId { get; set; }
        public string Header { get; set; }
        public string Msg { get; set; }
        public string AddDateTime { get; set; }
        public string DataForm { get; set; }
        public string DataId { get; set; }
    }

    /// <summary>
    /// The device's push registration sent to the server.
    /// </summary>
    public class AudienceRegister
    {
        public string RegId { get; set; }
        public string AudienceCode { get; set; }
        public string DevicePlatform { get; set; }
        public string PrimaryTag { get; set; }
    }

    /// <summary>
    /// The app version a store offers.
    /// </summary>
    public class AppVersion
    {
        public string VersionNo { get; set; }
    }

    /// <summary>
    /// A member's feedback message.
    /// </summary>
    public class UserFeedBack
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string Msg { get; set; }
    }

    /// <summary>
    /// One row of a menu page. A "PageMenu" row opens MenuId's page; a row with SubMenu entries
    /// opens and closes them (the view model flips IsSubMenuVisible and reports the row as changed,
    /// so the row is drawn again with the other arrow).
    /// </summary>
    public class ListMenuModel
    {
        /// <summary>
        /// Height of one sub-menu row, used to size the opened sub-menu list.
        /// </summary>
        const int SubMenuRowHeight = 50;

        public string MenuId { get; set; }
        public string MenuType { get; set; }
        public string MenuText { get; set; }
        public string MenuIcon { get; set; }
        public string MenuUri { get; set; }
        public bool IsSubMenuVisible { get; set; }
        public ObservableRangeCollection<ListSubMenu> SubMenu { get; set; }

        [JsonIgnore]
        public string ArrowIconSource => IsSubMenuVisible ? "ic_uparrow.png" : "ic_downarrow.png";

        [JsonIgnore]
        public int SubMenuRowHeightRequest => (SubMenu?.Count ?? 0) * SubMenuRowHeight;

        [JsonIgnore]
        public int ChildrenRowHeightRequest => SubMenuRowHeightRequest;
    }

    /// <summary>
    /// One sub-menu row; a "PhoneMenu" row dials SubMenuValue, any other mails it.
    /// </summary>
    public class ListSubMenu
    {
        public string MenuType { get; set; }
        public string SubMenuText { get; set; }
        public string SubMenuValue { get; set; }

        [JsonIgnore]
        public string SubMenuIcon => MenuType == "PhoneMenu" ? "ic_phone.png" : "ic_email.png";
    }

    /// <summary>
    /// The charge for delivering a food order to a pin code.
    /// </summary>
    public class FoodDeliveryCharge
    {
        public double DeliveryCharge { get; set; }
    }

    /// <summary>
    /// The charges for cancelling a food order; nothing reads a field of it yet.
    /// </summary>
    public class OrderCancellationCharge
    {
    }

    /// <summary>
    /// A tile of the old home grid; nothing reads a field of it yet.
    /// </summary>
    public class HomeGridModel
    {
    }

    /// <summary>
    /// One dish of the club's daily food menu; ItemGroupSort is the group it is listed under.
    /// </summary>
    public class FoodMenuItem
    {
        public string Name { get; set; }
        public string ItemGroupSort { get; set; }
        public string ItemImage { get; set; }
        public bool IsVeg { get; set; }
        public bool IsNonVeg { get; set; }
        public bool HasServeTime { get; set; }
        public string ServingTime { get; set; }
    }

    /// <summary>
    /// One day's food menu: its sessions (the active one has ActiveYn "Y") and the active
    /// session's items.
    /// </summary>
    public class FoodMenuSessionsDate
    {
        public List<FoodOrder.FoodOrderSession> sessions { get; set; }
        public List<FoodMenuItem> activesesitems { get; set; }
    }

    /// <summary>
    /// The member's relation on the account ("SELF" for the member, else a dependent), kept in
    /// ClubAppDB as a single row.
    /// </summary>
    public class UserAndDependentZALNEVEX
    {
        public string MemRelation { get; set; }
    }
}
