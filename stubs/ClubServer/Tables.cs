// Stand-in for the club's back-end server: the table booking area, new flow (paid, with taxes) and old flow (the *Old calls): restaurants, slots, seats, taxes, member credit, bookings and cancellations, and the online booking's payment page (through Payment).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The /api/club table calls. Seed section "tables": { "restaurants": [Restaurant], "paymentModes": [PayMode],
/// "tempHoldMinutes": n, "bookings": [TableBooking] }; members' credit settings are the ones of section "food"
/// ("credit"), whose area also answers GetMemberDetail. A slot seats TotalPax - ReservedPax
/// persons a day; bookings of both flows (and online bookings waiting for payment, for tempHoldMinutes) take seats.
/// The tax of one person is the sum of Rate * TaxPerCentage / 100 over the restaurant's taxes; a booking's tax
/// lines are that for Pax persons, and its TotalTax their sum.
/// </summary>
public class Tables
{
    readonly ClubData data;
    public List<Restaurant> Restaurants { get; }
    public List<PayMode> PaymentModes { get; }
    /// <summary>Members' credit settings (seed "food" / "credit").</summary>
    public List<MemberCredit> Credit { get; }
    public int TempHoldMinutes { get; }
    public List<TableBooking> Bookings { get; }
    int nextBookingNo;

    public Tables(ClubData data)
    {
        this.data = data;
        var seed = data.Section<TablesSeed>("tables") ?? new TablesSeed();
        Restaurants = seed.Restaurants ?? new();
        PaymentModes = seed.PaymentModes ?? new();
        Credit = data.Seed["food"]?["credit"]?.Deserialize<List<MemberCredit>>(ClubData.Json) ?? new();
        TempHoldMinutes = seed.TempHoldMinutes > 0 ? seed.TempHoldMinutes : 15;
        Bookings = seed.Bookings ?? new();
        foreach (var b in Bookings)
        {
            // Seed bookings are placed relative to today and priced like any other.
            b.Date = DateTime.Today.AddDays(b.DayOffset);
            b.BookedAt = b.Date.AddDays(-1);
            var r = FindRest(b.RestId);
            if (r != null && !b.Old)
                (b.TotalAmount, b.TotalTax) = (Math.Round(r.Rate * b.Pax, 2), TaxLines(r, b.Pax).Sum(t => t.TaxAmt));
        }
        nextBookingNo = Bookings.Select(b => b.BookingNo).DefaultIfEmpty(2000).Max() + 1;
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/club/GetRestaurantList", (Tables t) => t.GetRestaurants());
        app.MapPost("/api/club/getTBPaymentModeAll", (Tables t) => t.GetPaymentModes());
        app.MapPost("/api/club/GetRestaurantSlots", (Tables t, JsonObject a) => t.GetSlots(a.Int("resid")));
        app.MapPost("/api/club/GetAvailableSeats", (Tables t, JsonObject a) => t.GetSeats(a.Int("restid"), a.Int("slotid"), a.Str("bookingdate")));
        app.MapPost("/api/club/GetTableBookingTax", (Tables t, JsonObject a) => t.GetTaxes(a.Int("resid"), a.Int("sltid"), a.Str("date")));
        app.MapPost("/api/club/ConfirmTableSlotValidity", (Tables t, JsonObject a) => t.ConfirmSlot(a.Str("mcode"), a.Int("restid"), a.Int("slotid"), a.Str("bookingdate"), a.Int("pax")));
        app.MapPost("/api/club/SaveTableBooking", (Tables t, JsonObject a) => t.Save(a.Obj<TableBookingEntry>("ar"), false));
        app.MapPost("/api/club/SaveTableBookingTemp", (Tables t, JsonObject a) => t.Save(a.Obj<TableBookingEntry>("ar"), true));
        app.MapPost("/api/club/GetMemberTableBookingList", (Tables t, JsonObject a) => t.GetHistory(a.Str("mcode")));
        app.MapPost("/api/club/TableBookingCancellation", (Tables t, JsonObject a) => t.Cancel(a.Obj<TableBookingHdr>("ar"), false));
        app.MapPost("/api/club/GetRestaurantListOld", (Tables t) => t.GetRestaurantsOld());
        app.MapPost("/api/club/GetRestaurantSlotsOld", (Tables t, JsonObject a) => t.GetSlots(a.Int("resid")));
        app.MapPost("/api/club/GetAvailableSeatsOld", (Tables t, JsonObject a) => t.GetSeats(a.Int("restid"), a.Int("slotid"), a.Str("bookingdate")));
        app.MapPost("/api/club/SaveTableBookingOld", (Tables t, JsonObject a) => t.SaveOld(a.Obj<TableBookingEntry>("ar")));
        app.MapPost("/api/club/GetMemberTableBookingListOld", (Tables t, JsonObject a) => t.GetHistoryOld(a.Str("mcode")));
        app.MapPost("/api/club/TableBookingCancellationOld", (Tables t, JsonObject a) => t.Cancel(a.Obj<TableBookingHdr>("ar"), true));
        app.MapGet("/Mobile/TableBookingPayment/Index", (Tables t, string zm, string za, string zo) => t.PayOnline(zm, zo, null));
        app.MapPost("/Mobile/TableBookingPayment/Index", (Tables t, Payment p, string zm, string za, string zo) => t.PayOnline(zm, zo, p));
    }

