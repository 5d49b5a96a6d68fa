// Stand-in for the club's back-end server: the club information area (newsletters, offers, events, facilities,
// affiliated clubs, waiting-list documents, feedback, member directory, member QR codes, the notifications'
// food-order actions).
using System.Security.Cryptography;
using Microsoft.AspNetCore.Routing.Patterns;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// Seed section "club": { "offers": [Offer], "events": [ClubEvent], "facilities": [Facility], "sports": [Facility],
/// "affiliated": [AffiliatedClub], "directory": [DirectoryEntry] }. Newsletters and waiting-list documents are
/// the home area's documents of those kinds.
/// </summary>
public class Club
{
    readonly ClubData data;
    readonly Home home;
    public List<Offer> Offers { get; }
    public List<ClubEvent> Events { get; }
    public List<Facility> Facilities { get; }
    public List<Facility> Sports { get; }
    public List<AffiliatedClub> Affiliated { get; }
    public List<DirectoryEntry> Directory { get; }
    /// <summary>Feedback the members sent.</summary>
    public List<Feedback> FeedBacks { get; } = new();
    /// <summary>QR codes issued, with their validity.</summary>
    public List<IssuedQr> QrCodes { get; } = new();

    public Club(ClubData data, Home home)
    {
        this.data = data;
        this.home = home;
        var seed = data.Section<ClubSeed>("club") ?? new ClubSeed();
        Offers = seed.Offers ?? new();
        Events = seed.Events ?? new();
        Facilities = seed.Facilities ?? new();
        Sports = seed.Sports ?? new();
        Affiliated = seed.Affiliated ?? new();
        Directory = seed.Directory ?? new();
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/club/GetClubNewsLetters", (Club s, HttpRequest r) => s.home.DocumentsOf("newsletter", Home.Base(r)));
        app.MapPost("/api/club/GetSCWaitingList", (Club s, HttpRequest r) => s.home.DocumentsOf("waitinglist", Home.Base(r)));
        app.MapPost("/api/club/ClubOfferListFull", (Club s) => s.GetOffers());
        app.MapPost("/api/club/GetClubEventsList", (Club s) => s.GetEvents());
        app.MapPost("/api/club/GetClubEvent", (Club s, JsonObject a) => s.GetEvent(a.Str("id")));
        app.MapPost("/api/club/GetClubFacilityList", (Club s) => s.Locked(() => s.Facilities.ToList()));
        app.MapPost("/api/club/GetClubFacilityDet", (Club s, JsonObject a) => s.GetFacility(s.Facilities, a.Str("id")));
        app.MapPost("/api/club/GetSportsFacilityList", (Club s) => s.Locked(() => s.Sports.ToList()));
        app.MapPost("/api/club/GetSportsFacilityDetail", (Club s, JsonObject a) => s.GetFacility(s.Sports, a.Str("id")));
        app.MapPost("/api/club/GetAffiliatedClubList", (Club s) => s.Locked(() => s.Affiliated.ToList()));
        // Routing ignores case, and SendFeedback (a food order's feedback) is another call: this route takes only
        // the exact name, and goes first.
        app.Map(RoutePatternFactory.Parse("/api/club/{method}", null, new { method = new ExactName("SendFeedBack") }),
            (Club s, JsonObject a) => s.SendFeedBack(a.Obj<Feedback>("ar"))).WithMetadata(new HttpMethodMetadata(new[] { "POST" })).WithOrder(-1);
        app.MapPost("/api/club/GetMemberList", (Club s, JsonObject a) => s.GetMemberList(a.Str("term")));
        app.MapPost("/api/club/GetDirectoryImage", (Club s, JsonObject a) => s.GetDirectoryImage(a.Str("mcode"), a.Str("persontype")));
        app.MapPost("/api/club/getMemberQrcode", (Club s, JsonObject a) => s.GetMemberQrcode(a.Obj<QrRequest>("ar")));
        // The notifications' food-order actions; the orders are the food area's.
        app.MapPost("/api/club/CancelFooOrder", (Food f, JsonObject a) => f.CancelOrder(a.Int("orderno"), a.Str("mcode"), a.Str("reason")));
        app.MapPost("/api/club/GenerateFoodOrderKot", (Club s, Food f, JsonObject a) => s.GenerateKot(f, a.Int("orderno")));
    }

