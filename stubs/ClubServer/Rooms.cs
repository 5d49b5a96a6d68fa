// Stand-in for the club's back-end server: the room booking area (room types, rates, availability, bookings, cancellation and refund,
// the booking's payment page, which pays through Payment) and the booking requests members send (room, banquet hall, web pages).
using System.Globalization;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The /api/club room calls and SendMemberRequest. Seed section "rooms": { "roomTypes": [RoomType],
/// "cancelRules": [RoomCancelRule], "checkInTime": "HH:mm", "bookings": [RoomBooking] }. A room type's free rooms on
/// a night are Total - Blocked - the rooms of the bookings (not cancelled) that stay that night.
/// </summary>
public class Rooms
{
    readonly ClubData data;
    public List<RoomKind> Types { get; }
    public List<RoomCancelRule> CancelRules { get; }
    public string CheckInTime { get; }
    public List<RoomBooking> Bookings { get; }
    /// <summary>Requests members sent (SendMemberRequest): room requests, banquet hall requests.</summary>
    public List<MemberRequest> Requests { get; } = new();

    public Rooms(ClubData data)
    {
        this.data = data;
        var seed = data.Section<RoomsSeed>("rooms") ?? new RoomsSeed();
        Types = seed.RoomTypes ?? new();
        CancelRules = (seed.CancelRules ?? new()).OrderByDescending(r => r.HoursBefore).ToList();
        CheckInTime = seed.CheckInTime ?? "12:00";
        Bookings = seed.Bookings ?? new();
        foreach (var b in Bookings)
        {
            // Seed bookings are placed relative to today; their advance is what the stay cost.
            b.CheckIn = DateTime.Today.AddDays(b.CheckInOffset);
            b.CheckOut = b.CheckIn.AddDays(Math.Max(1, b.Nights));
            b.BookedOn = DateTime.Today.AddDays(b.BookedOffset);
            var t = Types.FirstOrDefault(x => x.RoomType == b.RoomType);
            if (b.Advance == 0 && t != null)
                b.Advance = Math.Round(Rent(t, b.GuestType, b.DoubleOccupancy) * b.Rooms * Math.Max(1, b.Nights), 2);
        }
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/club/GetRoomStatusDet", (Rooms r, JsonObject a) => r.GetRoomStatus(a.Str("memtype"), a.Str("frmdate"), a.Str("todate")));
        app.MapPost("/api/club/GetMemberRoomBookingHistory", (Rooms r, JsonObject a) => r.GetHistory(a.Str("mcode")));
        app.MapPost("/api/club/GetRoomCancellingDet", (Rooms r, JsonObject a) => r.GetCancelling(a.Str("BookingId")));
        app.MapPost("/api/club/CancelRoomBooking", (Rooms r, JsonObject a) => r.Cancel(a.Str("BookingId")));
        app.MapPost("/api/club/SendMemberRequest", (Rooms r, JsonObject a) => r.SendRequest(a.Obj<MemberRequest>("ar")));
        app.MapGet("/Mobile/RoomBookingApp/CreatePay", (Rooms r, HttpRequest q) => r.CreatePay(q.Query, null));
        app.MapPost("/Mobile/RoomBookingApp/CreatePay", (Rooms r, Payment p, HttpRequest q) => r.CreatePay(q.Query, p));
    }

    static bool IsGuest(string guestType) => string.Equals(guestType?.Trim(), "GUEST", StringComparison.OrdinalIgnoreCase);
    static double Rate(RoomKind t, string guestType, bool dbl) => IsGuest(guestType) ? (dbl ? t.GuestDORate : t.GuestRate) : (dbl ? t.MemDORate : t.MemRate);
    /// <summary>A night's rent with tax.</summary>
    static double Rent(RoomKind t, string guestType, bool dbl = false) => Math.Round(Rate(t, guestType, dbl) * (1 + t.TaxPercent / 100), 2);

    /// <summary>The nights of a stay: from the check-in day up to the check-out day (a same-day stay counts one night).</summary>
    static IEnumerable<DateTime> Nights(DateTime from, DateTime to) =>
        Enumerable.Range(0, Math.Max(1, (to.Date - from.Date).Days)).Select(i => from.Date.AddDays(i));

    int BookedOn(RoomKind t, DateTime night) =>
        Bookings.Where(b => b.RoomType == t.RoomType && b.Status == "BOOKED" && b.CheckIn <= night && night < b.CheckOut).Sum(b => b.Rooms);

    /// <summary>One row per room type for the stay: rooms free on every night, the per-booking cap, and the rates of memtype ("MEM" or "GUEST").</summary>
    public IResult GetRoomStatus(string memtype, string frmdate, string todate)
    {
        if (!DayText.TryParse(frmdate, out var from) || !DayText.TryParse(todate, out var to) || to < from)
            return Results.Json(new List<object>());
        lock (data.Sync)
        {
            var nights = Nights(from, to).ToList();
            return Results.Json(Types.Select(t =>
            {
                int booked = nights.Max(n => BookedOn(t, n));
                int available = Math.Max(0, t.Total - t.Blocked - booked);
                return new
                {
                    t.RoomType, t.RoomTypeDesc, Trd_Date = DayText.Json(from), t.Total, Confirmed = booked, Provisional = 0, Checkin = 0, t.Blocked,
                    Available = available, RateCode = t.RoomType + (IsGuest(memtype) ? "-G" : "-M"),
                    Rate = Rate(t, memtype, false), RoomRent = Rent(t, memtype), Extrabed = 0.0, GuestCode = memtype,
                    DORateCode = t.RoomType + (IsGuest(memtype) ? "-GD" : "-MD"), DORate = Rate(t, memtype, true), DORoomRent = Rent(t, memtype, true), DOExtrabed = 0.0,
                    BookingAllowed = Math.Min(available, t.MaxPerBooking),
                };
            }).ToList());
        }
    }

    Member FindMember(string id) => data.FindMember(id) ?? data.FindMemberByCode(id);

    public IResult GetHistory(string mcode)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode;
            return Results.Json(Bookings.Where(b => b.MCode == owner).OrderByDescending(b => b.CheckIn).Select(b =>
            {
                var t = Types.FirstOrDefault(x => x.RoomType == b.RoomType);
                var upcoming = b.Status == "BOOKED" && b.CheckIn >= DateTime.Today;
                return new
                {
                    b.BookingId, BookingDate = DayText.Iso(b.BookedOn), Mcode = b.MCode, Mname = data.FindMemberByCode(b.MCode)?.Name,
                    Guest = IsGuest(b.GuestType) ? b.Guest : data.FindMemberByCode(b.MCode)?.Name,
                    CheckinDate = DayText.Iso(b.CheckIn), CheckOutDate = DayText.Iso(b.CheckOut), RoomTypeCode = b.RoomType, RoomTypeDesc = t?.RoomTypeDesc,
                    RoomsBooked = b.Rooms.ToString(CultureInfo.InvariantCulture), Advance = b.Advance.ToString("0.00", CultureInfo.InvariantCulture),
                    BookingStatus = b.Status == "BOOKED" && b.CheckOut <= DateTime.Today ? "CHECKED OUT" : b.Status, CheckInNO = "", b.PaymentMode,
                    TransId = b.BookingId, TransStatus = "SUCCESS", Rtype = b.GuestType, RoomImg = t?.RoomImg ?? "", UPCO = upcoming ? "UPCOMING" : "COMPLETED",
                };
            }).ToList());
        }
    }

    /// <summary>
    /// The booking's payment page, from the values in its address: GET (no payment) shows the stay and its amount (the
    /// single rate where there is one, as the app's total) with a Pay button; POST pays through payment, which makes
    /// the booking when approved.
    /// </summary>
    public IResult CreatePay(IQueryCollection q, Payment payment)
    {
        lock (data.Sync)
        {
            var m = FindMember(q["mcode"]);
            var t = Types.FirstOrDefault(x => x.RoomType == q["roomtypecode"]);
            if (m == null || t == null || !DayText.TryParse(q["fromdate"], out var from) || !DayText.TryParse(q["todate"], out var to) || to < from
                || from < DateTime.Today || !int.TryParse(q["totbookedrooms"], out var rooms) || rooms < 1)
                return WebPages.Html("Room Booking", "Invalid booking request.");
            var nights = Nights(from, to).ToList();
            var free = Math.Min(t.MaxPerBooking, nights.Min(n => t.Total - t.Blocked - BookedOn(t, n)));
            if (rooms > free)
                return WebPages.Html("Room Booking", $"Only {Math.Max(0, free)} rooms of {t.RoomTypeDesc} can be booked for these dates.");
            string guestType = q["guestType"], guest = IsGuest(guestType) ? (string)q["guestname"] : m.Name;
            bool dbl = Rate(t, guestType, false) <= 0;
            var amount = Math.Round(Rent(t, guestType, dbl) * rooms * nights.Count, 2);
            if (payment == null)
                return WebPages.Html("Room Booking", new[]
                {
                    $"{t.RoomTypeDesc}, {rooms} room(s), {DayText.Show(from)} to {DayText.Show(nights[^1].AddDays(1))} ({nights.Count} night(s))",
                    IsGuest(guestType) ? $"Guest: {guest}, {q["guestcity"]}, {q["guestcontact"]}" : $"Member: {guest}", $"Amount Rs. {amount.ToString("0.00", CultureInfo.InvariantCulture)}",
                }, new[] { "Pay" });
            return payment.Pay("Room Booking", amount, () =>
            {
                var id = "RB" + (Bookings.Select(b => int.TryParse(b.BookingId?[2..], out var n) ? n : 0).DefaultIfEmpty(3000).Max() + 1);
                Bookings.Add(new RoomBooking
                {
                    BookingId = id, MCode = m.MCode, GuestType = guestType, Guest = guest, RoomType = t.RoomType, DoubleOccupancy = dbl, Rooms = rooms,
                    CheckIn = from, CheckOut = nights[^1].AddDays(1), BookedOn = DateTime.Today, Advance = amount, PaymentMode = q["paymode"],
                });
                return $"Your booking {id} is confirmed: {t.RoomTypeDesc}, {rooms} room(s) from {DayText.Show(from)}.";
            });
        }
    }

    /// <summary>
    /// The refund rule: a booking can be cancelled until check-in; the charge is the DeductPercent of the first rule
    /// whose HoursBefore the time left to check-in reaches, and the rest of the advance is refunded.
    /// </summary>
    (RoomBooking Booking, string Refusal, RoomCancelRule Rule) Verdict(string bookingId)
    {
        var b = Bookings.FirstOrDefault(x => x.BookingId == bookingId?.Trim());
        if (b == null) return (null, "Booking not found!", null);
        if (b.Status != "BOOKED") return (b, "Booking is already " + b.Status.ToLowerInvariant() + "!", null);
        var hoursLeft = (DayText.At(b.CheckIn, CheckInTime) - DateTime.Now).TotalHours;
        if (hoursLeft <= 0) return (b, "Booking can't be cancelled after check-in time!", null);
        return (b, null, CancelRules.FirstOrDefault(r => hoursLeft >= r.HoursBefore) ?? new RoomCancelRule { DeductPercent = 100 });
    }

    public IResult GetCancelling(string bookingId)
    {
        lock (data.Sync)
        {
            var (b, refusal, rule) = Verdict(bookingId);
            if (b == null)
                return Results.Json(new { BookingId = bookingId, MsgType = "ERROR", Msg = refusal });
            var pct = rule?.DeductPercent ?? 0;
            var charge = Math.Round(b.Advance * pct / 100, 2);
            var t = Types.FirstOrDefault(x => x.RoomType == b.RoomType);
            return Results.Json(new
            {
                b.BookingId, BookingDate = DayText.Iso(b.BookedOn), Mcode = b.MCode, Mname = data.FindMemberByCode(b.MCode)?.Name,
                Guest = IsGuest(b.GuestType) ? b.Guest : data.FindMemberByCode(b.MCode)?.Name,
                CheckinDate = DayText.Iso(b.CheckIn), CheckOutDate = DayText.Iso(b.CheckOut), CancelDate = DayText.Iso(DateTime.Today),
                RoomTypeCode = b.RoomType, RoomTypeDesc = t?.RoomTypeDesc, RoomsBooked = b.Rooms, b.Advance, BookingStatus = b.Status, CheckInNO = "",
                b.PaymentMode, TransId = b.BookingId, b.GuestType, PrevRefundAmt = 0.0, PrevCancelChrg = 0.0, CurBal = b.Advance,
                CancelChrg = refusal == null ? charge : 0, RefundAmt = refusal == null ? b.Advance - charge : 0,
                DeductHrs = rule?.HoursBefore ?? 0,
                DeductType = "PERCENT", DeductPercent = refusal == null ? pct : 0,
                MsgType = refusal == null ? "OK" : "NOTOK", Msg = refusal ?? "Booking can be cancelled.",
            });
        }
    }

    public IResult Cancel(string bookingId)
    {
        lock (data.Sync)
        {
            var (b, refusal, rule) = Verdict(bookingId);
            if (refusal != null)
                return Results.Json(new KeyDesc("Failed", refusal));
            b.Status = "CANCELLED";
            b.CancelCharge = Math.Round(b.Advance * rule.DeductPercent / 100, 2);
            b.Refund = b.Advance - b.CancelCharge;
            b.CancelledOn = DateTime.Now;
            return Results.Json(new KeyDesc("Success", "Booking " + b.BookingId + " is cancelled, Rs. " + b.Refund.ToString("0.00", CultureInfo.InvariantCulture) + " will be refunded."));
        }
    }

    public IResult SendRequest(MemberRequest ar) => Results.Json(Request(ar));

    /// <summary>Stores a member's request (from the app or a web page); the answer is "ok", or what is missing.</summary>
    public string Request(MemberRequest ar)
    {
        if (ar == null)
            return "Request is empty";
        lock (data.Sync)
        {
            if (FindMember(ar.Mcode) == null)
                return "Member not found";
            if (string.IsNullOrWhiteSpace(ar.RequestType) || string.IsNullOrWhiteSpace(ar.Msg))
                return "Request type and message are required";
            if (ar.ToDate.Date < ar.FromDate.Date)
                return "To date can't be before from date";
            if (ar.RequestType == "Banquet Hall Booking" && ar.TotPax <= 0)
                return "Total pax is required";
            ar.Id = Requests.Count + 1;
            ar.Status = "OPEN";
            ar.SentAt = DateTime.Now;
            Requests.Add(ar);
            return "ok";
        }
    }
}

