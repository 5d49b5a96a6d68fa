// Stand-in for the club's back-end server: the sports court booking area (sports, courts, slots, temporary holds, players, coaches, markers, bookings).
using System.Globalization;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The /api/club sports calls. Seed section "sports": { "sports": [Sport], "courts": [Court], "coaches": [Staff],
/// "markers": [Staff], "friends": [SportsFriend], "bookings": [SportsBooking] }. A slot of a court on a date is
/// booked by an active booking, held by an unexpired temporary hold, closed once its start (less the sport's
/// AdvBookingBeforeHrs) has passed, else open ("BOOK").
/// </summary>
public class Sports
{
    readonly ClubData data;
    public List<Sport> SportList { get; }
    public List<Court> Courts { get; }
    public List<Staff> Coaches { get; }
    public List<Staff> Markers { get; }
    public List<SportsFriend> Friends { get; }
    public List<SportsBooking> Bookings { get; }
    public List<SportsHold> Holds { get; } = new();
    int nextBookingNo, nextTempNo = 5001, nextFriendId;

    public Sports(ClubData data)
    {
        this.data = data;
        var seed = data.Section<SportsSeed>("sports") ?? new SportsSeed();
        SportList = seed.Sports ?? new();
        Courts = seed.Courts ?? new();
        Coaches = seed.Coaches ?? new();
        Markers = seed.Markers ?? new();
        Friends = seed.Friends ?? new();
        Bookings = seed.Bookings ?? new();
        foreach (var b in Bookings)
        {
            // Seed bookings are placed relative to today.
            b.Date = DateTime.Today.AddDays(b.DayOffset);
            b.SlotTime ??= FindSlot(FindSport(b.SportId), b.SlotId)?.SLOT_TIME;
            b.PrimaryMname ??= data.FindMemberByCode(b.PrimaryMcode)?.Name;
            b.BookedAt = b.Date.AddDays(-1);
        }
        nextBookingNo = Bookings.Select(b => b.BookingNo).DefaultIfEmpty(1000).Max() + 1;
        nextFriendId = Friends.Select(f => f.AutoId).DefaultIfEmpty(0).Max() + 1;
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/club/GetSportsTypeList", (Sports s) => s.GetSportsTypeList());
        app.MapPost("/api/club/GetSportsCourtAndBookingDates", (Sports s, JsonObject a) => s.GetCourtsAndDates(a.Int("sportid")));
        app.MapPost("/api/club/GetSportsBookingOnLineSlotList", (Sports s, JsonObject a) => s.GetOnlineSlots(a.Str("BOOKINGDATE"), a.Int("SPORTID"), a.Int("COURTID")));
        app.MapPost("/api/club/GetSportsManualSlotsAll", (Sports s, JsonObject a) => s.GetManualSlots(a.Int("SportId"), a.Int("CourtId"), a.Str("BookingDate"), a.Str("status")));
        app.MapPost("/api/club/ValidateAndBlockSportsTempSlot", (Sports s, JsonObject a) =>
            s.Hold(a.Int("SPORTSID"), a.Str("BOOKINGDATE"), a.Str("MCODE"), a.Int("COURTID"), a.Int("SLOTID"), a.Str("SLOTTIME")));
        app.MapPost("/api/club/CancelSportsTempBookingNo", (Sports s, JsonObject a) => s.Release(a.Str("TEMPBKNOB")));
        app.MapPost("/api/club/GetSportsBookingMemDetNew", (Sports s, JsonObject a) => s.GetMember(a.Str("userid")));
        app.MapPost("/api/club/GetSportsBookingMemDetAutoFill", (Sports s, JsonObject a) => s.SearchPlayers(a.Str("term"), a.Str("mtype")));
        app.MapPost("/api/club/GetSportsBookingFriendList", (Sports s, JsonObject a) => s.GetFriends(a.Str("mcode"), a.Str("sportid")));
        app.MapPost("/api/club/AddUpdateSportsFriendList", (Sports s, JsonObject a) => s.SaveFriend(a.Obj<SportsFriend>("ce")));
        app.MapPost("/api/club/GetSportsAvailableCoaches", (Sports s, JsonObject a) =>
            s.GetAvailableStaff(s.Coaches, b => b.CoachId, a.Str("BookingDate"), a.Str("SlotTime"), a.Int("SportId"), c => new { CoachId = c.Id, CoachName = c.Name, CoachImage = c.Image ?? "" }));
        app.MapPost("/api/club/GetSportsAvailableMarker", (Sports s, JsonObject a) =>
            s.GetAvailableStaff(s.Markers, b => b.MarkerId, a.Str("BookingDate"), a.Str("SlotTime"), a.Int("SportId"), m => new { MarkerId = m.Id, MarkerName = m.Name, MarkerImage = m.Image ?? "" }));
        app.MapPost("/api/club/AddSportsBooking", (Sports s, JsonObject a) => s.AddBooking(a.Obj<List<SportsBookingRow>>("booking")));
        app.MapPost("/api/club/GetSportsBookingHistory", (Sports s, JsonObject a) => s.GetHistory(a.Str("mcode")));
        app.MapPost("/api/club/CancelSportsBooking", (Sports s, JsonObject a) => s.CancelBooking(a.Str("bookingno"), a.Str("mcode"), a.Int("sportid")));
    }

    Sport FindSport(int sportId) => SportList.FirstOrDefault(x => x.SportId == sportId);
    Court FindCourt(Sport sport, int courtId) => sport == null ? null : Courts.FirstOrDefault(c => c.CourtId == courtId && c.SportId == sport.SportId);
    static SportsSlot FindSlot(Sport sport, int slotId) => sport?.Slots?.FirstOrDefault(x => x.SLOTID == slotId);
    Member FindMember(string id) => data.FindMember(id) ?? data.FindMemberByCode(id);

    /// <summary>The dates a sport can be booked on: today and the AdvanceDays-1 days after it.</summary>
    static List<DateTime> BookingDates(Sport sport) =>
        Enumerable.Range(0, Math.Max(1, sport.AdvanceDays)).Select(i => DateTime.Today.AddDays(i)).ToList();

    SportsBooking BookingAt(int courtId, DateTime date, int slotId) =>
        Bookings.FirstOrDefault(b => !b.Cancelled && b.CourtId == courtId && b.Date == date.Date && b.SlotId == slotId);

    SportsHold HoldAt(int courtId, DateTime date, int slotId)
    {
        Holds.RemoveAll(h => h.Expires < DateTime.Now);
        return Holds.FirstOrDefault(h => h.CourtId == courtId && h.Date == date.Date && h.SlotId == slotId);
    }

    /// <summary>"BOOKED", "ON HOLD", "CLOSED" or "BOOK" (open).</summary>
    string SlotState(Sport sport, int courtId, DateTime date, SportsSlot slot)
    {
        if (BookingAt(courtId, date, slot.SLOTID) != null) return "BOOKED";
        if (HoldAt(courtId, date, slot.SLOTID) != null) return "ON HOLD";
        if (DayText.At(date, slot.SLOT_TIME).AddHours(-sport.AdvBookingBeforeHrs) <= DateTime.Now) return "CLOSED";
        return "BOOK";
    }

    public IResult GetSportsTypeList()
    {
        lock (data.Sync)
            return Results.Json(SportList.Select(x => new
            {
                x.SportId, x.SportName, SportImage = x.SportImage ?? "", x.NoOfMemberPerSlot, x.NoOfGuestPerSlot, x.MIN_PLAYER_PER_SLOT,
                x.MAX_PLAYER_PER_SLOT, x.SessionDuration, x.AdvBookingBeforeHrs, x.CancelBeforeMinutes,
            }).ToList());
    }

    public IResult GetCourtsAndDates(int sportId)
    {
        lock (data.Sync)
        {
            var sport = FindSport(sportId);
            if (sport == null)
                return Results.NotFound();
            return Results.Json(new
            {
                courtlist = Courts.Where(c => c.SportId == sportId).ToList(),
                bookingdates = BookingDates(sport).Select(d => new { BookingDate = DayText.Json(d), BookingDay = d.ToString("dddd", CultureInfo.InvariantCulture) }).ToList(),
            });
        }
    }

    public IResult GetOnlineSlots(string bookingdate, int sportId, int courtId)
    {
        lock (data.Sync)
        {
            var sport = FindSport(sportId);
            if (FindCourt(sport, courtId) == null || !DayText.TryParse(bookingdate, out var date))
                return Results.Json(new List<object>());
            return Results.Json(sport.Slots.Select(slot =>
            {
                var booking = BookingAt(courtId, date, slot.SLOTID);
                return new
                {
                    AUTOID = slot.SLOTID, SPORTID = sportId, COURTID = courtId, BOOKINGNO = booking?.BookingNo ?? 0, slot.SLOTID, slot.SLOT_TIME,
                    ACTIONN = SlotState(sport, courtId, date, slot), DETAILS = booking == null ? "" : booking.PrimaryMname, MCODE = booking?.PrimaryMcode ?? "",
                };
            }).ToList());
        }
    }

    /// <summary>
    /// The slot sheet of a court and date as the desk sees it: one row per player of a booked slot, one row for a
    /// held, closed or open slot; status "ALL" gives every row, another status only the rows in that status.
    /// </summary>
    public IResult GetManualSlots(int sportId, int courtId, string bookingdate, string status)
    {
        lock (data.Sync)
        {
            var sport = FindSport(sportId);
            var rows = new List<ManualSlotRow>();
            if (FindCourt(sport, courtId) == null || !DayText.TryParse(bookingdate, out var date))
                return Results.Json(rows);
            foreach (var slot in sport.Slots)
            {
                var state = SlotState(sport, courtId, date, slot);
                ManualSlotRow Row(string st, int no, string name, string type) => new()
                {
                    BOOKINGDATE = DayText.Json(date), SPORTID = sportId.ToString(CultureInfo.InvariantCulture), COURTID = courtId.ToString(CultureInfo.InvariantCulture),
                    SLOTTIME = slot.SLOT_TIME, STATUS = st, MNAME = name, PLAYERTYPE = type, BTN = "", PLAYERNO = no.ToString(CultureInfo.InvariantCulture),
                };
                if (state == "BOOKED")
                    rows.AddRange(BookingAt(courtId, date, slot.SLOTID).Players.Select(p => Row("BOOKED", p.PlayerNo, p.Name, p.Type)));
                else
                    rows.Add(Row(state == "BOOK" ? "AVAILABLE" : state, 0, "", ""));
            }
            if (!string.Equals(status, "ALL", StringComparison.OrdinalIgnoreCase))
                rows = rows.Where(r => string.Equals(r.STATUS, status, StringComparison.OrdinalIgnoreCase)).ToList();
            return Results.Json(rows);
        }
    }

    /// <summary>Holds an open slot for the sport's session time; the answer's DataDet is the temporary booking no.</summary>
    public IResult Hold(int sportId, string bookingdate, string mcode, int courtId, int slotId, string slotTime)
    {
        lock (data.Sync)
        {
            var sport = FindSport(sportId);
            var slot = FindSlot(sport, slotId);
            var member = FindMember(mcode);
            if (sport == null || FindCourt(sport, courtId) == null || slot == null)
                return Results.Json(new KeyDesc("1", "Sport, court or slot not found!"));
            if (member == null || !string.Equals(member.Status, "Active", StringComparison.OrdinalIgnoreCase))
                return Results.Json(new KeyDesc("1", "Member is not allowed to book!"));
            if (!DayText.TryParse(bookingdate, out var date) || !BookingDates(sport).Contains(date))
                return Results.Json(new KeyDesc("1", "Booking date is not open for booking!"));
            if (!string.IsNullOrEmpty(slotTime) && slotTime.Trim() != slot.SLOT_TIME)
                return Results.Json(new KeyDesc("1", "Slot time does not match the slot!"));
            switch (SlotState(sport, courtId, date, slot))
            {
                case "BOOKED": return Results.Json(new KeyDesc("1", "Slot is already booked!"));
                case "ON HOLD": return Results.Json(new KeyDesc("1", "Slot is being booked by another member, please try another slot!"));
                case "CLOSED": return Results.Json(new KeyDesc("1", "Booking for this slot is closed!"));
            }
            var hold = new SportsHold
            {
                TempNo = (nextTempNo++).ToString(CultureInfo.InvariantCulture), SportId = sportId, CourtId = courtId, SlotId = slotId, Date = date,
                Mcode = member.MCode, Expires = DateTime.Now.AddMinutes(Math.Max(1, sport.SessionDuration) + 1),
            };
            Holds.Add(hold);
            return Results.Json(new KeyDesc("0", hold.TempNo));
        }
    }

    public IResult Release(string tempNo)
    {
        lock (data.Sync)
            return Results.Json(Holds.RemoveAll(h => h.TempNo == tempNo?.Trim()) > 0
                ? new KeyDesc("0", "Temporary booking released")
                : new KeyDesc("1", "Temporary booking not found"));
    }

    static object MemberObj(Member m) => new
    {
        AutoId = 0, Mcode = m.MCode, Mname = m.Name, m.Email, CellNo = m.Mobile, m.Relation, Type = "MEMBER", PrimaryCode = m.MCode,
    };

    public IResult GetMember(string userid)
    {
        lock (data.Sync)
        {
            var m = FindMember(userid);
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
                return Results.Json(data.Members.Where(m => string.Equals(m.Status, "Active", StringComparison.OrdinalIgnoreCase) && Hit(m.Name, m.MCode)).Select(MemberObj).ToList());
            if (mtype == "MD")
                return Results.Json(data.Cards.Where(c => !string.Equals(c.Relation, "SELF", StringComparison.OrdinalIgnoreCase) && Hit(c.Name, c.CardCode))
                    .Select(c => new { AutoId = 0, Mcode = c.CardCode, Mname = c.Name, Email = "", CellNo = "", c.Relation, Type = "DEPENDANT", PrimaryCode = c.MCode }).ToList());
            return Results.Json(new List<object>());
        }
    }

    public IResult GetFriends(string mcode, string sportid)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode ?? mcode;
            return Results.Json(Friends.Where(f => f.Mcode == owner && f.SportId == sportid?.Trim()).ToList());
        }
    }

    /// <summary>Adds a friend to the member's list for the sport, or updates the entry with the same friend id (or name).</summary>
    public IResult SaveFriend(SportsFriend ce)
    {
        if (ce == null || string.IsNullOrWhiteSpace(ce.FriendName) || string.IsNullOrWhiteSpace(ce.SportId))
            return Results.Json(new KeyDesc("1", "Friend name and sport are required!"));
        lock (data.Sync)
        {
            ce.Mcode = FindMember(ce.Mcode)?.MCode ?? ce.Mcode;
            var old = Friends.FirstOrDefault(f => f.Mcode == ce.Mcode && f.SportId == ce.SportId &&
                (ce.AutoId > 0 ? f.AutoId == ce.AutoId : !string.IsNullOrEmpty(ce.FriendId) ? f.FriendId == ce.FriendId : f.FriendName == ce.FriendName));
            if (old != null)
            {
                ce.AutoId = old.AutoId;
                Friends[Friends.IndexOf(old)] = ce;
                return Results.Json(new KeyDesc("0", "Friend updated"));
            }
            ce.AutoId = nextFriendId++;
            Friends.Add(ce);
            return Results.Json(new KeyDesc("0", "Friend added"));
        }
    }

    /// <summary>The sport's coaches (or markers) who are not already taken by a booking at that date and slot time.</summary>
    public IResult GetAvailableStaff(List<Staff> staff, Func<SportsBooking, string> taken, string bookingdate, string slotTime, int sportId, Func<Staff, object> shape)
    {
        lock (data.Sync)
        {
            if (!DayText.TryParse(bookingdate, out var date))
                return Results.Json(new List<object>());
            var busy = Bookings.Where(b => !b.Cancelled && b.Date == date && b.SlotTime == slotTime?.Trim()).Select(taken).ToHashSet();
            return Results.Json(staff.Where(x => x.SportId == sportId && !busy.Contains(x.Id.ToString(CultureInfo.InvariantCulture))).Select(shape).ToList());
        }
    }

    /// <summary>
    /// Books the slot from the header row and the player rows: the slot must be open or held under the header's
    /// temporary no.; the players must fit the sport's limits (as the app counts them) without duplicates; the coach
    /// and marker must be free. The hold is then used up. DataKey "success", DataDet the booking no.
    /// </summary>
    public IResult AddBooking(List<SportsBookingRow> rows)
    {
        static IResult Fail(string msg) => Results.Json(new KeyDesc("Failed", msg));
        var hdr = rows?.FirstOrDefault(r => r.RECORDTYPE == "HDR");
        var players = rows?.Where(r => r.RECORDTYPE == "DET").ToList();
        if (hdr == null || players == null || players.Count == 0)
            return Fail("Booking header and players are required!");
        lock (data.Sync)
        {
            var sport = FindSport(hdr.SPORTID);
            var slot = FindSlot(sport, hdr.SLOTID);
            if (FindCourt(sport, hdr.COURTID) == null || slot == null || !DayText.TryParse(hdr.BOOKINGDATE, out var date))
                return Fail("Sport, court, slot or date not valid!");
            var member = FindMember(hdr.PRIMARYMCODE);
            if (member == null)
                return Fail("Member not found!");
            if (BookingAt(hdr.COURTID, date, slot.SLOTID) != null)
                return Fail("Slot is already booked!");
            var hold = HoldAt(hdr.COURTID, date, slot.SLOTID);
            if (hold != null && hold.TempNo != hdr.TEMPBKNO?.Trim())
                return Fail("Slot is being booked by another member!");
            if (hold == null && SlotState(sport, hdr.COURTID, date, slot) != "BOOK")
                return Fail("Booking for this slot is closed!");

            int members = players.Count(p => p.PLAYERTYPE != "GUEST"), guests = players.Count(p => p.PLAYERTYPE == "GUEST");
            if (members + guests > sport.MAX_PLAYER_PER_SLOT)
                return Fail("Total players can't be more than " + sport.MAX_PLAYER_PER_SLOT);
            if (members + guests < sport.MIN_PLAYER_PER_SLOT)
                return Fail("Total players can't be less than " + sport.MIN_PLAYER_PER_SLOT);
            if (sport.NoOfMemberPerSlot > 0 ? members > sport.NoOfMemberPerSlot : sport.NoOfGuestPerSlot > 0 && guests > sport.NoOfGuestPerSlot)
                return Fail(sport.NoOfMemberPerSlot > 0 ? "Total MEMBERS can't be more than " + sport.NoOfMemberPerSlot : "Total GUEST can't be more than " + sport.NoOfGuestPerSlot);
            var twice = players.Where(p => !string.IsNullOrEmpty(p.FRIENDID)).GroupBy(p => p.FRIENDID).FirstOrDefault(g => g.Count() > 1);
            if (twice != null)
                return Fail(twice.First().PLAYERNAME + " is added more than once!");

            string coach = Blank(hdr.COACHID), marker = Blank(hdr.MARKERID);
            var sameTime = Bookings.Where(b => !b.Cancelled && b.Date == date && b.SlotTime == slot.SLOT_TIME).ToList();
            if (coach != null && (!Coaches.Any(c => c.SportId == sport.SportId && c.Id.ToString(CultureInfo.InvariantCulture) == coach) || sameTime.Any(b => b.CoachId == coach)))
                return Fail("Coach is not available for this slot!");
            if (marker != null && (!Markers.Any(c => c.SportId == sport.SportId && c.Id.ToString(CultureInfo.InvariantCulture) == marker) || sameTime.Any(b => b.MarkerId == marker)))
                return Fail("Marker is not available for this slot!");

            var booking = new SportsBooking
            {
                BookingNo = nextBookingNo++, SportId = sport.SportId, CourtId = hdr.COURTID, SlotId = slot.SLOTID, Date = date, SlotTime = slot.SLOT_TIME,
                PrimaryMcode = member.MCode, PrimaryMname = member.Name, CoachId = coach, MarkerId = marker, BookedAt = DateTime.Now,
                Players = players.Select((p, i) => new SportsPlayer { PlayerNo = i + 1, Type = p.PLAYERTYPE, Name = p.PLAYERNAME, Email = p.EMAIL, Mobile = p.MOBILE, FriendId = p.FRIENDID }).ToList(),
            };
            Bookings.Add(booking);
            if (hold != null)
                Holds.Remove(hold);
            return Results.Json(new KeyDesc("success", booking.BookingNo.ToString(CultureInfo.InvariantCulture)));
        }
    }

    static string Blank(string id) => string.IsNullOrWhiteSpace(id) || id.Trim() == "0" ? null : id.Trim();

    DateTime CancelBy(SportsBooking b) => DayText.At(b.Date, b.SlotTime).AddMinutes(-(FindSport(b.SportId)?.CancelBeforeMinutes ?? 0));

    /// <summary>The member's own bookings that are not cancelled, newest first; Editable "Y" while they can still be cancelled.</summary>
    public IResult GetHistory(string mcode)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode;
            return Results.Json(Bookings.Where(b => !b.Cancelled && b.PrimaryMcode == owner).OrderByDescending(b => DayText.At(b.Date, b.SlotTime)).Select(b => new
            {
                AUTOID = b.BookingNo, BOOKINGTYPE = "ONLINE", PRIMARYMCODE = b.PrimaryMcode, PRIMARYMNAME = b.PrimaryMname, BOOKINGNO = b.BookingNo,
                BOOKINGDATE = DayText.Show(b.Date), SPORTID = b.SportId, SPORTNAME = FindSport(b.SportId)?.SportName,
                COURTID = b.CourtId, COURTNAME = Courts.FirstOrDefault(c => c.CourtId == b.CourtId)?.CourtName, SLOTID = b.SlotId, SLOTTIME = b.SlotTime,
                ADDDATE_TIME = b.BookedAt.ToString("dd-MMM-yyyy HH:mm", CultureInfo.InvariantCulture), Editable = CancelBy(b) > DateTime.Now ? "Y" : "N",
                PlayerDesc = string.Join(",", b.Players.Select(p => p.Name)), TotalPlayers = b.Players.Count,
                CoachId = b.CoachId ?? "", CoachName = Coaches.FirstOrDefault(c => c.Id.ToString(CultureInfo.InvariantCulture) == b.CoachId)?.Name ?? "",
                MarkerId = b.MarkerId ?? "", MarkerName = Markers.FirstOrDefault(c => c.Id.ToString(CultureInfo.InvariantCulture) == b.MarkerId)?.Name ?? "",
            }).ToList());
        }
    }

    /// <summary>Cancels the member's own booking of that sport until CancelBeforeMinutes before its start; the slot is then open again.</summary>
    public IResult CancelBooking(string bookingno, string mcode, int sportId)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode;
            var b = Bookings.FirstOrDefault(x => !x.Cancelled && x.BookingNo.ToString(CultureInfo.InvariantCulture) == bookingno?.Trim() && x.SportId == sportId);
            if (b == null || b.PrimaryMcode != owner)
                return Results.Json(new KeyDesc("Failed", "Booking not found!"));
            if (CancelBy(b) <= DateTime.Now)
                return Results.Json(new KeyDesc("Failed", "This booking can no longer be cancelled!"));
            b.Cancelled = true;
            return Results.Json(new KeyDesc("success", "Booking no. " + b.BookingNo + " has been cancelled."));
        }
    }
}

