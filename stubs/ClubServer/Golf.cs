// Stand-in for the club's back-end server: the golf area (courses, tee slots, temporary holds, OTPs for joining a
// partly booked slot, tee-time bookings, friends, scores, tournaments, minutes of meeting).
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The /api/club golf calls. Seed section "golf": { "courses": [GolfCourse], "colors": [KeyDesc] (the player
/// types the players page offers), "friends": [GolfFriend], "bookings": [TeeBooking], "holepars": [HoleParSeed],
/// "tournaments": [Tournament], "minutes": [Minute] }. A slot is a course, starter point, day and time; it holds
/// at most one booking, which members who join the slot add their players to. An online slot is "Booked" when
/// its booking has MaxPlayers players, "Closed" once it has started, "Booking in progress" while a temporary
/// hold lasts, "Partially booked" with a booking that has room, else "Available".
/// </summary>
public class Golf
{
    const string Available = "Available", Partial = "Partially booked", Booked = "Booked", InProgress = "Booking in progress", Closed = "Closed";
    /// <summary>The players page counts a hold down from 3 minutes; the server keeps it a minute longer.</summary>
    static readonly TimeSpan HoldLifetime = TimeSpan.FromMinutes(4);
    static readonly TimeSpan OtpLifetime = TimeSpan.FromMinutes(10);

    readonly ClubData data;
    readonly SignIn signIn;
    public List<GolfCourse> Courses { get; }
    public List<KeyDesc> Colors { get; }
    public List<GolfFriend> Friends { get; }
    public List<TeeBooking> Bookings { get; }
    public List<HoleParSeed> HolePars { get; }
    public List<Tournament> Tournaments { get; }
    public List<Minute> Minutes { get; }
    public List<TeeHold> Holds { get; } = new();
    /// <summary>The OTP last issued to a member for a slot ("mcode|course|starter point|day|time").</summary>
    public Dictionary<string, (string Otp, DateTime Expires)> Otps { get; } = new();
    int nextBookingNo, nextTempNo = 7001, nextFriendId, nextPlayerId = 1;

    public Golf(ClubData data, SignIn signIn)
    {
        this.data = data;
        this.signIn = signIn;
        var seed = data.Section<GolfSeed>("golf") ?? new GolfSeed();
        Courses = seed.Courses ?? new();
        Colors = seed.Colors ?? new();
        Friends = seed.Friends ?? new();
        Bookings = seed.Bookings ?? new();
        HolePars = seed.HolePars ?? new();
        Tournaments = seed.Tournaments ?? new();
        Minutes = seed.Minutes ?? new();
        foreach (var b in Bookings)
        {
            // Seed bookings and tournaments are placed relative to today.
            b.Date = DateTime.Today.AddDays(b.DayOffset);
            foreach (var p in b.Players)
            {
                var m = FindMember(p.PrimaryMcode);
                p.PrimaryMname ??= m?.Name;
                p.PrimaryEmail ??= m?.Email;
                p.PrimaryMobile ??= m?.Mobile;
                p.AddUser ??= p.PrimaryMcode;
                p.Id = nextPlayerId++;
            }
        }
        foreach (var t in Tournaments)
        {
            t.Start = DateTime.Today.AddDays(t.DayOffset) + DayText.At(DateTime.Today, t.StartTime).TimeOfDay;
            t.End = DateTime.Today.AddDays(t.DayOffset + Math.Max(1, t.Days) - 1) + DayText.At(DateTime.Today, t.EndTime).TimeOfDay;
        }
        nextBookingNo = Bookings.Select(b => b.BookingNo).DefaultIfEmpty(3000).Max() + 1;
        nextFriendId = Friends.Select(f => f.AutoId).DefaultIfEmpty(0).Max() + 1;
    }

    public static void Map(WebApplication app)
    {
        app.MapGet("/T_WebBooking/Index", (Golf g) => g.WebBooking());
        app.MapGet("/TournamentDetails/details", (Golf g, string tid) => g.TournamentPage(tid));
        app.MapPost("/api/club/GetCourseList", (Golf g) => g.Locked(() => g.Courses.Select(c => new { c.CourseId, c.CourseName }).ToList()));
        app.MapPost("/api/club/TeeBookingCourseConfigAsync", (Golf g, JsonObject a) => g.GetCourseSetup(a.Str("courseid")));
        app.MapPost("/api/club/GetColorList", (Golf g) => g.Locked(() => g.Colors.ToList()));
        app.MapPost("/api/club/GetTeeBookingOnLineSlotListAsync", (Golf g, JsonObject a) => g.GetOnlineSlots(a.Str("courseid"), a.Str("bookingdate"), a.Str("starterpoint")));
        app.MapPost("/api/club/GetManualTimeSlotList", (Golf g, JsonObject a) => g.GetManualSlots(a.Str("courseid"), a.Str("datee"), a.Str("radio"), a.Str("starterpoint")));
        app.MapPost("/api/club/CheckSlotAvailability", (Golf g, JsonObject a) => g.CheckSlotAvailability(a.Str("courseid"), a.Str("starterpoint"), a.Str("bookingdate"), a.Str("slottime")));
        app.MapPost("/api/club/BlockTempSlotAsync", (Golf g, JsonObject a) => g.Hold(a.Str("courseid"), a.Str("bookingdate"), a.Str("starterpoint"), a.Str("slottime"), a.Str("mcode")));
        app.MapPost("/api/club/CancelTempBooking", (Golf g, JsonObject a) => g.Release(a.Str("tempid")));
        app.MapPost("/api/club/GetTeeTimeOtp", (Golf g, JsonObject a) =>
            g.IssueOtp(a.Str("memid"), a.Str("emailid"), a.Str("mobileno"), a.Str("bookingdate"), a.Str("slottime"), a.Str("courseid"), a.Str("starterpoint")));
        app.MapPost("/api/club/GetTeeBookingMemDet", (Golf g, JsonObject a) => g.GetMember(a.Str("mcode")));
        app.MapPost("/api/club/GetTeeBookingMemDet_ZALNEVEX", (Golf g, JsonObject a) => g.GetMember(a.Str("userid")));
        app.MapPost("/api/club/GetTeeBookingMemDetAutoFillAsync", (Golf g, JsonObject a) => g.SearchPlayers(a.Str("term"), a.Str("mtype")));
        app.MapPost("/api/club/CheckPlayerDuplicacy", (Golf g, JsonObject a) =>
            g.CheckPlayerDuplicacy(a.Str("cellno"), a.Str("name"), a.Str("courseid"), a.Str("bookingdate"), a.Str("time")));
        app.MapPost("/api/club/GetTeeBookingFriendListAsync", (Golf g, JsonObject a) => g.GetFriends(a.Str("mcode"), a.Str("courseid")));
        app.MapPost("/api/club/AddUpdateFriendListAsync", (Golf g, JsonObject a) => g.SaveFriend(a.Obj<GolfFriend>("ce")));
        app.MapPost("/api/club/AddTeeTimeBookingAsync", (Golf g, JsonObject a) => g.AddBooking(a.Obj<List<TeeRow>>("booking")));
        app.MapPost("/api/club/TeeBookTeeTimePartial", (Golf g, JsonObject a) => g.JoinBooking(a.Obj<List<TeeRow>>("booking")));
        app.MapPost("/api/club/EditTeeTimeBooking", (Golf g, JsonObject a) => g.EditBooking(a.Obj<List<TeeRow>>("booking")));
        app.MapPost("/api/club/TeeCancelTeeTimeBookingPartial", (Golf g, JsonObject a) =>
            g.CancelPlayers(a.Str("bookingno"), a.Str("mcode"), a.Str("courseid"), a.Str("cancelforusers")));
        app.MapPost("/api/club/GetTeeBookingHistoryList", (Golf g, JsonObject a) => g.GetHistory(a.Str("mcode"), included: false));
        app.MapPost("/api/club/GetTeeInludedBookingList", (Golf g, JsonObject a) => g.GetHistory(a.Str("mcode"), included: true));
        app.MapPost("/api/club/GetMembertTeeBookingDetail", (Golf g, JsonObject a) => g.GetBookingRows(a.Str("mcode"), a.Str("bookingid"), a.Str("courseid")));
        app.MapPost("/api/club/CheckDeviceLogin", (Golf g, JsonObject a) => g.CheckDeviceLogin(a.Str("usersession")));
        app.MapPost("/api/club/GetHoleParYards", (Golf g, JsonObject a) => g.GetHolePars(a.Str("courseid"), a.Str("tournamentid")));
        app.MapPost("/api/club/GetMemberScoreByBooking", (Golf g, JsonObject a) => g.GetScores(a.Str("bookingno"), a.Str("courseid")));
        app.MapPost("/api/club/TeeTimeScoreUpload", (Golf g, JsonObject a) => g.UploadScores(a.Obj<List<JsonObject>>("score")));
        app.MapPost("/api/club/GetTournamentDates", (Golf g, JsonObject a) => g.GetTournamentDates(a.Str("courseid")));
        app.MapPost("/api/club/GetTournamentByDate", (Golf g, JsonObject a) => g.GetTournamentsOn(a.Str("courseid"), a.Str("date"), a.Str("mcode")));
        app.MapPost("/api/club/TeeTournamentRegistraion", (Golf g, JsonObject a) => g.Register(a.Str("tournamentid"), a.Str("mcode"), a.Str("courseid"), true));
        app.MapPost("/api/club/TeeCancelTournamentRegistraion", (Golf g, JsonObject a) => g.Register(a.Str("tournamentid"), a.Str("mcode"), a.Str("courseid"), false));
        app.MapPost("/api/club/GetMinutesOfMeetingList", (Golf g) => g.Locked(() => g.Minutes.OrderByDescending(m => m.MeetingDate).Select(MinuteJson).ToList()));
        app.MapPost("/api/club/GetMinutesOfMeetingDet", (Golf g, JsonObject a) => g.GetMinute(a.Str("id")));
    }

    IResult Locked<T>(Func<T> read)
    {
        lock (data.Sync)
            return Results.Json(read());
    }

    static IResult Fail(string msg) => Results.Json(new KeyDesc("Failed", msg));
    static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    static string Num(int i) => i.ToString(CultureInfo.InvariantCulture);
    Member FindMember(string id) => data.FindMember(id) ?? data.FindMemberByCode(id);
    static bool IsActive(Member m) => m != null && Same(m.Status, "Active");
    GolfCourse FindCourse(string id) => Courses.FirstOrDefault(c => Same(c.CourseId, id));

    /// <summary>The days a course can be booked on: today and the AdvanceDays-1 days after it.</summary>
    static List<DateTime> BookingDates(GolfCourse c) => Enumerable.Range(0, Math.Max(1, c.AdvanceDays)).Select(i => DateTime.Today.AddDays(i)).ToList();

    /// <summary>Null when the course has that starter point and online slot time and the day is open, else why not.</summary>
    string CheckSlot(string courseId, string starter, string day, string time, bool online, out GolfCourse c, out DateTime date)
    {
        c = FindCourse(courseId);
        date = default;
        if (c == null) return "Course not found!";
        if (!c.StarterPoints.Any(s => Same(s, starter))) return "Starter point not found!";
        if (!DayText.TryParse(day, out date) || !BookingDates(c).Contains(date)) return "Booking date is not open for booking!";
        if (online && !c.Slots.Contains(time?.Trim())) return "Slot time not found!";
        return null;
    }

    TeeBooking BookingAt(GolfCourse c, string starter, DateTime date, string time) =>
        Bookings.FirstOrDefault(b => !b.Cancelled && b.CourseId == c.CourseId && Same(b.StarterPoint, starter) && b.Date == date && b.SlotTime == time?.Trim());

    TeeHold HoldAt(GolfCourse c, string starter, DateTime date, string time)
    {
        Holds.RemoveAll(h => h.Expires < DateTime.Now);
        return Holds.FirstOrDefault(h => h.CourseId == c.CourseId && Same(h.StarterPoint, starter) && h.Date == date && h.SlotTime == time?.Trim());
    }

    string SlotState(GolfCourse c, string starter, DateTime date, string time)
    {
        var b = BookingAt(c, starter, date, time);
        if (b != null && b.Players.Count >= c.MaxPlayers) return Booked;
        if (DayText.At(date, time) <= DateTime.Now) return Closed;
        if (HoldAt(c, starter, date, time) != null) return InProgress;
        return b == null ? Available : Partial;
    }

    static string PlayerText(TeeBooking b) => b == null ? "" : string.Join("\n", b.Players.Select((p, i) => $"{i + 1}. {p.Name} ({p.Type})"));

    /// <summary>The tee time booking page: today's slots of each course's first starter point, with their state.</summary>
    public IResult WebBooking()
    {
        lock (data.Sync)
            return WebPages.Html("Tee Time Booking", Courses.SelectMany(c => c.StarterPoints.Take(1).SelectMany(sp => c.Slots.Select(t =>
                $"{c.CourseName}, {sp}, {DayText.Show(DateTime.Today)} {t}: {SlotState(c, sp, DateTime.Today, t)}"))).ToList());
    }

    /// <summary>The draws and fact sheet of tournament tid.</summary>
    public IResult TournamentPage(string tid)
    {
        lock (data.Sync)
            return Tournaments.FirstOrDefault(t => Same(t.TournamentId, tid)) is { } t
                ? WebPages.Html(t.TournamentName, new[] { t.TournamentDesc, $"{t.Type}, {t.Start.ToString("dd-MMM-yyyy HH:mm", CultureInfo.InvariantCulture)} to {t.End.ToString("dd-MMM-yyyy HH:mm", CultureInfo.InvariantCulture)}", $"Players registered: {t.Registered.Count}" })
                : WebPages.Html("Draws & Fact Sheet", "Tournament not found.");
    }

    public IResult GetCourseSetup(string courseid)
    {
        lock (data.Sync)
        {
            var c = FindCourse(courseid);
            if (c == null)
                return Results.NotFound();
            return Results.Json(new
            {
                coursedet = new { c.CourseId, c.TotalHoles, c.MaxPlayers, c.MinPlayers, c.MinPlayersPeakTime, c.NoOfMembers, c.NoOfGuest },
                startergpoints = c.StarterPoints.Select((s, i) => new KeyDesc(Num(i + 1), s)).ToList(),
                bookingdates = BookingDates(c).Select(d => new { BookingDate = DayText.Json(d), BookingDay = d.ToString("dddd", CultureInfo.InvariantCulture) }).ToList(),
            });
        }
    }

    public IResult GetOnlineSlots(string courseid, string bookingdate, string starterpoint)
    {
        lock (data.Sync)
        {
            if (CheckSlot(courseid, starterpoint, bookingdate, null, false, out var c, out var date) != null)
                return Results.Json(new List<object>());
            return Results.Json(c.Slots.Select(time =>
            {
                var b = BookingAt(c, starterpoint, date, time);
                var state = SlotState(c, starterpoint, date, time);
                return new
                {
                    SLOT_TIME = time, ACTIONN = b == null ? "0" : Num(b.BookingNo), DETAILS = state, MAX_PLAYER_PER_SLOT = c.MaxPlayers,
                    TOTALSLOTBOOKED = b?.Players.Count ?? 0, PlayerList = PlayerText(b), IsAvailable = state == Available, IsPartialAvailable = state == Partial,
                };
            }).ToList());
        }
    }

    /// <summary>The desk's sheet of the course's manual slots: one row per player place; radio "ALL" or a STATUS.</summary>
    public IResult GetManualSlots(string courseid, string datee, string radio, string starterpoint)
    {
        lock (data.Sync)
        {
            if (CheckSlot(courseid, starterpoint, datee, null, false, out var c, out var date) != null)
                return Results.Json(new List<object>());
            var rows = c.ManualSlots.SelectMany(time =>
            {
                var b = BookingAt(c, starterpoint, date, time);
                return Enumerable.Range(1, c.MaxPlayers).Select(no =>
                {
                    var p = b?.Players.ElementAtOrDefault(no - 1);
                    return new { SLOTTIME = time, PLAYERNO = Num(no), STATUS = p == null ? "AVAILABLE" : "BOOKED", MNAME = p?.Name ?? "" };
                });
            });
            return Results.Json(rows.Where(r => Same(radio, "ALL") || Same(r.STATUS, radio)).ToList());
        }
    }

    /// <summary>Empty while the slot can be joined or booked; else who holds it (BOOKINGTYPE "TEMP" for a hold).</summary>
    public IResult CheckSlotAvailability(string courseid, string starterpoint, string bookingdate, string slottime)
    {
        lock (data.Sync)
        {
            var err = CheckSlot(courseid, starterpoint, bookingdate, slottime, true, out var c, out var date);
            var state = err == null ? SlotState(c, starterpoint, date, slottime) : Closed;
            var type = state switch { InProgress => "TEMP", Booked => BookingAt(c, starterpoint, date, slottime).BookingType, Closed => "CLOSED", _ => null };
            return Results.Json(type == null ? new List<object>() : new List<object> { new { BOOKINGTYPE = type } });
        }
    }

    /// <summary>Holds a free or partly booked slot; DataKey "success" and the temporary booking no., or why not.</summary>
    public IResult Hold(string courseid, string bookingdate, string starterpoint, string slottime, string mcode)
    {
        lock (data.Sync)
        {
            var err = CheckSlot(courseid, starterpoint, bookingdate, slottime, true, out var c, out var date);
            if (err != null)
                return Fail(err);
            var m = FindMember(mcode);
            if (!IsActive(m))
                return Fail("Member is not allowed to book!");
            switch (SlotState(c, starterpoint, date, slottime))
            {
                case Booked: return Fail("Slot is already booked!");
                case Closed: return Fail("Booking for this slot is closed!");
                case InProgress: return Fail("Slot is temporarily blocked by another member, please try after some time!");
            }
            var hold = new TeeHold
            {
                TempNo = Num(nextTempNo++), CourseId = c.CourseId, StarterPoint = starterpoint.Trim(), Date = date, SlotTime = slottime.Trim(),
                Mcode = m.MCode, Expires = DateTime.Now + HoldLifetime,
            };
            Holds.Add(hold);
            return Results.Json(new KeyDesc("success", hold.TempNo));
        }
    }

    public IResult Release(string tempid)
    {
        lock (data.Sync)
            return Results.Json(Holds.RemoveAll(h => h.TempNo == tempid?.Trim()) > 0 ? "success" : "failed");
    }

    /// <summary>Issues an OTP to the member for the slot (sent to the given mobile no. and e-mail); status "0" and the OTP.</summary>
    public IResult IssueOtp(string memid, string emailid, string mobileno, string bookingdate, string slottime, string courseid, string starterpoint)
    {
        lock (data.Sync)
        {
            var m = FindMember(memid);
            if (!IsActive(m))
                return Results.Json(new { status = "1", msg = "Member is not allowed to book!", Otp = "" });
            var err = CheckSlot(courseid, starterpoint, bookingdate, slottime, true, out _, out var date);
            if (err != null)
                return Results.Json(new { status = "1", msg = err, Otp = "" });
            var otp = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            Otps[string.Join("|", m.MCode, courseid.Trim(), starterpoint.Trim(), DayText.Iso(date), slottime.Trim())] = (otp, DateTime.Now + OtpLifetime);
            var text = $"{otp} is your OTP to join the tee time of {DayText.Show(date)} {slottime.Trim()}.";
            data.Send(string.IsNullOrWhiteSpace(mobileno) ? m.Mobile : mobileno.Trim(), text);
            if (!string.IsNullOrWhiteSpace(emailid))
                data.Send(emailid.Trim(), text);
            return Results.Json(new { status = "0", msg = "OTP has been sent to your registered mobile no. and email id", Otp = otp });
        }
    }

    static object MemberObj(Member m) => new { AutoId = 0, Mcode = m.MCode, Mname = m.Name, m.Email, CellNo = m.Mobile, m.Relation, Type = "MEMBER" };

    public IResult GetMember(string id)
    {
        lock (data.Sync)
        {
            var m = FindMember(id);
            return m == null ? Results.NotFound() : Results.Json(MemberObj(m));
        }
    }

    /// <summary>mtype "MEMBER": active members; "MD": members' dependants (their cards other than SELF).</summary>
    public IResult SearchPlayers(string term, string mtype)
    {
        lock (data.Sync)
        {
            term = term?.Trim() ?? "";
            bool Hit(string name, string code) =>
                term.Length > 0 && ((name ?? "").Contains(term, StringComparison.OrdinalIgnoreCase) || (code ?? "").Contains(term, StringComparison.OrdinalIgnoreCase));
            if (mtype == "MEMBER")
                return Results.Json(data.Members.Where(m => IsActive(m) && Hit(m.Name, m.MCode)).Select(MemberObj).ToList());
            if (mtype == "MD")
                return Results.Json(data.Cards.Where(c => !Same(c.Relation, "SELF") && IsActive(data.FindMemberByCode(c.MCode)) && Hit(c.Name, c.CardCode))
                    .Select(c => new { AutoId = 0, Mcode = c.CardCode, Mname = c.Name, Email = "", CellNo = "", c.Relation, Type = "DEPENDANT" }).ToList());
            return Results.Json(new List<object>());
        }
    }

    /// <summary>Another booking of the course at that day and time that holds a player with this mobile no. and name.</summary>
    TeeBooking BookedAt(string courseId, DateTime date, string time, string mobile, string name, TeeBooking except = null) =>
        string.IsNullOrWhiteSpace(mobile) ? null : Bookings.FirstOrDefault(b => !b.Cancelled && b != except && b.CourseId == courseId && b.Date == date &&
            b.SlotTime == time?.Trim() && b.Players.Any(p => p.Mobile == mobile.Trim() && Same(p.Name, name)));

    static string Owner(TeeBooking b) => (b.Players.FirstOrDefault(p => Same(p.Type, "SELF")) ?? b.Players.FirstOrDefault())?.PrimaryMname ?? "";

    /// <summary>Empty when the golfer is free at that time; else the booking that holds him, ApiStatus "ok".</summary>
    public IResult CheckPlayerDuplicacy(string cellno, string name, string courseid, string bookingdate, string time)
    {
        lock (data.Sync)
        {
            var c = FindCourse(courseid);
            if (c == null || !DayText.TryParse(bookingdate, out var date))
                return Results.Json(new List<object> { new { ApiStatus = "failed" } });
            var b = BookedAt(c.CourseId, date, time, cellno, name);
            return Results.Json(b == null ? new List<object>() : new List<object>
            {
                new { ApiStatus = "ok", BOOKINGNO = Num(b.BookingNo), BOOKINGDATE = DayText.Show(b.Date), SLOT_TIME = b.SlotTime, PRIMARYMNAME = Owner(b) },
            });
        }
    }

    public IResult GetFriends(string mcode, string courseid)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode ?? mcode;
            return Results.Json(Friends.Where(f => Same(f.Mcode, owner) && Same(f.CourseId, courseid)).ToList());
        }
    }

    /// <summary>
    /// Adds a friend to the member's list for the course (or updates the one with the same id or name). A friend sent
    /// without an id gets the member's or dependant's code when the name (and mobile no.) is one, else a guest id.
    /// </summary>
    public IResult SaveFriend(GolfFriend ce)
    {
        if (ce == null || string.IsNullOrWhiteSpace(ce.FriendName) || string.IsNullOrWhiteSpace(ce.CourseId))
            return Results.Json(new KeyDesc("Failed", "Friend name and course are required!"));
        lock (data.Sync)
        {
            ce.Mcode = FindMember(ce.Mcode)?.MCode ?? ce.Mcode;
            if (string.IsNullOrWhiteSpace(ce.FriendId))
                ce.FriendId = data.Members.FirstOrDefault(m => Same(m.Name, ce.FriendName) && Same(m.Mobile, ce.FriendCell ?? ""))?.MCode
                    ?? data.Cards.FirstOrDefault(x => !Same(x.Relation, "SELF") && Same(x.Name, ce.FriendName))?.CardCode;
            var old = Friends.FirstOrDefault(f => Same(f.Mcode, ce.Mcode) && Same(f.CourseId, ce.CourseId) &&
                (ce.AutoId > 0 ? f.AutoId == ce.AutoId : !string.IsNullOrEmpty(ce.FriendId) ? f.FriendId == ce.FriendId : Same(f.FriendName, ce.FriendName)));
            if (old != null)
            {
                ce.AutoId = old.AutoId;
                ce.FriendId ??= old.FriendId;
                Friends[Friends.IndexOf(old)] = ce;
                return Results.Json(new KeyDesc("success", "Friend updated"));
            }
            ce.AutoId = nextFriendId++;
            ce.FriendId ??= "G" + Num(ce.AutoId);
            Friends.Add(ce);
            return Results.Json(new KeyDesc("success", "Friend added"));
        }
    }

    TeePlayer FromRow(TeeRow r)
    {
        var m = FindMember(r.PRIMARYMCODE);
        return new()
        {
            Id = nextPlayerId++, PrimaryMcode = m?.MCode ?? r.PRIMARYMCODE?.Trim(), PrimaryMname = m?.Name ?? r.PRIMARYMNAME, PrimaryEmail = m?.Email ?? r.PRIMARYMEMAIL,
            PrimaryMobile = m?.Mobile ?? r.PRIMARYMOBILE, Type = r.PLAYERTYPE?.Trim(), Name = r.PLAYERNAME?.Trim(), Email = r.EMAIL, Mobile = r.MOBILE?.Trim(),
            FriendId = r.FRIENDID?.Trim(), EnrollNo = r.ENROLLNO, AddUser = r.ADDUSER,
        };
    }

    /// <summary>The course's limits as the players page counts them (every player not GUEST is a member), and no player twice.</summary>
    static string CheckPlayers(GolfCourse c, List<TeePlayer> players)
    {
        int members = players.Count(p => p.Type != "GUEST"), guests = players.Count - members;
        if (players.Count > c.MaxPlayers)
            return "Total players can't be more than " + c.MaxPlayers;
        if (players.Count < c.MinPlayers)
            return "Total players can't be less than " + c.MinPlayers;
        if (c.NoOfMembers > 0 ? members > c.NoOfMembers : c.NoOfGuest > 0 && guests > c.NoOfGuest)
            return c.NoOfMembers > 0 ? "Total MEMBERS can't be more than " + c.NoOfMembers : "Total GUEST can't be more than " + c.NoOfGuest;
        if (players.Any(p => string.IsNullOrWhiteSpace(p.Name)))
            return "Player name is required!";
        var twice = players.GroupBy(p => !string.IsNullOrEmpty(p.FriendId) ? "F" + p.FriendId : !string.IsNullOrEmpty(p.Mobile) ? "M" + p.Mobile + p.Name.ToUpperInvariant() : "P" + p.Id)
            .FirstOrDefault(g => g.Count() > 1);
        return twice == null ? null : twice.First().Name + " is added more than once!";
    }

    /// <summary>Null when none of the players is in another booking of the course at that time.</summary>
    string CheckElsewhere(TeeBooking b, IEnumerable<TeePlayer> players)
    {
        foreach (var p in players)
            if (BookedAt(b.CourseId, b.Date, b.SlotTime, p.Mobile, p.Name, b) is TeeBooking other)
                return $"{p.Name} is already booked at this time (booking no. {other.BookingNo})!";
        return null;
    }

    /// <summary>The slot's hold, when it is this one's (or none); the answer when another member holds the slot.</summary>
    IResult CheckHold(GolfCourse c, TeeRow hdr, DateTime date, out TeeHold hold)
    {
        hold = HoldAt(c, hdr.STARTER_POINT, date, hdr.SLOT_TIME);
        if (hold != null && hold.TempNo != hdr.TEMPBKNO?.Trim())
            return Fail("Slot is temporarily blocked by another member!");
        if (DayText.At(date, hdr.SLOT_TIME) <= DateTime.Now)
            return Fail("Booking for this slot is closed!");
        return null;
    }

    /// <summary>Books a free slot from the header row and the player rows; the hold is used up. "success" and the booking no.</summary>
    public IResult AddBooking(List<TeeRow> rows)
    {
        var hdr = rows?.FirstOrDefault(r => r.RECORDTYPE == "HDR");
        var dets = rows?.Where(r => r.RECORDTYPE == "DET").ToList();
        if (hdr == null || dets == null || dets.Count == 0)
            return Fail("Booking header and players are required!");
        lock (data.Sync)
        {
            var err = CheckSlot(hdr.COURSEID, hdr.STARTER_POINT, hdr.BOOKINGDATE, hdr.SLOT_TIME, true, out var c, out var date);
            if (err != null)
                return Fail(err);
            if (!IsActive(FindMember(hdr.PRIMARYMCODE)))
                return Fail("Member is not allowed to book!");
            if (!int.TryParse(hdr.HOLENO, out var holes) || (holes != 9 && holes != 18) || holes > c.TotalHoles)
                return Fail("Holes not valid for this course!");
            if (BookingAt(c, hdr.STARTER_POINT, date, hdr.SLOT_TIME) != null)
                return Fail("Slot is already booked!");
            if (CheckHold(c, hdr, date, out var hold) is IResult refused)
                return refused;
            var b = new TeeBooking
            {
                BookingNo = nextBookingNo, CourseId = c.CourseId, StarterPoint = hdr.STARTER_POINT.Trim(), Date = date, SlotTime = hdr.SLOT_TIME.Trim(),
                Holes = Num(holes), BookingType = "ONLINE", BookedAt = DateTime.Now, Players = dets.Select(FromRow).ToList(),
            };
            if ((CheckPlayers(c, b.Players) ?? CheckElsewhere(b, b.Players)) is string bad)
                return Fail(bad);
            nextBookingNo++;
            Bookings.Add(b);
            Holds.Remove(hold);
            return Results.Json(new KeyDesc("success", Num(b.BookingNo)));
        }
    }

    TeeBooking FindBooking(string bookingno, string courseid) =>
        Bookings.FirstOrDefault(b => !b.Cancelled && Num(b.BookingNo) == bookingno?.Trim() && Same(b.CourseId, courseid));

    /// <summary>
    /// A member joins a partly booked slot: the player rows entered under the header's member are added to the
    /// booking (the rows already in it stay as they are); the hold is used up. "success" and the booking no.
    /// </summary>
    public IResult JoinBooking(List<TeeRow> rows)
    {
        var hdr = rows?.FirstOrDefault(r => r.RECORDTYPE == "HDR");
        if (hdr == null)
            return Fail("Booking header is required!");
        lock (data.Sync)
        {
            var b = FindBooking(hdr.BOOKINGNO, hdr.COURSEID);
            var c = FindCourse(hdr.COURSEID);
            if (b == null || !Same(b.StarterPoint, hdr.STARTER_POINT) || b.SlotTime != hdr.SLOT_TIME?.Trim() || !DayText.TryParse(hdr.BOOKINGDATE, out var date) || date != b.Date)
                return Fail("Booking not found!");
            var m = FindMember(hdr.PRIMARYMCODE);
            if (!IsActive(m))
                return Fail("Member is not allowed to book!");
            if (CheckHold(c, hdr, date, out var hold) is IResult refused)
                return refused;
            var added = rows.Where(r => r.RECORDTYPE == "DET" && Same(FindMember(r.PRIMARYMCODE)?.MCode ?? r.PRIMARYMCODE, m.MCode)).Select(FromRow).ToList();
            if (added.Count == 0)
                return Fail("Players to add are required!");
            if ((CheckPlayers(c, b.Players.Concat(added).ToList()) ?? CheckElsewhere(b, added)) is string bad)
                return Fail(bad);
            b.Players.AddRange(added);
            Holds.Remove(hold);
            return Results.Json(new KeyDesc("success", Num(b.BookingNo)));
        }
    }

    /// <summary>Replaces the players of an upcoming booking (one whose day is after today) by the rows sent.</summary>
    public IResult EditBooking(List<TeeRow> rows)
    {
        var hdr = rows?.FirstOrDefault(r => r.RECORDTYPE == "HDR");
        var dets = rows?.Where(r => r.RECORDTYPE == "DET").ToList();
        if (hdr == null || dets == null || dets.Count == 0)
            return Fail("Booking header and players are required!");
        lock (data.Sync)
        {
            var b = FindBooking(hdr.BOOKINGNO, hdr.COURSEID);
            var editor = FindMember(hdr.PRIMARYMCODE)?.MCode;
            if (b == null || !b.Players.Any(p => Same(p.PrimaryMcode, editor)))
                return Fail("Booking not found!");
            if (b.Date <= DateTime.Today)
                return Fail("Modification is allowed only for upcoming days!");
            var players = dets.Select(FromRow).ToList();
            if ((CheckPlayers(FindCourse(b.CourseId), players) ?? CheckElsewhere(b, players)) is string bad)
                return Fail(bad);
            b.Players = players;
            return Results.Json(new KeyDesc("success", "Booking no. " + b.BookingNo + " has been modified."));
        }
    }

    /// <summary>
    /// Takes the named players ("Name1,Name2") that the member entered off the booking, until the slot starts; a
    /// booking left with no players is cancelled and its slot is free again.
    /// </summary>
    public IResult CancelPlayers(string bookingno, string mcode, string courseid, string cancelforusers)
    {
        lock (data.Sync)
        {
            var b = FindBooking(bookingno, courseid);
            var owner = FindMember(mcode)?.MCode;
            if (b == null || owner == null)
                return Fail("Booking not found!");
            if (DayText.At(b.Date, b.SlotTime) <= DateTime.Now)
                return Fail("This booking can no longer be cancelled!");
            var names = (cancelforusers ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var gone = b.Players.Where(p => Same(p.PrimaryMcode, owner) && names.Any(n => Same(n, p.Name))).ToList();
            if (gone.Count == 0)
                return Fail("Players to cancel not found in this booking!");
            b.Players.RemoveAll(gone.Contains);
            b.Cancelled = b.Players.Count == 0;
            return Results.Json(new KeyDesc("success", "Booking no. " + b.BookingNo + " has been cancelled for " + string.Join(", ", gone.Select(p => p.Name)) + "."));
        }
    }

    /// <summary>
    /// The member's bookings, newest first: those he entered players in, or (included) those he plays in. Editable
    /// "Y" until the slot starts; a score can be uploaded once it has.
    /// </summary>
    public IResult GetHistory(string mcode, bool included)
    {
        lock (data.Sync)
        {
            var me = FindMember(mcode)?.MCode;
            return Results.Json(Bookings.Where(b => !b.Cancelled && me != null && b.Players.Any(p => Same(included ? p.FriendId : p.PrimaryMcode, me)))
                .OrderByDescending(b => DayText.At(b.Date, b.SlotTime)).Select(b => new
                {
                    BOOKINGNO = Num(b.BookingNo), BOOKINGTYPE = b.BookingType, COURSEID = b.CourseId, BOOKINGDATE = DayText.Show(b.Date), SLOTTIME = b.SlotTime,
                    HOLES = b.Holes, STARTER_POINT = b.StarterPoint, Editable = DayText.At(b.Date, b.SlotTime) > DateTime.Now ? "Y" : "N",
                    PlayerDesc = string.Join(",", b.Players.Select(p => p.Name)), CanUploadScore = DayText.At(b.Date, b.SlotTime) <= DateTime.Now,
                }).ToList());
        }
    }

    static TeeRow Row(TeeBooking b, TeePlayer p, int no) => new()
    {
        RECORDTYPE = "DET", COURSEID = b.CourseId, HOLENO = b.Holes, STARTER_POINT = b.StarterPoint, BOOKINGDATE = DayText.Iso(b.Date), SLOT_TIME = b.SlotTime,
        BOOKINGNO = Num(b.BookingNo), PRIMARYMCODE = p.PrimaryMcode ?? "", PRIMARYMNAME = p.PrimaryMname ?? "", PRIMARYMEMAIL = p.PrimaryEmail ?? "",
        PRIMARYMOBILE = p.PrimaryMobile ?? "", TEMPBKNO = "0", PLAYERTYPE = p.Type ?? "", PLAYERNAME = p.Name ?? "", EMAIL = p.Email ?? "", MOBILE = p.Mobile ?? "",
        PLAYERNO = Num(no), FRIENDID = p.FriendId ?? "", ENROLLNO = p.EnrollNo ?? "", ADDUSER = p.AddUser ?? p.PrimaryMcode ?? "", UDF1 = "", UDF2 = "", UDF3 = "", UDF4 = "", UDF5 = "",
    };

    /// <summary>Every player row of a booking (a member who joins the slot reads it too).</summary>
    public IResult GetBookingRows(string mcode, string bookingid, string courseid)
    {
        lock (data.Sync)
        {
            var b = FindBooking(bookingid, courseid);
            if (b == null || FindMember(mcode) == null)
                return Results.Json(new List<TeeRow>());
            return Results.Json(b.Players.Select((p, i) => Row(b, p, i + 1)).ToList());
        }
    }

    /// <summary>"1" when the member of this device session (the login cookie's id) has since signed in again elsewhere.</summary>
    public IResult CheckDeviceLogin(string usersession)
    {
        lock (data.Sync)
        {
            var mine = signIn.Sessions.LastOrDefault(x => x.Id == usersession?.Trim());
            var latest = mine.Member == null ? default : signIn.Sessions.LastOrDefault(x => x.Member == mine.Member);
            return Results.Json(latest.Id != mine.Id
                ? new KeyDesc("1", "Logged in from another device")
                : new KeyDesc("0", "Device login is active"));
        }
    }

    /// <summary>One row per tee colour of the course (of the tournament, when it has its own), holes 1 to 18.</summary>
    public IResult GetHolePars(string courseid, string tournamentid)
    {
        lock (data.Sync)
        {
            var of = HolePars.Where(h => Same(h.CourseId, courseid)).ToList();
            var sets = of.Where(h => Same(h.TournamentId ?? "", tournamentid ?? "")).ToList();
            if (sets.Count == 0)
                sets = of.Where(h => string.IsNullOrEmpty(h.TournamentId)).ToList();
            return Results.Json(sets.SelectMany(h => h.Tees.Select(tee =>
            {
                var row = new Dictionary<string, object> { ["COURSEID"] = h.CourseId, ["TOURNAMENTID"] = tournamentid ?? "", ["TEECOLOR"] = tee.Key };
                for (int i = 1; i <= 18; i++)
                {
                    bool played = i <= h.Pars.Length;
                    row["HOLE" + i] = played ? i : 0;
                    row["YARDAGE" + i] = played ? tee.Value.ElementAtOrDefault(i - 1) : 0;
                    row["PAR" + i] = played ? h.Pars[i - 1] : 0;
                    row["STROKEINDEX" + i] = played ? h.StrokeIndex.ElementAtOrDefault(i - 1) : 0;
                }
                return row;
            })).ToList());
        }
    }

    /// <summary>The score sheet of a booking: one row per player, with the strokes uploaded so far; closed until the round starts.</summary>
    public IResult GetScores(string bookingno, string courseid)
    {
        lock (data.Sync)
        {
            var b = FindBooking(bookingno, courseid);
            if (b == null)
                return Results.Json(new List<object>());
            var firstTee = HolePars.FirstOrDefault(h => h.CourseId == b.CourseId)?.Tees.Keys.FirstOrDefault() ?? "WHITE";
            bool started = DayText.At(b.Date, b.SlotTime) <= DateTime.Now;
            return Results.Json(b.Players.Select(p =>
            {
                var row = new Dictionary<string, object>
                {
                    ["AUTOID"] = p.Id, ["BOOKINGTYPE"] = b.BookingType, ["BOOKINGNO"] = Num(b.BookingNo), ["BOOKINGDATE"] = DayText.Iso(b.Date), ["COURSEID"] = b.CourseId,
                    ["STARTER_POINT"] = b.StarterPoint, ["SLOTTIME"] = b.SlotTime, ["HOLENO"] = b.Holes, ["PRIMARYMCODE"] = p.PrimaryMcode ?? "",
                    ["PRIMARYMNAME"] = p.PrimaryMname ?? "", ["FRIENDID"] = p.FriendId ?? "", ["PLAYERTYPE"] = p.Type ?? "", ["PLAYERNAME"] = p.Name ?? "",
                    ["EMAIL"] = p.Email ?? "", ["MOBILE"] = p.Mobile ?? "", ["TEEMARKER"] = p.TeeMarker ?? firstTee,
                };
                for (int i = 1; i <= 18; i++)
                    row["HOLE" + i] = p.Strokes[i - 1];
                row["OUT_VAL"] = p.Strokes.Take(9).Sum();
                row["IN_VAL"] = p.Strokes.Skip(9).Sum();
                row["TOTAL"] = p.Strokes.Sum();
                row["SCORE_STATUS"] = p.ScoreUploaded ? "UPLOADED" : "PENDING";
                row["ISUPLOADED"] = p.ScoreUploaded ? "Y" : "N";
                row["ISCLOSED"] = started ? "N" : "Y";
                row["ADDUSER"] = p.AddUser ?? "";
                row["ACCEPTANCE_DECLINE"] = "";
                row["ACCEPTANCE_DECLINE_PERSON"] = "";
                return row;
            }).ToList());
        }
    }

    /// <summary>Stores each row's tee marker and strokes (holes beyond the booking's holes stay 0) once the round has started.</summary>
    public IResult UploadScores(List<JsonObject> score)
    {
        if (score == null || score.Count == 0)
            return Fail("Score details not found!");
        lock (data.Sync)
        {
            var found = new List<(TeePlayer Player, JsonObject Row, int Holes)>();
            foreach (var r in score)
            {
                var b = FindBooking(r.Str("BOOKINGNO"), r.Str("COURSEID"));
                var p = b?.Players.FirstOrDefault(x => x.Id == r.Int("AUTOID"));
                if (p == null)
                    return Fail("Player " + r.Str("PLAYERNAME") + " not found in the booking!");
                if (DayText.At(b.Date, b.SlotTime) > DateTime.Now)
                    return Fail("Score upload not allowed before the round!");
                if (Enumerable.Range(1, 18).Any(i => r.Int("HOLE" + i) < 0))
                    return Fail("Strokes can't be negative!");
                found.Add((p, r, int.TryParse(b.Holes, out var h) ? h : 18));
            }
            foreach (var (p, r, holes) in found)
            {
                for (int i = 1; i <= 18; i++)
                    p.Strokes[i - 1] = i <= holes ? r.Int("HOLE" + i) : 0;
                p.TeeMarker = r.Str("TEEMARKER") ?? p.TeeMarker;
                p.ScoreUploaded = true;
            }
            return Results.Json(new KeyDesc("success", "Score uploaded for " + found.Count + " player(s)."));
        }
    }

    static string Stamp(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

    public IResult GetTournamentDates(string courseid)
    {
        lock (data.Sync)
            return Results.Json(Tournaments.Where(t => Same(t.CourseId, courseid)).OrderBy(t => t.Start)
                .Select(t => new { t.TournamentId, t.TournamentDesc, StartDateTime = Stamp(t.Start), EndDateTime = Stamp(t.End) }).ToList());
    }

    /// <summary>The course's tournaments on that day, each with whether the member is registered.</summary>
    public IResult GetTournamentsOn(string courseid, string date, string mcode)
    {
        lock (data.Sync)
        {
            var me = FindMember(mcode)?.MCode;
            if (!DayText.TryParse(date, out var day))
                return Results.Json(new List<object>());
            return Results.Json(Tournaments.Where(t => Same(t.CourseId, courseid) && t.Start.Date <= day && day <= t.End.Date).OrderBy(t => t.Start).Select(t => new
            {
                t.TournamentId, t.CourseId, t.TournamentType, t.TournamentDesc, t.TournamentName, StartDateTime = Stamp(t.Start), EndDateTime = Stamp(t.End), t.Type,
                t.RegistrationAllowedYn, t.CancellationAllowedYn, MemRegistered = t.Registered.Contains(me) ? "Y" : "N",
                RegistrationStatus = t.Registered.Contains(me) ? "Registered" : "",
            }).ToList());
        }
    }

    /// <summary>Registers the member for (or takes him off) a tournament that has not started, as it allows.</summary>
    public IResult Register(string tournamentid, string mcode, string courseid, bool register)
    {
        lock (data.Sync)
        {
            var t = Tournaments.FirstOrDefault(x => Same(x.TournamentId, tournamentid) && Same(x.CourseId, courseid));
            var me = FindMember(mcode);
            if (t == null || !IsActive(me))
                return Fail(t == null ? "Tournament not found!" : "Member is not allowed to register!");
            if (t.Start <= DateTime.Now)
                return Fail("Tournament has already started!");
            if (register)
            {
                if (!Same(t.RegistrationAllowedYn, "Y"))
                    return Fail("Registration is not open for this tournament!");
                if (t.Registered.Contains(me.MCode))
                    return Fail("You are already registered for this tournament!");
                t.Registered.Add(me.MCode);
                return Results.Json(new KeyDesc("success", "Registration request for " + t.TournamentName + " has been sent."));
            }
            if (!t.Registered.Contains(me.MCode))
                return Fail("You are not registered for this tournament!");
            if (!Same(t.CancellationAllowedYn, "Y"))
                return Fail("Cancellation is not allowed for this tournament!");
            t.Registered.Remove(me.MCode);
            return Results.Json(new KeyDesc("success", "Registration for " + t.TournamentName + " has been cancelled."));
        }
    }

    static object MinuteJson(Minute m) => new { m.Autoid, MeetingDate = DayText.Json(m.MeetingDate), m.MeetingSubject, m.MeetingSummary };

    public IResult GetMinute(string id)
    {
        lock (data.Sync)
        {
            var m = Minutes.FirstOrDefault(x => Same(x.Autoid, id));
            return m == null ? Results.NotFound() : Results.Json(MinuteJson(m));
        }
    }
}

public class GolfSeed
{
    public List<GolfCourse> Courses { get; set; }
    public List<KeyDesc> Colors { get; set; }
    public List<GolfFriend> Friends { get; set; }
    public List<TeeBooking> Bookings { get; set; }
    public List<HoleParSeed> HolePars { get; set; }
    public List<Tournament> Tournaments { get; set; }
    public List<Minute> Minutes { get; set; }
}

/// <summary>A course, its booking rules (the app's TeeBookingCourseConfig), starter points and slot times.</summary>
public class GolfCourse
{
    public string CourseId { get; set; }
    public string CourseName { get; set; }
    public int TotalHoles { get; set; }
    public int MaxPlayers { get; set; }
    public int MinPlayers { get; set; }
    public int MinPlayersPeakTime { get; set; }
    public int NoOfMembers { get; set; }
    public int NoOfGuest { get; set; }
    /// <summary>How many days (from today) are open for booking.</summary>
    public int AdvanceDays { get; set; }
    public List<string> StarterPoints { get; set; } = new();
    /// <summary>Online slot times ("HH:mm").</summary>
    public List<string> Slots { get; set; } = new();
    /// <summary>Slot times the desk books (the manual slot sheet).</summary>
    public List<string> ManualSlots { get; set; } = new();
}

/// <summary>The app's TeeBookingFriendObj; Mcode is the member whose list it is.</summary>
public class GolfFriend
{
    public int AutoId { get; set; }
    public string CourseId { get; set; }
    public string FriendId { get; set; }
    public string FriendName { get; set; }
    public string FriendEmail { get; set; }
    public string FriendCell { get; set; }
    public string Relation { get; set; }
    public string Type { get; set; }
    public string Mcode { get; set; }
}

/// <summary>The app's TeeSlotBookingObj (one HDR or DET row).</summary>
public class TeeRow
{
    public string RECORDTYPE { get; set; }
    public string COURSEID { get; set; }
    public string HOLENO { get; set; }
    public string STARTER_POINT { get; set; }
    public string BOOKINGDATE { get; set; }
    public string SLOT_TIME { get; set; }
    public string BOOKINGNO { get; set; }
    public string PRIMARYMCODE { get; set; }
    public string PRIMARYMNAME { get; set; }
    public string PRIMARYMEMAIL { get; set; }
    public string PRIMARYMOBILE { get; set; }
    public string TEMPBKNO { get; set; }
    public string PLAYERTYPE { get; set; }
    public string PLAYERNAME { get; set; }
    public string EMAIL { get; set; }
    public string MOBILE { get; set; }
    public string PLAYERNO { get; set; }
    public string FRIENDID { get; set; }
    public string ENROLLNO { get; set; }
    public string ADDUSER { get; set; }
    public string UDF1 { get; set; }
    public string UDF2 { get; set; }
    public string UDF3 { get; set; }
    public string UDF4 { get; set; }
    public string UDF5 { get; set; }
}

public class TeeHold
{
    public string TempNo { get; set; }
    public string CourseId { get; set; }
    public string StarterPoint { get; set; }
    public DateTime Date { get; set; }
    public string SlotTime { get; set; }
    public string Mcode { get; set; }
    public DateTime Expires { get; set; }
}

public class TeeBooking
{
    public int BookingNo { get; set; }
    public string CourseId { get; set; }
    public string StarterPoint { get; set; }
    /// <summary>Seed only: the booking's day, counted from today.</summary>
    public int DayOffset { get; set; }
    public DateTime Date { get; set; }
    public string SlotTime { get; set; }
    public string Holes { get; set; }
    /// <summary>"ONLINE" (booked in the app) or "OFFLINE" (by the desk).</summary>
    public string BookingType { get; set; } = "ONLINE";
    public DateTime BookedAt { get; set; }
    public bool Cancelled { get; set; }
    public List<TeePlayer> Players { get; set; } = new();
}

/// <summary>A player of a booking; PrimaryMcode is the member who entered him (the booker, or a member who joined).</summary>
public class TeePlayer
{
    public int Id { get; set; }
    public string PrimaryMcode { get; set; }
    public string PrimaryMname { get; set; }
    public string PrimaryEmail { get; set; }
    public string PrimaryMobile { get; set; }
    public string Type { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string Mobile { get; set; }
    public string FriendId { get; set; }
    public string EnrollNo { get; set; }
    public string AddUser { get; set; }
    public string TeeMarker { get; set; }
    public int[] Strokes { get; set; } = new int[18];
    public bool ScoreUploaded { get; set; }
}

/// <summary>A course's pars and stroke index per hole, and each tee colour's yards per hole.</summary>
public class HoleParSeed
{
    public string CourseId { get; set; }
    public string TournamentId { get; set; }
    public int[] Pars { get; set; } = Array.Empty<int>();
    public int[] StrokeIndex { get; set; } = Array.Empty<int>();
    public Dictionary<string, double[]> Tees { get; set; } = new();
}

public class Tournament
{
    public string TournamentId { get; set; }
    public string CourseId { get; set; }
    public string TournamentType { get; set; }
    public string TournamentName { get; set; }
    public string TournamentDesc { get; set; }
    public string Type { get; set; }
    /// <summary>Seed only: the first day, counted from today; how many days; start and end times ("HH:mm").</summary>
    public int DayOffset { get; set; }
    public int Days { get; set; } = 1;
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public string RegistrationAllowedYn { get; set; }
    public string CancellationAllowedYn { get; set; }
    /// <summary>Member codes of those registered.</summary>
    public List<string> Registered { get; set; } = new();
}

public class Minute
{
    public string Autoid { get; set; }
    public DateTime MeetingDate { get; set; }
    public string MeetingSubject { get; set; }
    public string MeetingSummary { get; set; }
}