public class RoomsSeed
{
    public List<RoomKind> RoomTypes { get; set; }
    public List<RoomCancelRule> CancelRules { get; set; }
    public string CheckInTime { get; set; }
    public List<RoomBooking> Bookings { get; set; }
}

public class RoomKind
{
    public string RoomType { get; set; }
    public string RoomTypeDesc { get; set; }
    public short Total { get; set; }
    /// <summary>Rooms held back from online booking.</summary>
    public short Blocked { get; set; }
    /// <summary>Most rooms of this type one booking may take.</summary>
    public short MaxPerBooking { get; set; }
    /// <summary>Nightly rates without tax: member and guest, single and double occupancy.</summary>
    public double MemRate { get; set; }
    public double MemDORate { get; set; }
    public double GuestRate { get; set; }
    public double GuestDORate { get; set; }
    public double TaxPercent { get; set; }
    public string RoomImg { get; set; }
}

/// <summary>Cancelling at least HoursBefore hours before check-in costs DeductPercent of the advance.</summary>
public class RoomCancelRule
{
    public int HoursBefore { get; set; }
    public double DeductPercent { get; set; }
}

public class RoomBooking
{
    public string BookingId { get; set; }
    public string MCode { get; set; }
    /// <summary>"MEM" or "GUEST".</summary>
    public string GuestType { get; set; }
    public string Guest { get; set; }
    public string RoomType { get; set; }
    public bool DoubleOccupancy { get; set; }
    public int Rooms { get; set; }
    /// <summary>Seed only: check-in and booking day counted from today, and the nights stayed.</summary>
    public int CheckInOffset { get; set; }
    public int BookedOffset { get; set; }
    public int Nights { get; set; }
    public DateTime CheckIn { get; set; }
    public DateTime CheckOut { get; set; }
    public DateTime BookedOn { get; set; }
    public double Advance { get; set; }
    public string PaymentMode { get; set; }
    /// <summary>"BOOKED" or "CANCELLED".</summary>
    public string Status { get; set; } = "BOOKED";
    public double CancelCharge { get; set; }
    public double Refund { get; set; }
    public DateTime? CancelledOn { get; set; }
}

/// <summary>The app's MemberRequest, as stored.</summary>
public class MemberRequest
{
    public int Id { get; set; }
    public string Mcode { get; set; }
    public string Mname { get; set; }
    public string RequestType { get; set; }
    public string Sub { get; set; }
    public string Msg { get; set; }
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
    public int NoOfRooms { get; set; }
    public int TotPax { get; set; }
    public string Status { get; set; }
    public DateTime SentAt { get; set; }
}
