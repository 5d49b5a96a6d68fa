// Stand-in for the club's back-end server: the home area (announcements, slides, staff contacts, committee,
// club documents served as PDF, notifications).
using System.Globalization;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The calls of the home page and of the club pages that show the same lists. Seed section "home":
/// { "announcements": [Announcement], "slides": [image file name], "staff": [StaffContact],
///   "committee": [CommitteeMember], "documents": [ClubDocument], "notifications": [Notification] }.
/// Seed dates are read by SeedDate.
/// </summary>
public class Home
{
    /// <summary>How many notifications the home page's latest list gets.</summary>
    const int LatestCount = 5;

    readonly ClubData data;
    public List<Announcement> Announcements { get; }
    public List<string> Slides { get; }
    public List<StaffContact> Staff { get; }
    public List<CommitteeMember> Committee { get; }
    public List<ClubDocument> Documents { get; }
    public List<Notification> Notifications { get; }

    public Home(ClubData data)
    {
        this.data = data;
        var seed = data.Section<HomeSeed>("home") ?? new HomeSeed();
        Announcements = seed.Announcements ?? new();
        Slides = seed.Slides ?? new();
        Staff = seed.Staff ?? new();
        Committee = seed.Committee ?? new();
        Documents = seed.Documents ?? new();
        Notifications = (seed.Notifications ?? new()).OrderBy(n => SeedDate.Parse(n.At)).ToList();
        for (int i = 0; i < Notifications.Count; i++)
            Notifications[i].AutoId = i + 1;
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/club/GetActiveAnnouncements", (Home s) => s.GetActiveAnnouncements());
        app.MapPost("/api/club/GetSlideImages", (Home s, HttpRequest r) => s.GetSlideImages(Base(r)));
        app.MapPost("/api/club/GetClubStaffContacts", (Home s) => s.Locked(() => s.Staff.ToList()));
        app.MapPost("/api/club/PresentCommitteeList", (Home s) => s.GetCommittee());
        app.MapPost("/api/club/GetCommitteeList", (Home s) => s.GetCommittee());
        app.MapPost("/api/club/GetClubDocumets", (Home s, HttpRequest r) => s.DocumentsOf("notice", Base(r)));
        app.MapPost("/api/club/GetUserLatestNotifications", (Home s, JsonObject a) => s.GetNotifications(a.Str("userid"), LatestCount));
        app.MapPost("/api/club/GetUserAllNotificationList", (Home s, JsonObject a) => s.GetNotifications(a.Str("userid"), int.MaxValue));
        app.MapGet("/Docs/{file}", (Home s, string file) => s.GetDocument(file));
    }

