// Stand-in for the club's back-end server: the web pages the app opens in its web views (the club's policies and
// messages, the gallery, staff contacts, event booking, the member's profile and request pages), plain HTML made
// from the seed and the signed-in member's data. The member's money pages are in Accounts and the payment pages
// in the areas whose records they make; each page that takes money pays through Payment.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ClubServer;

/// <summary>
/// Seed section "pages": { "texts": [PageText], "gallery": [GalleryImage] }. A member's page is for the member
/// signed in on the device whose login cookie the web view sends (SignIn.MemberOf); requests go to Rooms.Request.
/// </summary>
public class WebPages
{
    static readonly string[] GetPost = { "GET", "POST" };
    public const string SignInAgain = "Please sign in to the app again.";

    public static void Map(WebApplication app)
    {
        var seed = app.Services.GetRequiredService<ClubData>().Section<PagesSeed>("pages") ?? new PagesSeed();
        foreach (var text in seed.Texts ?? new())
            app.MapGet(text.Path, () => Html(text.Title, text.Lines));
        app.MapGet("/Mobile/Gallery/Index", () => Html("Image Gallery", (seed.Gallery ?? new()).Select(g => $"{g.Title} ({g.Image})")));
        app.MapGet("/Mobile/ClubStaffContact/ViewContacts", (Home h, ClubData d) =>
        {
            lock (d.Sync)
                return Html("Club Contacts", h.Staff.Select(s => $"{s.DepartMent}: {s.PersonName}, {s.ContactNo1}, {s.Email}").ToList());
        });
        app.MapGet("/Mobile/Profile/ProfileView", (SignIn s, ClubData d, HttpRequest r) => Profile(d, s.MemberOf(r)));
        foreach (var (path, title) in new[] { ("/Mobile/Tbl_EventMaster/Create", "Event Booking"), ("/PartySeatBooking/BookingSeat", "Ticket Booking"), ("/Event/VIEW", "Events Booking") })
            app.MapMethods(path, GetPost, (Club c, Rooms rooms, SignIn s, HttpRequest r) => BookEvent(title, c, rooms, s.MemberOf(r), Pressed(r, "button")));
        app.MapGet("/Mobile/EventCatholic/BookingHistory", (Rooms rooms, ClubData d, SignIn s, HttpRequest r) => Requested(d, rooms, s.MemberOf(r), "Booked Events", "Event Booking"));
        app.MapMethods("/PartyHallBooking/Index", GetPost, (Rooms rooms, ClubData d, SignIn s, HttpRequest r) => BookPartyHall(d, rooms, s.MemberOf(r), r.Method == "POST", Pressed(r, "pax")));
        app.MapMethods("/smartcardprintreq/Index", GetPost, (Rooms rooms, ClubData d, SignIn s, HttpRequest r) => ReprintCard(d, rooms, s.MemberOf(r), Pressed(r, "button")));
        app.MapMethods("/AddressChange/Index", GetPost, (Rooms rooms, SignIn s, HttpRequest r) => ChangeAddress(rooms, s.MemberOf(r), r.Method == "POST", Pressed(r, "address")));
    }

    /// <summary>A form field of a POST (null for a GET).</summary>
    public static string Pressed(HttpRequest r, string name) => r.HasFormContentType ? r.Form[name].ToString() : null;

    /// <summary>
    /// A plain page: its title, one paragraph a line, and when there are buttons a form that posts back to the page's
    /// own address with a text box named input (if any); the button pressed is sent as "button".
    /// </summary>
    public static IResult Html(string title, IEnumerable<string> lines, IEnumerable<string> buttons = null, string input = null)
    {
        static string E(string s) => WebUtility.HtmlEncode(s);
        var html = new StringBuilder($"<html><head><title>{E(title)}</title></head><body><h3>{E(title)}</h3>");
        foreach (var line in lines)
            html.Append($"<p>{E(line)}</p>");
        if (buttons?.Any() == true)
        {
            html.Append("<form method=\"post\">");
            if (input != null)
                html.Append($"<textarea name=\"{input}\"></textarea>");
            foreach (var b in buttons)
                html.Append($"<button type=\"submit\" name=\"button\" value=\"{E(b)}\">{E(b)}</button>");
            html.Append("</form>");
        }
        return Results.Content(html.Append("</body></html>").ToString(), "text/html");
    }

    public static IResult Html(string title, string line, params string[] buttons) => Html(title, new[] { line }, buttons);

    static IResult Profile(ClubData d, Member m)
    {
        if (m == null)
            return Html("Member Profile", SignInAgain);
        lock (d.Sync)
            return Html("Member Profile", new[] { $"Name: {m.Name}", $"Membership no.: {m.MCode}", $"Email: {m.Email}", $"Mobile: {m.Mobile}", $"Status: {m.Status}" }
                .Concat(d.Cards.Where(c => c.MCode == m.MCode).Select(c => $"Card {c.CardCode}: {c.Name} ({c.Relation})")).ToList());
    }