/// <summary>The dates and times the booking areas read and write.</summary>
public static class DayText
{
    static readonly string[] Formats =
    {
        "yyyy-MM-dd", "dd-MMM-yyyy", "d-MMM-yyyy", "dd-MM-yyyy", "dd/MM/yyyy", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm:ss", "dd-MMM-yyyy HH:mm:ss",
    };

    /// <summary>Reads a date as the app sends it ("yyyy-MM-dd", "dd-MMM-yyyy", ISO date-time, …), keeping only the day.</summary>
    public static bool TryParse(string text, out DateTime date)
    {
        var ok = DateTime.TryParseExact(text?.Trim(), Formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
              || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date);
        date = DateTime.SpecifyKind(date.Date, DateTimeKind.Unspecified);
        return ok;
    }

    /// <summary>The moment a slot starting at time ("HH:mm" or "h:mm tt") begins on date.</summary>
    public static DateTime At(DateTime date, string time) =>
        DateTime.TryParseExact(time?.Trim(), new[] { "HH:mm", "H:mm", "hh:mm tt", "h:mm tt" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)
            ? date.Date + t.TimeOfDay : date.Date;

    /// <summary>A day as a JSON DateTime without an offset, so the app reads the same day.</summary>
    public static DateTime Json(DateTime d) => DateTime.SpecifyKind(d.Date, DateTimeKind.Unspecified);

    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    public static string Show(DateTime d) => d.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
}

public class SportsSeed
{
    public List<Sport> Sports { get; set; }
    public List<Court> Courts { get; set; }
    public List<Staff> Coaches { get; set; }
    public List<Staff> Markers { get; set; }
    public List<SportsFriend> Friends { get; set; }
    public List<SportsBooking> Bookings { get; set; }
}

public class Sport
{
    public int SportId { get; set; }
    public string SportName { get; set; }
    public string SportImage { get; set; }
    public int NoOfMemberPerSlot { get; set; }
    public int NoOfGuestPerSlot { get; set; }
    public int MIN_PLAYER_PER_SLOT { get; set; }
    public int MAX_PLAYER_PER_SLOT { get; set; }
    /// <summary>Minutes the add-players page (and so a temporary hold) lasts.</summary>
    public int SessionDuration { get; set; }
    /// <summary>Online booking of a slot closes this many hours before it starts.</summary>
    public int AdvBookingBeforeHrs { get; set; }
    public int CancelBeforeMinutes { get; set; }
    /// <summary>How many days (from today) are open for booking.</summary>
    public int AdvanceDays { get; set; }
    public List<SportsSlot> Slots { get; set; } = new();
}

public class SportsSlot
{
    public int SLOTID { get; set; }
    public string SLOT_TIME { get; set; }
}

public class Court
{
    public int CourtId { get; set; }
    public string CourtName { get; set; }
    public int SportId { get; set; }
}

/// <summary>A coach or a marker of a sport.</summary>
public class Staff
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int SportId { get; set; }
    public string Image { get; set; }
}

