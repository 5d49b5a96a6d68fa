/*
 * Declares the asynchronous calls the app makes for club data and actions: member details, ledgers
 * and bills, facilities, events, notifications, table and room bookings, sports and golf bookings,
 * and food orders. Every member returns a Task, so each call is awaited. Reads return lists or
 * single model objects, and most calls that save, cancel, block or check something return a
 * KeyDescDetails. Some areas appear as two parallel sets built on different model types, such as
 * the Old table-booking calls and the Loc food-order calls. The interface holds no state, and its
 * signatures impose no order of calls.
 */
using CLUBAPP;
using CLUBAPP.Models;
using FoodOrder = CLUBAPP.Models.FoodOrder;
using OldTableBooking = CLUBAPP.Models.OldTableBooking;
using SportsBooking = CLUBAPP.Models.SportsBooking;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CLUBAPP.Services
{
    public interface IClubService
    {
        /// <summary>
        /// Returns KeyDescDetails, the result type shared by most save, cancel, block and check
        /// calls here, so callers read those outcomes through one shape.
        /// </summary>
        Task<KeyDescDetails> CheckDeviceLogin(string usersession);
        Task<List<ClubFoodMenuAppDoc>> GetClubFoodMenuListPdf();
        Task<List<ClubDocs>> GetSCWaitingList();
        Task<List<ClubFacility>> GetSportsFacilityList();
        Task<ClubFacility> GetSportsFacilityDetail(string id);
        /// <summary>
        /// The Old table-booking calls use OldTableBooking types, so
        /// OldTableBooking.RestaurantSlotsApp and OldTableBooking.SeatsAvailable are distinct from
        /// the unqualified RestaurantSlotsApp and SeatsAvailable that GetRestaurantSlots and
        /// GetAvailableSeats return further down, and results from one set cannot be passed where
        /// the other is expected.
        /// </summary>
        Task<List<OldTableBooking.TableBookingDetail>> GetMemberTableBookingListOld(string mcode);
        Task<List<OldTableBooking.RestaurantsApp>> GetRestaurantListOld();
        Task<List<OldTableBooking.RestaurantSlotsApp>> GetRestaurantSlotsOld(int resid);
        /// <summary>
        /// Dates are passed as strings here and throughout the interface, and no DateTime overloads
        /// exist, so caller and implementation must agree on the text format.
        /// </summary>
        Task<OldTableBooking.SeatsAvailable> GetAvailableSeatsOld(int restid, int slotid, string bookingdate);
        Task<KeyDescDetails> SaveTableBookingOld(OldTableBooking.TableBookingApp ar);
        Task<KeyDescDetails> TableBookingCancellationOld(OldTableBooking.TableBookingHdrApp ar);
        /// <summary>
        /// Takes the same sport, court, slot, date, time and member values as BlockSportsTempSlot,
        /// but in a different order; adjacent ints and adjacent strings share a type, so a swapped
        /// argument still compiles.
        /// </summary>
        Task<KeyDescDetails> ValidateAndBlockSportsTempSlot(int SPORTSID, string BOOKINGDATE, string MCODE, int COURTID, int SLOTID, string SLOTTIME, string bookingtype);
        Task<KeyDescDetails> CheckSportsBookingAllowed(int SPORTSID, string BOOKINGDATE, string MCODE);
        Task<List<SportsBooking.SportsCoachMaster>> GetSportsAvailableCoaches(string BookingDate, int SlotId, string SlotTime, int SportId);
        Task<List<SportsBooking.SportsMarkerMaster>> GetSportsAvailableMarker(string BookingDate, int SlotId, string SlotTime, int SportId);
        Task<List<SportsBooking.SportsTypeMaster>> GetSportsTypeList();
        Task<List<SportsBooking.SportsCourtMaster>> GetSportsCourtList(int sportid);
        Task<SportsBooking.SportsCourtDetail> GetSportsCourtAndBookingDates(int sportid);
        Task<List<SportsBooking.SportsSlotMaster>> GetSportsBookingOnLineSlotList(string BOOKINGDATE, int SPORTID, int COURTID);
        /// <summary>
        /// Unlike the neighbouring sports calls, this one takes SportId and CourtId as strings, so
        /// int ids must be converted before calling.
        /// </summary>
        Task<List<SportsBooking.Sports_Manual_timing>> GetSportsManualSlotsAll(string SportId, string CourtId, string BookingDate, string status);
        Task<KeyDescDetails> BlockSportsTempSlot(int SPORTSID, int COURTID, int SLOTID, string bookingdate, string SLOTTIME, string mcode);
        Task<KeyDescDetails> CancelSportsTempBookingNo(string TEMPBKNOB);
        /// <summary>
        /// Takes a list, so several booking rows go in one call and come back as a single
        /// KeyDescDetails.
        /// </summary>
        Task<KeyDescDetails> AddSportsBooking(List<SportsBooking.SportsBookingObj> booking);
        Task<KeyDescDetails> CancelSportsBooking(string bookingno, string mcode, int sportid);
        Task<List<SportsBooking.SportsBookingHistoryList>> GetSportsBookingHistory(string mcode);
        Task<SportsBooking.SportsBookingMemberObj> GetSportsBookingMemDet(string mcode);
        /// <summary>
        /// Same return type as GetSportsBookingMemDet, but keyed by a user id string instead of
        /// mcode.
        /// </summary>
        Task<SportsBooking.SportsBookingMemberObj> GetSportsBookingMemDetNew(string userid);
        Task<List<SportsBooking.SportsBookingMemberObj>> GetSportsBookingMemDetAutoFill(string term,string mtype);
        Task<List<SportsBooking.SportsBookingFriendObj>> GetSportsBookingFriendList(string mcode,string sportid);
        Task<KeyDescDetails> AddUpdateSportsFriendList(SportsBooking.SportsBookingFriendObj ce);
        Task<List<KeyDescDetails>> GetFeedbackLocationsAll();
        /// <summary>
        /// SendMemberRequest, CancelMemberRequest, SendFeedBack and CancelTempBooking return a
        /// plain string rather than KeyDescDetails, so their callers must read the text themselves.
        /// </summary>
        Task<string> SendMemberRequest(MemberRequest ar);
        Task<List<MemberRequest>> GetMemberRequestByUser(string userid);
        Task<MemberRequest> MemberRequestDet(int id);
        Task<string> CancelMemberRequest(int id, string user, string reason);
        Task<MemberlastBillDetail> GetMemberlastBillDetail(string mcode);
        Task<CurrentMonthBillDues> GetCurrentMonthBillDues(string mcode, string billdate);
        Task<MemberSpouseImage> GetDirectoryImage(string mcode, string persontype);
        Task<List<KeyDescDetails>> GetSlideImages();
        Task<EmailVerification> CheckUserEmailVerification(string userid);
        Task<KeyDescDetails> ReSendEmailVerificationLink(string userid);
        Task<MemberEmailCheck> GetUserContactDetails(string userid);
        Task<KeyDescDetails> UpdateContactDetails(string userid, string contact, string contacttype);
        Task<QRCodeResult> getMemberQrcode(QRRequestModel ar);
        Task<MemberInfoApp> GetMemberInfo(string mcode, string cardcode);
        Task<AppVersion> GetLatestVersion(string storename);
        Task<List<ClubFoodMenuApp>> GetCommitteeAchivementsGallery();
        /// <summary>
        /// The only member whose result is a bare DateTime.
        /// </summary>
        Task<DateTime> GetServerDate();
        Task<List<AffiliatedClub>> GetAffiliatedClubList();
        Task<List<CommitteeMember>> GetBallotingCommitteeList();
        Task<List<CommitteeMember>> GetCommitteeList();
        Task<List<KeyDescDetails>> GetCommitteeYearsList();
        Task<List<CommitteeMember>> PresentCommitteeList();
        Task<List<CommitteeMember>> PastCommitteeList(string financialyear);
        Task<List<ClubEventList>> GetClubEventsList();
        Task<ClubEventDet> GetClubEvent(string id);
        Task<List<AppNotificationModel>> GetUserLatestNotifications(string userid);
        Task<List<AppNotificationModel>> GetUserAllNotificationList(string userid);
        /// <summary>
        /// RegisterNotificationDetails and CreateLog return a Task with no result, so a caller can
        /// learn of a failure only through an exception from the awaited task.
        /// </summary>
        Task RegisterNotificationDetails(AudienceRegister ar);
        Task CreateLog(string sessionid);
        Task<List<ClubNewsLetterApp>> GetClubNewsLetters();
        Task<List<ClubFacility>> GetClubFacilityList();
        Task<ClubFacility> GetClubFacilityDet(string id);
        Task<List<ClubOffersApp>> GetClubOfferList();
        Task<ClubOffersApp> GetClubOfferDet(string id);
        Task<List<ClubOffersApp>> ClubOfferListFull();
        Task<List<ClubFoodMenuApp>> GetClubFoodMenuList();
        Task<ClubFoodMenuApp> GetClubFoodMenuDet(string id);
        Task<List<ClubFoodMenuApp>> GetClubFoodMenuListFull();

        Task<List<MemberData>> GetMemberList(string term);
        Task<List<ClubDocs>> GetClubDocumets();
        Task<List<ClubContactDetails>> GetClubContacts();
        Task<List<ClubStaffsContactApp>> GetClubStaffContacts();
        Task<string> SendFeedBack(UserFeedBack ar);
        Task<List<UserFeedBack>> GetUserFeedBackByUser(string userid);
        Task<List<UserFeedBack>> GetUserFeedBackAll();
        Task<List<Announcements>> GetActiveAnnouncements();
        Task<KeyDescDetails> CheckUserStatus(string mcode);
        Task<KeyDescDetails> GetSmartBal(string cardcode);
        Task<List<CardListModel>> GetMemberCardList(string mcode);
        /// <summary>
        /// Every ledger and transaction query takes a member or card code, then FromDate, then
        /// ToDate, all as strings.
        /// </summary>
        Task<List<CardLedgerModel>> GetMemberCardLedger(string cardcode, string FromDate, string ToDate);
        Task<List<MemberLedgerCsc>> GetMemberLedgerCsc(string mcode, string FromDate, string ToDate);
        Task<List<MemberLedger>> GetMemberLedgerByDate(string mcode, string FromDate, string ToDate);
        Task<List<BillDetail>> GetPosBillDetailApi(string billno);
        Task<MemberCurrentUsages> GetMemberCurrentUsages(string mcode);
        Task<List<MemberAllTransModel>> GetMemberAllTransByDate(string mcode, string FromDate, string ToDate);
        /// <summary>
        /// All four parameters are strings, so the compiler does not catch arguments passed in the
        /// wrong order.
        /// </summary>
        Task<List<AllTransBillDetail>> GetAllTransBillDetailApi(string billno, string transtype, string mcode, string userid);
        Task<List<PaymentMode>> getTBPaymentModeAll();
        Task<List<TableBookingLocationApp>> GetRestaurantList();
        Task<List<RestaurantSlotsApp>> GetRestaurantSlots(int resid);
        Task<SeatsAvailable> GetAvailableSeats(int restid, int slotid, string bookingdate);
        Task<List<TableBookingTax>> GetTableBookingTax(int resid, int sltid, string date);
        /// <summary>
        /// restid and slotid are ints, as in GetAvailableSeats; SaveTableBooking and
        /// SaveTableBookingTemp both take the same TableBookingEntry type.
        /// </summary>
        Task<KeyDescDetails> ConfirmTableSlotValidity(string mcode, int restid, int slotid, string bookingdate, int pax);
        Task<KeyDescDetails> SaveTableBooking(TableBookingEntry ar);
        Task<KeyDescDetails> SaveTableBookingTemp(TableBookingEntry ar);
        Task<KeyDescDetails> TableBookingCancellation(BookTableHdr_Loc ar);
        Task<List<TableBookingDetailLocApp>> GetMemberTableBookingList(string mcode);
        Task<List<KeyDescDetails>> GetDropDownItem(string TableName, string valueColum, string TextColumn);
        Task<List<RoomStatusRate>> GetRoomStatusDet(string memtype, string frmdate, string todate);
        Task<List<RoomBookingHistory>> GetMemberRoomBookingHistory(string mcode);
        Task<RoomCancellation> GetRoomCancellingDet(string BookingId);
        Task<KeyDescDetails> CancelRoomBooking(string BookingId);
        Task<List<ClubEventCombinedList>> GetEventsCombined(string mcode);
        Task<List<BillViewMonth>> GetBillMonths();
        Task<KeyDescDetails> GetBillFileLink(string mcode, string monthyear);
        Task<KeyDescDetails> GetMultiBillFileLink(string mcode, string monthyear, string billtype);
        Task<List<FoodOrder.ServiceLoc.ProductLoc>> GetAccordionFoodMenuItems(string poscode);
        Task<List<FoodOrder.FoodMenuAccordion.AccordionMenuPos>> GetAccordionFoodMenuPos();
        Task<List<FoodOrder.ServiceLoc.ProductLoc>> GetAccordionFoodOrderItems(string poscode);
        Task<List<FoodOrder.FoodMenuAccordion.AccordionMenuPos>> GetAccordionFoodOrderPos(string loccode);
        /// <summary>
        /// billamt is a double, so the amount carries binary floating-point rounding; pincode stays
        /// a string.
        /// </summary>
        Task<FoodDeliveryCharge> GetFoodDeliveryCharges(string pincode, double billamt);
        Task<OrderCancellationCharge> GetOrderCancellationCharges();
        Task<List<FoodOrder.ServiceLoc.ServiceLocationMaster>> GetOnlineLocationsAll();
        Task<List<FoodOrder.ServiceLoc.ServiceLocationMaster>> GetActiveTableLoc();
        Task<FoodOrder.ServiceLoc.ServiceLocationMaster> GetTakeawayLoc();
        Task<List<FoodOrder.ServiceLoc.ItemFilterModel> > GetItemFiltersLoc(string loccode);
        /// <summary>
        /// GetFoodItemListLoc, getFoodItemList and GetFoodItemListEvent take their filters as a
        /// List&lt;KeyDescDetails&gt; rather than typed parameters, so these signatures do not fix
        /// which keys are read.
        /// </summary>
        Task<FoodOrder.ServiceLoc.ProductPagingLoc> GetFoodItemListLoc(List<KeyDescDetails> kdd);
        /// <summary>
        /// The Loc place-order calls take FoodOrder.ServiceLoc.ProductOrderPaymentLoc lists, while
        /// UpdateFooOrderLoc takes FoodOrder.ProductOrder, the same type as the non-Loc
        /// UpdateFooOrder.
        /// </summary>
        Task<KeyDescDetails> PlaceFooOrder_TempLoc(List<FoodOrder.ServiceLoc.ProductOrderPaymentLoc> OrderedItems);
        Task<KeyDescDetails> PlaceFooOrderPaymentLoc(List<FoodOrder.ServiceLoc.ProductOrderPaymentLoc> OrderedItems);
        Task<KeyDescDetails> UpdateFooOrderLoc(List<FoodOrder.ProductOrder> OrderedItems);
        /// <summary>
        /// orderno is an int in CancelFooOrderLoc and getFoodOrderDetailLoc but a string in
        /// GenerateFoodOrderKotLoc, and the non-Loc calls follow the same pattern, so one order
        /// number must be converted between calls.
        /// </summary>
        Task<KeyDescDetails> CancelFooOrderLoc(int orderno, string mcode, string reason);
        Task<KeyDescDetails> GenerateFoodOrderKotLoc(string orderno);
        Task<List<FoodOrder.PrevOrderView>> getMemPrevOrderViewLoc(string mcode);
        Task<List<FoodOrder.PrevOrderDetail>> getFoodOrderDetailLoc(int orderno);
        Task<List<PaymentMode>> getWebPaymentModeAll();
        Task<List<FoodOrder.POSMaster>> getPosMasterList();
        Task<List<FoodOrder.TableMaster>> getPosTableList(string poscode);
        Task<FoodOrder.ProductPaging> getFoodItemList(List<KeyDescDetails> kdd);
        Task<List<FoodOrder.ProductGroups>> getProductGroups(string poscode);
        /// <summary>
        /// PlaceFooOrder_Temp, PlaceFooOrderPayment and PlaceFooOrder_Event take
        /// ProductOrderPayment lists, while PlaceFooOrder and UpdateFooOrder take ProductOrder
        /// lists, so the two groups are not interchangeable.
        /// </summary>
        Task<KeyDescDetails> PlaceFooOrder_Temp(List<FoodOrder.ProductOrderPayment> OrderedItems);
        Task<KeyDescDetails> PlaceFooOrderPayment(List<FoodOrder.ProductOrderPayment> OrderedItems);
        Task<KeyDescDetails> PlaceFooOrder(List<FoodOrder.ProductOrder> OrderedItems);
        Task<KeyDescDetails> UpdateFooOrder(List<FoodOrder.ProductOrder> OrderedItems);
        Task<KeyDescDetails> CancelFooOrder(int orderno, string mcode, string reason);
        Task<KeyDescDetails> GenerateFoodOrderKot(string orderno);
        Task<List<FoodOrder.PrevOrderView>> getMemPrevOrderView(string mcode);
        Task<List<FoodOrder.PrevOrderDetail>> getFoodOrderDetail(int orderno);
        Task<List<KeyDescDetails>> getModifiers(string modifiertype);
        Task<List<FoodOrder.ProductTaxDet>> getItemTaxDet(string itemcode, string poscode, string uom);
        Task<MemberDetails> GetMemberDetail(string mcode, string cardcode);
        Task<List<FoodOrder.FoodOrderSession>> GetOnlineFoodMenuSessions();
        Task<FoodMenuSessionsDate> GetOnlineFoodMenuSessionsDate(string date);
        Task<List<FoodMenuItem>> getOnlineFoodMenuItemsBySession(string sessionid);
        Task<List<FoodMenuItem>> getOnlineFoodMenuItemsBySessionDate(string sessionid, string date);
        Task<UserAndDependentZALNEVEX> GetMemberDependentStatusZalnevex(string mcode);
        Task<List<FoodOrder.FoodOrderEvent>> GetFoodOrderEvents();
        Task<FoodOrder.ProductPaging> GetFoodItemListEvent(List<KeyDescDetails> kdd);
        Task<KeyDescDetails> PlaceFooOrder_Event(List<FoodOrder.ProductOrderPayment> OrderedItems);
        /// <summary>
        /// C# treats SendFeedback and SendFeedBack above as distinct names, so a call is bound by
        /// exact spelling, not by argument type.
        /// </summary>
        Task<KeyDescDetails> SendFeedback(int orderno, int feedbackrating, string feedbacktext);
        Task<FoodOrder.FoodOrderSetup> GetFoodOrderSetup();
        Task<FoodOrder.AreasOfDeleivery> GetDeliveryPinCodeDetail(string pincode);
        Task<List<FoodOrder.AreasOfDeleivery>> getDeliveryAreaList();
        Task<List<FoodOrder.DeliveryAddressModel>> getMemberDeliveryAddressList(string mcode);
        Task<KeyDescDetails> AddMemberDeliveryAddress(FoodOrder.DeliveryAddressModel tp);
        Task<KeyDescDetails> VoidMemberDeliveryAddress(int id, string userid);
        /// <summary>
        /// TeeBookTeeTimePartial, AddTeeTimeBookingAsync and EditTeeTimeBooking each take a
        /// List&lt;TeeSlotBookingObj&gt;, the type GetMembertTeeBookingDetail returns.
        /// </summary>
        Task<KeyDescDetails> TeeBookTeeTimePartial(List<TeeSlotBookingObj> booking);
        /// <summary>
        /// cancelforusers is one string beyond what CancelTeeTimeBookingAsync takes; the signature
        /// does not fix how several users would be written into it.
        /// </summary>
        Task<KeyDescDetails> TeeCancelTeeTimeBookingPartial(string bookingno, string mcode, string courseid, string cancelforusers);
        /// <summary>
        /// CheckSlotAvailability takes starterpoint before bookingdate, while
        /// GetTeeBookingOnLineSlotListAsync and BlockTempSlotAsync take bookingdate first; all are
        /// strings, so a swapped pair compiles.
        /// </summary>
        Task<List<SlotStatusCheck>> CheckSlotAvailability(string courseid, string starterpoint, string bookingdate, string slottime);
        /// <summary>
        /// Seven strings in a row, so swapping any two still compiles.
        /// </summary>
        Task<TeeTimeOtpResponse> GetTeeTimeOtp(string memid, string emailid, string mobileno, string bookingdate, string slottime, string courseid, string starterpoint);
        Task<List<Manual_timing>> GetManualTimeSlotList(string courseid, string datee, string radio, string starterpoint);
        Task<string> CancelTempBooking(string tempid);
        Task<List<KeyDescDetails>> GetColorList();
        Task<List<TeeBookingCourseMaster>> GetCourseList();
        Task<TeeBookingCourseSetup> TeeBookingCourseConfigAsync(string courseid);
        Task<List<TeeBookingSlotStatus>> GetTeeBookingOnLineSlotListAsync(string courseid, string bookingdate, string starterpoint);
        Task<TeeBookingMemberObj> GetTeeBookingMemDet(string mcode);
        Task<TeeBookingMemberObj> GetTeeBookingMemDet_ZALNEVEX(string userid);
        Task<List<TeePlayerDuplicacy>> CheckPlayerDuplicacy(string cellno, string name, string courseid, string bookingdate, string time);
        Task<List<TeeBookingMemberObj>> GetTeeBookingMemDetAutoFillAsync(string term, string mtype);
        Task<List<TeeBookingFriendObj>> GetTeeBookingFriendListAsync(string mcode,string courseid);
        Task<KeyDescDetails> BlockTempSlotAsync(string courseid, string bookingdate, string starterpoint, string slottime, string mcode);
        Task<KeyDescDetails> AddUpdateFriendListAsync(TeeBookingFriendObj ce);
        Task<KeyDescDetails> AddTeeTimeBookingAsync(List<TeeSlotBookingObj> booking);
        Task<List<TeeBookingHistoryList>> GetTeeInludedBookingList(string mcode);
        Task<List<TeeBookingHistoryList>> GetTeeBookingHistoryList(string mcode);
        Task<List<TeeSlotBookingObj>> GetMembertTeeBookingDetail(string mcode, string bookingid, string courseid);
        Task<KeyDescDetails> EditTeeTimeBooking(List<TeeSlotBookingObj> booking);
        Task<KeyDescDetails> CancelTeeTimeBookingAsync(string bookingno, string mcode, string courseid);
        Task<List<HolePars>> GetHoleParYards(string courseid, string tournamentid);
        Task<List<TeeTimeScoreDtl>> GetMemberScoreByBooking(string bookingno, string courseid);
        /// <summary>
        /// Accepts any IEnumerable&lt;TeeTimeScoreDtl&gt;, so the List returned by
        /// GetMemberScoreByBooking can be passed as is.
        /// </summary>
        Task<KeyDescDetails> TeeTimeScoreUpload(IEnumerable<TeeTimeScoreDtl> score); 
        /// <summary>
        /// GetTournamentDates and GetTournamentByDate return IEnumerable rather than List, so
        /// callers that index into the result must copy it to a list first.
        /// </summary>
        Task<IEnumerable<GolfTournamentSchedule>> GetTournamentDates(string courseid);
        Task<IEnumerable<GolfTournamentDet>> GetTournamentByDate(string courseid, string date, string mcode);
        /// <summary>
        /// Registration and its cancellation take the same four strings in the same order.
        /// </summary>
        Task<KeyDescDetails> TeeTournamentRegistraion(string tournamentid, string mcode, string courseid, string sessiontype);
        Task<KeyDescDetails> TeeCancelTournamentRegistraion(string tournamentid, string mcode, string courseid, string sessiontype);
        Task<List<MinuteOfMeeting>> GetMinutesOfMeetingList();
        Task<MinuteOfMeeting> GetMinutesOfMeetingDet(string id);
    }

}