    /// <summary>The coming events, each with a Book button that sends the club an event booking request.</summary>
    static IResult BookEvent(string title, Club club, Rooms rooms, Member m, string pressed)
    {
        if (m == null)
            return Html(title, SignInAgain);
        var coming = club.Events.Where(e => SeedDate.Parse(e.To) >= DateTime.Today).OrderBy(e => SeedDate.Parse(e.From)).ToList();
        if (pressed != null && coming.FirstOrDefault(e => "Book " + e.Header == pressed) is { } ev)
        {
            var sent = rooms.Request(new MemberRequest
            {
                Mcode = m.MCode, Mname = m.Name, RequestType = "Event Booking", Sub = ev.Header, Msg = $"Booking for {ev.Header}",
                FromDate = SeedDate.Parse(ev.From), ToDate = SeedDate.Parse(ev.To),
            });
            return Html(title, sent == "ok" ? $"Your booking request for {ev.Header} has been sent to the club office." : sent);
        }
        return Html(title, coming.Select(e => $"{e.Header}: {DayText.Show(SeedDate.Parse(e.From))} {e.Times}. "
            + Regex.Replace(e.Msg ?? "", "<[^>]+>", "")).DefaultIfEmpty("No coming events.").ToList(), coming.Select(e => "Book " + e.Header).ToList());
    }

    /// <summary>The signed-in member's requests of one type (what the member has booked), newest first.</summary>
    static IResult Requested(ClubData d, Rooms rooms, Member m, string title, string type)
    {
        if (m == null)
            return Html(title, SignInAgain);
        lock (d.Sync)
            return Html(title, rooms.Requests.Where(q => q.Mcode == m.MCode && q.RequestType == type).OrderByDescending(q => q.SentAt)
                .Select(q => $"{q.Sub}: {DayText.Show(q.FromDate)}, {q.Status}").DefaultIfEmpty("Nothing booked yet.").ToList());
    }

    /// <summary>A text box for the number of guests and a button that sends the club a banquet hall booking request for tomorrow.</summary>
    static IResult BookPartyHall(ClubData d, Rooms rooms, Member m, bool send, string pax)
    {
        const string title = "Banquet Hall Booking Request", type = "Banquet Hall Booking";
        if (m == null)
            return Html(title, SignInAgain);
        if (send)
        {
            var day = DateTime.Today.AddDays(1);
            var sent = rooms.Request(new MemberRequest { Mcode = m.MCode, Mname = m.Name, RequestType = type, Sub = "Banquet hall", Msg = $"Banquet hall for {pax} guests", TotPax = int.TryParse(pax, out var n) ? n : 0, FromDate = day, ToDate = day });
            return Html(title, sent == "ok" ? "Your banquet hall booking request has been sent to the club office." : sent);
        }
        return Html(title, new[] { $"Member {m.MCode} ({m.Name}): write the number of guests below." }, new[] { "Send Request" }, "pax");
    }

    /// <summary>The member's cards, each with a button that sends the club a reprint request.</summary>
    static IResult ReprintCard(ClubData d, Rooms rooms, Member m, string pressed)
    {
        const string title = "Card Reprint Request";
        if (m == null)
            return Html(title, SignInAgain);
        List<Card> cards;
        lock (d.Sync)
            cards = d.Cards.Where(c => c.MCode == m.MCode).ToList();
        if (pressed != null && cards.FirstOrDefault(c => "Reprint " + c.CardCode == pressed) is { } card)
        {
            var sent = rooms.Request(new MemberRequest { Mcode = m.MCode, Mname = m.Name, RequestType = "Card Reprint", Sub = card.CardCode, Msg = $"Reprint of card {card.CardCode}", FromDate = DateTime.Today, ToDate = DateTime.Today });
            return Html(title, sent == "ok" ? $"Your request to reprint card {card.CardCode} has been sent to the club office." : sent);
        }
        return Html(title, cards.Select(c => $"Card {c.CardCode}: {c.Name} ({c.Relation})").ToList(), cards.Select(c => "Reprint " + c.CardCode).ToList());
    }

    /// <summary>A text box for the new address and a button that sends the club an address change request.</summary>
    static IResult ChangeAddress(Rooms rooms, Member m, bool send, string address)
    {
        const string title = "Address Change Request";
        if (m == null)
            return Html(title, SignInAgain);
        if (send && !string.IsNullOrWhiteSpace(address))
        {
            var sent = rooms.Request(new MemberRequest { Mcode = m.MCode, Mname = m.Name, RequestType = "Address Change", Sub = "New address", Msg = address.Trim(), FromDate = DateTime.Today, ToDate = DateTime.Today });
            return Html(title, sent == "ok" ? "Your address change request has been sent to the club office." : sent);
        }
        return Html(title, new[] { send ? "Please write the new address." : $"Member {m.MCode} ({m.Name}): write your new address below." }, new[] { "Send Request" }, "address");
    }
}

public class PagesSeed
{
    public List<PageText> Texts { get; set; }
    public List<GalleryImage> Gallery { get; set; }
}

/// <summary>A page of the club's own text (terms, policies, the President's message), served at Path.</summary>
public class PageText
{
    public string Path { get; set; }
    public string Title { get; set; }
    public List<string> Lines { get; set; }
}

public class GalleryImage
{
    public string Title { get; set; }
    public string Image { get; set; }
}