    Restaurant FindRest(int restId) => Restaurants.FirstOrDefault(r => r.LocCode == restId);
    Member FindMember(string id) => data.FindMember(id) ?? data.FindMemberByCode(id);
    static DateTime Start(TableBooking b, TableSlot s) => DayText.At(b.Date, s?.FromTime);

    /// <summary>The tax of one person, one line a tax.</summary>
    static IEnumerable<TableTaxLine> TaxLines(Restaurant r, int pax) =>
        (r.Taxes ?? new()).Select(t => new TableTaxLine { Tax = t, Rate = r.Rate, Qty = pax, TaxAmt = Math.Round(r.Rate * t.TaxPerCentage / 100 * pax, 2) });

    static double TaxPerPerson(Restaurant r) => TaxLines(r, 1).Sum(t => t.TaxAmt);

    bool TakesSeats(TableBooking b) => b.Status == "BOOKED" || (b.Status == "PENDING" && b.PendingUntil > DateTime.Now);

    (int Total, int Booked) Seats(Restaurant r, int slotId, DateTime date) =>
        (r.TotalPax - r.ReservedPax, Bookings.Where(b => b.RestId == r.LocCode && b.SlotId == slotId && b.Date == date && TakesSeats(b)).Sum(b => b.Pax));

    /// <summary>Why pax persons can't book the slot on date (null when they can).</summary>
    string Refusal(Member m, Restaurant r, TableSlot s, DateTime date, int pax)
    {
        if (m == null || !string.Equals(m.Status, "Active", StringComparison.OrdinalIgnoreCase)) return "Member is not allowed to book!";
        if (r == null || s == null) return "Restaurant or time slot not found!";
        if (date < DateTime.Today || date > DateTime.Today.AddDays(r.DaysAdvBooking)) return "Booking date is not open for booking!";
        if (DayText.At(date, s.FromTime).AddHours(-r.BookBeforeHrs) <= DateTime.Now) return "Booking for this time slot is closed!";
        if (pax <= 0) return "Please select No. of persons!";
        if (r.MaxGuest > 0 && pax > r.MaxGuest) return "No. of persons can't be more than allowed seats " + r.MaxGuest + "!";
        var (total, booked) = Seats(r, s.SlotId, date);
        if (pax > total - booked) return "Only " + Math.Max(0, total - booked) + " seats are available!";
        return null;
    }

    public IResult GetRestaurants()
    {
        lock (data.Sync)
            return Results.Json(Restaurants.Select(r => new
            {
                r.LocCode, r.LocName, RestImage = r.RestImage ?? "", r.DaysAdvBooking, r.BookBeforeHrs, r.CancelBeforeHrs, r.TotalPax, r.ReservedPax,
                r.MaxGuest, r.Rate, TaxAmt = TaxPerPerson(r), r.Udf1, r.Udf2, r.Udf3,
            }).ToList());
    }