    IResult Locked<T>(Func<T> read)
    {
        lock (data.Sync)
            return Results.Json(read());
    }

    /// <summary>The offers that have not ended, soonest first; offers with no dates come last.</summary>
    public IResult GetOffers() => Locked(() => Offers
        .Where(o => string.IsNullOrEmpty(o.To) || SeedDate.Parse(o.To) >= DateTime.Today)
        .OrderBy(o => string.IsNullOrEmpty(o.From) ? DateTime.MaxValue : SeedDate.Parse(o.From))
        .Select(o => new
        {
            o.Header, o.Msg, o.OfferImage, o.FromTime, o.ToTime,
            FrmDt = string.IsNullOrEmpty(o.From) ? (DateTime?)null : SeedDate.Parse(o.From),
            ToDt = string.IsNullOrEmpty(o.To) ? (DateTime?)null : SeedDate.Parse(o.To),
        })
        .ToList());

    /// <summary>Every event, past and coming (the app splits them by ToDt).</summary>
    public IResult GetEvents() => Locked(() => Events
        .OrderBy(e => SeedDate.Parse(e.From))
        .Select(e => new { e.ID, e.Header, FrmDt = SeedDate.Parse(e.From), ToDt = SeedDate.Parse(e.To) })
        .ToList());

    public IResult GetEvent(string id)
    {
        lock (data.Sync)
        {
            var e = Events.FirstOrDefault(x => x.ID == id?.Trim());
            if (e == null)
                return Results.NotFound();
            DateTime from = SeedDate.Parse(e.From), to = SeedDate.Parse(e.To);
            return Results.Json(new
            {
                e.Header, e.Msg, e.EventImage,
                CombinedDates = from.Date == to.Date ? $"{from:dd MMM yyyy}" : $"{from:dd MMM yyyy} - {to:dd MMM yyyy}",
                CombinedTimes = e.Times,
            });
        }
    }

    public IResult GetFacility(List<Facility> kind, string id)
    {
        lock (data.Sync)
        {
            var f = kind.FirstOrDefault(x => x.ID == id?.Trim());
            return f == null ? Results.NotFound() : Results.Json(f);
        }
    }

    /// <summary>Sends a placed food order to the kitchen: it gets the next KOT number and can no longer be changed or cancelled.</summary>
    public IResult GenerateKot(Food food, int orderno)
    {
        lock (data.Sync)
        {
            var o = food.Orders.FirstOrDefault(x => x.OrderNo == orderno);
            if (o == null)
                return Results.Json(new KeyDesc("failed", "Order not found"));
            if (o.OrderStatus != "Placed")
                return Results.Json(new KeyDesc("Not allowed", $"The order is {o.OrderStatus}"));
            var kot = food.Orders.Max(x => int.TryParse(new string((x.KotDet ?? "").Where(char.IsDigit).ToArray()), out var n) ? n : 0) + 1;
            o.OrderStatus = "Accepted";
            o.KotDet = $"KOT No. {kot}";
            return Results.Json(new KeyDesc("success", $"{o.KotDet} generated for order no. {o.OrderNo}"));
        }
    }

    public IResult SendFeedBack(Feedback ar)
    {
        if (string.IsNullOrWhiteSpace(ar?.Msg))
            return Results.Json("Feedback message is empty");
        lock (data.Sync)
        {
            if (data.FindMember(ar.UserId) == null)
                return Results.Json("Member not found");
            ar.At = DateTime.Now;
            FeedBacks.Add(ar);
        }
        return Results.Json("ok");
    }

    /// <summary>The directory's members whose name, code, mobile or e-mail holds term (all of them for an empty term).</summary>
    public IResult GetMemberList(string term)
    {
        term = term?.Trim() ?? "";
        lock (data.Sync)
        {
            var list = Directory
                .Select(d => (d, m: data.FindMemberByCode(d.MCode)))
                .Where(x => x.m != null)
                .Where(x => term == "" || new[] { x.m.Name, x.m.MCode, x.m.Mobile, x.m.Email }.Any(t => t?.Contains(term, StringComparison.OrdinalIgnoreCase) == true))
                .Select(x => new
                {
                    Mcode = x.m.MCode,
                    Mname = x.m.Name,
                    FirstName = x.m.Name.Split(' ')[0],
                    x.d.Category,
                    CellNo = x.m.Mobile,
                    CellNoText = x.m.Mobile,
                    EmailText = x.m.Email,
                    IsSpouse = !string.IsNullOrEmpty(x.d.SpouseName),
                    x.d.SpouseName,
                    SpouseCellNoText = x.d.SpouseCellNo,
                })
                .ToList();
            return Results.Json(list);
        }
    }

