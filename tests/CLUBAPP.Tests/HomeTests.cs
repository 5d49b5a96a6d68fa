// The home page (HomeMenuLongRound) after sign-in: the dashboard it loads from the club server, its
// 10-second refresh, the member-status check (and the login page it leaves), the update check,
// push-topic registration, its tiles, header buttons, list rows, contact taps, the card recharge box
// and logout.
using System.Globalization;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

/// <summary>
/// Checks the home page after sign-in against the in-process club server: what the dashboard loads,
/// its timed refresh, the member-status and version checks, push registration, every kind of tile
/// and link, card recharge and logout. Each test starts its own app, and the SignIn helper also
/// asserts that the home page was reached, so a failed sign-in shows up at once. Server services
/// are read through the test server's container. A test changes server lists inside a lock on
/// ClubData.Sync, because the running app can call the server at the same time. OpensPages taps
/// each control in turn and goes back, so every tap starts from home.
/// </summary>
[Collection(AppCollection.Name)]
public class HomeTests
{
    /// <summary>Signs the member in and returns the home screen.</summary>
    static string SignIn(TestApp app, string userId = "A101", string password = "club101")
    {
        // The default credentials are member A101's. Other tests pass a different member's
        // credentials.
        app.Run("type UserId " + userId);
        app.Run("type Password " + password);
        app.Run("tap SIGN IN");
        var home = app.Screen();
        Assert.StartsWith("page HomeMenuLongRound", home);
        return home;
    }

    /// <summary>
    /// Resolves a service from the test server's container. GetRequiredService throws if it is not
    /// registered.
    /// </summary>
    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    /// <summary>
    /// Formats the card balance as the home page shows it, with two decimals and the invariant
    /// culture. For example, 1250.5 becomes "1250.50".
    /// </summary>
    static string Balance(TestApp app, string card) =>
        Server<ClubServer.ClubData>(app).FindCard(card).Balance.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>Taps each control and checks the page it opened, then goes back home.</summary>
    static void OpensPages(TestApp app, params (string Tap, string Page)[] controls)
    {
        // "back" after each check returns to home, so the next tap in the list is made from the
        // home page.
        foreach (var (tap, page) in controls)
        {
            app.Run("tap " + tap);
            Assert.StartsWith("page " + page, app.Screen());
            app.Run("back");
        }
    }

    [Fact]
    public void DashboardIsFilledFromTheServer()
    {
        using var app = TestApp.Start();
        var home = SignIn(app);

        // Carriage returns are stripped so that the two-line welcome matches on any platform.
        Assert.Contains("label: Welcome,\nlabel: Arjun Mehta", home.Replace("\r", ""));
        Assert.Contains("label: " + Balance(app, "A101-00"), home);
        Assert.Contains("link: The swimming pool will stay closed for maintenance on Monday.", home);
        Assert.DoesNotContain("Diwali dinner bookings are closed.", home);                 // expired
        Assert.Contains("tap: clubhouse", home);
        Assert.Contains("1. Food order | Your order 40512 has been received by the kitchen.", home);
        Assert.Contains("label: Vikram Nair", home);
        Assert.Contains("1. Ramesh Iyer | President", home);
        Assert.Contains("1. Swimming pool maintenance", home);
        // The dashboard shows today's date in "dd MMM yyyy" form.
        Assert.Contains("label: " + DateTime.Today.ToString("dd MMM yyyy", CultureInfo.InvariantCulture), home);

        // The slides are kept in the app's database for the next start.
        using var db = new SQLite.SQLiteConnection(Path.Combine(app.DataFolder, "files", "ClubAppDB.db3"));
        // Reads the DataDet column of every KeyDescDetails row from the app's own SQLite file. The
        // assert expects the three slide URLs in this order, built on the test host.
        var slides = db.Query<CLUBAPP.Models.KeyDescDetails>("SELECT * FROM KeyDescDetails").Select(s => s.DataDet).ToList();
        Assert.Equal(new[] { "clubhouse.jpg", "poolside.jpg", "golf-course.jpg" }.Select(f => app.Host + "/Slides/" + f), slides);
    }

    [Fact]
    public void DashboardRefreshesEveryTenSecondsAlsoAfterComingBack()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Announcements");
        app.Run("back");