    public IResult GetPaymentModes()
    {
        lock (data.Sync)
            return Results.Json(PaymentModes.ToList());
    }

    public IResult GetSlots(int restId)
    {
        lock (data.Sync)
            return Results.Json((FindRest(restId)?.Slots ?? new()).Select(s => new
            {
                s.SlotId, RestId = restId, SlotType = s.SlotType ?? "", ValidFrom = "", ValidTo = "", s.FromTime, s.ToTime, Void = "N", AddUserId = "",
            }).ToList());
    }

    public IResult GetSeats(int restId, int slotId, string bookingdate)
    {
        lock (data.Sync)
        {
            var r = FindRest(restId);
            if (r == null || r.Slots?.Any(s => s.SlotId == slotId) != true || !DayText.TryParse(bookingdate, out var date))
                return Results.NotFound();
            var (total, booked) = Seats(r, slotId, date);
            return Results.Json(new
            {
                RestId = restId, SlotId = slotId, BookingDate = DayText.Show(date), TotalSeats = total, BookedSeats = booked, AvailableSeats = Math.Max(0, total - booked),
            });
        }
    }

    public IResult GetTaxes(int restId, int slotId, string date)
    {
        lock (data.Sync)
        {
            var r = FindRest(restId);
            if (r == null)
                return Results.Json(new List<object>());
            return Results.Json(TaxLines(r, 1).Select(t => new
            {
                LocationId = restId, t.Tax.ItemTypeCode, t.Tax.ItemTypeDesc, t.Tax.TaxCode, t.Tax.TaxOn, t.Tax.TaxPerCentage, t.Tax.ChargeCode, t.Rate, TaxAmount = t.TaxAmt,
            }).ToList());
        }
    }

    public IResult ConfirmSlot(string mcode, int restId, int slotId, string bookingdate, int pax)
    {
        lock (data.Sync)
        {
            var r = FindRest(restId);
            var refusal = DayText.TryParse(bookingdate, out var date)
                ? Refusal(FindMember(mcode), r, r?.Slots?.FirstOrDefault(s => s.SlotId == slotId), date, pax)
                : "Booking date is not valid!";
            return Results.Json(refusal == null ? new KeyDesc("OK", "Seats are available") : new KeyDesc("Alert", refusal));
        }
    }

    MemberCredit CreditOf(Member m) =>
        Credit.FirstOrDefault(c => c.MCode == m.MCode) ?? new MemberCredit { MCode = m.MCode, CreditAllowedYn = "N", CheckCreditLimitYn = "Y", AllowZeroSmartBal = "N" };

    /// <summary>What the member's table bookings charged to credit (not cancelled) use of the credit limit.</summary>
    public double CreditUsed(string mcode)
    {
        lock (data.Sync)
            return Math.Round(Bookings.Where(b => b.Mcode == mcode && b.Status == "BOOKED" && b.PaymentMode == "CREDIT").Sum(b => b.BillAmount), 2);
    }

    /// <summary>The card the member pays with: the one asked for if it is the member's, else the member's own.</summary>
    Card CardOf(Member m, string cardcode)
    {
        var card = data.FindCard(cardcode);
        return card != null && card.MCode == m.MCode ? card : data.FindCard(m.CardCode);
    }

