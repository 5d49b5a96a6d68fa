// The club and member information pages that the home tiles, the home header and the flyout open:
// announcements, notice board, newsletters, offers, events, facilities, committee, affiliated clubs,
// notifications and their food-order actions, feedback, member directory, QR code, waiting list, profile.
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class ClubInfoTests
{
    /// <summary>
    /// The password can be changed so that ChangedPasswordSignsInAfterwards can sign in with its
    /// new one.
    /// </summary>
    static void SignIn(TestApp app, string password = "club101")
    {
        app.Run("type UserId A101");
        app.Run("type Password " + password);
        app.Run("tap SIGN IN");
        // Under load the sign-in can still be running ("Please wait....") when the host has settled.
        if (!app.Screen().StartsWith("page HomeMenuLongRound"))
            app.Run("wait 3");
        // Checked again after the one wait, so a sign-in that is still unfinished then fails the
        // test.
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
    }

    /// <summary>
    /// Gives the in-process server's registered service; GetRequiredService throws if none is
    /// registered.
    /// </summary>
    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    /// <summary>Signs in, taps the home tile (or flyout item, "menu ...") and returns the page it opened.</summary>
    static string Open(TestApp app, string tap)
    {
        SignIn(app);
        // A "menu ..." command passes through unchanged to open a flyout item; anything else
        // becomes a tap, so Open(app, "Offers") runs "tap Offers".
        app.Run(tap.StartsWith("menu ") ? tap : "tap " + tap);
        return app.Screen();
    }

    /// <summary>
    /// Only active announcements are listed, so the closed Diwali one is absent; back on home,
    /// tapping the same text in the carousel must open the same page.
    /// </summary>
    [Fact]
    public void AnnouncementsShowTheActiveOnesFromTheTileAndTheCarousel()
    {
        using var app = TestApp.Start();
        var page = Open(app, "Announcements");
        Assert.StartsWith("page ClubAnnouncements", page);
        Assert.Contains("The swimming pool will stay closed for maintenance on Monday.", page);
        Assert.DoesNotContain("Diwali dinner bookings are closed.", page);
        app.Run("back");
        app.Run("tap The swimming pool will stay closed for maintenance on Monday.");
        Assert.StartsWith("page ClubAnnouncements", app.Screen());
    }

    /// <summary>
    /// The notice board holds notices only, so the newsletter is absent; row 1 opens the viewer
    /// titled with that notice.
    /// </summary>
    [Fact]
    public void NoticeBoardListsTheNoticesAndOpensOneAsPdf()
    {
        using var app = TestApp.Start();
        var page = Open(app, "ClubDocument");
        Assert.StartsWith("page ClubDocuments", page);
        Assert.Contains("1. Swimming pool maintenance", page);
        Assert.DoesNotContain("Club Newsletter", page);
        app.Run("row 1");
        Assert.StartsWith("page PdfDocumentViewer: Swimming pool maintenance", app.Screen());
    }

    [Fact]
    public void NewslettersAreListedAndOpen()
    {
        using var app = TestApp.Start();
        var page = Open(app, "menu Newsletter");
        Assert.Contains("label: Club Newsletter - this quarter", page);
        Assert.Contains("label: Club Newsletter - last quarter", page);
        app.Run("tap Club Newsletter - last quarter");
        Assert.StartsWith("page PdfDocumentViewer: Club Newsletter - last quarter", app.Screen());
    }

    /// <summary>
    /// Times show in 12-hour form; an offer with no date falls under Not Announced, and its number
    /// 3 shows that rows are numbered across groups; the ended Monsoon special is left out.
    /// </summary>
    [Fact]
    public void OffersAreGroupedAndEndedOnesLeftOut()
    {
        using var app = TestApp.Start();
        var page = Open(app, "Offers");
        Assert.StartsWith("page ClubOfferList", page);
        Assert.Contains("Happy hours | 06:00 PM | 08:00 PM", page);
        Assert.Contains("group: Not Announced\n  3. Spa package for couples", page.Replace("\r", ""));
        Assert.DoesNotContain("Monsoon special", page);
    }

    /// <summary>
    /// Upcoming events show first, so the past Diwali Dinner is absent; the Past Events tab swaps
    /// the two lists over.
    /// </summary>
    [Fact]
    public void EventsAreSplitIntoUpcomingAndPastAndOpenTheirDetails()
    {
        using var app = TestApp.Start();
        var page = Open(app, "ClubEvents");
        Assert.Contains("Carol Night | 07:00 PM - 10:00 PM", page);
        Assert.DoesNotContain("Diwali Dinner", page);
        app.Run("row 1");
        page = app.Screen();
        Assert.StartsWith("page EventDetailsPage", page);
        Assert.Contains("label: Carols by the club choir, mulled wine and plum cake.", page);
        app.Run("back");
        app.Run("tap Past Events");
        page = app.Screen();
        Assert.Contains("Diwali Dinner", page);
        Assert.DoesNotContain("Carol Night", page);
    }

    /// <summary>
    /// Two backs return home (detail, then list); row 2 of each list gives different details, so a
    /// detail is looked up within its own list's kind.
    /// </summary>
    [Fact]
    public void EachFacilityDetailComesFromItsOwnKind()
    {
        using var app = TestApp.Start();
        Open(app, "Services");
        app.Run("row 2");
        Assert.Contains("label: Banquet Hall", app.Screen());
        app.Run("back");
        app.Run("back");
        app.Run("tap SportFacilities");
        app.Run("row 2");
        var page = app.Screen();
        Assert.StartsWith("page ClubFacilityDetail", page);
        Assert.Contains("label: Four clay courts and two hard courts, floodlit.", page);
    }

    [Fact]
    public void CommitteeListsMembersAndTheirPhoneAndMailOpen()
    {
        using var app = TestApp.Start();
        var page = Open(app, "Committee");
        // Tapping a phone number or mail address shows up in the host's output as OPEN with a tel:
        // or mailto: URI.
        Assert.Contains("1. President | Ramesh Iyer | link: 9810000001", page);
        Assert.Contains("OPEN tel:9810000002", app.Run("tap 9810000002"));
        Assert.Contains("OPEN mailto:vp@harborview.example.com", app.Run("tap vp@harborview.example.com"));
    }

    [Fact]
    public void AffiliatedClubsShowIndiaThenAbroad()
    {
        using var app = TestApp.Start();
        // The India segment shows first; INTERNATIONAL shows foreign clubs grouped by country.
        var page = Open(app, "AffiliatedClub");
        Assert.Contains("Harbor Hills Club | 12 Marine Drive | Mumbai 400020 | India | link: 02222000111", page);
        Assert.DoesNotContain("Royal Marina Club", page);
        app.Run("pick segmentedControl INTERNATIONAL");
        page = app.Screen();
        Assert.Contains("group: Singapore", page);
        Assert.DoesNotContain("Harbor Hills Club", page);
    }

    [Fact]
    public void NotificationsAreGroupedByDayAndFilteredByDate()
    {
        using var app = TestApp.Start();
        var page = Open(app, "Notification");
        Assert.StartsWith("page ApiNotifications", page);
        Assert.Contains("Food order | Your order 40512", page);
        Assert.Contains("Table booking | Your table for 4", page);
        // Groups are headed by day as MMMM dd; yesterday's heading must be among them.
        Assert.Contains("group: " + DateTime.Today.AddDays(-1).ToString("MMMM dd", System.Globalization.CultureInfo.InvariantCulture), page);
        // From 3 days back keeps the food order and drops the older table booking.
        app.Run("pick startDatePicker " + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"));
        page = app.Screen();
        Assert.Contains("Food order | Your order 40512", page);
        Assert.DoesNotContain("Table booking", page);
    }

    /// <summary>
    /// 40512 is above 32767, the largest 16-bit signed value, so the order number must keep its
    /// value all the way from the notification to the detail page and the server.
    /// </summary>
    [Fact]
    public void FoodOrderNotificationCancelsAcceptsAndOpensAnOrderAbove32767()
    {
        using var app = TestApp.Start();
        // The seed's order that its notification names, placed just now (so it can still be cancelled).
        var order = Server<ClubServer.Food>(app).Orders.Single(o => o.OrderNo == 40512);
        // The order date is written under the server data's Sync lock, so the change doesn't race
        // the server's request threads.
        lock (Server<ClubServer.ClubData>(app).Sync) order.OrderDate = DateTime.Now;
        Open(app, "Notification");

        app.Run("tap View");
        var detail = app.Screen();
        Assert.StartsWith("page PrevOrderDetailView_Loc", detail);
        Assert.Contains("Order Id. 40512", detail);
        Assert.Contains("label: Masala Dosa", detail);
        app.Run("back");
        Assert.Contains("ALERT Confirm!: Are you sure to cancel this order?", app.Run("tap Cancel"));
        // Yes confirms the cancel; the status is then read on the server's own order object.
        Assert.Contains("ALERT success: Order no. 40512 has been cancelled.", app.Run("answer Yes"));
        app.Run("answer OK");
        Assert.Equal("Cancelled", order.OrderStatus);
        app.Run("tap Accept");
        // Accept on a cancelled order is refused, naming the current status.
        Assert.Contains("ALERT Not allowed: The order is Cancelled", app.Run("answer Yes"));
    }

    /// <summary>
    /// A fresh server starts with the order still open, so Accept succeeds, and 5522 is the KOT
    /// number the test expects the server to give next.
    /// </summary>
    [Fact]
    public void AcceptingAPlacedOrderGeneratesTheNextKot()
    {
        using var app = TestApp.Start();
        var order = Server<ClubServer.Food>(app).Orders.Single(o => o.OrderNo == 40512);      // the seed's, as its notification names
        Open(app, "Notification");
        app.Run("tap Accept");
        Assert.Contains("ALERT success: KOT No. 5522 generated for order no. 40512", app.Run("answer Yes"));
        Assert.Equal("Accepted", order.OrderStatus);
    }

    [Fact]
    public void FeedbackIsStoredAndAnEmptyOneRefused()
    {
        using var app = TestApp.Start();
        Open(app, "FeedBack");
        // An empty message is refused before sending; Assert.Single below then shows that only the
        // later message was stored.
        Assert.Contains("ALERT Alert: Feedback text is required!", app.Run("tap Send"));
        app.Run("answer OK");
        app.Run("type txtFeedBack Please keep the library open on Sundays");
        Assert.Contains("ALERT Alert: Feedback sent successfully!", app.Run("tap Send"));
        var sent = Assert.Single(Server<ClubServer.Club>(app).FeedBacks);
        Assert.Equal(("A101", "Please keep the library open on Sundays"), (sent.UserId, sent.Msg));
    }

    [Fact]
    public void DirectorySearchesAndShowsAMembersPhoto()
    {
        using var app = TestApp.Start();
        var page = Open(app, "Directory");
        Assert.Contains("Kiran Rao | K176", page);
        // Types into the field whose placeholder is Search...; lowercase "mehta" must find Arjun
        // Mehta and drop the others.
        app.Run("type Search... mehta");
        page = app.Screen();
        Assert.Contains("Arjun Mehta | A101", page);
        Assert.DoesNotContain("Kiran Rao", page);
        app.Run("tap Arjun Mehta");
        Assert.StartsWith("page ImageScreenNew: Arjun Mehta", app.Screen());
    }

    [Fact]
    public void QrCodeIsTheOneTheServerIssued()
    {
        using var app = TestApp.Start();
        var page = Open(app, "My QR Code");
        Assert.StartsWith("page UserQRCodeInfo", page);
        // Exactly one QR code was issued on the server, and the page shows that code's text.
        var qr = Assert.Single(Server<ClubServer.Club>(app).QrCodes);
        Assert.Contains("label: " + qr.Text, page);
        Assert.Contains("web: (html)", page);
        Assert.Contains("label: Active", page);
    }

    [Fact]
    public void WaitingListDocumentOpens()
    {
        using var app = TestApp.Start();
        Assert.Contains("1. Senior citizen membership waiting list", Open(app, "ScClubWl"));
        app.Run("row 1");
        Assert.StartsWith("page PdfDocumentViewer: Senior citizen membership waiting list", app.Screen());
    }

    [Fact]
    public void ProfileOpensItsThreeWebPages()
    {
        using var app = TestApp.Start();
        Open(app, "ProfileView");
        // The loop goes back after each tap, so the next link is tapped on the profile page again.
        foreach (var (tap, path) in new[] { ("Change of Email & Mobile", "/Mobile/Profile/ProfileView"), ("Address Change", "/AddressChange/Index"), ("Reprint Of Card", "/smartcardprintreq/Index") })
        {
            app.Run("tap " + tap);
            Assert.Contains("web: " + app.Host + path, app.Screen());
            app.Run("back");
        }
    }

    [Fact]
    public void ChangedPasswordSignsInAfterwards()
    {
        using var app = TestApp.Start();
        Open(app, "ProfileView");
        app.Run("tap Change Password");
        app.Run("type txtOldPass club101");
        app.Run("type txtNewPass park77");
        // Checks run in order: a missing confirmation first, then a mismatch, then success.
        Assert.Contains("ALERT Alert: Confirm password is required!", app.Run("tap Change Password"));
        app.Run("answer OK");
        app.Run("type txtConfirmPass park78");
        Assert.Contains("ALERT Alert: Confirm password mismatched!", app.Run("tap Change Password"));
        app.Run("answer OK");
        app.Run("type txtConfirmPass park77");
        Assert.Contains("ALERT Alert: Password changed successfully!", app.Run("tap Change Password"));
        app.Run("answer OK");

        // Logging out and signing in again with park77 shows that the server kept the new
        // password.
        app.Run("menu Logout");
        app.Run("answer YES");
        SignIn(app, "park77");
    }
}
