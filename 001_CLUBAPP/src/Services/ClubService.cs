/*
 * Maps each server operation to a one-line method, so a caller awaits a typed result without
 * handling HTTP or JSON itself. All of them go through Post, which holds the shared HttpClient,
 * builds the body and handles errors; the one-liners only choose the route segment, how the
 * arguments are wrapped and the result type. Nothing but the client is shared between calls, so
 * they need no set order and may overlap. Because the route and the JSON keys come from C# names,
 * renaming a method or a parameter changes what is sent.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FoodOrder = CLUBAPP.Models.FoodOrder;
using OldTableBooking = CLUBAPP.Models.OldTableBooking;
using SportsBooking = CLUBAPP.Models.SportsBooking;

namespace CLUBAPP.Services
{
    /// <summary>
    /// The client of the club's server. Every method is one POST to
    /// {GlobalSetting.HostId}/api/club/{method name} with its arguments as a JSON object keyed by
    /// parameter name; the response body is read back as the declared result type. A failed
    /// request gives null (the default of the result type). LoginService posts through the same
    /// helper to /api/login.
    /// </summary>
    public class ClubService : IClubService
    {
        /// <summary>
        /// One client for every call of every ClubService instance and for LoginService, which also
        /// uses Post; no headers or timeout are set here, so HttpClient's defaults apply to all
        /// requests.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Serializes args, posts it to the route of the given area and method, and parses the body
        /// as T. The one-liners pass nameof of themselves as method, so for example
        /// GetSmartBal("C1") posts {"cardcode":"C1"} to {HostId}/api/club/GetSmartBal.
        /// </summary>
        internal static async Task<T> Post<T>(string method, object args, string area = "club")
        {
            try
            {
                // Anonymous object property names become the JSON keys with their exact casing,
                // and with Newtonsoft's default settings a null argument is still written as a key
                // with a null value rather than left out.
                var content = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json");
                // HostId is read again for every request, so a change to it applies to the next
                // call. The using disposes the response at the end of the method, after the body
                // has been read.
                using var response = await client.PostAsync($"{GlobalSetting.HostId}/api/{area}/{method}", content);
                // Any non-2xx status gives default(T): null for the list and class results, but
                // default(DateTime) for GetServerDate, so a caller of that one cannot test for
                // null.
                if (!response.IsSuccessStatusCode)
                    return default;
                // A body that is not valid JSON for T makes DeserializeObject throw, and that
                // exception is not caught below, so it reaches the caller.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException is turned into default(T); a cancelled or timed-out
                // request (TaskCanceledException) and JSON errors are passed on to the caller.
                return default;
            }
        }

        /// <summary>
        /// An argument-only call: the session string goes as {"usersession": ...}, and a
        /// KeyDescDetails answer carries the result.
        /// </summary>
        public Task<KeyDescDetails> CheckDeviceLogin(string usersession) => Post<KeyDescDetails>(nameof(CheckDeviceLogin), new { usersession });
        /// <summary>
        /// Methods with no parameters send new { }, which serializes to the empty object {} as the
        /// body.
        /// </summary>
        public Task<List<ClubFoodMenuAppDoc>> GetClubFoodMenuListPdf() => Post<List<ClubFoodMenuAppDoc>>(nameof(GetClubFoodMenuListPdf), new { });
        public Task<List<ClubDocs>> GetSCWaitingList() => Post<List<ClubDocs>>(nameof(GetSCWaitingList), new { });
        public Task<List<ClubFacility>> GetSportsFacilityList() => Post<List<ClubFacility>>(nameof(GetSportsFacilityList), new { });
        public Task<ClubFacility> GetSportsFacilityDetail(string id) => Post<ClubFacility>(nameof(GetSportsFacilityDetail), new { id });
        /// <summary>
        /// The Old table booking methods use the nested types of OldTableBooking, which are
        /// different types from the unqualified ones the newer table booking methods further down
        /// use, and they post to their own routes ending in Old.
        /// </summary>
        public Task<List<OldTableBooking.TableBookingDetail>> GetMemberTableBookingListOld(string mcode) => Post<List<OldTableBooking.TableBookingDetail>>(nameof(GetMemberTableBookingListOld), new { mcode });
        public Task<List<OldTableBooking.RestaurantsApp>> GetRestaurantListOld() => Post<List<OldTableBooking.RestaurantsApp>>(nameof(GetRestaurantListOld), new { });
        public Task<List<OldTableBooking.RestaurantSlotsApp>> GetRestaurantSlotsOld(int resid) => Post<List<OldTableBooking.RestaurantSlotsApp>>(nameof(GetRestaurantSlotsOld), new { resid });
        public Task<OldTableBooking.SeatsAvailable> GetAvailableSeatsOld(int restid, int slotid, string bookingdate) => Post<OldTableBooking.SeatsAvailable>(nameof(GetAvailableSeatsOld), new { restid, slotid, bookingdate });
        /// <summary>
        /// Wrapping the object as new { ar } nests it under a key, so the body is {"ar": {...}} and
        /// not the booking's fields at the top level; every method taking a model object does the
        /// same with its parameter name.
        /// </summary>
        public Task<KeyDescDetails> SaveTableBookingOld(OldTableBooking.TableBookingApp ar) => Post<KeyDescDetails>(nameof(SaveTableBookingOld), new { ar });
        public Task<KeyDescDetails> TableBookingCancellationOld(OldTableBooking.TableBookingHdrApp ar) => Post<KeyDescDetails>(nameof(TableBookingCancellationOld), new { ar });
        /// <summary>
        /// Keys keep the mixed casing of the parameters, so the body is like
        /// {"SPORTSID":2,"BOOKINGDATE":"...","MCODE":"...","COURTID":1,"SLOTID":5,"SLOTTIME":"...","bookingtype":"..."};
        /// renaming any parameter to a common style would change these keys.
        /// </summary>
        public Task<KeyDescDetails> ValidateAndBlockSportsTempSlot(int SPORTSID, string BOOKINGDATE, string MCODE, int COURTID, int SLOTID, string SLOTTIME, string bookingtype) => Post<KeyDescDetails>(nameof(ValidateAndBlockSportsTempSlot), new { SPORTSID, BOOKINGDATE, MCODE, COURTID, SLOTID, SLOTTIME, bookingtype });
        public Task<KeyDescDetails> CheckSportsBookingAllowed(int SPORTSID, string BOOKINGDATE, string MCODE) => Post<KeyDescDetails>(nameof(CheckSportsBookingAllowed), new { SPORTSID, BOOKINGDATE, MCODE });
        public Task<List<SportsBooking.SportsCoachMaster>> GetSportsAvailableCoaches(string BookingDate, int SlotId, string SlotTime, int SportId) => Post<List<SportsBooking.SportsCoachMaster>>(nameof(GetSportsAvailableCoaches), new { BookingDate, SlotId, SlotTime, SportId });
        public Task<List<SportsBooking.SportsMarkerMaster>> GetSportsAvailableMarker(string BookingDate, int SlotId, string SlotTime, int SportId) => Post<List<SportsBooking.SportsMarkerMaster>>(nameof(GetSportsAvailableMarker), new { BookingDate, SlotId, SlotTime, SportId });
        public Task<List<SportsBooking.SportsTypeMaster>> GetSportsTypeList() => Post<List<SportsBooking.SportsTypeMaster>>(nameof(GetSportsTypeList), new { });
        public Task<List<SportsBooking.SportsCourtMaster>> GetSportsCourtList(int sportid) => Post<List<SportsBooking.SportsCourtMaster>>(nameof(GetSportsCourtList), new { sportid });
        public Task<SportsBooking.SportsCourtDetail> GetSportsCourtAndBookingDates(int sportid) => Post<SportsBooking.SportsCourtDetail>(nameof(GetSportsCourtAndBookingDates), new { sportid });
        public Task<List<SportsBooking.SportsSlotMaster>> GetSportsBookingOnLineSlotList(string BOOKINGDATE, int SPORTID, int COURTID) => Post<List<SportsBooking.SportsSlotMaster>>(nameof(GetSportsBookingOnLineSlotList), new { BOOKINGDATE, SPORTID, COURTID });
        /// <summary>
        /// Unlike GetSportsCourtList, which sends sportid as a JSON number, this method takes its
        /// ids as strings, so they go as quoted values such as "2".
        /// </summary>
        public Task<List<SportsBooking.Sports_Manual_timing>> GetSportsManualSlotsAll(string SportId, string CourtId, string BookingDate, string status) => Post<List<SportsBooking.Sports_Manual_timing>>(nameof(GetSportsManualSlotsAll), new { SportId, CourtId, BookingDate, status });
        public Task<KeyDescDetails> BlockSportsTempSlot(int SPORTSID, int COURTID, int SLOTID, string bookingdate, string SLOTTIME, string mcode) => Post<KeyDescDetails>(nameof(BlockSportsTempSlot), new { SPORTSID, COURTID, SLOTID, bookingdate, SLOTTIME, mcode });
        public Task<KeyDescDetails> CancelSportsTempBookingNo(string TEMPBKNOB) => Post<KeyDescDetails>(nameof(CancelSportsTempBookingNo), new { TEMPBKNOB });
        /// <summary>
        /// The list is sent under one key as an array, {"booking":[{...},{...}]}; an empty list
        /// still sends the key with [].
        /// </summary>
        public Task<KeyDescDetails> AddSportsBooking(List<SportsBooking.SportsBookingObj> booking) => Post<KeyDescDetails>(nameof(AddSportsBooking), new { booking });
        public Task<KeyDescDetails> CancelSportsBooking(string bookingno, string mcode, int sportid) => Post<KeyDescDetails>(nameof(CancelSportsBooking), new { bookingno, mcode, sportid });
        public Task<List<SportsBooking.SportsBookingHistoryList>> GetSportsBookingHistory(string mcode) => Post<List<SportsBooking.SportsBookingHistoryList>>(nameof(GetSportsBookingHistory), new { mcode });
        public Task<SportsBooking.SportsBookingMemberObj> GetSportsBookingMemDet(string mcode) => Post<SportsBooking.SportsBookingMemberObj>(nameof(GetSportsBookingMemDet), new { mcode });
        /// <summary>
        /// Same result type as GetSportsBookingMemDet but looked up by user id instead of member
        /// code, at its own route.
        /// </summary>
        public Task<SportsBooking.SportsBookingMemberObj> GetSportsBookingMemDetNew(string userid) => Post<SportsBooking.SportsBookingMemberObj>(nameof(GetSportsBookingMemDetNew), new { userid });
        public Task<List<SportsBooking.SportsBookingMemberObj>> GetSportsBookingMemDetAutoFill(string term, string mtype) => Post<List<SportsBooking.SportsBookingMemberObj>>(nameof(GetSportsBookingMemDetAutoFill), new { term, mtype });
        public Task<List<SportsBooking.SportsBookingFriendObj>> GetSportsBookingFriendList(string mcode, string sportid) => Post<List<SportsBooking.SportsBookingFriendObj>>(nameof(GetSportsBookingFriendList), new { mcode, sportid });
        public Task<KeyDescDetails> AddUpdateSportsFriendList(SportsBooking.SportsBookingFriendObj ce) => Post<KeyDescDetails>(nameof(AddUpdateSportsFriendList), new { ce });
        public Task<List<KeyDescDetails>> GetFeedbackLocationsAll() => Post<List<KeyDescDetails>>(nameof(GetFeedbackLocationsAll), new { });
        /// <summary>
        /// A string result means the body is parsed as JSON into a string, so the server's answer
        /// has to be a JSON string value; a failed call gives null.
        /// </summary>
        public Task<string> SendMemberRequest(MemberRequest ar) => Post<string>(nameof(SendMemberRequest), new { ar });
        public Task<List<MemberRequest>> GetMemberRequestByUser(string userid) => Post<List<MemberRequest>>(nameof(GetMemberRequestByUser), new { userid });
        public Task<MemberRequest> MemberRequestDet(int id) => Post<MemberRequest>(nameof(MemberRequestDet), new { id });
        /// <summary>
        /// The request id goes as a number, the user and reason as strings:
        /// {"id":7,"user":"...","reason":"..."}.
        /// </summary>
        public Task<string> CancelMemberRequest(int id, string user, string reason) => Post<string>(nameof(CancelMemberRequest), new { id, user, reason });
        public Task<MemberlastBillDetail> GetMemberlastBillDetail(string mcode) => Post<MemberlastBillDetail>(nameof(GetMemberlastBillDetail), new { mcode });
        /// <summary>
        /// The bill date is passed through as the caller formats it; no date formatting happens in
        /// this class.
        /// </summary>
        public Task<CurrentMonthBillDues> GetCurrentMonthBillDues(string mcode, string billdate) => Post<CurrentMonthBillDues>(nameof(GetCurrentMonthBillDues), new { mcode, billdate });
        /// <summary>
        /// The returned PersonImage is what MemberSpouseImage.DisplayImage turns into an image,
        /// read as an absolute URL or else as base64 data.
        /// </summary>
        public Task<MemberSpouseImage> GetDirectoryImage(string mcode, string persontype) => Post<MemberSpouseImage>(nameof(GetDirectoryImage), new { mcode, persontype });
        public Task<List<KeyDescDetails>> GetSlideImages() => Post<List<KeyDescDetails>>(nameof(GetSlideImages), new { });
        public Task<EmailVerification> CheckUserEmailVerification(string userid) => Post<EmailVerification>(nameof(CheckUserEmailVerification), new { userid });
        public Task<KeyDescDetails> ReSendEmailVerificationLink(string userid) => Post<KeyDescDetails>(nameof(ReSendEmailVerificationLink), new { userid });
        public Task<MemberEmailCheck> GetUserContactDetails(string userid) => Post<MemberEmailCheck>(nameof(GetUserContactDetails), new { userid });
        public Task<KeyDescDetails> UpdateContactDetails(string userid, string contact, string contacttype) => Post<KeyDescDetails>(nameof(UpdateContactDetails), new { userid, contact, contacttype });
        /// <summary>
        /// The QR request model goes nested under "ar"; the answer's Msgtp tells success from a
        /// message-only reply, and a failed call gives null rather than a QRCodeResult.
        /// </summary>
        public Task<QRCodeResult> getMemberQrcode(QRRequestModel ar) => Post<QRCodeResult>(nameof(getMemberQrcode), new { ar });
        public Task<MemberInfoApp> GetMemberInfo(string mcode, string cardcode) => Post<MemberInfoApp>(nameof(GetMemberInfo), new { mcode, cardcode });
        public Task<AppVersion> GetLatestVersion(string storename) => Post<AppVersion>(nameof(GetLatestVersion), new { storename });
        public Task<List<ClubFoodMenuApp>> GetCommitteeAchivementsGallery() => Post<List<ClubFoodMenuApp>>(nameof(GetCommitteeAchivementsGallery), new { });
        /// <summary>
        /// A failed call yields default(DateTime), not null, so a caller cannot tell it apart from
        /// a real date by a null check.
        /// </summary>
        public Task<DateTime> GetServerDate() => Post<DateTime>(nameof(GetServerDate), new { });
        public Task<List<AffiliatedClub>> GetAffiliatedClubList() => Post<List<AffiliatedClub>>(nameof(GetAffiliatedClubList), new { });
        public Task<List<CommitteeMember>> GetBallotingCommitteeList() => Post<List<CommitteeMember>>(nameof(GetBallotingCommitteeList), new { });
        public Task<List<CommitteeMember>> GetCommitteeList() => Post<List<CommitteeMember>>(nameof(GetCommitteeList), new { });
        public Task<List<KeyDescDetails>> GetCommitteeYearsList() => Post<List<KeyDescDetails>>(nameof(GetCommitteeYearsList), new { });
        public Task<List<CommitteeMember>> PresentCommitteeList() => Post<List<CommitteeMember>>(nameof(PresentCommitteeList), new { });
        public Task<List<CommitteeMember>> PastCommitteeList(string financialyear) => Post<List<CommitteeMember>>(nameof(PastCommitteeList), new { financialyear });
        public Task<List<ClubEventList>> GetClubEventsList() => Post<List<ClubEventList>>(nameof(GetClubEventsList), new { });
        public Task<ClubEventDet> GetClubEvent(string id) => Post<ClubEventDet>(nameof(GetClubEvent), new { id });
        public Task<List<AppNotificationModel>> GetUserLatestNotifications(string userid) => Post<List<AppNotificationModel>>(nameof(GetUserLatestNotifications), new { userid });
        public Task<List<AppNotificationModel>> GetUserAllNotificationList(string userid) => Post<List<AppNotificationModel>>(nameof(GetUserAllNotificationList), new { userid });
        /// <summary>
        /// Methods returning a plain Task still parse the body as object and then drop it, so the
        /// caller learns neither the server's answer nor whether the call failed.
        /// </summary>
        public Task RegisterNotificationDetails(AudienceRegister ar) => Post<object>(nameof(RegisterNotificationDetails), new { ar });
        /// <summary>
        /// Same as RegisterNotificationDetails: the result is dropped, and failures other than the
        /// exceptions Post lets through go unnoticed.
        /// </summary>
        public Task CreateLog(string sessionid) => Post<object>(nameof(CreateLog), new { sessionid });
        public Task<List<ClubNewsLetterApp>> GetClubNewsLetters() => Post<List<ClubNewsLetterApp>>(nameof(GetClubNewsLetters), new { });
        public Task<List<ClubFacility>> GetClubFacilityList() => Post<List<ClubFacility>>(nameof(GetClubFacilityList), new { });
        public Task<ClubFacility> GetClubFacilityDet(string id) => Post<ClubFacility>(nameof(GetClubFacilityDet), new { id });
        public Task<List<ClubOffersApp>> GetClubOfferList() => Post<List<ClubOffersApp>>(nameof(GetClubOfferList), new { });
        public Task<ClubOffersApp> GetClubOfferDet(string id) => Post<ClubOffersApp>(nameof(GetClubOfferDet), new { id });
        public Task<List<ClubOffersApp>> ClubOfferListFull() => Post<List<ClubOffersApp>>(nameof(ClubOfferListFull), new { });
        public Task<List<ClubFoodMenuApp>> GetClubFoodMenuList() => Post<List<ClubFoodMenuApp>>(nameof(GetClubFoodMenuList), new { });
        public Task<ClubFoodMenuApp> GetClubFoodMenuDet(string id) => Post<ClubFoodMenuApp>(nameof(GetClubFoodMenuDet), new { id });
        public Task<List<ClubFoodMenuApp>> GetClubFoodMenuListFull() => Post<List<ClubFoodMenuApp>>(nameof(GetClubFoodMenuListFull), new { });
        /// <summary>
        /// The search term is sent as typed; each MemberData returned gives its NameSort heading
        /// from FirstName on the client side.
        /// </summary>
        public Task<List<MemberData>> GetMemberList(string term) => Post<List<MemberData>>(nameof(GetMemberList), new { term });
        public Task<List<ClubDocs>> GetClubDocumets() => Post<List<ClubDocs>>(nameof(GetClubDocumets), new { });
        public Task<List<ClubContactDetails>> GetClubContacts() => Post<List<ClubContactDetails>>(nameof(GetClubContacts), new { });
        public Task<List<ClubStaffsContactApp>> GetClubStaffContacts() => Post<List<ClubStaffsContactApp>>(nameof(GetClubStaffContacts), new { });
        /// <summary>
        /// This route is SendFeedBack with a capital B; SendFeedback further down differs only in
        /// that letter and posts order feedback to its own route, since nameof keeps the exact
        /// spelling.
        /// </summary>
        public Task<string> SendFeedBack(UserFeedBack ar) => Post<string>(nameof(SendFeedBack), new { ar });
        public Task<List<UserFeedBack>> GetUserFeedBackByUser(string userid) => Post<List<UserFeedBack>>(nameof(GetUserFeedBackByUser), new { userid });
        public Task<List<UserFeedBack>> GetUserFeedBackAll() => Post<List<UserFeedBack>>(nameof(GetUserFeedBackAll), new { });
        public Task<List<Announcements>> GetActiveAnnouncements() => Post<List<Announcements>>(nameof(GetActiveAnnouncements), new { });
        public Task<KeyDescDetails> CheckUserStatus(string mcode) => Post<KeyDescDetails>(nameof(CheckUserStatus), new { mcode });
        public Task<KeyDescDetails> GetSmartBal(string cardcode) => Post<KeyDescDetails>(nameof(GetSmartBal), new { cardcode });
        public Task<List<CardListModel>> GetMemberCardList(string mcode) => Post<List<CardListModel>>(nameof(GetMemberCardList), new { mcode });
        /// <summary>
        /// From and to dates travel as strings in whatever format the caller built, under the keys
        /// cardcode, FromDate and ToDate.
        /// </summary>
        public Task<List<CardLedgerModel>> GetMemberCardLedger(string cardcode, string FromDate, string ToDate) => Post<List<CardLedgerModel>>(nameof(GetMemberCardLedger), new { cardcode, FromDate, ToDate });
        public Task<List<MemberLedgerCsc>> GetMemberLedgerCsc(string mcode, string FromDate, string ToDate) => Post<List<MemberLedgerCsc>>(nameof(GetMemberLedgerCsc), new { mcode, FromDate, ToDate });
        public Task<List<MemberLedger>> GetMemberLedgerByDate(string mcode, string FromDate, string ToDate) => Post<List<MemberLedger>>(nameof(GetMemberLedgerByDate), new { mcode, FromDate, ToDate });
        public Task<List<BillDetail>> GetPosBillDetailApi(string billno) => Post<List<BillDetail>>(nameof(GetPosBillDetailApi), new { billno });
        public Task<MemberCurrentUsages> GetMemberCurrentUsages(string mcode) => Post<MemberCurrentUsages>(nameof(GetMemberCurrentUsages), new { mcode });
        public Task<List<MemberAllTransModel>> GetMemberAllTransByDate(string mcode, string FromDate, string ToDate) => Post<List<MemberAllTransModel>>(nameof(GetMemberAllTransByDate), new { mcode, FromDate, ToDate });
        public Task<List<AllTransBillDetail>> GetAllTransBillDetailApi(string billno, string transtype, string mcode, string userid) => Post<List<AllTransBillDetail>>(nameof(GetAllTransBillDetailApi), new { billno, transtype, mcode, userid });
        /// <summary>
        /// Table booking payment modes come from their own route; getWebPaymentModeAll below asks
        /// another route for the same PaymentMode type.
        /// </summary>
        public Task<List<PaymentMode>> getTBPaymentModeAll() => Post<List<PaymentMode>>(nameof(getTBPaymentModeAll), new { });
        public Task<List<TableBookingLocationApp>> GetRestaurantList() => Post<List<TableBookingLocationApp>>(nameof(GetRestaurantList), new { });
        public Task<List<RestaurantSlotsApp>> GetRestaurantSlots(int resid) => Post<List<RestaurantSlotsApp>>(nameof(GetRestaurantSlots), new { resid });
        public Task<SeatsAvailable> GetAvailableSeats(int restid, int slotid, string bookingdate) => Post<SeatsAvailable>(nameof(GetAvailableSeats), new { restid, slotid, bookingdate });
        public Task<List<TableBookingTax>> GetTableBookingTax(int resid, int sltid, string date) => Post<List<TableBookingTax>>(nameof(GetTableBookingTax), new { resid, sltid, date });
        public Task<KeyDescDetails> ConfirmTableSlotValidity(string mcode, int restid, int slotid, string bookingdate, int pax) => Post<KeyDescDetails>(nameof(ConfirmTableSlotValidity), new { mcode, restid, slotid, bookingdate, pax });
        public Task<KeyDescDetails> SaveTableBooking(TableBookingEntry ar) => Post<KeyDescDetails>(nameof(SaveTableBooking), new { ar });
        public Task<KeyDescDetails> SaveTableBookingTemp(TableBookingEntry ar) => Post<KeyDescDetails>(nameof(SaveTableBookingTemp), new { ar });
        public Task<KeyDescDetails> TableBookingCancellation(BookTableHdr_Loc ar) => Post<KeyDescDetails>(nameof(TableBookingCancellation), new { ar });
        public Task<List<TableBookingDetailLocApp>> GetMemberTableBookingList(string mcode) => Post<List<TableBookingDetailLocApp>>(nameof(GetMemberTableBookingList), new { mcode });
        /// <summary>
        /// The table and column names are passed through unchanged as the keys TableName,
        /// valueColum and TextColumn.
        /// </summary>
        public Task<List<KeyDescDetails>> GetDropDownItem(string TableName, string valueColum, string TextColumn) => Post<List<KeyDescDetails>>(nameof(GetDropDownItem), new { TableName, valueColum, TextColumn });
        public Task<List<RoomStatusRate>> GetRoomStatusDet(string memtype, string frmdate, string todate) => Post<List<RoomStatusRate>>(nameof(GetRoomStatusDet), new { memtype, frmdate, todate });
        public Task<List<RoomBookingHistory>> GetMemberRoomBookingHistory(string mcode) => Post<List<RoomBookingHistory>>(nameof(GetMemberRoomBookingHistory), new { mcode });
        public Task<RoomCancellation> GetRoomCancellingDet(string BookingId) => Post<RoomCancellation>(nameof(GetRoomCancellingDet), new { BookingId });
        public Task<KeyDescDetails> CancelRoomBooking(string BookingId) => Post<KeyDescDetails>(nameof(CancelRoomBooking), new { BookingId });
        public Task<List<ClubEventCombinedList>> GetEventsCombined(string mcode) => Post<List<ClubEventCombinedList>>(nameof(GetEventsCombined), new { mcode });
        public Task<List<BillViewMonth>> GetBillMonths() => Post<List<BillViewMonth>>(nameof(GetBillMonths), new { });
        public Task<KeyDescDetails> GetBillFileLink(string mcode, string monthyear) => Post<KeyDescDetails>(nameof(GetBillFileLink), new { mcode, monthyear });
        public Task<KeyDescDetails> GetMultiBillFileLink(string mcode, string monthyear, string billtype) => Post<KeyDescDetails>(nameof(GetMultiBillFileLink), new { mcode, monthyear, billtype });
        public Task<List<FoodOrder.ServiceLoc.ProductLoc>> GetAccordionFoodMenuItems(string poscode) => Post<List<FoodOrder.ServiceLoc.ProductLoc>>(nameof(GetAccordionFoodMenuItems), new { poscode });
        public Task<List<FoodOrder.FoodMenuAccordion.AccordionMenuPos>> GetAccordionFoodMenuPos() => Post<List<FoodOrder.FoodMenuAccordion.AccordionMenuPos>>(nameof(GetAccordionFoodMenuPos), new { });
        public Task<List<FoodOrder.ServiceLoc.ProductLoc>> GetAccordionFoodOrderItems(string poscode) => Post<List<FoodOrder.ServiceLoc.ProductLoc>>(nameof(GetAccordionFoodOrderItems), new { poscode });
        public Task<List<FoodOrder.FoodMenuAccordion.AccordionMenuPos>> GetAccordionFoodOrderPos(string loccode) => Post<List<FoodOrder.FoodMenuAccordion.AccordionMenuPos>>(nameof(GetAccordionFoodOrderPos), new { loccode });
        /// <summary>
        /// The bill amount is a double, so it goes as a JSON number, while the pincode goes as a
        /// string.
        /// </summary>
        public Task<FoodDeliveryCharge> GetFoodDeliveryCharges(string pincode, double billamt) => Post<FoodDeliveryCharge>(nameof(GetFoodDeliveryCharges), new { pincode, billamt });
        public Task<OrderCancellationCharge> GetOrderCancellationCharges() => Post<OrderCancellationCharge>(nameof(GetOrderCancellationCharges), new { });
        public Task<List<FoodOrder.ServiceLoc.ServiceLocationMaster>> GetOnlineLocationsAll() => Post<List<FoodOrder.ServiceLoc.ServiceLocationMaster>>(nameof(GetOnlineLocationsAll), new { });
        public Task<List<FoodOrder.ServiceLoc.ServiceLocationMaster>> GetActiveTableLoc() => Post<List<FoodOrder.ServiceLoc.ServiceLocationMaster>>(nameof(GetActiveTableLoc), new { });
        public Task<FoodOrder.ServiceLoc.ServiceLocationMaster> GetTakeawayLoc() => Post<FoodOrder.ServiceLoc.ServiceLocationMaster>(nameof(GetTakeawayLoc), new { });
        public Task<List<FoodOrder.ServiceLoc.ItemFilterModel>> GetItemFiltersLoc(string loccode) => Post<List<FoodOrder.ServiceLoc.ItemFilterModel>>(nameof(GetItemFiltersLoc), new { loccode });
        /// <summary>
        /// The filter is a list of KeyDescDetails pairs sent under "kdd"; getFoodItemList and
        /// GetFoodItemListEvent send the same shape to their own routes and parse other page types.
        /// </summary>
        public Task<FoodOrder.ServiceLoc.ProductPagingLoc> GetFoodItemListLoc(List<KeyDescDetails> kdd) => Post<FoodOrder.ServiceLoc.ProductPagingLoc>(nameof(GetFoodItemListLoc), new { kdd });
        public Task<KeyDescDetails> PlaceFooOrder_TempLoc(List<FoodOrder.ServiceLoc.ProductOrderPaymentLoc> OrderedItems) => Post<KeyDescDetails>(nameof(PlaceFooOrder_TempLoc), new { OrderedItems });
        /// <summary>
        /// Takes the same list type as PlaceFooOrder_TempLoc but posts to another route; the two
        /// names differ only in their route segment.
        /// </summary>
        public Task<KeyDescDetails> PlaceFooOrderPaymentLoc(List<FoodOrder.ServiceLoc.ProductOrderPaymentLoc> OrderedItems) => Post<KeyDescDetails>(nameof(PlaceFooOrderPaymentLoc), new { OrderedItems });
        /// <summary>
        /// Unlike the Loc placing methods, the update takes FoodOrder.ProductOrder items rather
        /// than ProductOrderPaymentLoc ones.
        /// </summary>
        public Task<KeyDescDetails> UpdateFooOrderLoc(List<FoodOrder.ProductOrder> OrderedItems) => Post<KeyDescDetails>(nameof(UpdateFooOrderLoc), new { OrderedItems });
        /// <summary>
        /// The order number is an int here and goes as a JSON number, while GenerateFoodOrderKotLoc
        /// below takes it as a string and sends it quoted.
        /// </summary>
        public Task<KeyDescDetails> CancelFooOrderLoc(int orderno, string mcode, string reason) => Post<KeyDescDetails>(nameof(CancelFooOrderLoc), new { orderno, mcode, reason });
        public Task<KeyDescDetails> GenerateFoodOrderKotLoc(string orderno) => Post<KeyDescDetails>(nameof(GenerateFoodOrderKotLoc), new { orderno });
        public Task<List<FoodOrder.PrevOrderView>> getMemPrevOrderViewLoc(string mcode) => Post<List<FoodOrder.PrevOrderView>>(nameof(getMemPrevOrderViewLoc), new { mcode });
        public Task<List<FoodOrder.PrevOrderDetail>> getFoodOrderDetailLoc(int orderno) => Post<List<FoodOrder.PrevOrderDetail>>(nameof(getFoodOrderDetailLoc), new { orderno });
        public Task<List<PaymentMode>> getWebPaymentModeAll() => Post<List<PaymentMode>>(nameof(getWebPaymentModeAll), new { });
        public Task<List<FoodOrder.POSMaster>> getPosMasterList() => Post<List<FoodOrder.POSMaster>>(nameof(getPosMasterList), new { });
        public Task<List<FoodOrder.TableMaster>> getPosTableList(string poscode) => Post<List<FoodOrder.TableMaster>>(nameof(getPosTableList), new { poscode });
        public Task<FoodOrder.ProductPaging> getFoodItemList(List<KeyDescDetails> kdd) => Post<FoodOrder.ProductPaging>(nameof(getFoodItemList), new { kdd });
        public Task<List<FoodOrder.ProductGroups>> getProductGroups(string poscode) => Post<List<FoodOrder.ProductGroups>>(nameof(getProductGroups), new { poscode });
        public Task<KeyDescDetails> PlaceFooOrder_Temp(List<FoodOrder.ProductOrderPayment> OrderedItems) => Post<KeyDescDetails>(nameof(PlaceFooOrder_Temp), new { OrderedItems });
        public Task<KeyDescDetails> PlaceFooOrderPayment(List<FoodOrder.ProductOrderPayment> OrderedItems) => Post<KeyDescDetails>(nameof(PlaceFooOrderPayment), new { OrderedItems });
        public Task<KeyDescDetails> PlaceFooOrder(List<FoodOrder.ProductOrder> OrderedItems) => Post<KeyDescDetails>(nameof(PlaceFooOrder), new { OrderedItems });
        public Task<KeyDescDetails> UpdateFooOrder(List<FoodOrder.ProductOrder> OrderedItems) => Post<KeyDescDetails>(nameof(UpdateFooOrder), new { OrderedItems });
        /// <summary>
        /// Same argument shape as CancelFooOrderLoc, but posts to the route without the Loc suffix.
        /// </summary>
        public Task<KeyDescDetails> CancelFooOrder(int orderno, string mcode, string reason) => Post<KeyDescDetails>(nameof(CancelFooOrder), new { orderno, mcode, reason });
        public Task<KeyDescDetails> GenerateFoodOrderKot(string orderno) => Post<KeyDescDetails>(nameof(GenerateFoodOrderKot), new { orderno });
        public Task<List<FoodOrder.PrevOrderView>> getMemPrevOrderView(string mcode) => Post<List<FoodOrder.PrevOrderView>>(nameof(getMemPrevOrderView), new { mcode });
        public Task<List<FoodOrder.PrevOrderDetail>> getFoodOrderDetail(int orderno) => Post<List<FoodOrder.PrevOrderDetail>>(nameof(getFoodOrderDetail), new { orderno });
        public Task<List<KeyDescDetails>> getModifiers(string modifiertype) => Post<List<KeyDescDetails>>(nameof(getModifiers), new { modifiertype });
        public Task<List<FoodOrder.ProductTaxDet>> getItemTaxDet(string itemcode, string poscode, string uom) => Post<List<FoodOrder.ProductTaxDet>>(nameof(getItemTaxDet), new { itemcode, poscode, uom });
        /// <summary>
        /// The answer's *Yn fields hold "Y" or "N" and CreditBalStr formats CreditBal with two
        /// decimals, for example 1234.5 becomes "1234.50".
        /// </summary>
        public Task<MemberDetails> GetMemberDetail(string mcode, string cardcode) => Post<MemberDetails>(nameof(GetMemberDetail), new { mcode, cardcode });
        public Task<List<FoodOrder.FoodOrderSession>> GetOnlineFoodMenuSessions() => Post<List<FoodOrder.FoodOrderSession>>(nameof(GetOnlineFoodMenuSessions), new { });
        public Task<FoodMenuSessionsDate> GetOnlineFoodMenuSessionsDate(string date) => Post<FoodMenuSessionsDate>(nameof(GetOnlineFoodMenuSessionsDate), new { date });
        public Task<List<FoodMenuItem>> getOnlineFoodMenuItemsBySession(string sessionid) => Post<List<FoodMenuItem>>(nameof(getOnlineFoodMenuItemsBySession), new { sessionid });
        public Task<List<FoodMenuItem>> getOnlineFoodMenuItemsBySessionDate(string sessionid, string date) => Post<List<FoodMenuItem>>(nameof(getOnlineFoodMenuItemsBySessionDate), new { sessionid, date });
        public Task<UserAndDependentZALNEVEX> GetMemberDependentStatusZalnevex(string mcode) => Post<UserAndDependentZALNEVEX>(nameof(GetMemberDependentStatusZalnevex), new { mcode });
        public Task<List<FoodOrder.FoodOrderEvent>> GetFoodOrderEvents() => Post<List<FoodOrder.FoodOrderEvent>>(nameof(GetFoodOrderEvents), new { });
        public Task<FoodOrder.ProductPaging> GetFoodItemListEvent(List<KeyDescDetails> kdd) => Post<FoodOrder.ProductPaging>(nameof(GetFoodItemListEvent), new { kdd });
        public Task<KeyDescDetails> PlaceFooOrder_Event(List<FoodOrder.ProductOrderPayment> OrderedItems) => Post<KeyDescDetails>(nameof(PlaceFooOrder_Event), new { OrderedItems });
        /// <summary>
        /// Order feedback: the rating goes as an int and the text as a string, to the route
        /// SendFeedback, which differs only in case from SendFeedBack above.
        /// </summary>
        public Task<KeyDescDetails> SendFeedback(int orderno, int feedbackrating, string feedbacktext) => Post<KeyDescDetails>(nameof(SendFeedback), new { orderno, feedbackrating, feedbacktext });
        public Task<FoodOrder.FoodOrderSetup> GetFoodOrderSetup() => Post<FoodOrder.FoodOrderSetup>(nameof(GetFoodOrderSetup), new { });
        public Task<FoodOrder.AreasOfDeleivery> GetDeliveryPinCodeDetail(string pincode) => Post<FoodOrder.AreasOfDeleivery>(nameof(GetDeliveryPinCodeDetail), new { pincode });
        public Task<List<FoodOrder.AreasOfDeleivery>> getDeliveryAreaList() => Post<List<FoodOrder.AreasOfDeleivery>>(nameof(getDeliveryAreaList), new { });
        public Task<List<FoodOrder.DeliveryAddressModel>> getMemberDeliveryAddressList(string mcode) => Post<List<FoodOrder.DeliveryAddressModel>>(nameof(getMemberDeliveryAddressList), new { mcode });
        public Task<KeyDescDetails> AddMemberDeliveryAddress(FoodOrder.DeliveryAddressModel tp) => Post<KeyDescDetails>(nameof(AddMemberDeliveryAddress), new { tp });
        public Task<KeyDescDetails> VoidMemberDeliveryAddress(int id, string userid) => Post<KeyDescDetails>(nameof(VoidMemberDeliveryAddress), new { id, userid });
        /// <summary>
        /// A partial booking sends its list under "booking", like AddTeeTimeBookingAsync and
        /// EditTeeTimeBooking, each to its own route.
        /// </summary>
        public Task<KeyDescDetails> TeeBookTeeTimePartial(List<TeeSlotBookingObj> booking) => Post<KeyDescDetails>(nameof(TeeBookTeeTimePartial), new { booking });
        public Task<KeyDescDetails> TeeCancelTeeTimeBookingPartial(string bookingno, string mcode, string courseid, string cancelforusers) => Post<KeyDescDetails>(nameof(TeeCancelTeeTimeBookingPartial), new { bookingno, mcode, courseid, cancelforusers });
        public Task<List<SlotStatusCheck>> CheckSlotAvailability(string courseid, string starterpoint, string bookingdate, string slottime) => Post<List<SlotStatusCheck>>(nameof(CheckSlotAvailability), new { courseid, starterpoint, bookingdate, slottime });
        /// <summary>
        /// All seven values go as strings, including the course id and starter point, under the
        /// keys memid, emailid, mobileno, bookingdate, slottime, courseid and starterpoint.
        /// </summary>
        public Task<TeeTimeOtpResponse> GetTeeTimeOtp(string memid, string emailid, string mobileno, string bookingdate, string slottime, string courseid, string starterpoint) => Post<TeeTimeOtpResponse>(nameof(GetTeeTimeOtp), new { memid, emailid, mobileno, bookingdate, slottime, courseid, starterpoint });
        public Task<List<Manual_timing>> GetManualTimeSlotList(string courseid, string datee, string radio, string starterpoint) => Post<List<Manual_timing>>(nameof(GetManualTimeSlotList), new { courseid, datee, radio, starterpoint });
        /// <summary>
        /// Returns the body parsed as a JSON string; a failed call gives null.
        /// </summary>
        public Task<string> CancelTempBooking(string tempid) => Post<string>(nameof(CancelTempBooking), new { tempid });
        public Task<List<KeyDescDetails>> GetColorList() => Post<List<KeyDescDetails>>(nameof(GetColorList), new { });
        public Task<List<TeeBookingCourseMaster>> GetCourseList() => Post<List<TeeBookingCourseMaster>>(nameof(GetCourseList), new { });
        /// <summary>
        /// The Async suffix is part of the C# name, so it is also part of the URL segment: this
        /// posts to TeeBookingCourseConfigAsync.
        /// </summary>
        public Task<TeeBookingCourseSetup> TeeBookingCourseConfigAsync(string courseid) => Post<TeeBookingCourseSetup>(nameof(TeeBookingCourseConfigAsync), new { courseid });
        public Task<List<TeeBookingSlotStatus>> GetTeeBookingOnLineSlotListAsync(string courseid, string bookingdate, string starterpoint) => Post<List<TeeBookingSlotStatus>>(nameof(GetTeeBookingOnLineSlotListAsync), new { courseid, bookingdate, starterpoint });
        public Task<TeeBookingMemberObj> GetTeeBookingMemDet(string mcode) => Post<TeeBookingMemberObj>(nameof(GetTeeBookingMemDet), new { mcode });
        /// <summary>
        /// Same result type as GetTeeBookingMemDet, but keyed by user id at its own route.
        /// </summary>
        public Task<TeeBookingMemberObj> GetTeeBookingMemDet_ZALNEVEX(string userid) => Post<TeeBookingMemberObj>(nameof(GetTeeBookingMemDet_ZALNEVEX), new { userid });
        /// <summary>
        /// Sends the player's cell number and name with course, date and time; an empty list is a
        /// valid reply, while a failed call gives null.
        /// </summary>
        public Task<List<TeePlayerDuplicacy>> CheckPlayerDuplicacy(string cellno, string name, string courseid, string bookingdate, string time) => Post<List<TeePlayerDuplicacy>>(nameof(CheckPlayerDuplicacy), new { cellno, name, courseid, bookingdate, time });
        public Task<List<TeeBookingMemberObj>> GetTeeBookingMemDetAutoFillAsync(string term, string mtype) => Post<List<TeeBookingMemberObj>>(nameof(GetTeeBookingMemDetAutoFillAsync), new { term, mtype });
        public Task<List<TeeBookingFriendObj>> GetTeeBookingFriendListAsync(string mcode, string courseid) => Post<List<TeeBookingFriendObj>>(nameof(GetTeeBookingFriendListAsync), new { mcode, courseid });
        public Task<KeyDescDetails> BlockTempSlotAsync(string courseid, string bookingdate, string starterpoint, string slottime, string mcode) => Post<KeyDescDetails>(nameof(BlockTempSlotAsync), new { courseid, bookingdate, starterpoint, slottime, mcode });
        public Task<KeyDescDetails> AddUpdateFriendListAsync(TeeBookingFriendObj ce) => Post<KeyDescDetails>(nameof(AddUpdateFriendListAsync), new { ce });
        public Task<KeyDescDetails> AddTeeTimeBookingAsync(List<TeeSlotBookingObj> booking) => Post<KeyDescDetails>(nameof(AddTeeTimeBookingAsync), new { booking });
        public Task<List<TeeBookingHistoryList>> GetTeeInludedBookingList(string mcode) => Post<List<TeeBookingHistoryList>>(nameof(GetTeeInludedBookingList), new { mcode });
        public Task<List<TeeBookingHistoryList>> GetTeeBookingHistoryList(string mcode) => Post<List<TeeBookingHistoryList>>(nameof(GetTeeBookingHistoryList), new { mcode });
        public Task<List<TeeSlotBookingObj>> GetMembertTeeBookingDetail(string mcode, string bookingid, string courseid) => Post<List<TeeSlotBookingObj>>(nameof(GetMembertTeeBookingDetail), new { mcode, bookingid, courseid });
        public Task<KeyDescDetails> EditTeeTimeBooking(List<TeeSlotBookingObj> booking) => Post<KeyDescDetails>(nameof(EditTeeTimeBooking), new { booking });
        public Task<KeyDescDetails> CancelTeeTimeBookingAsync(string bookingno, string mcode, string courseid) => Post<KeyDescDetails>(nameof(CancelTeeTimeBookingAsync), new { bookingno, mcode, courseid });
        public Task<List<HolePars>> GetHoleParYards(string courseid, string tournamentid) => Post<List<HolePars>>(nameof(GetHoleParYards), new { courseid, tournamentid });
        public Task<List<TeeTimeScoreDtl>> GetMemberScoreByBooking(string bookingno, string courseid) => Post<List<TeeTimeScoreDtl>>(nameof(GetMemberScoreByBooking), new { bookingno, courseid });
        /// <summary>
        /// The scores are serialized as a JSON array under "score" whatever IEnumerable the caller
        /// passes, including a lazy LINQ query, which is run when it is serialized.
        /// </summary>
        public Task<KeyDescDetails> TeeTimeScoreUpload(IEnumerable<TeeTimeScoreDtl> score) => Post<KeyDescDetails>(nameof(TeeTimeScoreUpload), new { score });
        /// <summary>
        /// Newtonsoft fills an IEnumerable result with a List, so callers can enumerate it more
        /// than once.
        /// </summary>
        public Task<IEnumerable<GolfTournamentSchedule>> GetTournamentDates(string courseid) => Post<IEnumerable<GolfTournamentSchedule>>(nameof(GetTournamentDates), new { courseid });
        public Task<IEnumerable<GolfTournamentDet>> GetTournamentByDate(string courseid, string date, string mcode) => Post<IEnumerable<GolfTournamentDet>>(nameof(GetTournamentByDate), new { courseid, date, mcode });
        /// <summary>
        /// Registration and cancellation send the same four strings to different routes, so the
        /// argument order must match the parameters exactly.
        /// </summary>
        public Task<KeyDescDetails> TeeTournamentRegistraion(string tournamentid, string mcode, string courseid, string sessiontype) => Post<KeyDescDetails>(nameof(TeeTournamentRegistraion), new { tournamentid, mcode, courseid, sessiontype });
        public Task<KeyDescDetails> TeeCancelTournamentRegistraion(string tournamentid, string mcode, string courseid, string sessiontype) => Post<KeyDescDetails>(nameof(TeeCancelTournamentRegistraion), new { tournamentid, mcode, courseid, sessiontype });
        /// <summary>
        /// The minutes list and a single minute by id use the same MinuteOfMeeting type, the id
        /// going as a string.
        /// </summary>
        public Task<List<MinuteOfMeeting>> GetMinutesOfMeetingList() => Post<List<MinuteOfMeeting>>(nameof(GetMinutesOfMeetingList), new { });
        public Task<MinuteOfMeeting> GetMinutesOfMeetingDet(string id) => Post<MinuteOfMeeting>(nameof(GetMinutesOfMeetingDet), new { id });
    }
}