    /// <summary>
    /// Books a table (new flow). The server prices it itself (Rate * Pax plus the tax lines). Paid by CREDIT it
    /// needs credit (and, when checked, credit left); by SMART CARD it is debited to the card (the balance must
    /// cover it unless zero balance is allowed). temp (SaveTableBookingTemp, paid ONLINE): the seats are held
    /// for tempHoldMinutes while the payment page runs; DataDet is then the booking no.
    /// </summary>
    public IResult Save(TableBookingEntry ar, bool temp)
    {
        static IResult Fail(string msg) => Results.Json(new KeyDesc("Failed", msg));
        var hdr = ar?.bookinghdr;
        if (hdr == null)
            return Fail("Booking details not found!");
        lock (data.Sync)
        {
            var m = FindMember(hdr.Mcode);
            var r = FindRest(hdr.RestId);
            var slot = r?.Slots?.FirstOrDefault(s => s.SlotId == hdr.SlotId);
            if (!DayText.TryParse(hdr.BookingDate, out var date))
                return Fail("Booking date is not valid!");
            var refusal = Refusal(m, r, slot, date, hdr.Pax);
            if (refusal != null)
                return Fail(refusal);
            var mode = hdr.PaymentMode?.Trim().ToUpperInvariant() ?? "";
            if (!PaymentModes.Any(p => p.PaymentCode.ToUpperInvariant() == mode) || (mode == "ONLINE") != temp)
                return Fail("Payment mode is not valid!");
            var lines = TaxLines(r, hdr.Pax).ToList();
            var b = new TableBooking
            {
                Mcode = m.MCode, RestId = r.LocCode, SlotId = slot.SlotId, Date = date, Pax = hdr.Pax, PaymentMode = mode, Remarks = hdr.Remarks ?? "",
                TotalAmount = Math.Round(r.Rate * hdr.Pax, 2), TotalTax = Math.Round(lines.Sum(t => t.TaxAmt), 2), BookedAt = DateTime.Now,
                Guests = (ar.bookingdet ?? new()).Select(d => new TableGuests { GuestType = d.GuestType, Pax = d.Pax }).ToList(),
            };
            Card card = null;
            if (mode == "CREDIT")
            {
                var credit = CreditOf(m);
                if (credit.CreditAllowedYn != "Y")
                    return Fail("Payment mode credit is not allowed!");
                if (credit.CheckCreditLimitYn == "Y" && b.BillAmount > credit.CreditLimit - CreditUsed(m.MCode))
                    return Fail("Insufficient credit balance!");
            }
            else if (mode == "SMART CARD")
            {
                card = CardOf(m, hdr.CardCode);
                if (card == null)
                    return Fail("Smart card not found!");
                if (CreditOf(m).AllowZeroSmartBal != "Y" && b.BillAmount > card.Balance)
                    return Fail("Insufficient smart card balance, please topup your card!");
            }
            b.BookingNo = nextBookingNo++;
            b.Status = temp ? "PENDING" : "BOOKED";
            b.PendingUntil = temp ? DateTime.Now.AddMinutes(TempHoldMinutes) : null;
            b.CardCode = card?.CardCode ?? hdr.CardCode;
            b.TaxLines = lines;
            Bookings.Add(b);
            card?.Ledger.Add(new CardEntry
            {
                TransDate = DayText.Iso(DateTime.Today), TransNo = "TB-" + b.BookingNo, Remarks = "Table booking " + b.BookingNo + ", " + r.LocName, DrAmount = b.BillAmount,
            });
            return Results.Json(temp
                ? new KeyDesc("success", b.BookingNo.ToString(CultureInfo.InvariantCulture))
                : new KeyDesc("success", "Your table at " + r.LocName + " is booked for " + b.Pax + " on " + DayText.Show(date) + " " + slot.FromTime + ", booking no. " + b.BookingNo + "."));
        }
    }

    /// <summary>
    /// The payment page of a booking held for online payment (the app's encrypted member code and booking no.): GET (no
    /// payment) shows the booking and its bill amount with a Pay button; POST pays through payment, which confirms the
    /// booking when approved.
    /// </summary>
    public IResult PayOnline(string zm, string zo, Payment payment)
    {
        lock (data.Sync)
        {
            var m = FindMember(Accounts.Decrypt(zm));
            var b = Bookings.FirstOrDefault(x => x.BookingNo.ToString(CultureInfo.InvariantCulture) == Accounts.Decrypt(zo)?.Trim() && x.Mcode == m?.MCode);
            if (b == null || b.Status != "PENDING" || !TakesSeats(b))
                return WebPages.Html("Table Booking", b == null ? "Invalid payment request." : $"Booking no. {b.BookingNo} is {(b.Status == "PENDING" ? "no longer held" : b.Status.ToLowerInvariant())}.");
            var r = FindRest(b.RestId);
            var slot = r?.Slots?.FirstOrDefault(s => s.SlotId == b.SlotId);
            var what = $"{r?.LocName} for {b.Pax} on {DayText.Show(b.Date)} {slot?.FromTime}, booking no. {b.BookingNo}";
            if (payment == null)
                return WebPages.Html("Table Booking", new[] { what, $"Amount Rs. {b.BillAmount.ToString("0.00", CultureInfo.InvariantCulture)}" }, new[] { "Pay" });
            return payment.Pay("Table Booking", b.BillAmount, () =>
            {
                (b.Status, b.PendingUntil) = ("BOOKED", null);
                return "Your table at " + what + " is booked.";
            });
        }
    }

