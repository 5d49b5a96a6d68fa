// Sports court booking and the banquet hall request: sports, courts, dates and slots; the slot
// held on the server while players are added (with its countdown); players, friends, coach and marker;
// the booking, leaving without one, my bookings with cancel; and the rules they rest on (a held or
// booked slot can't be taken again, the sport's player limits, no player twice, cancel frees the slot).
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

/// <summary>
/// Putting the class in the AppCollection.Name collection keeps xUnit from running its tests in
/// parallel with the other classes in that collection.
/// </summary>
[Collection(AppCollection.Name)]
public class SportsTests
{
    /// <summary>
    /// Computed once when the class is first used: today's date plus one day at midnight, the value
    /// the server's holds and bookings are compared against.
    /// </summary>
    static readonly DateTime Tomorrow = DateTime.Today.AddDays(1);

    /// <summary>
    /// Resolves a service from the server's container so tests can set and read the server's sports
    /// data directly.
    /// </summary>
    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    static void SignIn(TestApp app)
    {
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        // The home-menu check makes a failed sign-in stop the test here instead of at a later,
        // less clear step.
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
    }

    /// <summary>Opens sports booking for the sport in row `sport` and picks tomorrow (today's early slots may be closed).</summary>
    static string OpenTomorrow(TestApp app, int sport = 1)
    {
        SignIn(app);
        app.Run("tap SportsBooking");
        // Row 1 is already selected when the page opens, so only other sports need a tap.
        if (sport != 1) app.Run("row SportsTypeListView " + sport);
        app.Run("tap Change Date");
        // The date list is the third list and starts at today, so row 2 is tomorrow.
        app.Run("row #3 2");
        return app.Screen();
    }

    /// <summary>Chooses slot row `slot` and proceeds to the add-players page.</summary>
    static string Proceed(TestApp app, int slot)
    {
        app.Run("row TimeSlotListView " + slot);
        app.Run("tap Proceed");
        var page = app.Screen();
        // Every caller expects the add-players page, so a refused Proceed fails here unless the
        // caller checks the alert itself.
        Assert.StartsWith("page SportsAddPlayers", page);
        return page;
    }

    /// <summary>Searches a member in the add-player popup, picks them and taps Add; returns what Add printed.</summary>
    static string AddMember(TestApp app, string term, string pick, bool friend = false)
    {
        app.Run("tap Search Player");
        app.Run("pick #1 MEMBER");
        app.Run("type Search by Code/Name " + term);
        // The search shows suggestions as "Name [code]", and picking the exact text selects that
        // member.
        app.Run("pick Search by Code/Name " + pick);
        // The friend box is ticked only when asked, before Add stores the player.
        if (friend) app.Run("tap Add To Friend List");
        return app.Run("tap Add");
    }

    /// <summary>
    /// Only holds whose Expires lies in the future are counted, so an expired hold still in the
    /// list counts as released.
    /// </summary>
    static List<ClubServer.SportsHold> Holds(TestApp app) => Server<ClubServer.Sports>(app).Holds.Where(h => h.Expires > DateTime.Now).ToList();

    [Fact]
    public void SportsCourtsDatesAndSlotsLoadAndABookedSlotCannotBeChosen()
    {
        using var app = TestApp.Start();
        var page = OpenTomorrow(app);
        Assert.Contains("1. Badminton\n  2. Tennis\n  3. Squash", page.Replace("\r", ""));
        Assert.Contains("picker CourtComboBox \"\": Badminton Court 1 [Badminton Court 1 | Badminton Court 2]", page);
        Assert.Contains("label: " + Tomorrow.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), page);
        Assert.Contains("3. 08:00 | BOOKED", page);                                    // seed booking 1001
        // The rows read BOOK when free, BOOKED when taken and ON HOLD while another member holds
        // them.
        Assert.Contains("4. 09:00 | BOOK", page);