/// <summary>The app's SportsBookingFriendObj; Mcode is the member whose list it is.</summary>
public class SportsFriend
{
    public int AutoId { get; set; }
    public string SportId { get; set; }
    public string FriendId { get; set; }
    public string FriendName { get; set; }
    public string FriendEmail { get; set; }
    public string FriendCell { get; set; }
    public string Relation { get; set; }
    public string Type { get; set; }
    public string Mcode { get; set; }
}

/// <summary>The app's SportsBookingObj (one HDR or DET row of AddSportsBooking).</summary>
public class SportsBookingRow
{
    public string RECORDTYPE { get; set; }
    public int SPORTID { get; set; }
    public int COURTID { get; set; }
    public int SLOTID { get; set; }
    public string BOOKINGDATE { get; set; }
    public string SLOT_TIME { get; set; }
    public string PRIMARYMCODE { get; set; }
    public string TEMPBKNO { get; set; }
    public string PLAYERTYPE { get; set; }
    public string PLAYERNAME { get; set; }
    public string EMAIL { get; set; }
    public string MOBILE { get; set; }
    public string FRIENDID { get; set; }
    public string COACHID { get; set; }
    public string MARKERID { get; set; }
}

/// <summary>The app's Sports_Manual_timing.</summary>
public class ManualSlotRow
{
    public DateTime BOOKINGDATE { get; set; }
    public string SPORTID { get; set; }
    public string COURTID { get; set; }
    public string SLOTTIME { get; set; }
    public string STATUS { get; set; }
    public string MNAME { get; set; }
    public string PLAYERTYPE { get; set; }
    public string BTN { get; set; }
    public string PLAYERNO { get; set; }
}

public class SportsHold
{
    public string TempNo { get; set; }
    public int SportId { get; set; }
    public int CourtId { get; set; }
    public int SlotId { get; set; }
    public DateTime Date { get; set; }
    public string Mcode { get; set; }
    public DateTime Expires { get; set; }
}

public class SportsBooking
{
    public int BookingNo { get; set; }
    public int SportId { get; set; }
    public int CourtId { get; set; }
    public int SlotId { get; set; }
    /// <summary>Seed only: the booking's day, counted from today.</summary>
    public int DayOffset { get; set; }
    public DateTime Date { get; set; }
    public string SlotTime { get; set; }
    public string PrimaryMcode { get; set; }
    public string PrimaryMname { get; set; }
    public string CoachId { get; set; }
    public string MarkerId { get; set; }
    public DateTime BookedAt { get; set; }
    public bool Cancelled { get; set; }
    public List<SportsPlayer> Players { get; set; } = new();
}

public class SportsPlayer
{
    public int PlayerNo { get; set; }
    public string Type { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string Mobile { get; set; }
    public string FriendId { get; set; }
}