    /// <summary>Books a table (old flow): persons are the sum of the member, dependant and guest rows; no payment.</summary>
    public IResult SaveOld(TableBookingEntry ar)
    {
        var hdr = ar?.bookinghdr;
        if (hdr == null || ar.bookingdet == null)
            return Results.Json(new KeyDesc("Failed", "Booking details not found!"));
        lock (data.Sync)
        {
            var m = FindMember(hdr.Mcode);
            var r = FindRest(hdr.RestId);
            var slot = r?.Slots?.FirstOrDefault(s => s.SlotId == hdr.SlotId);
            int pax = ar.bookingdet.Where(d => d.Pax > 0).Sum(d => d.Pax);
            var refusal = DayText.TryParse(hdr.BookingDate, out var date) ? Refusal(m, r, slot, date, pax) : "Booking date is not valid!";
            if (refusal != null)
                return Results.Json(new KeyDesc("Failed", refusal));
            var b = new TableBooking
            {
                BookingNo = nextBookingNo++, Old = true, Mcode = m.MCode, RestId = r.LocCode, SlotId = slot.SlotId, Date = date, Pax = pax, Status = "BOOKED",
                Remarks = hdr.Remarks ?? "", BookedAt = DateTime.Now, Guests = ar.bookingdet.Where(d => d.Pax > 0).Select(d => new TableGuests { GuestType = d.GuestType, Pax = d.Pax }).ToList(),
            };
            Bookings.Add(b);
            return Results.Json(new KeyDesc("success", "Your table at " + r.LocName + " is booked for " + pax + " on " + DayText.Show(date) + ", booking no. " + b.BookingNo + "."));
        }
    }

    string Upco(TableBooking b) =>
        b.Status == "BOOKED" && Start(b, FindRest(b.RestId)?.Slots?.FirstOrDefault(s => s.SlotId == b.SlotId)) > DateTime.Now ? "UPCOMING" : "COMPLETED";