    /// <summary>persontype "M" is the member's photo, "S" the spouse's (base64 image data; empty when the club has none).</summary>
    public IResult GetDirectoryImage(string mcode, string persontype)
    {
        lock (data.Sync)
        {
            var d = Directory.FirstOrDefault(x => string.Equals(x.MCode, mcode?.Trim(), StringComparison.OrdinalIgnoreCase));
            var m = data.FindMemberByCode(mcode);
            if (d == null || m == null)
                return Results.NotFound();
            return persontype == "S"
                ? Results.Json(new { PersonName = d.SpouseName, PersonImage = d.SpousePhoto ?? "" })
                : Results.Json(new { PersonName = m.Name, PersonImage = d.Photo ?? "" });
        }
    }

    /// <summary>Issues a QR code for an active member's card, valid until the time asked for.</summary>
    public IResult GetMemberQrcode(QrRequest ar)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(ar?.MCODE);
            var card = data.FindCard(ar?.CARDCODE);
            if (m == null || card == null || !string.Equals(card.MCode, m.MCode, StringComparison.OrdinalIgnoreCase))
                return Results.Json(new { Msgtp = "error", Message = "Member or card not found", QRText = "" });
            if (!string.Equals(m.Status, "Active", StringComparison.OrdinalIgnoreCase))
                return Results.Json(new { Msgtp = "error", Message = $"Membership is {m.Status}", QRText = "" });
            var qr = new IssuedQr
            {
                Text = $"{m.MCode}|{card.CardCode}|{ar.VALIDTO:yyyyMMddHHmm}|{Convert.ToHexString(RandomNumberGenerator.GetBytes(4))}",
                ValidTo = ar.VALIDTO,
            };
            QrCodes.Add(qr);
            return Results.Json(new { Msgtp = "success", Message = "QR code generated", QRText = qr.Text });
        }
    }
}

/// <summary>A route value that is exactly the given text, case included.</summary>
public class ExactName(string name) : IRouteConstraint
{
    public bool Match(HttpContext httpContext, IRouter route, string routeKey, RouteValueDictionary values, RouteDirection routeDirection) =>
        values[routeKey] as string == name;
}

public class ClubSeed
{
    public List<Offer> Offers { get; set; }
    public List<ClubEvent> Events { get; set; }
    public List<Facility> Facilities { get; set; }
    public List<Facility> Sports { get; set; }
    public List<AffiliatedClub> Affiliated { get; set; }
    public List<DirectoryEntry> Directory { get; set; }
}

/// <summary>An offer; From and To are seed dates, both empty while the dates are not announced.</summary>
public class Offer
{
    public string Header { get; set; }
    public string Msg { get; set; }
    public string OfferImage { get; set; }
    public string FromTime { get; set; }
    public string ToTime { get; set; }
    public string From { get; set; }
    public string To { get; set; }
}

public class ClubEvent
{
    public string ID { get; set; }
    public string Header { get; set; }
    public string Msg { get; set; }
    public string EventImage { get; set; }
    public string From { get; set; }
    public string To { get; set; }
    public string Times { get; set; }
}

public class Facility
{
    public string ID { get; set; }
    public string Header { get; set; }
    public string Det { get; set; }
    public string FacilityImage { get; set; }
}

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

/// <summary>A member's directory details beyond the member record; photos are base64 image data.</summary>
public class DirectoryEntry
{
    public string MCode { get; set; }
    public string Category { get; set; }
    public string SpouseName { get; set; }
    public string SpouseCellNo { get; set; }
    public string Photo { get; set; }
    public string SpousePhoto { get; set; }
}

public class Feedback
{
    public string UserId { get; set; }
    public string UserName { get; set; }
    public string Msg { get; set; }
    public DateTime At { get; set; }
}

public class QrRequest
{
    public string MCODE { get; set; }
    public string CARDCODE { get; set; }
    public DateTime VALIDTO { get; set; }
}

public class IssuedQr
{
    public string Text { get; set; }
    public DateTime ValidTo { get; set; }
}