    /// <summary>The server's own address as the app reached it, for the links it hands out.</summary>
    public static string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}";

    IResult Locked<T>(Func<T> read)
    {
        lock (data.Sync)
            return Results.Json(read());
    }

    /// <summary>The announcements whose period holds today, newest first.</summary>
    public IResult GetActiveAnnouncements() => Locked(() => Announcements
        .Where(a => SeedDate.Parse(a.From) <= DateTime.Today && DateTime.Today <= SeedDate.Parse(a.To))
        .OrderByDescending(a => SeedDate.Parse(a.From))
        .Select(a => new { a.Msg, CombinedDates = $"{SeedDate.Parse(a.From):dd MMM yyyy} - {SeedDate.Parse(a.To):dd MMM yyyy}" })
        .ToList());

    /// <summary>DataKey "1": DataDet is the image's address (the app keeps "0" for its bundled slides).</summary>
    public IResult GetSlideImages(string baseUrl) => Locked(() => Slides.Select(s => new KeyDesc("1", $"{baseUrl}/Slides/{s}")).ToList());

    public IResult GetCommittee() => Locked(() => Committee.OrderBy(c => c.Seq).ToList());

    /// <summary>The documents of one kind ("notice", "newsletter", "waitinglist"), newest first, with the links that serve them.</summary>
    public IResult DocumentsOf(string kind, string baseUrl) => Locked(() => Documents
        .Where(d => d.Kind == kind)
        .OrderByDescending(d => SeedDate.Parse(d.Date))
        .Select(d => new { AutoId = Documents.IndexOf(d) + 1, DocumentType = d.Title, DocumentLink = $"{baseUrl}/Docs/{d.File}", ThumbImage = d.Thumb == null ? "" : $"{baseUrl}/Images/{d.Thumb}" })
        .ToList());

    /// <summary>
    /// The member's notifications and those sent to every member, newest first. The app sends its card code
    /// as userid; a user id or membership code is taken as well.
    /// </summary>
    public IResult GetNotifications(string userid, int count)
    {
        lock (data.Sync)
        {
            var mcode = (data.FindMember(userid)?.MCode ?? data.FindMemberByCode(userid)?.MCode ?? data.FindCard(userid)?.MCode);
            if (mcode == null)
                return Results.Json(new List<Notification>());
            return Results.Json(Notifications
                .Where(n => string.IsNullOrEmpty(n.MCode) || string.Equals(n.MCode, mcode, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(n => n.AutoId)
                .Take(count)
                .Select(n => new { n.AutoId, n.Header, n.Msg, AddDateTime = SeedDate.Parse(n.At).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), n.DataForm, n.DataId })
                .ToList());
        }
    }

    /// <summary>A club document (any kind) as a PDF made from its text.</summary>
    public IResult GetDocument(string file)
    {
        lock (data.Sync)
        {
            var d = Documents.FirstOrDefault(x => string.Equals(x.File, file, StringComparison.OrdinalIgnoreCase));
            return d == null ? Results.NotFound() : Results.File(Pdf.Write(d.Title, d.Lines ?? new()), "application/pdf");
        }
    }
}

/// <summary>Seed dates: "yyyy-MM-dd", or days from the day the server reads it ("today", "today-3", "today+10"), either with an optional " HH:mm".</summary>
public static class SeedDate
{
    public static DateTime Parse(string s)
    {
        var parts = (s ?? "").Trim().Split(' ', 2);
        var day = parts[0].StartsWith("today", StringComparison.OrdinalIgnoreCase)
            ? DateTime.Today.AddDays(parts[0].Length > 5 ? int.Parse(parts[0][5..], CultureInfo.InvariantCulture) : 0)
            : DateTime.ParseExact(parts[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
        // Unspecified kind: the date goes out as written, with no time zone.
        return DateTime.SpecifyKind(parts.Length > 1 ? day + TimeSpan.Parse(parts[1], CultureInfo.InvariantCulture) : day, DateTimeKind.Unspecified);
    }
}

public class HomeSeed
{
    public List<Announcement> Announcements { get; set; }
    public List<string> Slides { get; set; }
    public List<StaffContact> Staff { get; set; }
    public List<CommitteeMember> Committee { get; set; }
    public List<ClubDocument> Documents { get; set; }
    public List<Notification> Notifications { get; set; }
}

public class Announcement
{
    public string Msg { get; set; }
    public string From { get; set; }
    public string To { get; set; }
}

public class StaffContact
{
    public string DepartMent { get; set; }
    public string PersonName { get; set; }
    public string ContactNo1 { get; set; }
    public string Email { get; set; }
}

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

/// <summary>A document the club publishes: Kind says which list shows it ("notice", "newsletter", "waitinglist"; none for the charge sheets the app links itself).</summary>
public class ClubDocument
{
    public string File { get; set; }
    public string Title { get; set; }
    public string Kind { get; set; }
    public string Date { get; set; }
    public string Thumb { get; set; }
    public List<string> Lines { get; set; }
}

/// <summary>A notification: MCode empty means every member. DataForm and DataId name the job's record (e.g. "FOODORDER", an order number).</summary>
public class Notification
{
    public int AutoId { get; set; }
    public string MCode { get; set; }
    public string Header { get; set; }
    public string Msg { get; set; }
    public string At { get; set; }
    public string DataForm { get; set; }
    public string DataId { get; set; }
}