    public IResult GetHistory(string mcode)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode;
            return Results.Json(Bookings.Where(b => !b.Old && b.Mcode == owner && b.Status != "PENDING").OrderByDescending(b => b.Date).Select(b =>
            {
                var r = FindRest(b.RestId);
                var s = r?.Slots?.FirstOrDefault(x => x.SlotId == b.SlotId);
                return new
                {
                    b.BookingNo, BookingDate = DayText.Show(b.Date), b.RestId, RestName = r?.LocName, RestImage = r?.RestImage ?? "", b.SlotId, s?.FromTime, s?.ToTime,
                    b.Mcode, GuestType = string.Join(", ", b.Guests.Select(g => g.GuestType).Where(g => !string.IsNullOrEmpty(g))), b.Pax, BookingStatus = b.Status, b.Remarks,
                    CancelFlag = b.Status == "CANCELLED" ? "Y" : "N", CanceledBy = b.CanceledBy ?? "", CanceledOn = b.CanceledOn ?? "", CancelRemarks = b.CancelRemarks ?? "",
                    RestType = "R", TotalPersons = b.Pax, b.PaymentMode, b.TotalAmount, b.TotalTax, b.BillAmount, UPCO = Upco(b),
                    Udf1 = "", Udf2 = "", Udf3 = "", Udf4 = "", Udf5 = "",
                };
            }).ToList());
        }
    }

    public IResult GetRestaurantsOld()
    {
        lock (data.Sync)
            return Results.Json(Restaurants.Select(r => new
            {
                RestId = r.LocCode, RestName = r.LocName, r.TotalPax, r.DaysAdvBooking, RestImage = r.RestImage ?? "", Void = "N", AddUserId = "",
            }).ToList());
    }

    public IResult GetHistoryOld(string mcode)
    {
        lock (data.Sync)
        {
            var owner = FindMember(mcode)?.MCode;
            return Results.Json(Bookings.Where(b => b.Old && b.Mcode == owner).OrderByDescending(b => b.Date).Select(b =>
            {
                var r = FindRest(b.RestId);
                var s = r?.Slots?.FirstOrDefault(x => x.SlotId == b.SlotId);
                return new
                {
                    BookingNo = b.BookingNo.ToString(CultureInfo.InvariantCulture), BookingDate = DayText.Show(b.Date), RestId = b.RestId.ToString(CultureInfo.InvariantCulture),
                    RestName = r?.LocName, SlotId = b.SlotId.ToString(CultureInfo.InvariantCulture), s?.FromTime, s?.ToTime, b.Mcode,
                    GuestType = string.Join(", ", b.Guests.Select(g => g.GuestType + " " + g.Pax)), Pax = b.Pax.ToString(CultureInfo.InvariantCulture),
                    BookingStatus = b.Status, b.Remarks, CancelFlag = b.Status == "CANCELLED" ? "Y" : "N", CanceledBy = b.CanceledBy ?? "",
                    CanceledOn = b.CanceledOn ?? "", CancelRemarks = b.CancelRemarks ?? "",
                };
            }).ToList());
        }
    }

    /// <summary>
    /// Cancels the member's booking (Mcode, else CanceledBy) of that flow until the restaurant's CancelBeforeHrs
    /// before the slot; the seats are free again and a smart card payment is refunded to the card.
    /// </summary>
    public IResult Cancel(TableBookingHdr ar, bool old)
    {
        if (ar == null)
            return Results.Json(new KeyDesc("Failed", "Booking detail is not valid!"));
        lock (data.Sync)
        {
            var owner = FindMember(string.IsNullOrEmpty(ar.Mcode) ? ar.CanceledBy : ar.Mcode)?.MCode;
            var b = Bookings.FirstOrDefault(x => x.BookingNo == ar.BookingNo && x.Old == old && x.Mcode == owner);
            if (b == null || b.Status == "PENDING")
                return Results.Json(new KeyDesc("Failed", "Booking not found!"));
            if (b.Status != "BOOKED")
                return Results.Json(new KeyDesc("Failed", "Booking is already cancelled!"));
            var r = FindRest(b.RestId);
            if (Start(b, r?.Slots?.FirstOrDefault(s => s.SlotId == b.SlotId)).AddHours(-(r?.CancelBeforeHrs ?? 0)) <= DateTime.Now)
                return Results.Json(new KeyDesc("Failed", "This booking can no longer be cancelled!"));
            b.Status = "CANCELLED";
            b.CanceledBy = ar.CanceledBy;
            b.CanceledOn = DateTime.Now.ToString("dd-MMM-yyyy HH:mm", CultureInfo.InvariantCulture);
            b.CancelRemarks = ar.CancelRemarks ?? "";
            if (b.PaymentMode == "SMART CARD")
                data.FindCard(b.CardCode)?.Ledger.Add(new CardEntry
                {
                    TransDate = DayText.Iso(DateTime.Today), TransNo = "TBC-" + b.BookingNo, Remarks = "Table booking " + b.BookingNo + " cancelled", CrAmount = b.BillAmount,
                });
            return Results.Json(new KeyDesc("success", "Booking no. " + b.BookingNo + " is cancelled."));
        }
    }
}

public class TablesSeed
{
    public List<Restaurant> Restaurants { get; set; }
    public List<PayMode> PaymentModes { get; set; }
    public int TempHoldMinutes { get; set; }
    public List<TableBooking> Bookings { get; set; }
}