        var data = Server<ClubServer.ClubData>(app);
        // Home's list is changed under ClubData's Sync lock, because the app's refresh can read
        // the server while the test writes to it.
        lock (data.Sync)
            Server<ClubServer.Home>(app).Announcements.Add(new ClubServer.Announcement { Msg = "Bar closes early tonight.", From = "today", To = "today" });
        // Waiting 11 seconds takes in at least one 10-second refresh. Visiting Announcements and
        // coming back first proves that the refresh keeps running after a page returns to home.
        app.Run("wait 11");
        Assert.Contains("link: Bar closes early tonight.", app.Screen());
    }

    [Fact]
    public void MemberNoLongerActiveIsSignedOut()
    {
        using var app = TestApp.Start();
        SignIn(app);
        var data = Server<ClubServer.ClubData>(app);
        // Suspending the member on the server is caught the next time home reappears, here on
        // "back", and is reported as an alert.
        lock (data.Sync)
            data.FindMember("A101").Status = "Suspended";

        app.Run("tap Announcements");
        Assert.Contains("ALERT Alert: User account invalidated, please login again!", app.Run("back"));
        app.Run("answer Ok");
        Assert.StartsWith("page LoginPage", app.Screen());
        // The forced sign-out is logged on the server under session id A101, the same as a normal
        // logout.
        Assert.Contains(Server<ClubServer.SignIn>(app).Logs, l => l.SessionId == "A101");
        // After being sent back to the login page, the app still works: About Us opens from there.
        app.Run("tap About Us");
        Assert.StartsWith("page AboutUs", app.Screen());
    }

    [Fact]
    public void NewerVersionOnTheServerBringsTheUpdatePrompt()
    {
        using var app = TestApp.Start();
        // The PLAYSTORE version is raised above the app's 1.0.0 before sign-in, so the check made
        // on SIGN IN finds a newer version.
        lock (Server<ClubServer.ClubData>(app).Sync)
            Server<ClubServer.SignIn>(app).Versions.Single(v => v.StoreName == "PLAYSTORE").VersionNo = "2.0";
        app.Run("type UserId A101");
        app.Run("type Password club101");
        Assert.Contains("ALERT New Version: There is a new version 2.0 of this app available, current version is 1.0.0.", app.Run("tap SIGN IN"));
        Assert.Contains("OPEN https://play.google.com/store/apps/details?id=", app.Run("answer Yes"));
    }

    [Fact]
    public void PushTopicsAreRegisteredWithTheServer()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // The home page registers the device under the member's card code (sign-in did under the user id).
        Assert.Contains(Server<ClubServer.SignIn>(app).Registrations,
            r => r.AudienceCode == "A101-00" && r.DevicePlatform == "Android" && !string.IsNullOrEmpty(r.RegId));
    }

    [Fact]
    public void PageTilesOpenTheirPages()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // Each pair is a tile name and the page it must open. Noticeboard and ClubDocument both
        // lead to ClubDocuments.
        OpensPages(app,
            ("MonthBillView", "MonthBillView"), ("mytransactions", "MemberAllTrans"), ("SmartCardLedger", "SmartCardLedgerNew"),
            ("ProfileView", "ProfileView"), ("Directory", "MemberDirectoryNew"), ("FoodOrder", "FoodOrderMainMenu_Loc"),
            ("FoodMenu", "CategoryMenu"), ("TableBooking", "TableRestaurants"), ("RoomBooking", "RoomBooking_Nw"),
            ("BanquetBookingRequest", "BanquetBookingRequest"), ("SportsBooking", "SportsNewBooking"),
            ("SportsBookingHistory", "SportsBookingHistory"), ("SportFacilities", "SportsFacilityList"),
            ("TeeBookingHistory", "TeeTimeBookingHistory"), ("Services", "ClubFacilityList"),
            ("ClubEvents", "EventView"), ("Announcements", "ClubAnnouncements"), ("Notification", "ApiNotifications"),
            ("Noticeboard", "ClubDocuments"), ("ClubDocument", "ClubDocuments"), ("ScClubWl", "SCWaitingListDocs"),
            ("ClubNewsLetters", "ClubNewsLetters"), ("Offers", "ClubOfferList"), ("Committee", "ClubManagements"),
            ("AffiliatedClub", "AffiliatedClubList"), ("FeedBack", "SendFeedBack"));
    }

    [Fact]
    public void WebTilesOpenTheirWebPage()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // Each entry is a tile, its page title and the web address it must load. CourseBooking
        // points at an outside booking host with the member id in the fragment, while the others
        // are paths on the test host.
        foreach (var (tile, title, url) in new[]
        {
            ("CourseBooking", "Course Booking", "http://booking.example/#/CourseBooking/A101"),
            ("TicketBooking", "Ticket Booking", app.Host + "/PartySeatBooking/BookingSeat"),
            ("gallery", "Image Gallery", app.Host + "/Mobile/Gallery/Index"),
            ("PaymentHistory", "Payment History", app.Host + "/Mobile/TransHistory/Index"),
            ("MemberLedger", "Ledger", app.Host + "/Mobile/MemLedger/Index"),
            ("EventBooking", "Event Booking", app.Host + "/Mobile/Tbl_EventMaster/Create"),
            ("Contacts", "Club Contacts", app.Host + "/Mobile/ClubStaffContact/ViewContacts"),
        })
        {
            app.Run("tap " + tile);
            var page = app.Screen();
            Assert.StartsWith("page NewWebVeiwPage: " + title, page);
            // Appending "\n" makes the URL match as a whole line, not as the start of a longer
            // address.
            Assert.Contains("web: " + url + "\n", page.Replace("\r", ""));
            app.Run("back");
        }
    }

    [Fact]
    public void PdfTilesOpenTheServersDocument()
    {
        using var app = TestApp.Start();
        SignIn(app);
        foreach (var (tile, title) in new[]
        {
            ("RoomBookingCharges", "Room Booking Charges"), ("FacilityCharges", "Facility Charges"),
            ("BanquetBookingCharges", "Banquet Booking Charges"), ("PastCommittee", "Past President"),
        })
        {
            app.Run("tap " + tile);
            var page = app.Screen();
            Assert.StartsWith("page PdfDocumentViewer: " + title, page);
            // This label appears once a PDF has been loaded into the viewer.
            Assert.Contains("label: PDF document (", page);
            app.Run("back");
        }
    }

    [Fact]
    public void ComingSoonTilesShowThePopup()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // These tiles stay on the home page and show a "Coming Soon!" popup under their name.
        // Close must dismiss it before the next tile is tapped.
        foreach (var (tile, name) in new[] { ("GuestEntry", "Guest Entry"), ("BanquetBooking", "Banquet Booking"), ("SmartCard", "Smart Card") })
        {
            app.Run("tap " + tile);
            var screen = app.Screen().Replace("\r", "");
            Assert.StartsWith("page HomeMenuLongRound", screen);
            Assert.Contains($"label: {name}\n  label: Coming Soon!", screen);
            app.Run("tap Close");
        }
    }

    [Fact]
    public void HeaderButtonsOpenTheirPages()
    {
        using var app = TestApp.Start();
        SignIn(app);
        OpensPages(app,
            ("Notifications", "ApiNotifications"), ("My QR Code", "UserQRCodeInfo"), ("Smart Card Ledger", "SmartCardLedgerNew"),
            ("Book a Table", "TableBookingLoc"), ("Order Food", "FoodOrderMainMenu_Loc"));
    }

    [Fact]
    public void ListRowsOpenTheirPages()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // The second notice-board row opens its document in the PDF viewer under the notice's
        // title.
        app.Run("row NoticeBoardListView 2");
        Assert.StartsWith("page PdfDocumentViewer: Notice of the Annual General Meeting", app.Screen());
        app.Run("back");
        app.Run("row CommitteeListView 1");
        Assert.StartsWith("page ClubManagements", app.Screen());
        app.Run("back");
        app.Run("row NotificationListView 1");
        Assert.StartsWith("page ApiNotifications", app.Screen());
        app.Run("back");
        // Tapping a slide opens it full screen.
        app.Run("tap clubhouse");
        Assert.StartsWith("page ImageScreenNew: Full Image", app.Screen());
    }

    [Fact]
    public void ContactTapsOpenPhoneMailAndWhatsApp()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // Phone and mail contacts are handed to the system through tel: and mailto: URIs. The
        // WhatsApp tap is expected to open WhatsApp's store page.
        Assert.Contains("OPEN tel:0115550101", app.Run("tap 0115550101"));
        Assert.Contains("OPEN mailto:secretary@harborview.example.com", app.Run("tap secretary@harborview.example.com"));
        Assert.Contains("OPEN https://play.google.com/store/apps/details?id=com.whatsapp", app.Run("tap WhatsApp"));
    }

    [Fact]
    public void CardRechargeRefusesZeroAndOpensTheRechargePage()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // An empty amount is refused before any page opens.
        Assert.Contains("ALERT Alert: Please provide amount!", app.Run("tap Recharge"));
        app.Run("answer OK");

        app.Run("type Recharge Amount 500");
        app.Run("tap Recharge");
        // The expected address is built with the app's own CryptoClass, using the same key and IV
        // arguments, and each result is URL-escaped. This checks that zx carries the card code, zc
        // the member code and xa the amount.
        var crypto = new CLUBAPP.Helpers.CryptoClass();
        string En(string s) => Uri.EscapeDataString(crypto.encrypt(s, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>"));
        var page = app.Screen();
        Assert.StartsWith("page NewWebVeiwPage: Smart Card Recharge", page);
        Assert.Contains($"web: {app.Host}/Mobile/SmartRecharge/IndexAmt?zx={En("A101-00")}&zc={En("A101")}&xa={En("500")}", page);
    }

    [Fact]
    public void LogoutReturnsToTheLoginPage()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Logout");
        Assert.StartsWith("page LoginPage", app.Screen());
        // Logging out records a log entry on the server for the session.
        Assert.Contains(Server<ClubServer.SignIn>(app).Logs, l => l.SessionId == "A101");
    }

    [Fact]
    public void NextMemberSeesOwnBalanceAfterLogout()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Logout");
        // The second member signs in right after the first logs out. Their dashboard must show
        // their own card balance and not the previous member's.
        var home = SignIn(app, "B202", "club202");
        Assert.Contains("label: Beatrice Fernandes", home);
        Assert.Contains("label: " + Balance(app, "B202-00"), home);
        Assert.DoesNotContain("label: " + Balance(app, "A101-00"), home);
    }
}
