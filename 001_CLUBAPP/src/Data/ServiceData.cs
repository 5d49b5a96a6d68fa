/*
 * Gives callers one object for the club's requests: each method hands its arguments unchanged to
 * the IClubService received in the constructor and returns that call's result. The methods cover
 * sports courts, old and current table booking, tee times, golf scores and tournaments, club
 * information, notifications, guest rooms, bills and ledgers, and food ordering, grouped by
 * region. The only state is that one service reference, set once in the constructor; no method
 * caches results, retries, or checks its inputs. All methods except RegisterNotificationDetails
 * and CreateLog return the service's task directly without awaiting it, and no order between calls
 * is enforced here.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Models.OldTableBooking;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Services;

namespace CLUBAPP.Data
{
    /// <summary>
    /// Keeps no per-call state, so two calls made at once do not interfere inside this class; it
    /// adds no locking, and both calls reach the service concurrently.
    /// </summary>
    public class ServiceData
    {
        /// <summary>
        /// The one collaborator every method forwards to. It is private and assigned only in the
        /// constructor, so after construction it refers to the service passed in; it is not marked
        /// readonly, but nothing in this class reassigns it.
        /// </summary>
        IClubService clubservice;
        /// <summary>
        /// Stores the given service without checking it. If null is passed, construction still
        /// succeeds; each method that returns the service's task directly then throws
        /// NullReferenceException at its call, while the two async methods return a faulted task
        /// instead.
        /// </summary>
        public ServiceData(IClubService service)
        {
            clubservice = service;
        }



        /// <summary>
        /// Passes the session string on as received and returns the service's own task; because the
        /// method is not async, an exception the service throws before producing its task surfaces
        /// here, at the call, rather than inside a task.
        /// </summary>
        public Task<KeyDescDetails> CheckDeviceLogin(string usersession)
        {
            return clubservice.CheckDeviceLogin(usersession);
        }
        /// <summary>
        /// Returns the service's list task untouched; an empty or null list comes back exactly as
        /// the service gives it, with nothing substituted here.
        /// </summary>
        public Task<List<ClubFoodMenuAppDoc>> GetClubFoodMenuListPdf()
        {
            return clubservice.GetClubFoodMenuListPdf();
        }
        #region SPORTS NEW CODE
        /// <summary>
        /// Opens the sports group. Nothing is cached between calls, so each repeated call goes to
        /// the service again.
        /// </summary>
        public Task<List<ClubFacility>> GetSportsFacilityList()
        {
            return clubservice.GetSportsFacilityList();
        }

        /// <summary>
        /// The facility id is a string here, while several sports methods below take int ids; no
        /// conversion happens in this class, so the caller supplies each id in the type its method
        /// declares.
        /// </summary>
        public Task<ClubFacility> GetSportsFacilityDetail(string id)
        {
            return clubservice.GetSportsFacilityDetail(id);
        }
        public Task<List<ClubDocs>> GetSCWaitingList()
        {
            return clubservice.GetSCWaitingList();
        }

        /// <summary>
        /// Seven arguments are forwarded in the declared order: SPORTSID, COURTID and SLOTID are
        /// int, while BOOKINGDATE, MCODE, SLOTTIME and bookingtype are strings passed on without
        /// parsing or trimming.
        /// </summary>
        public Task<KeyDescDetails> ValidateAndBlockSportsTempSlot(int SPORTSID, string BOOKINGDATE, string MCODE, int COURTID, int SLOTID, string SLOTTIME, string bookingtype)
        {
            return clubservice.ValidateAndBlockSportsTempSlot(SPORTSID, BOOKINGDATE, MCODE, COURTID, SLOTID, SLOTTIME, bookingtype);
        }
        /// <summary>
        /// Takes three of the arguments of ValidateAndBlockSportsTempSlot in the same order; this
        /// class never calls one of the two methods before the other, so any sequence between them
        /// rests with the caller.
        /// </summary>
        public Task<KeyDescDetails> CheckSportsBookingAllowed(int SPORTSID, string BOOKINGDATE, string MCODE)
        {
            return clubservice.CheckSportsBookingAllowed(SPORTSID, BOOKINGDATE, MCODE);
        }
        /// <summary>
        /// The parameter order differs from ValidateAndBlockSportsTempSlot: here the date comes
        /// first and the sport id last, and the slot is given by both SlotId and SlotTime, each
        /// forwarded as received.
        /// </summary>
        public Task<List<SportsMarkerMaster>> GetSportsAvailableMarker(string BookingDate, int SlotId, string SlotTime, int SportId)
        {
            return clubservice.GetSportsAvailableMarker(BookingDate, SlotId, SlotTime, SportId);
        }
        /// <summary>
        /// Takes the same four arguments in the same order as GetSportsAvailableMarker, so one set
        /// of values can serve both calls.
        /// </summary>
        public Task<List<SportsCoachMaster>> GetSportsAvailableCoaches(string BookingDate, int SlotId, string SlotTime, int SportId)
        {
            return clubservice.GetSportsAvailableCoaches(BookingDate, SlotId, SlotTime, SportId);
        }
        public Task<List<SportsTypeMaster>> GetSportsTypeList()
        {
            return clubservice.GetSportsTypeList();
        }
        /// <summary>
        /// Worked example of the id types: sport 3 is passed as the int 3 here and to
        /// GetSportsCourtAndBookingDates, but as the string "3" to GetSportsManualSlotsAll and
        /// GetSportsBookingFriendList.
        /// </summary>
        public Task<List<SportsCourtMaster>> GetSportsCourtList(int sportid)
        {
            return clubservice.GetSportsCourtList(sportid);
        }
        public Task<SportsCourtDetail> GetSportsCourtAndBookingDates(int sportid)
        {
            return clubservice.GetSportsCourtAndBookingDates(sportid);
        }
        /// <summary>
        /// BOOKINGDATE comes first here, ahead of the sport and court ids, and is passed as a
        /// string with no format enforced by this class.
        /// </summary>
        public Task<List<SportsSlotMaster>> GetSportsBookingOnLineSlotList(string BOOKINGDATE, int SPORTID, int COURTID)
        {
            return clubservice.GetSportsBookingOnLineSlotList(BOOKINGDATE, SPORTID, COURTID);
        }
        /// <summary>
        /// All four arguments are strings here, including the sport and court ids, unlike in
        /// GetSportsBookingOnLineSlotList; status is forwarded as is.
        /// </summary>
        public Task<List<Sports_Manual_timing>> GetSportsManualSlotsAll(string SportId, string CourtId, string BookingDate, string status)
        {
            return clubservice.GetSportsManualSlotsAll(SportId, CourtId, BookingDate, status);
        }
        /// <summary>
        /// The argument order here is sport, court, slot, then date, time and mcode, which is not
        /// the order ValidateAndBlockSportsTempSlot uses. Swapping two string arguments still
        /// compiles, so callers must match positions to the declared names.
        /// </summary>
        public Task<KeyDescDetails> BlockSportsTempSlot(int SPORTSID, int COURTID, int SLOTID, string bookingdate, string SLOTTIME, string mcode)
        {
            return clubservice.BlockSportsTempSlot(SPORTSID, COURTID, SLOTID, bookingdate, SLOTTIME, mcode);
        }
        /// <summary>
        /// Takes a single string and returns the service's KeyDescDetails task; this class does not
        /// build or inspect that result.
        /// </summary>
        public Task<KeyDescDetails> CancelSportsTempBookingNo(string TEMPBKNOB)
        {
            return clubservice.CancelSportsTempBookingNo(TEMPBKNOB);
        }
        /// <summary>
        /// The booking list is handed on as the same reference the caller gave; this class does not
        /// copy, read or validate it, so an empty list or null reaches the service unchanged.
        /// </summary>
        public Task<KeyDescDetails> AddSportsBooking(List<SportsBookingObj> booking)
        {
            return clubservice.AddSportsBooking(booking);
        }
        /// <summary>
        /// bookingno and mcode are strings and sportid is an int, matching the int sport ids used
        /// by the court and slot methods above.
        /// </summary>
        public Task<KeyDescDetails> CancelSportsBooking(string bookingno, string mcode, int sportid)
        {
            return clubservice.CancelSportsBooking(bookingno, mcode, sportid);
        }
        public Task<List<SportsBookingHistoryList>> GetSportsBookingHistory(string mcode)
        {
            return clubservice.GetSportsBookingHistory(mcode);
        }
        /// <summary>
        /// Two lookups share one result type: this one takes mcode and GetSportsBookingMemDetNew
        /// takes userid. Both return SportsBookingMemberObj, and neither key is mapped to the other
        /// here.
        /// </summary>
        public Task<SportsBookingMemberObj> GetSportsBookingMemDet(string mcode)
        {
            return clubservice.GetSportsBookingMemDet(mcode);
        }
        public Task<SportsBookingMemberObj> GetSportsBookingMemDetNew(string userid)
        {
            return clubservice.GetSportsBookingMemDetNew(userid);
        }
        /// <summary>
        /// term and mtype are forwarded untouched, so this class applies no minimum length or
        /// trimming to the search term.
        /// </summary>
        public Task<List<SportsBookingMemberObj>> GetSportsBookingMemDetAutoFill(string term, string mtype)
        {
            return clubservice.GetSportsBookingMemDetAutoFill(term, mtype);
        }
        /// <summary>
        /// sportid is a string in this method even though the court and slot methods take it as
        /// int.
        /// </summary>
        public Task<List<SportsBookingFriendObj>> GetSportsBookingFriendList(string mcode, string sportid)
        {
            return clubservice.GetSportsBookingFriendList(mcode, sportid);
        }
        /// <summary>
        /// One method serves both adding and updating. The object is passed whole, and this class
        /// does not decide which of the two cases applies.
        /// </summary>
        public Task<KeyDescDetails> AddUpdateSportsFriendList(SportsBookingFriendObj ce)
        {
            return clubservice.AddUpdateSportsFriendList(ce);
        }
        #endregion

        #region TABLE BOOKING OLD CODE SERVICE
        /// <summary>
        /// Starts the old table booking group, whose slot and seat types come from the
        /// OldTableBooking namespace; because both that namespace and CLUBAPP.Models are imported,
        /// the same-named types below are written fully qualified.
        /// </summary>
        public Task<List<TableBookingDetail>> GetMemberTableBookingListOld(string mcode)
        {
            return clubservice.GetMemberTableBookingListOld(mcode);
        }
        public Task<List<RestaurantsApp>> GetRestaurantListOld()
        {
            return clubservice.GetRestaurantListOld();
        }
        /// <summary>
        /// The qualified name selects the OldTableBooking RestaurantSlotsApp. GetRestaurantSlots
        /// further down returns the Models type with the same simple name, and the two are
        /// different types.
        /// </summary>
        public Task<List<Models.OldTableBooking.RestaurantSlotsApp>> GetRestaurantSlotsOld(int resid)
        {
            return clubservice.GetRestaurantSlotsOld(resid);
        }
        /// <summary>
        /// Returns Models.OldTableBooking.SeatsAvailable, not the Models.SeatsAvailable of
        /// GetAvailableSeats, even though both methods take the same int, int, string parameters.
        /// </summary>
        public Task<Models.OldTableBooking.SeatsAvailable> GetAvailableSeatsOld(int restid, int slotid, string bookingdate)
        {
            return clubservice.GetAvailableSeatsOld(restid, slotid, bookingdate);
        }
        public Task<KeyDescDetails> SaveTableBookingOld(TableBookingApp ar)
        {
            return clubservice.SaveTableBookingOld(ar);
        }

        /// <summary>
        /// Cancellation takes a header object rather than an id, unlike most of the cancellation
        /// methods in this class.
        /// </summary>
        public Task<KeyDescDetails> TableBookingCancellationOld(TableBookingHdrApp ar)
        {
            return clubservice.TableBookingCancellationOld(ar);
        }
        #endregion

        #region TEE BOOKING CODE

        /// <summary>
        /// The list of TeeSlotBookingObj is forwarded as received, so an empty list reaches the
        /// service as it is.
        /// </summary>
        public Task<KeyDescDetails> TeeBookTeeTimePartial(List<TeeSlotBookingObj> booking)
        {
            return clubservice.TeeBookTeeTimePartial(booking);
        }
        /// <summary>
        /// cancelforusers is a single string passed as is; this class does not split or parse it.
        /// </summary>
        public Task<KeyDescDetails> TeeCancelTeeTimeBookingPartial(string bookingno, string mcode, string courseid, string cancelforusers)
        {
            return clubservice.TeeCancelTeeTimeBookingPartial(bookingno, mcode, courseid, cancelforusers);
        }
        public Task<List<SlotStatusCheck>> CheckSlotAvailability(string courseid, string starterpoint, string bookingdate, string slottime)
        {
            return clubservice.CheckSlotAvailability(courseid, starterpoint, bookingdate, slottime);
        }
        /// <summary>
        /// Seven strings in a row, all passed by position; swapping emailid and mobileno would
        /// compile and go through unchanged, so callers must follow the declared order.
        /// </summary>
        public Task<TeeTimeOtpResponse> GetTeeTimeOtp(string memid, string emailid, string mobileno, string bookingdate, string slottime, string courseid, string starterpoint)
        {
            return clubservice.GetTeeTimeOtp(memid, emailid, mobileno, bookingdate, slottime, courseid, starterpoint);
        }
        /// <summary>
        /// radio is forwarded unchanged alongside the course, date and starter point strings.
        /// </summary>
        public Task<List<Manual_timing>> GetManualTimeSlotList(string courseid, string datee, string radio, string starterpoint)
        {
            return clubservice.GetManualTimeSlotList(courseid, datee, radio, starterpoint);
        }

        /// <summary>
        /// Returns a bare string rather than KeyDescDetails, so callers read its outcome
        /// differently from the other cancellation methods.
        /// </summary>
        public Task<string> CancelTempBooking(string tempid)
        {
            return clubservice.CancelTempBooking(tempid);
        }

        #endregion

        #region TEE BOOKING CODE UAT

        public Task<List<KeyDescDetails>> GetColorList()
        {
            return clubservice.GetColorList();
        }

        public Task<List<TeeBookingCourseMaster>> GetCourseList()
        {
            return clubservice.GetCourseList();
        }

        /// <summary>
        /// The Async suffix on this and other tee methods does not change how they run: every
        /// method here returns a Task either way, and this one returns the service's task directly.
        /// </summary>
        public Task<TeeBookingCourseSetup> TeeBookingCourseConfigAsync(string courseid)
        {
            return clubservice.TeeBookingCourseConfigAsync(courseid);
        }

        /// <summary>
        /// The parameter order here is course, date, starter point, while CheckSlotAvailability and
        /// GetManualTimeSlotList put the starter point in other positions; each call follows its
        /// own signature.
        /// </summary>
        public Task<List<TeeBookingSlotStatus>> GetTeeBookingOnLineSlotListAsync(string courseid, string bookingdate, string starterpoint)
        {
            return clubservice.GetTeeBookingOnLineSlotListAsync(courseid, bookingdate, starterpoint);
        }
        public Task<TeeBookingMemberObj> GetTeeBookingMemDet(string mcode)
        {
            return clubservice.GetTeeBookingMemDet(mcode);
        }
        /// <summary>
        /// Returns the same result type as GetTeeBookingMemDet but is keyed by userid instead of
        /// mcode; no conversion between the two keys happens here.
        /// </summary>
        public Task<TeeBookingMemberObj> GetTeeBookingMemDet_ZALNEVEX(string userid)
        {
            return clubservice.GetTeeBookingMemDet_ZALNEVEX(userid);
        }
        /// <summary>
        /// Returns a list, not a yes-or-no value; an empty list comes back as the service gives it.
        /// </summary>
        public Task<List<TeePlayerDuplicacy>> CheckPlayerDuplicacy(string cellno, string name, string courseid, string bookingdate, string time)
        {
            return clubservice.CheckPlayerDuplicacy(cellno, name, courseid, bookingdate, time);
        }
        public Task<List<TeeBookingMemberObj>> GetTeeBookingMemDetAutoFillAsync(string term, string mtype)
        {
            return clubservice.GetTeeBookingMemDetAutoFillAsync(term, mtype);
        }
        public Task<List<TeeBookingFriendObj>> GetTeeBookingFriendListAsync(string mcode, string courseid)
        {
            return clubservice.GetTeeBookingFriendListAsync(mcode, courseid);
        }
        /// <summary>
        /// Blocks by course, date, starter point, time and mcode. This class does not pair the
        /// block with any release or timeout.
        /// </summary>
        public Task<KeyDescDetails> BlockTempSlotAsync(string courseid, string bookingdate, string starterpoint, string slottime, string mcode)
        {
            return clubservice.BlockTempSlotAsync(courseid, bookingdate, starterpoint, slottime, mcode);
        }
        public Task<KeyDescDetails> AddUpdateFriendListAsync(TeeBookingFriendObj ce)
        {
            return clubservice.AddUpdateFriendListAsync(ce);
        }
        /// <summary>
        /// Takes the same list type as TeeBookTeeTimePartial and EditTeeTimeBooking; the three
        /// methods differ only in which service member they reach.
        /// </summary>
        public Task<KeyDescDetails> AddTeeTimeBookingAsync(List<TeeSlotBookingObj> booking)
        {
            return clubservice.AddTeeTimeBookingAsync(booking);
        }
        public Task<List<TeeBookingHistoryList>> GetTeeInludedBookingList(string mcode)
        {
            return clubservice.GetTeeInludedBookingList(mcode);
        }
        public Task<List<TeeBookingHistoryList>> GetTeeBookingHistoryList(string mcode)
        {
            return clubservice.GetTeeBookingHistoryList(mcode);
        }
        /// <summary>
        /// Returns rows of the same TeeSlotBookingObj type that the add and edit methods accept, so
        /// a fetched list matches the parameter type of EditTeeTimeBooking.
        /// </summary>
        public Task<List<TeeSlotBookingObj>> GetMembertTeeBookingDetail(string mcode, string bookingid, string courseid)
        {
            return clubservice.GetMembertTeeBookingDetail(mcode, bookingid, courseid);
        }
        public Task<KeyDescDetails> EditTeeTimeBooking(List<TeeSlotBookingObj> booking)
        {
            return clubservice.EditTeeTimeBooking(booking);
        }
        /// <summary>
        /// Unlike CancelSportsBooking, the third id here is a string course id.
        /// </summary>
        public Task<KeyDescDetails> CancelTeeTimeBookingAsync(string bookingno, string mcode, string courseid)
        {
            return clubservice.CancelTeeTimeBookingAsync(bookingno, mcode, courseid);
        }
        #endregion

        #region TEE SERVICE SCORE UPLOAD
        /// <summary>
        /// courseid and tournamentid are both strings; a null or empty tournament id is passed on
        /// as is.
        /// </summary>
        public Task<List<HolePars>> GetHoleParYards(string courseid, string tournamentid)
        {
            return clubservice.GetHoleParYards(courseid, tournamentid);
        }
        public Task<List<TeeTimeScoreDtl>> GetMemberScoreByBooking(string bookingno, string courseid)
        {
            return clubservice.GetMemberScoreByBooking(bookingno, courseid);
        }
        /// <summary>
        /// Takes an IEnumerable rather than a List, so any sequence of scores is accepted. It is
        /// handed on without being enumerated here, so a lazy sequence is first enumerated, if at
        /// all, by the service.
        /// </summary>
        public Task<KeyDescDetails> TeeTimeScoreUpload(IEnumerable<TeeTimeScoreDtl> score)
        {
            return clubservice.TeeTimeScoreUpload(score);
        }
        #endregion

        #region TEE SERVICE GOLF TOURNAMENT

        /// <summary>
        /// Returns a Task of IEnumerable, as GetTournamentByDate does; nothing here materialises
        /// the sequence, so if the service yields a lazy one, each enumeration by the caller may
        /// run it again.
        /// </summary>
        public Task<IEnumerable<GolfTournamentSchedule>> GetTournamentDates(string courseid)
        {
            return clubservice.GetTournamentDates(courseid);
        }
        public Task<IEnumerable<GolfTournamentDet>> GetTournamentByDate(string courseid, string date, string mcode)
        {
            return clubservice.GetTournamentByDate(courseid, date, mcode);
        }
        /// <summary>
        /// Registration and its cancellation take the same four parameters in the same order, so
        /// one set of values serves both calls.
        /// </summary>
        public Task<KeyDescDetails> TeeTournamentRegistraion(string tournamentid, string mcode, string courseid, string sessiontype)
        {
            return clubservice.TeeTournamentRegistraion(tournamentid, mcode, courseid, sessiontype);
        }
        public Task<KeyDescDetails> TeeCancelTournamentRegistraion(string tournamentid, string mcode, string courseid, string sessiontype)
        {
            return clubservice.TeeCancelTournamentRegistraion(tournamentid, mcode, courseid, sessiontype);
        }

        #endregion

        #region LATEST CODE CLUB SERVICE

        public Task<List<MinuteOfMeeting>> GetMinutesOfMeetingList()
        {
            return clubservice.GetMinutesOfMeetingList();
        }
        public Task<MinuteOfMeeting> GetMinutesOfMeetingDet(string id)
        {
            return clubservice.GetMinutesOfMeetingDet(id);
        }
        public Task<List<KeyDescDetails>> GetFeedbackLocationsAll()
        {
            return clubservice.GetFeedbackLocationsAll();
        }
        /// <summary>
        /// Returns a plain string, as SendFeedBack does; MemberRequestDet and CancelMemberRequest
        /// identify a request by its int id.
        /// </summary>
        public Task<string> SendMemberRequest(MemberRequest ar)
        {
            return clubservice.SendMemberRequest(ar);
        }
        public Task<List<MemberRequest>> GetMemberRequestByUser(string userid)
        {
            return clubservice.GetMemberRequestByUser(userid);
        }
        public Task<MemberRequest> MemberRequestDet(int id)
        {
            return clubservice.MemberRequestDet(id);
        }
        /// <summary>
        /// user and reason are forwarded as given; this class does not reject an empty reason.
        /// </summary>
        public Task<string> CancelMemberRequest(int id, string user, string reason)
        {
            return clubservice.CancelMemberRequest(id, user, reason);
        }
        public Task<MemberlastBillDetail> GetMemberlastBillDetail(string mcode)
        {
            return clubservice.GetMemberlastBillDetail(mcode);
        }
        /// <summary>
        /// billdate is a string that gets no parsing or format check here.
        /// </summary>
        public Task<CurrentMonthBillDues> GetCurrentMonthBillDues(string mcode, string billdate)
        {
            return clubservice.GetCurrentMonthBillDues(mcode, billdate);
        }
        public Task<MemberSpouseImage> GetDirectoryImage(string mcode, string persontype)
        {
            return clubservice.GetDirectoryImage(mcode, persontype);
        }
        public Task<List<KeyDescDetails>> GetSlideImages()
        {
            return clubservice.GetSlideImages();
        }

        public Task<EmailVerification> CheckUserEmailVerification(string userid)
        {
            return clubservice.CheckUserEmailVerification(userid);
        }
        public Task<KeyDescDetails> ReSendEmailVerificationLink(string userid)
        {
            return clubservice.ReSendEmailVerificationLink(userid);
        }
        public Task<MemberEmailCheck> GetUserContactDetails(string userid)
        {
            return clubservice.GetUserContactDetails(userid);
        }
        public Task<KeyDescDetails> UpdateContactDetails(string userid, string contact, string contacttype)
        {
            return clubservice.UpdateContactDetails(userid, contact, contacttype);
        }
        /// <summary>
        /// The request model is forwarded as the same reference; the result is a QRCodeResult built
        /// outside this class.
        /// </summary>
        public Task<QRCodeResult> getMemberQrcode(QRRequestModel ar)
        {
            return clubservice.getMemberQrcode(ar);
        }
        public Task<MemberInfoApp> GetMemberInfo(string mcode, string cardcode)
        {
            return clubservice.GetMemberInfo(mcode, cardcode);
        }
        public Task<AppVersion> GetLatestVersion(string storename)
        {
            return clubservice.GetLatestVersion(storename);
        }
        /// <summary>
        /// Returns the date the service reports rather than the local clock, so comparisons against
        /// it use the service's time; nothing here converts time zones.
        /// </summary>
        public Task<DateTime> GetServerDate()
        {
            return clubservice.GetServerDate();
        }
        /// <summary>
        /// Returns ClubFoodMenuApp items, the same type as the food menu lists further down.
        /// </summary>
        public Task<List<ClubFoodMenuApp>> GetCommitteeAchivementsGallery()
        {
            return clubservice.GetCommitteeAchivementsGallery();
        }
        public Task<List<AffiliatedClub>> GetAffiliatedClubList()
        {
            return clubservice.GetAffiliatedClubList();
        }
        public Task<List<ClubEventList>> GetClubEventsList()
        {
            return clubservice.GetClubEventsList();
        }
        public Task<ClubEventDet> GetClubEvent(string id)
        {
            return clubservice.GetClubEvent(id);
        }
        public Task<List<CommitteeMember>> GetCommitteeList()
        {
            return clubservice.GetCommitteeList();
        }
        public Task<List<CommitteeMember>> GetBallotingCommitteeList()
        {
            return clubservice.GetBallotingCommitteeList();
        }
        public Task<List<KeyDescDetails>> GetCommitteeYearsList()
        {
            return clubservice.GetCommitteeYearsList();
        }
        public Task<List<CommitteeMember>> PresentCommitteeList()
        {
            return clubservice.PresentCommitteeList();
        }
        public Task<List<CommitteeMember>> PastCommitteeList(string financialyear)
        {
            return clubservice.PastCommitteeList(financialyear);
        }
        public Task<List<ClubStaffsContactApp>> GetClubStaffContacts()
        {
            return clubservice.GetClubStaffContacts();
        }


        public Task<List<AppNotificationModel>> GetUserLatestNotifications(string userid)
        {
            return clubservice.GetUserLatestNotifications(userid);
        }
        public Task<List<AppNotificationModel>> GetUserAllNotificationList(string userid)
        {
            return clubservice.GetUserAllNotificationList(userid);
        }
        /// <summary>
        /// One of only two methods here that are async and await the service. As a result, a null
        /// service or an exception the service throws synchronously ends up in the returned task
        /// instead of being thrown at the call.
        /// </summary>
        public async Task RegisterNotificationDetails(AudienceRegister ar)
        {
            await clubservice.RegisterNotificationDetails(ar);
        }
        /// <summary>
        /// Also awaits, so exceptions appear in the same place as in RegisterNotificationDetails;
        /// the task has no result, only completion or a fault.
        /// </summary>
        public async Task CreateLog(string userid)
        {
            await clubservice.CreateLog(userid);
        }
        public Task<List<ClubFacility>> GetClubFacilityList()
        {
            return clubservice.GetClubFacilityList();
        }

        public Task<ClubFacility> GetClubFacilityDet(string id)
        {
            return clubservice.GetClubFacilityDet(id);
        }
        public Task<List<ClubOffersApp>> GetClubOfferList()
        {
            return clubservice.GetClubOfferList();
        }
        public Task<ClubOffersApp> GetClubOfferDet(string id)
        {
            return clubservice.GetClubOfferDet(id);
        }
        /// <summary>
        /// The wrapper's name differs from the service member it calls: GetClubOfferListFull
        /// forwards to ClubOfferListFull, so a search for one name will not find the other.
        /// </summary>
        public Task<List<ClubOffersApp>> GetClubOfferListFull()
        {
            return clubservice.ClubOfferListFull();
        }
        public Task<List<ClubFoodMenuApp>> GetClubFoodMenuList()
        {
            return clubservice.GetClubFoodMenuList();
        }
        public Task<ClubFoodMenuApp> GetClubFoodMenuDet(string id)
        {
            return clubservice.GetClubFoodMenuDet(id);
        }
        public Task<List<ClubFoodMenuApp>> GetClubFoodMenuListFull()
        {
            return clubservice.GetClubFoodMenuListFull();
        }
        /// <summary>
        /// term is forwarded as is, and this class sets no minimum length, so an empty term reaches
        /// the service.
        /// </summary>
        public Task<List<MemberData>> GetMemberList(string term)
        {
            return clubservice.GetMemberList(term);
        }
        public Task<List<ClubDocs>> GetClubDocumets()
        {
            return clubservice.GetClubDocumets();
        }
        public Task<List<ClubContactDetails>> GetClubContacts()
        {
            return clubservice.GetClubContacts();
        }
        /// <summary>
        /// Not the same method as SendFeedback further down. C# names are case-sensitive, so
        /// SendFeedBack with a UserFeedBack object and SendFeedback with an order number, rating
        /// and text are separate methods.
        /// </summary>
        public Task<string> SendFeedBack(UserFeedBack ar)
        {
            return clubservice.SendFeedBack(ar);
        }
        public Task<List<UserFeedBack>> GetUserFeedBackByUser(string userid)
        {
            return clubservice.GetUserFeedBackByUser(userid);
        }
        public Task<List<UserFeedBack>> GetUserFeedBackAll()
        {
            return clubservice.GetUserFeedBackAll();
        }
        public Task<List<Announcements>> GetActiveAnnouncements()
        {
            return clubservice.GetActiveAnnouncements();
        }
        public Task<KeyDescDetails> CheckUserStatus(string id)
        {
            return clubservice.CheckUserStatus(id);
        }
        public Task<KeyDescDetails> GetSmartBal(string id)
        {
            return clubservice.GetSmartBal(id);
        }
        public Task<List<CardListModel>> GetMemberCardList(string mcode)
        {
            return clubservice.GetMemberCardList(mcode);
        }
        /// <summary>
        /// FromDate and ToDate are strings forwarded in that order; a reversed range is not
        /// detected here.
        /// </summary>
        public Task<List<CardLedgerModel>> GetMemberCardLedger(string cardcode, string FromDate, string ToDate)
        {
            return clubservice.GetMemberCardLedger(cardcode, FromDate, ToDate);
        }
        public Task<List<PaymentMode>> getTBPaymentModeAll()
        {
            return clubservice.getTBPaymentModeAll();
        }
        #endregion

        #region TABLE BOOKING SERVICE
        public Task<List<TableBookingLocationApp>> GetRestaurantList()
        {
            return clubservice.GetRestaurantList();
        }
        /// <summary>
        /// Returns the Models version of RestaurantSlotsApp, which is distinct from the
        /// OldTableBooking type returned by GetRestaurantSlotsOld; the qualified name keeps the two
        /// apart.
        /// </summary>
        public Task<List<Models.RestaurantSlotsApp>> GetRestaurantSlots(int resid)
        {
            return clubservice.GetRestaurantSlots(resid);
        }
        public Task<Models.SeatsAvailable> GetAvailableSeats(int restid, int slotid, string bookingdate)
        {
            return clubservice.GetAvailableSeats(restid, slotid, bookingdate);
        }
        public Task<List<TableBookingTax>> GetTableBookingTax(int resid, int sltid, string date)
        {
            return clubservice.GetTableBookingTax(resid, sltid, date);
        }
        /// <summary>
        /// pax is an int passed on unchanged; zero or a negative count is not rejected here.
        /// </summary>
        public Task<KeyDescDetails> ConfirmTableSlotValidity(string mcode, int restid, int slotid, string bookingdate, int pax)
        {
            return clubservice.ConfirmTableSlotValidity(mcode, restid, slotid, bookingdate, pax);
        }
        public Task<KeyDescDetails> SaveTableBooking(TableBookingEntry ar)
        {
            return clubservice.SaveTableBooking(ar);
        }
        /// <summary>
        /// SaveTableBooking and SaveTableBookingTemp take the same TableBookingEntry type but reach
        /// different service members; nothing here turns a temporary booking into a final one.
        /// </summary>
        public Task<KeyDescDetails> SaveTableBookingTemp(TableBookingEntry ar)
        {
            return clubservice.SaveTableBookingTemp(ar);
        }
        public Task<KeyDescDetails> TableBookingCancellation(BookTableHdr_Loc ar)
        {
            return clubservice.TableBookingCancellation(ar);
        }
        public Task<List<TableBookingDetailLocApp>> GetMemberTableBookingList(string mcode)
        {
            return clubservice.GetMemberTableBookingList(mcode);
        }
        /// <summary>
        /// The table and column names are strings that go through unaltered; this class does not
        /// restrict which tables or columns can be named.
        /// </summary>
        public Task<List<KeyDescDetails>> GetDropDownItem(string TableName, string valueColum, string TextColumn)
        {
            return clubservice.GetDropDownItem(TableName, valueColum, TextColumn);
        }
        #endregion

        #region GUEST ROOMS SERVICE

        /// <summary>
        /// frmdate and todate are strings forwarded in that order; the room methods below identify
        /// a booking by a string BookingId.
        /// </summary>
        public Task<List<RoomStatusRate>> GetRoomStatusDet(string memtype, string frmdate, string todate)
        {
            return clubservice.GetRoomStatusDet(memtype, frmdate, todate);
        }
        public Task<List<RoomBookingHistory>> GetMemberRoomBookingHistory(string mcode)
        {
            return clubservice.GetMemberRoomBookingHistory(mcode);
        }
        public Task<RoomCancellation> GetRoomCancellingDet(string BookingId)
        {
            return clubservice.GetRoomCancellingDet(BookingId);
        }
        public Task<KeyDescDetails> CancelRoomBooking(string BookingId)
        {
            return clubservice.CancelRoomBooking(BookingId);
        }

        #endregion


        #region CODE FROM AWS 14 - NOV - 2024
        public Task<List<ClubEventCombinedList>> GetEventsCombined(string mcode)
        {
            return clubservice.GetEventsCombined(mcode);
        }
        public Task<List<ClubNewsLetterApp>> GetClubNewsLetters()
        {
            return clubservice.GetClubNewsLetters();
        }
        #endregion

        #region CODE FROM AWS 26 - NOV - 2024
        public Task<List<BillViewMonth>> GetBillMonths()
        {
            return clubservice.GetBillMonths();
        }
        public Task<KeyDescDetails> GetBillFileLink(string mcode, string monthyear)
        {
            return clubservice.GetBillFileLink(mcode, monthyear);
        }
        public Task<KeyDescDetails> GetMultiBillFileLink(string mcode, string monthyear, string billtype)
        {
            return clubservice.GetMultiBillFileLink(mcode, monthyear, billtype);
        }
        #endregion

        #region CODE FROM AWS 10 - DEC - 2024
        public Task<List<ProductLoc>> GetAccordionFoodMenuItems(string poscode)
        {
            return clubservice.GetAccordionFoodMenuItems(poscode);
        }
        public Task<List<AccordionMenuPos>> GetAccordionFoodMenuPos()
        {
            return clubservice.GetAccordionFoodMenuPos();
        }
        public Task<List<ProductLoc>> GetAccordionFoodOrderItems(string poscode)
        {
            return clubservice.GetAccordionFoodOrderItems(poscode);
        }
        public Task<List<AccordionMenuPos>> GetAccordionFoodOrderPos(string loccode)
        {
            return clubservice.GetAccordionFoodOrderPos(loccode);
        }

        #endregion


        #region FOOD ORDER NEW SERVICE

        /// <summary>
        /// billamt is a double passed straight on. This class computes no charge itself, so the
        /// delivery charge is whatever the service returns for the pin code and amount.
        /// </summary>
        public Task<FoodDeliveryCharge> GetFoodDeliveryCharges(string pincode, double billamt)
        {
            return clubservice.GetFoodDeliveryCharges(pincode, billamt);
        }
        public Task<OrderCancellationCharge> GetOrderCancellationCharges()
        {
            return clubservice.GetOrderCancellationCharges();
        }

        #region TABLE BOOKING - NEW
        public Task<List<ServiceLocationMaster>> GetOnlineLocationsAll()
        {
            return clubservice.GetOnlineLocationsAll();
        }
        public Task<List<ServiceLocationMaster>> GetActiveTableLoc()
        {
            return clubservice.GetActiveTableLoc();
        }
        public Task<ServiceLocationMaster> GetTakeawayLoc()
        {
            return clubservice.GetTakeawayLoc();
        }
        public Task<List<ItemFilterModel>> GetItemFiltersLoc(string loccode)
        {
            return clubservice.GetItemFiltersLoc(loccode);
        }
        /// <summary>
        /// Filters travel as a list of KeyDescDetails pairs, which this class does not read or
        /// reorder.
        /// </summary>
        public Task<ProductPagingLoc> GetFoodItemListLoc(List<KeyDescDetails> kdd)
        {
              return clubservice.GetFoodItemListLoc(kdd);
        }
        /// <summary>
        /// The Loc order methods take ProductOrderPaymentLoc lists, while the same-named methods
        /// without Loc further down take ProductOrderPayment. The two families call different
        /// service members and are not interchangeable.
        /// </summary>
        public Task<KeyDescDetails> PlaceFooOrder_TempLoc(List<ProductOrderPaymentLoc> OrderedItems)
        {
             return clubservice.PlaceFooOrder_TempLoc(OrderedItems);
        }
        public Task<KeyDescDetails> PlaceFooOrderPaymentLoc(List<ProductOrderPaymentLoc> OrderedItems)
        {
             return clubservice.PlaceFooOrderPaymentLoc(OrderedItems);
        }
        /// <summary>
        /// Takes a list of ProductOrder rather than a payment type, as UpdateFooOrder does.
        /// </summary>
        public Task<KeyDescDetails> UpdateFooOrderLoc(List<ProductOrder> OrderedItems)
        {
             return clubservice.UpdateFooOrderLoc(OrderedItems);
        }
        /// <summary>
        /// orderno is an int here, while GenerateFoodOrderKotLoc takes a string; a caller holding
        /// order 1024 passes 1024 here and "1024" there.
        /// </summary>
        public Task<KeyDescDetails> CancelFooOrderLoc(int orderno, string mcode, string reason)
        {
             return clubservice.CancelFooOrderLoc(orderno, mcode, reason);
        }
        public Task<KeyDescDetails> GenerateFoodOrderKotLoc(string orderno)
        {
             return clubservice.GenerateFoodOrderKotLoc(orderno);
        }
        public Task<List<PrevOrderView>> getMemPrevOrderViewLoc(string mcode)
        {
             return clubservice.getMemPrevOrderViewLoc(mcode);
        }
        public Task<List<PrevOrderDetail>> getFoodOrderDetailLoc(int orderno)
        {
             return clubservice.getFoodOrderDetailLoc(orderno);
        }


        #endregion

        public Task<List<PaymentMode>> getWebPaymentModeAll()
        {
             return clubservice.getWebPaymentModeAll();
        }
        public Task<List<POSMaster>> getPosMasterList()
        {
             return clubservice.getPosMasterList();
        }
        public Task<List<TableMaster>> getPosTableList(string poscode)
        {
             return clubservice.getPosTableList(poscode);
        }
        /// <summary>
        /// Returns ProductPaging, while GetFoodItemListLoc returns ProductPagingLoc for the same
        /// kind of filter list.
        /// </summary>
        public Task<ProductPaging> getFoodItemList(List<KeyDescDetails> kdd)
        {
             return clubservice.getFoodItemList(kdd);
        }

        public Task<List<ProductGroups>> getProductGroups(string poscode)
        {
            return clubservice.getProductGroups(poscode);
        }
        /// <summary>
        /// PlaceFooOrder_Temp, PlaceFooOrderPayment and PlaceFooOrder_Event take
        /// ProductOrderPayment lists, while PlaceFooOrder takes ProductOrder; none of them checks
        /// the list before forwarding it.
        /// </summary>
        public Task<KeyDescDetails> PlaceFooOrder_Temp(List<ProductOrderPayment> OrderedItems)
        {
             return clubservice.PlaceFooOrder_Temp(OrderedItems);
        }
        public Task<KeyDescDetails> PlaceFooOrderPayment(List<ProductOrderPayment> OrderedItems)
        {
             return clubservice.PlaceFooOrderPayment(OrderedItems);
        }
        public Task<KeyDescDetails> PlaceFooOrder(List<ProductOrder> OrderedItems)
        {
             return clubservice.PlaceFooOrder(OrderedItems);
        }
        public Task<KeyDescDetails> UpdateFooOrder(List<ProductOrder> OrderedItems)
        {
             return clubservice.UpdateFooOrder(OrderedItems);
        }
        public Task<KeyDescDetails> CancelFooOrder(int orderno, string mcode, string reason)
        {
             return clubservice.CancelFooOrder(orderno, mcode, reason);
        }
        public Task<KeyDescDetails> GenerateFoodOrderKot(string orderno)
        {
             return clubservice.GenerateFoodOrderKot(orderno);
        }
        public Task<List<PrevOrderView>> getMemPrevOrderView(string mcode)
        {
             return clubservice.getMemPrevOrderView(mcode);
        }
        public Task<List<PrevOrderDetail>> getFoodOrderDetail(int orderno)
        {
            return clubservice.getFoodOrderDetail(orderno);
        }
        public Task<List<KeyDescDetails>> getModifiers(string modifiertype)
        {
             return clubservice.getModifiers(modifiertype);
        }
        /// <summary>
        /// Three strings identify the item, the outlet and the unit; uom is passed as is, with no
        /// change of case and no trimming.
        /// </summary>
        public Task<List<ProductTaxDet>> getItemTaxDet(string itemcode, string poscode, string uom)
        {
             return clubservice.getItemTaxDet(itemcode, poscode, uom);
        }
        public Task<MemberDetails> GetMemberDetail(string mcode, string cardcode)
        {
             return clubservice.GetMemberDetail(mcode, cardcode);
        }
        public Task<List<FoodOrderSession>> GetOnlineFoodMenuSessions()
        {
             return clubservice.GetOnlineFoodMenuSessions();
        }
        /// <summary>
        /// date is a string and is not parsed here; the variant without a date,
        /// GetOnlineFoodMenuSessions, takes no argument.
        /// </summary>
        public Task<FoodMenuSessionsDate> GetOnlineFoodMenuSessionsDate(string date)
        {
             return clubservice.GetOnlineFoodMenuSessionsDate(date);
        }
        public Task<List<FoodMenuItem>> getOnlineFoodMenuItemsBySession(string sessionid)
        {
             return clubservice.getOnlineFoodMenuItemsBySession(sessionid);
        }
        public Task<List<FoodMenuItem>> getOnlineFoodMenuItemsBySessionDate(string sessionid, string date)
        {
             return clubservice.getOnlineFoodMenuItemsBySessionDate(sessionid, date);
        }
        public Task<UserAndDependentZALNEVEX> GetMemberDependentStatusZalnevex(string mcode)
        {
             return clubservice.GetMemberDependentStatusZalnevex(mcode);
        }
        public Task<List<FoodOrderEvent>> GetFoodOrderEvents()
        {
             return clubservice.GetFoodOrderEvents();
        }

        public Task<ProductPaging> GetFoodItemListEvent(List<KeyDescDetails> kdd)
        {
             return clubservice.GetFoodItemListEvent(kdd);
        }
        public Task<KeyDescDetails> PlaceFooOrder_Event(List<ProductOrderPayment> OrderedItems)
        {
             return clubservice.PlaceFooOrder_Event(OrderedItems);
        }
        /// <summary>
        /// feedbackrating is an int forwarded without a range check, so a rating of any value
        /// reaches the service unchanged.
        /// </summary>
        public Task<KeyDescDetails> SendFeedback(int orderno, int feedbackrating, string feedbacktext)
        {
             return clubservice.SendFeedback(orderno,feedbackrating,feedbacktext);
        }
         
        public Task<FoodOrderSetup> GetFoodOrderSetup()
        {
             return clubservice.GetFoodOrderSetup();
        }
        public Task<AreasOfDeleivery> GetDeliveryPinCodeDetail(string pincode)
        {
             return clubservice.GetDeliveryPinCodeDetail(pincode);
        }
        public Task<List<AreasOfDeleivery>> getDeliveryAreaList()
        {
             return clubservice.getDeliveryAreaList();
        }
        public Task<List<DeliveryAddressModel>> getMemberDeliveryAddressList(string mcode)
        {
             return clubservice.getMemberDeliveryAddressList(mcode);
        }
        public Task<KeyDescDetails> AddMemberDeliveryAddress(DeliveryAddressModel tp)
        {
             return clubservice.AddMemberDeliveryAddress(tp);
        }
        /// <summary>
        /// Takes the address id as an int and the acting userid as a string, while
        /// AddMemberDeliveryAddress takes the whole model.
        /// </summary>
        public Task<KeyDescDetails> VoidMemberDeliveryAddress(int id, string userid)
        {
             return clubservice.VoidMemberDeliveryAddress(id,userid);
        }

        #endregion


        #region CODE FROM AWS 02 - DEC - 2024
        public Task<MemberCurrentUsages> GetMemberCurrentUsages(string mcode)
        {
            return clubservice.GetMemberCurrentUsages(mcode);
        }
        /// <summary>
        /// GetMemberLedgerCsc and GetMemberLedgerByDate take the same arguments in the same order;
        /// they differ only in result type and in the service member they reach.
        /// </summary>
        public Task<List<MemberLedgerCsc>> GetMemberLedgerCsc(string mcode, string FromDate, string ToDate)
        {
            return clubservice.GetMemberLedgerCsc(mcode, FromDate, ToDate);
        }
        public Task<List<MemberLedger>> GetMemberLedgerByDate(string mcode, string FromDate, string ToDate)
        {
            return clubservice.GetMemberLedgerByDate(mcode, FromDate, ToDate);
        }
        public Task<List<BillDetail>> GetPosBillDetailApi(string billno)
        {
            return clubservice.GetPosBillDetailApi(billno);
        }

        #endregion

        #region NEW CODE  19-03-2025

        /// <summary>
        /// Has the same mcode, FromDate, ToDate signature as the ledger methods above, and the
        /// dates are passed as unparsed strings.
        /// </summary>
        public Task<List<MemberAllTransModel>> GetMemberAllTransByDate(string mcode, string FromDate, string ToDate)
        {
            return clubservice.GetMemberAllTransByDate(mcode, FromDate, ToDate);
        }
        /// <summary>
        /// Takes four strings in the order billno, transtype, mcode, userid, whereas
        /// GetPosBillDetailApi above needs only billno.
        /// </summary>
        public Task<List<AllTransBillDetail>> GetAllTransBillDetailApi(string billno, string transtype, string mcode, string userid)
        {
            return clubservice.GetAllTransBillDetailApi(billno, transtype,mcode,userid);
        }


        #endregion


    }

}