/// <summary>A restaurant (the app's TableBookingLocationApp / RestaurantsApp) with its slots and taxes.</summary>
public class Restaurant
{
    public int LocCode { get; set; }
    public string LocName { get; set; }
    public string RestImage { get; set; }
    public int DaysAdvBooking { get; set; }
    public int BookBeforeHrs { get; set; }
    public int CancelBeforeHrs { get; set; }
    public int TotalPax { get; set; }
    public int ReservedPax { get; set; }
    public int MaxGuest { get; set; }
    /// <summary>Cover charge of one person, without tax.</summary>
    public double Rate { get; set; }
    /// <summary>Terms and conditions.</summary>
    public string Udf1 { get; set; }
    public string Udf2 { get; set; }
    public string Udf3 { get; set; }
    public List<TableSlot> Slots { get; set; }
    public List<TableTax> Taxes { get; set; }
}

public class TableSlot
{
    public int SlotId { get; set; }
    public string SlotType { get; set; }
    public string FromTime { get; set; }
    public string ToTime { get; set; }
}

public class TableTax
{
    public string ItemTypeCode { get; set; }
    public string ItemTypeDesc { get; set; }
    public string TaxCode { get; set; }
    public string TaxOn { get; set; }
    public double TaxPerCentage { get; set; }
    public string ChargeCode { get; set; }
}

public class TableTaxLine
{
    public TableTax Tax { get; set; }
    public double Rate { get; set; }
    public int Qty { get; set; }
    public double TaxAmt { get; set; }
}

/// <summary>The app's PaymentMode.</summary>
public class PayMode
{
    public string PaymentCode { get; set; }
    public string PaymentName { get; set; }
}

public class MemberCredit
{
    public string MCode { get; set; }
    public string CreditAllowedYn { get; set; }
    public string CheckCreditLimitYn { get; set; }
    public double CreditLimit { get; set; }
    public string AllowZeroSmartBal { get; set; }
}

public class TableBooking
{
    public int BookingNo { get; set; }
    /// <summary>Made through the old flow.</summary>
    public bool Old { get; set; }
    public string Mcode { get; set; }
    public string CardCode { get; set; }
    public int RestId { get; set; }
    public int SlotId { get; set; }
    /// <summary>Seed only: the booking's day, counted from today.</summary>
    public int DayOffset { get; set; }
    public DateTime Date { get; set; }
    public int Pax { get; set; }
    public List<TableGuests> Guests { get; set; } = new();
    public string PaymentMode { get; set; } = "";
    public double TotalAmount { get; set; }
    public double TotalTax { get; set; }
    public double BillAmount => Math.Round(TotalAmount + TotalTax, 2);
    public List<TableTaxLine> TaxLines { get; set; } = new();
    public string Remarks { get; set; } = "";
    /// <summary>"BOOKED", "PENDING" (online, waiting for payment until PendingUntil) or "CANCELLED".</summary>
    public string Status { get; set; } = "BOOKED";
    public DateTime? PendingUntil { get; set; }
    public DateTime BookedAt { get; set; }
    public string CanceledBy { get; set; }
    public string CanceledOn { get; set; }
    public string CancelRemarks { get; set; }
}

public class TableGuests
{
    public string GuestType { get; set; }
    public int Pax { get; set; }
}

/// <summary>The app's TableBookingEntry (new flow) and TableBookingApp (old flow), as far as the server reads them.</summary>
public class TableBookingEntry
{
    public TableBookingHdr bookinghdr { get; set; }
    public List<TableGuests> bookingdet { get; set; }
}

/// <summary>The app's BookTableHdr_Loc / TableBookingHdrApp.</summary>
public class TableBookingHdr
{
    public int BookingNo { get; set; }
    public string Mcode { get; set; }
    public string CardCode { get; set; }
    public int RestId { get; set; }
    public int SlotId { get; set; }
    public string BookingDate { get; set; }
    public string Remarks { get; set; }
    public int Pax { get; set; }
    public string PaymentMode { get; set; }
    public string CanceledBy { get; set; }
    public string CancelRemarks { get; set; }
}
