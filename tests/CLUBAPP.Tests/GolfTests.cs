// Golf: the new tee-time booking from the home tile "TeeTimeBooking" (courses, slots, the slot hold
// and its countdown, joining a partly booked slot with the server's OTP, players, booking) and "My Bookings"
// from the tile "TeeBookingHistory" (modify, cancel chosen players), against the club server.
using System.Globalization;
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class GolfTests
{
    /// <summary>
    /// Resolves a service from the running server's own container, so the tests can arrange and
    /// read the club server's state directly; GetRequiredService throws if the type is not
    /// registered there.
    /// </summary>
    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    /// <summary>
    /// Uses the invariant culture so the yyyy-MM-dd key is the same on any machine; for example,
    /// Day(1) is tomorrow's date, the form Golf.Hold takes for its date argument.
    /// </summary>
    static string Day(int offset) => DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// Single makes the test fail if no booking or more than one carries that number, so a wrong or
    /// duplicated booking number cannot pass unnoticed.
    /// </summary>
    static ClubServer.TeeBooking Booking(TestApp app, int no) => Server<ClubServer.Golf>(app).Bookings.Single(b => b.BookingNo == no);

    /// <summary>Signs the member in and taps a home tile.</summary>
    static string Open(TestApp app, string tile)
    {
        // Every golf test signs in as member A101, so the holds, friends and bookings checked on
        // the server are keyed by that code.
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        // Tapping the tile gives the page under test, and the screen dump returned lets callers
        // assert which page opened.
        app.Run("tap " + tile);
        return app.Screen();
    }

    /// <summary>Chooses the day (days from today) and opens the online slots of the course and starter point shown.</summary>
    static string OnlineSlots(TestApp app, int day)
    {
        app.Run("tap Select Date");
        // The date list is the second list on the page and its rows start at today, so a day
        // offset of 1 (tomorrow) selects row 2.
        app.Run($"row #2 {day + 1}");
        app.Run("tap Online Slots");
        return app.Screen();
    }

    /// <summary>Takes the free slot in that row of the online slots and proceeds to the players page.</summary>
    static string Proceed(TestApp app, int day, int slotRow)
    {
        OnlineSlots(app, day);
        // slotRow counts rows in the slot list; for example, on tomorrow's Championship Course
        // slots row 1 is 06:30 and row 6 is 07:20.
        app.Run($"row #2 {slotRow}");
        // The output of Proceed comes before the screen, so callers can match an alert raised by
        // Proceed, such as "Slot Already Booked!", as well as the page it led to.
        return app.Run("tap Proceed") + app.Screen();
    }

    /// <summary>Opens the partly booked slot of tomorrow 07:00 (booking 3001) and has the server send its OTP.</summary>
    static string JoinPartlyBookedSlot(TestApp app)
    {
        Open(app, "TeeTimeBooking");
        OnlineSlots(app, 1);
        // Row 4 of tomorrow's slots is 07:00, the partly booked slot, and tapping it raises the
        // alert before any page changes.
        Assert.Contains("ALERT Partially Booked!", app.Run("row #2 4"));
        // Answering Yes is what opens the Verify OTP popup that callers then work with.
        app.Run("answer Yes");
        return app.Screen();
    }

    [Fact]
    public void NewBookingShowsTheCoursesSlotsAndReloadsWhenTheCourseChanges()
    {
        using var app = TestApp.Start();
        var page = Open(app, "TeeTimeBooking");
        Assert.StartsWith("page TeeTimeNewBooking", page);
        Assert.Contains("label: Championship Course", page);
        // Stripping "\r" lets the two-line match hold whether the screen dump ends its lines with
        // CRLF or LF.
        Assert.Contains("1. HOLE 1\n  2. HOLE 10", page.Replace("\r", ""));
        // A picker is shown as its current value followed by all its options in brackets.
        Assert.Contains("18 Holes [18 Holes | 9 Holes]", page);

        // The hold is placed by another member before the slots are loaded, so the 06:40 row must
        // come back as "Booking in progress".
        Server<ClubServer.Golf>(app).Hold("1", Day(1), "HOLE 1", "06:40", "B202");
        var slots = OnlineSlots(app, 1);
        Assert.Contains("1. 06:30 | Available", slots);
        Assert.Contains("2. 06:40 | Booking in progress", slots);
        Assert.Contains("4. 07:00 | Partially booked", slots);
        Assert.Contains("6. 07:20 | Booked", slots);
        app.Run("tap Close");
        app.Run("tap Offline Slots");
        var manual = app.Screen();
        Assert.Contains("1. 12:00-1 | BOOKED | Beatrice Fernandes", manual);
        Assert.Contains("4. 12:00-4 | AVAILABLE", manual);
        app.Run("tap Close");

        // Changing the course reloads its starter points and hole choices and clears the chosen
        // date, which the next three assertions check.
        app.Run("pick Select Course Executive Nine");
        page = app.Screen();
        Assert.Contains("label: Executive Nine", page);
        Assert.DoesNotContain("HOLE 10", page);
        Assert.Contains("9 Holes [9 Holes]", page);
        Assert.DoesNotContain("label: " + Day(1), page);
        slots = OnlineSlots(app, 1);
        Assert.Contains("1. 07:00 | Available", slots);
        // The Executive Nine slots start at 07:00, so an 06:30 row would show the Championship
        // Course list was still in use.
        Assert.DoesNotContain("06:30", slots);
    }

    [Fact]
    public void ProceedHoldsTheSlotWithACountdownAndBackReleasesIt()
    {
        using var app = TestApp.Start();
        Open(app, "TeeTimeBooking");
        var players = Proceed(app, 1, 1);
        Assert.StartsWith("page TeeTimePlayers", players);
        // The slot time must be followed directly by a countdown of 02 or 03 minutes, which shows
        // the hold timer started when Proceed was tapped.
        Assert.Matches(@"label: 06:30\r?\nlabel: 0[23]:\d\d", players);
        // Assert.Single fails on zero holds or on more than one, so Proceed must add exactly one
        // hold.
        var hold = Assert.Single(Server<ClubServer.Golf>(app).Holds);
        Assert.Equal(("06:30", "A101"), (hold.SlotTime, hold.Mcode));

        // Going back from the players page has to release the hold on the server, not just leave
        // the page.
        app.Run("back");
        Assert.StartsWith("page TeeTimeNewBooking", app.Screen());
        Assert.Empty(Server<ClubServer.Golf>(app).Holds);
    }

    [Fact]
    public void PartlyBookedSlotIsJoinedWithTheServersOtp()
    {
        using var app = TestApp.Start();
        var page = JoinPartlyBookedSlot(app);
        Assert.Contains("popup: Verify OTP", page);
        // The output of both commands is joined, so the invalid-OTP alert is found whichever of
        // them printed it.
        Assert.Contains("ALERT Alert: Invalid OTP!", app.Run("type Enter OTP 000000") + app.Run("tap Verify"));
        app.Run("answer Ok");
        var golf = Server<ClubServer.Golf>(app);
        // The test has no other way to learn the code, so it reads the single pending OTP from the
        // server, then checks that Resend replaces it with a different one.
        var first = golf.Otps.Single().Value.Otp;
        app.Run("tap Resend OTP");
        var otp = golf.Otps.Single().Value.Otp;
        Assert.NotEqual(first, otp);

        app.Run("type Enter OTP " + otp);
        app.Run("tap Verify");
        var players = app.Screen();
        Assert.StartsWith("page TeeTimePlayers", players);
        Assert.Contains("label: Beatrice Fernandes", players);
        Assert.Contains("label: Arjun Mehta", players);
        // Joining a partly booked slot completes the existing booking 3001 instead of creating a
        // new number.
        Assert.Contains("ALERT success: Booking Successful! Your booking no. is 3001", app.Run("tap Book"));
        // The joining member is added after the slot's existing players, giving three names in
        // this order.
        Assert.Equal(new[] { "Beatrice Fernandes", "Rohan Gupta", "Arjun Mehta" }, Booking(app, 3001).Players.Select(p => p.Name));
    }

    [Fact]
    public void PlayersAreSearchedAddedRemovedAndBooked()
    {
        using var app = TestApp.Start();
        Open(app, "TeeTimeBooking");
        Proceed(app, 1, 1);
        app.Run("tap Search Player");
        // "#1" is the first picker on the popup, the player type, which limits the search to
        // dependants.
        app.Run("pick #1 DEPENDANT");
        app.Run("type Search by Code/Name Mee");
        app.Run("pick Search by Code/Name Meera Mehta [A101-01]");
        // Ticking Add To Friend List before Add stores Meera as a friend on the server for course
        // "1", which is checked after booking.
        app.Run("tap Add To Friend List");
        app.Run("tap Add");
        app.Run("tap CLOSE");
        app.Run("tap Friend List");
        // Rows 1 and 3 of the friend list are Beatrice Fernandes and Vikram Shah, so together with
        // Arjun and Meera the page holds four players.
        app.Run("row 1");
        app.Run("row 3");
        app.Run("tap Add Players");
        var players = app.Screen();
        Assert.Contains("label: Meera Mehta", players);
        Assert.Contains("label: Beatrice Fernandes", players);
        Assert.Contains("label: Vikram Shah", players);

        app.Run("tap Remove");                                // Meera
        // Removal only happens after the confirmation is answered Yes.
        app.Run("answer Yes");
        Assert.DoesNotContain("Meera Mehta", app.Screen());
        app.Run("tap Search Player");
        app.Run("pick #1 MEMBER");
        app.Run("type Search by Code/Name Kir");
        app.Run("pick Search by Code/Name Kiran Rao [K176]");
        app.Run("tap Add");
        app.Run("pick #1 DEPENDANT");                 // a fifth player is refused
        app.Run("type Search by Code/Name Mee");
        app.Run("pick Search by Code/Name Meera Mehta [A101-01]");
        // Arjun, Beatrice, Vikram and Kiran already fill the four places, so adding Meera again is
        // refused.
        Assert.Contains("ALERT Alert: Total players can't be more than 4", app.Run("tap Add"));
        app.Run("answer OK");
        app.Run("tap CLOSE");
        Assert.Contains("ALERT success: Booking Successful! Your booking no. is 3006", app.Run("tap Book"));
        app.Run("answer OK");

        // The signed-in member comes first, then the players in the order they were added, with
        // the removed Meera absent.
        Assert.Equal(new[] { "Arjun Mehta", "Beatrice Fernandes", "Vikram Shah", "Kiran Rao" }, Booking(app, 3006).Players.Select(p => p.Name));
        Assert.Contains(Server<ClubServer.Golf>(app).Friends, f => f.Mcode == "A101" && f.FriendName == "Meera Mehta" && f.CourseId == "1");
        // Booking releases the slot hold, and the app returns to the new-booking page where the
        // same slot now shows as Booked.
        Assert.Empty(Server<ClubServer.Golf>(app).Holds);
        Assert.StartsWith("page TeeTimeNewBooking", app.Screen());
        app.Run("tap Online Slots");
        Assert.Contains("1. 06:30 | Booked", app.Screen());
    }

    [Fact]
    public void MyBookingsAreModifiedAndCancelledForChosenPlayers()
    {
        using var app = TestApp.Start();
        var history = Open(app, "TeeBookingHistory");
        Assert.StartsWith("page TeeTimeBookingHistory", history);
        // A history row lists the booking number, type and date; the date is two days ahead,
        // written dd-MMM-yyyy in the invariant culture.
        Assert.Contains("3003 | Type:  | ONLINE | Date:  | " + DateTime.Today.AddDays(2).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), history);
        Assert.Contains("HOLE 10 | button: Cancel | button: Modify", history);
        Assert.DoesNotContain("HOLE 1 | button: Cancel", history);   // 3004 is past

        // The first Modify button belongs to booking 3003, the only upcoming booking shown with
        // Cancel and Modify buttons.
        app.Run("tap Modify");
        Assert.StartsWith("page TeeTimePlayers", app.Screen());
        app.Run("tap Friend List");
        // Row 1 of the friend list adds Beatrice Fernandes after the booking's existing players,
        // Arjun and Meera.
        app.Run("row 1");
        app.Run("tap Add Players");
        Assert.Contains("ALERT success: Booking no. 3003 has been modified.", app.Run("tap Modify"));
        app.Run("answer OK");
        Assert.Equal(new[] { "Arjun Mehta", "Meera Mehta", "Beatrice Fernandes" }, Booking(app, 3003).Players.Select(p => p.Name));

        Assert.StartsWith("page TeeTimeBookingHistory", app.Screen());
        app.Run("tap Cancel");
        // Tapping Meera marks her for cancelling; Arjun, the signed-in member, is always included,
        // as the alert shows, so only Beatrice remains.
        app.Run("tap Meera Mehta");
        Assert.Contains("ALERT success: Booking no. 3003 has been cancelled for Arjun Mehta, Meera Mehta.", app.Run("tap Cancel Booking"));
        Assert.Equal(new[] { "Beatrice Fernandes" }, Booking(app, 3003).Players.Select(p => p.Name));
    }

    [Fact]
    public void SlotHeldByAnotherMemberIsRefusedWithoutACountdown()
    {
        using var app = TestApp.Start();
        Open(app, "TeeTimeBooking");
        OnlineSlots(app, 1);
        // The slot is chosen while it is still free on screen, and only then held on the server by
        // B202, so the refusal has to come from the server at Proceed.
        app.Run("row #2 1");
        Server<ClubServer.Golf>(app).Hold("1", Day(1), "HOLE 1", "06:30", "B202");
        Assert.Contains("ALERT Failed: Slot is temporarily blocked by another member", app.Run("tap Proceed"));
        app.Run("answer OK");
        Assert.Contains("label: 06:30\nlabel: Course: ", app.Screen().Replace("\r", ""));     // no countdown
        // The refused Proceed leaves B202's hold as the only one, neither removing it nor adding
        // one for A101.
        Assert.Equal("B202", Assert.Single(Server<ClubServer.Golf>(app).Holds).Mcode);
    }

    [Fact]
    public void ThreeWrongOtpsCloseThePopup()
    {
        using var app = TestApp.Start();
        JoinPartlyBookedSlot(app);
        // The wrong code is typed once and Verify is tapped three times; the third failure closes
        // the popup and returns to the booking page.
        app.Run("type Enter OTP 000000");
        for (int i = 0; i < 3; i++)
        {
            Assert.Contains("Invalid OTP!", app.Run("tap Verify"));
            app.Run("answer Ok");
        }
        var page = app.Screen();
        Assert.DoesNotContain("Verify OTP", page);
        Assert.StartsWith("page TeeTimeNewBooking", page);
        // Booking 3001 keeps its two players, so nothing was joined after the failed attempts.
        Assert.Equal(2, Booking(app, 3001).Players.Count);
    }

    [Fact]
    public void GolferAlreadyBookedAtThatTimeIsRefused()
    {
        using var app = TestApp.Start();
        Open(app, "TeeTimeBooking");
        // Arjun plays 3003 (the day after tomorrow, HOLE 10, 07:10): HOLE 1 at 07:10 is refused to him.
        Assert.Contains("ALERT Slot Already Booked!: Slot is already booked for Golfer\nBooking No. 3003", Proceed(app, 2, 5).Replace("\r", ""));
        app.Run("answer OK");
        // The refusal happens before any hold is left on the server for the slot.
        Assert.Empty(Server<ClubServer.Golf>(app).Holds);

        // Kiran plays 3002 (tomorrow, HOLE 1, 07:20): he can't be added at HOLE 10, 07:20, nor anyone twice.
        app.Run("row StarterPointListView 2");
        // After the second starter point (HOLE 10) is chosen, row 6 of tomorrow's slots is 07:20.
        Proceed(app, 1, 6);
        app.Run("tap Search Player");
        app.Run("type Search by Code/Name Kir");
        app.Run("pick Search by Code/Name Kiran Rao [K176]");
        // Kiran plays booking 3002 at the same time, so the alert names that booking.
        Assert.Contains("Booking No. 3002", app.Run("tap Add"));
        app.Run("answer OK");
        app.Run("tap CLOSE");
        app.Run("tap Friend List");
        app.Run("row 1");
        app.Run("tap Add Players");
        app.Run("tap Friend List");
        // Beatrice was added from the friend list just before, so choosing her row again is
        // refused by name.
        Assert.Contains("ALERT Alert: Beatrice Fernandes already exists in your list!", app.Run("row 1"));
        app.Run("answer OK");
        app.Run("tap CLOSE");

        app.Server.StopAsync().Wait();                       // a search the server cannot answer says so, and the app goes on
        app.Run("tap Search Player");
        var search = app.Run("type Search by Code/Name Kir");
        Assert.Contains("ALERT Error", search);
        Assert.DoesNotContain("ERROR", search);
    }

    [Fact]
    public void CancelAlwaysTakesTheMembersOwnPlaceAndLeavesTheOthers()
    {
        using var app = TestApp.Start();
        Open(app, "TeeBookingHistory");
        app.Run("tap Cancel");
        // The signed-in member's own box cannot be changed, so he is always among those cancelled.
        Assert.Contains("'Arjun Mehta' is disabled", app.Run("tap Arjun Mehta"));
        // Other players start unticked, so a cancel with no other choice removes only Arjun.
        Assert.Contains("check Meera Mehta: off", app.Screen());
        Assert.Contains("cancelled for Arjun Mehta.", app.Run("tap Cancel Booking"));
        Assert.Equal(new[] { "Meera Mehta" }, Booking(app, 3003).Players.Select(p => p.Name));
    }

    [Fact]
    public void SigningInOnAnotherDeviceEndsThisDevicesSession()
    {
        using var app = TestApp.Start();
        Assert.StartsWith("page TeeTimeNewBooking", Open(app, "TeeTimeBooking"));
        // Going back to the home page leaves the app signed in, with its session unused until the
        // next tap.
        app.Run("back");
        using (var other = new HttpClient())
            other.PostAsJsonAsync(app.Host + "/api/login/Login", new { userid = "A101", pwd = "club101" }).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        // The next tile tap that reaches the server finds the session replaced and shows the
        // logged-out alert.
        Assert.Contains("You are logged out of this device", app.Run("tap TeeTimeBooking"));
        app.Run("answer Ok");
        Assert.StartsWith("page LoginPage", app.Screen());
        app.Run("tap Reset here");                                // the login page can still open its pages
        Assert.StartsWith("page ForgotPasswordPage", app.Screen());
    }
}