        // Tapping the booked slot chooses nothing.
        app.Run("row TimeSlotListView 3");
        // An empty "Slot:" label followed directly by the slot list shows that tapping the booked
        // row chose nothing.
        Assert.Contains("label: Slot: \nlist TimeSlotListView", app.Screen().Replace("\r", ""));
        Assert.Contains("ALERT Alert: Please provide Slot Time for playing! [OK]", app.Run("tap Proceed"));
        app.Run("answer OK");

        // The offline slot sheet shows who booked it; another court has its own slots.
        app.Run("tap Offline Slots");
        // The offline sheet numbers each entry as slot time dash place and names the member who
        // booked it.
        Assert.Contains("3. 08:00-1 | BOOKED | Beatrice Fernandes", app.Screen());
        app.Run("tap Close");
        app.Run("pick CourtComboBox Badminton Court 2");
        // Adding a "\n" and requiring it after BOOK keeps a "BOOKED" row from matching, since
        // "BOOK" is a prefix of it.
        Assert.Contains("3. 08:00 | BOOK\n", app.Screen().Replace("\r", "") + "\n");

        // Another sport: its courts and its booking days.
        app.Run("row SportsTypeListView 2");
        app.Run("tap Change Date");
        page = app.Screen();
        Assert.Contains("picker CourtComboBox \"\": Clay Court [Clay Court | Hard Court]", page);
        // Tennis offers dates from today through today plus four: row 5 exists and row 6 does not.
        Assert.Contains("5. " + DateTime.Today.AddDays(4).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), page);
        Assert.DoesNotContain("6. " + DateTime.Today.AddDays(5).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), page);
    }

    [Fact]
    public void ProceedHoldsTheSlotAndTheCountdownRuns()
    {
        using var app = TestApp.Start();
        OpenTomorrow(app);
        var page = Proceed(app, 4);
        Assert.Contains("label: Badminton Court 1", page);
        // The signed-in member is added as the first player with the type SELF.
        Assert.Contains("label: Arjun Mehta\nlabel: SELF", page.Replace("\r", ""));
        var hold = Assert.Single(Holds(app));
        // Comparing one tuple checks court 1, slot 4, tomorrow and member A101 in a single
        // assertion.
        Assert.Equal((1, 4, Tomorrow, "A101"), (hold.CourtId, hold.SlotId, hold.Date, hold.Mcode));

        // Captures a mm:ss countdown with 04 or 05 minutes; Value is empty when nothing matches,
        // which the next line rules out.
        var clock = Regex.Match(page, @"label: (0[45]:\d\d)\r?\n").Groups[1].Value;
        Assert.NotEqual("", clock);
        app.Run("wait 2");
        var later = Regex.Match(app.Screen(), @"label: (0[45]:\d\d)\r?\n").Groups[1].Value;
        // Both strings are fixed-width "0m:ss", so ordinal order is time order; for example,
        // "04:57" sorts before "04:59", showing the clock ran down during the wait.
        Assert.True(string.CompareOrdinal(later, clock) < 0, clock + " then " + later);
    }

    [Fact]
    public void AtTimeUpTheHoldIsReleased()
    {
        using var app = TestApp.Start();
        // Setting Squash's session length to 0 on the server makes the hold run out at once, so
        // the time-up comes within the 2-second wait.
        Server<ClubServer.Sports>(app).SportList.Single(s => s.SportName == "Squash").SessionDuration = 0;
        OpenTomorrow(app, 3);
        Proceed(app, 4);
        app.Run("wait 2");
        Assert.Contains("ALERT Time Up!: Sorry, Booking session expired! [Ok]", app.Screen());
        Assert.Empty(Holds(app));
        app.Run("answer Ok");
        var page = app.Screen();
        Assert.StartsWith("page SportsNewBooking", page);
        // After time-up the app is back on the booking page, and slot 4 (10:00 for squash) is free
        // again.
        Assert.Contains("4. 10:00 | BOOK", page);
    }

    [Fact]
    public void SecondHoldOfTheSameSlotIsRefused()
    {
        using var app = TestApp.Start();
        var page = OpenTomorrow(app);
        Assert.Contains("4. 09:00 | BOOK", page);
        // Another member holds the slot after the list was loaded.
        var sports = Server<ClubServer.Sports>(app);
        // The hold is added under the lock on ClubData.Sync, so this change is serialised with
        // other code that locks that object.
        lock (Server<ClubServer.ClubData>(app).Sync)
            sports.Holds.Add(new ClubServer.SportsHold { TempNo = "9001", SportId = 1, CourtId = 1, SlotId = 4, Date = Tomorrow, Mcode = "B202", Expires = DateTime.Now.AddMinutes(5) });

        app.Run("row TimeSlotListView 4");
        Assert.Contains("ALERT Booking not allowed!: Slot is being booked by another member, please try another slot! [OK]", app.Run("tap Proceed"));
        app.Run("answer OK");
        // The refused Proceed added no hold for A101; the only live hold is still 9001.
        Assert.Equal("9001", Assert.Single(Holds(app)).TempNo);

        // Shown again, the slot is on hold and can't be chosen.
        app.Run("tap Change Date");
        app.Run("row #3 2");
        // Reloading the date shows the slot as ON HOLD, and tapping it leaves "Slot:" empty.
        Assert.Contains("4. 09:00 | ON HOLD", app.Screen());
        app.Run("row TimeSlotListView 4");
        Assert.Contains("label: Slot: \nlist TimeSlotListView", app.Screen().Replace("\r", ""));
    }

    [Fact]
    public void PlayersFriendsCoachAndMarkerAreAdded()
    {
        using var app = TestApp.Start();
        OpenTomorrow(app);
        app.Run("pick CourtComboBox Badminton Court 2");
        Proceed(app, 3);                                                              // 08:00, when coach Prakash Nair is taken

        // friend: true also stores Kiran in A101's friend list for sport "1", which is checked
        // below.
        AddMember(app, "Kiran", "Kiran Rao [K176]", friend: true);
        // Choosing GUEST swaps the search for a form with name, email and phone, and those values
        // appear on the player row.
        app.Run("pick #1 GUEST");
        app.Run("type Full Name Test Guest");
        app.Run("type Email Id tg@example.com");
        app.Run("type Contact No. 9000000001");
        app.Run("tap Add");
        app.Run("tap Close");
        app.Run("tap Friend List");
        // Row 1 of the friend list adds Beatrice Fernandes as a member.
        app.Run("row #1 1");
        app.Run("tap Add Friends");
        var page = app.Screen().Replace("\r", "");
        Assert.Contains("label: Kiran Rao\nlabel: MEMBER", page);
        Assert.Contains("label: Test Guest\nlabel: GUEST\nlabel: tg@example.com\nlabel: 9000000001", page);
        Assert.Contains("label: Beatrice Fernandes\nlabel: MEMBER", page);
        var friend = Server<ClubServer.Sports>(app).Friends.Single(f => f.Mcode == "A101" && f.FriendId == "K176" && f.SportId == "1");
        Assert.Equal(("Kiran Rao", "MEMBER"), (friend.FriendName, friend.Type));

        app.Run("tap Remove");                                                      // the first added: Kiran Rao
        app.Run("answer Yes");
        Assert.DoesNotContain("Kiran Rao", app.Screen());

        app.Run("tap Choose Coach");
        page = app.Screen();
        Assert.Contains("1. Sunita Rao", page);
        // The slot is 08:00, when Prakash Nair is already taken, so only free coaches are offered.
        Assert.DoesNotContain("Prakash Nair", page);
        // The first rows pick coach Sunita Rao and marker Ravi Kumar, and both are then shown as
        // links.
        app.Run("row #1 1");
        app.Run("tap Choose Marker");
        app.Run("row #1 1");
        page = app.Screen();
        Assert.Contains("link: Sunita Rao", page);
        Assert.Contains("link: Ravi Kumar", page);
    }

    [Fact]
    public void PlayerLimitsAndDuplicatesAreRefused()
    {
        using var app = TestApp.Start();
        OpenTomorrow(app, 3);                                                          // squash: 2 players
        Proceed(app, 4);
        // Only the signed-in member is listed, below Squash's minimum of two players, so Book is
        // refused.
        Assert.Contains("ALERT Alert: Total players can't be less than 2 [OK]", app.Run("tap Book"));
        app.Run("answer OK");

        Assert.DoesNotContain("ALERT", AddMember(app, "Beatrice", "Beatrice Fernandes [B202]"));
        // The same member is refused the second time by name, before the player limit is reached.
        Assert.Contains("ALERT Alert: Beatrice Fernandes already exists in your list! [OK]", AddMember(app, "Beatrice", "Beatrice Fernandes [B202]"));
        app.Run("answer OK");
        // With Arjun and Beatrice, the two Squash places are full, so Kiran is refused.
        Assert.Contains("ALERT Alert: Total players can't be more than 2 [OK]", AddMember(app, "Kiran", "Kiran Rao [K176]"));
        app.Run("answer OK");
        app.Run("tap Close");
        var page = app.Screen();
        // Exactly one match proves the refused duplicate did not add a second row.
        Assert.Single(Regex.Matches(page, "label: Beatrice Fernandes"));
        Assert.DoesNotContain("Kiran Rao", page);

        app.Server.StopAsync().Wait();                       // a search the server cannot answer says so, and the app goes on
        app.Run("tap Search Player");
        app.Run("pick #1 MEMBER");
        var search = app.Run("type Search by Code/Name Kir");
        // With the server stopped, the search shows an alert and the app keeps running.
        Assert.Contains("ALERT Error", search);
        Assert.DoesNotContain("ERROR", search);
    }

    [Fact]
    public void ConfirmStoresTheBookingAndTheSlotIsThenBooked()
    {
        using var app = TestApp.Start();
        OpenTomorrow(app);
        Proceed(app, 4);
        AddMember(app, "Kiran", "Kiran Rao [K176]");
        app.Run("tap Close");
        app.Run("tap Choose Coach");
        // Coach row 2 becomes CoachId "2" on the stored booking.
        app.Run("row #1 2");
        app.Run("tap Book");
        var sports = Server<ClubServer.Sports>(app);
        // The booking number comes from the server, so the booking is found by court, slot and
        // date among those not cancelled.
        var booking = sports.Bookings.Single(b => !b.Cancelled && b.CourtId == 1 && b.SlotId == 4 && b.Date == Tomorrow);
        Assert.Contains($"ALERT success: Booking Successful! Your booking no. is {booking.BookingNo} [OK]", app.Screen());
        Assert.Equal(("A101", "2"), (booking.PrimaryMcode, booking.CoachId));
        Assert.Equal(new[] { "Arjun Mehta", "Kiran Rao" }, booking.Players.Select(p => p.Name));
        // A completed booking leaves no live hold behind.
        Assert.Empty(Holds(app));

        app.Run("answer OK");
        var page = app.Screen();
        Assert.StartsWith("page SportsNewBooking", page);                          // one page popped
        Assert.Contains("4. 09:00 | BOOKED", page);
    }

    [Fact]
    public void LeavingWithoutBookingReleasesTheHoldAndStopsTheCountdown()
    {
        using var app = TestApp.Start();
        // A one-minute Squash session is short enough for the 62-second wait below to pass its
        // end.
        Server<ClubServer.Sports>(app).SportList.Single(s => s.SportName == "Squash").SessionDuration = 1;
        OpenTomorrow(app, 3);
        Proceed(app, 4);
        Assert.Single(Holds(app));
        app.Run("back");
        var page = app.Screen();
        Assert.StartsWith("page SportsNewBooking", page);
        // Going back releases the hold at once, without waiting for the session to run out.
        Assert.Empty(Holds(app));

        // The minute of the session passes with no time-up and no second pop.
        app.Run("wait 62");
        page = app.Screen();
        Assert.StartsWith("page SportsNewBooking", page);
        Assert.DoesNotContain("ALERT", page);
    }

    [Fact]
    public void MyBookingsListAndCancelFreesTheSlot()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap SportsBookingHistory");
        var page = app.Screen();
        Assert.StartsWith("page SportsBookingHistory", page);
        // A row joins type, date, time, court and sport, each after its own label.
        Assert.Contains("1003 | Type:  | ONLINE | Date:  | " + DateTime.Today.AddDays(2).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " | Time:  | 07:00 | Court:  | Clay Court | Sports:  | Tennis", page);
        Assert.Contains("1002 |", page);
        app.Run("back");

        // From the booking page's "My Bookings": cancel 1003 (its Cancel button is in the row).
        app.Run("tap SportsBooking");
        app.Run("tap My Bookings");
        // The first Cancel button belongs to booking 1003, and the app asks for confirmation
        // before cancelling.
        Assert.Contains("ALERT Confirm!: Do you want to cancel booking? [Yes | No]", app.Run("tap Cancel"));
        app.Run("answer Yes");
        Assert.Contains("ALERT success: Booking no. 1003 has been cancelled. [OK]", app.Screen());
        app.Run("answer OK");
        page = app.Screen();
        // The cancelled booking drops out of the list, while 1002 stays.
        Assert.DoesNotContain("1003", page);
        Assert.Contains("1002 |", page);
        // The booking stays on the server and is only marked Cancelled.
        Assert.True(Server<ClubServer.Sports>(app).Bookings.Single(b => b.BookingNo == 1003).Cancelled);

        app.Run("back");
        app.Run("row SportsTypeListView 2");
        app.Run("tap Change Date");
        // Row 3 is today plus two, the date of 1003, whose Tennis slot at 07:00 (row 2) must be
        // free again.
        app.Run("row #3 3");
        Assert.Contains("2. 07:00 | BOOK\n", app.Screen().Replace("\r", "") + "\n");
    }

    [Fact]
    public void BanquetHallRequestIsSentAndStored()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap BanquetBookingRequest");
        Assert.Contains("entry McodeEntry \"Code\": A101 (read-only)", app.Screen());
        // A total of zero guests is refused before anything is sent.
        Assert.Contains("ALERT Alert: Invalid value for total pax! [Ok]", app.Run("tap SUBMIT"));
        app.Run("answer Ok");

        var from = DateTime.Today.AddDays(10);
        app.Run("pick startDatePicker " + from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        app.Run("pick endDatePicker " + from.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        app.Run("type TxtNumericUpdown 40");
        app.Run("type MessageEntry Wedding reception for 40, vegetarian menu");
        Assert.Contains("ALERT Alert: Booking Request sent successfully! [Ok]", app.Run("tap SUBMIT"));
        var request = Assert.Single(Server<ClubServer.Rooms>(app).Requests);
        // Only the dates of FromDate and ToDate are compared, so their time of day does not
        // matter.
        Assert.Equal(("A101", "Banquet Hall Booking", 40, from, from.AddDays(1), "Wedding reception for 40, vegetarian menu"),
            (request.Mcode, request.RequestType, request.TotPax, request.FromDate.Date, request.ToDate.Date, request.Msg));
        app.Run("answer Ok");
        var form = app.Screen();
        Assert.Contains("entry TxtNumericUpdown \"\": 0", form);              // the form is reset: today to tomorrow
        Assert.Contains("date startDatePicker: " + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), form);
        // After the request, the end date goes back to tomorrow, one day after the reset start
        // date of today.
        Assert.Contains("date endDatePicker: " + Tomorrow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), form);
    }
}
