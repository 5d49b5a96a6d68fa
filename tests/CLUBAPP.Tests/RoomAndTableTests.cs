// Room booking (home tile "RoomBooking": RoomBooking_Nw, RoombookingHistory, RoomBooking_Info,
// RoomBooking_Cancellation) and table booking (home header "Book a Table": TableBookingLoc and
// TableBookingLoc_History; home tile "TableBooking": the old flow), against the club server; and
// paying for a room booking on its payment page (unpaid, nothing booked, unless a test approves the payment).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using ClubServer;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

/// <summary>
/// Checks room booking, room payment and both table-booking flows by driving the app with text
/// commands, then reading the screen and the server's Rooms, Tables and Payment services. All dates
/// are relative to today, so the seeded bookings and the asserts line up on any day. When a test
/// changes server data while the app is running, it does so under ClubData.Sync. The table tests
/// read free seats straight from the Tables endpoint through Json, apart from the app, to confirm
/// what a booking or cancellation did to the server.
/// </summary>
[Collection(AppCollection.Name)]
public class RoomAndTableTests
{
    /// <summary>
    /// Computed once when the class is first used. Dates inside the tests are computed from
    /// DateTime.Today separately.
    /// </summary>
    static readonly DateTime Tomorrow = DateTime.Today.AddDays(1);

    /// <summary>
    /// This "yyyy-MM-dd" invariant form is how the date pickers are set and how dates appear in the
    /// booking URLs.
    /// </summary>
    static string Day(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// Normalising line endings lets multi-line label sequences be matched with "\n".
    /// </summary>
    static string Lines(string screen) => screen.ReplaceLineEndings("\n");

    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    /// <summary>
    /// Signs in, then taps the home control given by `open` to start the flow under test.
    /// </summary>
    static void SignIn(TestApp app, string open)
    {
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        app.Run("tap " + open);
    }

    /// <summary>The answer of a server call, as the app receives it.</summary>
    static JsonNode Json(IResult result) => JsonSerializer.SerializeToNode(((IValueHttpResult)result).Value);

    // ---- rooms ----

    [Fact]
    public void RoomAvailabilityFollowsTheDatesTheGuestTypeAndTheRoomType()
    {
        using var app = TestApp.Start();
        SignIn(app, "RoomBooking");
        // With the default dates, both suites are free.
        Assert.Contains("label: Suite\nlabel: Total 2\nlabel: Free 2", Lines(app.Screen()));

        // Both suites are taken from the third night on.
        app.Run("pick startDatePicker " + Day(DateTime.Today.AddDays(3)));
        app.Run("pick endDatePicker " + Day(DateTime.Today.AddDays(4)));
        // For these dates the counts drop to 0 free out of 2.
        Assert.Contains("label: Suite\nlabel: Total 2\nlabel: Free 0", Lines(app.Screen()));

        // A suite is let for double occupancy only: its tariff is the double one, with no choice.
        app.Run("pick startDatePicker " + Day(Tomorrow));
        app.Run("pick endDatePicker " + Day(Tomorrow.AddDays(1)));
        app.Run("pick RoomTypeComboBox Suite");
        // A suite offers no occupancy choice on the form.
        Assert.DoesNotContain("Occupancy:", app.Screen());
        app.Run("type BookedRooms 1");
        app.Run("tap Search");
        // With no choice given, the double tariff is used: 5900.00 per room per night.
        Assert.Contains("Tariff per room per night: 5900.00", app.Screen());
        app.Run("tap Back");
        app.Run("pick RoomTypeComboBox Deluxe Room");
        // A Deluxe Room offers an occupancy radio, and it starts with Double off.
        Assert.Contains("radio Double: off", app.Screen());

        // A guest's rates.
        app.Run("tap GUEST");
        // The guest rate for a Standard Room is 2400 plus 12% tax: 2400 × 1.12 = 2688.
        Assert.Contains("label: Standard Room\nlabel: Total 12\nlabel: Free 8\nlabel: 2688", Lines(app.Screen()));
    }

    [Fact]
    public void RoomSearchChecksTheFormAndBookingOpensThePaymentPage()
    {
        using var app = TestApp.Start();
        SignIn(app, "RoomBooking");
        app.Run("pick startDatePicker " + Day(Tomorrow));
        app.Run("pick endDatePicker " + Day(Tomorrow.AddDays(2)));
        app.Run("tap GUEST");
        app.Run("pick RoomTypeComboBox Standard Room");
        app.Run("type BookedRooms 2");
        // In GUEST mode the guest name is checked first.
        Assert.Contains("ALERT Alert: Please provide guest name!", app.Run("tap Search"));
        app.Run("answer Ok");
        app.Run("type GuestName Sanjay Gupta");
        // The "&" in the city name is there to check escaping: in the booking URL it must appear
        // as %26.
        app.Run("type GuestCity Daman & Diu");
        app.Run("type GuestCellNo 98200");
        // A 5-digit number is refused. The contact must have 10 digits.
        Assert.Contains("ALERT Alert: Please provide valid 10 digit contact no. of guest!", app.Run("tap Search"));
        app.Run("answer Ok");
        app.Run("type GuestCellNo 9820012345");
        app.Run("tap Search");
        Assert.Contains("Total with tax: 10752.00", app.Screen());     // 2 rooms, 2 nights, guest rate 2400 + 12%

        // The default payment mode counts as chosen.
        app.Run("tap Book Room");
        var page = app.Screen();
        Assert.StartsWith("page NewWebVeiwPage", page);
        // The guest name's space stays as it is while "&" becomes %26. paymode=Online comes from
        // the default mode, which was never picked.
        Assert.Contains("web: " + app.Host + "/Mobile/RoomBookingApp/CreatePay?cardcode=A101-00&mcode=A101&guestType=GUEST&guestname=Sanjay Gupta"
            + "&guestcity=Daman %26 Diu&guestcontact=9820012345&roomtypecode=STD&fromdate=" + Day(Tomorrow) + "&todate=" + Day(Tomorrow.AddDays(2))
            + "&totbookedrooms=2&paymode=Online", page);

        // The payment page shows the amount; unpaid (unless a test approves), nothing is booked.
        Assert.Contains("Amount Rs. 10752.00\n  button: Pay", Lines(page));
        // The count is taken before Pay so the test can show that an unapproved payment adds no
        // booking.
        var bookings = Server<Rooms>(app).Bookings.Count;
        app.Run("tap Pay");
        Assert.Contains("The payment of Rs. 10752.00 was not completed.", app.Screen());
        Assert.Equal(bookings, Server<Rooms>(app).Bookings.Count);
    }

    [Fact]
    public void AnApprovedRoomPaymentBooksTheRoomShownInMyBookings()
    {
        using var app = TestApp.Start();
        // Approve is set before the flow starts, so the payment page completes. No GUEST tap is
        // made, so the booking is at the member's rate.
        Server<Payment>(app).Approve = true;
        SignIn(app, "RoomBooking");
        app.Run("pick startDatePicker " + Day(Tomorrow));
        app.Run("pick endDatePicker " + Day(Tomorrow.AddDays(1)));
        app.Run("pick RoomTypeComboBox Standard Room");
        app.Run("type BookedRooms 1");
        app.Run("tap Search");
        app.Run("tap Book Room");
        app.Run("tap Pay");
        Assert.Contains("is confirmed: Standard Room, 1 room(s)", app.Screen());
        app.Run("back");
        app.Run("tap Booking History");
        app.Run("tap My Bookings");
        // The new booking appears under My Bookings with today as its booking date.
        Assert.Contains("Standard Room | Booked on: " + Day(DateTime.Today), app.Screen());
    }

    [Fact]
    public void MyRoomBookingsAreSplitUpcomingAndCompletedWithTheirActions()
    {
        using var app = TestApp.Start();
        SignIn(app, "RoomBooking");
        app.Run("tap Booking History");
        var tab = Lines(app.Screen());
        // The Completed header splits the tab. The `is var` pattern binds the index of the
        // upcoming Standard Room so that it can be checked to come before the header, and CHECKED
        // OUT is searched for only after it.
        var completed = tab.IndexOf("label: Completed", StringComparison.Ordinal);
        Assert.True(tab.IndexOf("label: Standard Room", StringComparison.Ordinal) is var upcoming && upcoming > 0 && upcoming < completed);
        Assert.Contains("label: CHECKED OUT", tab[completed..]);

        app.Run("tap My Bookings");
        var page = app.Screen();
        // Each entry starts with an empty tap label followed by the room name. The Deluxe Room
        // booking comes first.
        Assert.Contains("list UpcomingBookingsListView:\n  1. tap:  | Deluxe Room", Lines(page));
        Assert.Contains("2. tap:  | Standard Room", page);
        // An upcoming booking's menu includes Cancel Booking, while a completed one's menu below
        // offers only View Details and Close.
        Assert.Contains("SHEET : [View Details | Cancel Booking | Close]", app.Run("tap pink_dot_menu"));
        app.Run("answer Close");
        app.Run("tap Completed");
        // The completed booking was made 30 days ago and is marked CHECKED OUT.
        Assert.Contains("1. tap:  | Deluxe Room | Booked on: " + Day(DateTime.Today.AddDays(-30)) + " | CHECKED OUT", app.Screen());
        Assert.Contains("SHEET : [View Details | Close]", app.Run("tap pink_dot_menu"));
    }

    [Fact]
    public void RoomBookingDetailsShowTheBookingAndItsPhotoFullScreen()
    {
        using var app = TestApp.Start();
        SignIn(app, "RoomBooking");
        app.Run("tap Booking History");
        // The menu sheet's View Details opens booking RB3001. The stay shown is 10 days from
        // today, in "MMM dd, yyyy" form.
        app.Run("tap UpcomingBookingMenu");
        app.Run("answer View Details");
        var info = app.Screen();
        Assert.StartsWith("page RoomBooking_Info", info);
        Assert.Contains("label: Order Number:# RB3001", info);
        Assert.Contains("label: " + DateTime.Today.AddDays(10).ToString("MMM dd, yyyy", CultureInfo.InvariantCulture), info);
        Assert.Contains("button: Cancel Your Booking", info);

        app.Run("tap RoomPhoto");
        Assert.StartsWith("page ImageScreenNew: Deluxe Room", app.Screen());
        // Closing the full-screen photo returns to the booking info page.
        app.Run("tap Close");
        Assert.StartsWith("page RoomBooking_Info", app.Screen());
    }

    [Fact]
    public void CancellingARoomBookingShowsTheServersVerdictThenCancels()
    {
        using var app = TestApp.Start();
        SignIn(app, "RoomBooking");
        app.Run("tap My Bookings");
        app.Run("tap pink_dot_menu");
        app.Run("answer Cancel Booking");
        var page = app.Screen();
        Assert.StartsWith("page RoomBooking_Cancellation", page);
        // The server's verdict on cancelling is shown before anything is confirmed.
        Assert.Contains("Booking can be cancelled.\nCancellation charges are not applied", Lines(page));

        // Confirming cancels booking RB3001 with a 5600.00 refund. After OK the history no longer
        // lists the Deluxe Room, and the server's booking holds that same status and refund.
        Assert.Contains("ALERT Alert: Booking RB3001 is cancelled, Rs. 5600.00 will be refunded.", app.Run("tap Confirm Cancellation"));
        app.Run("answer OK");
        page = app.Screen();
        Assert.StartsWith("page RoombookingHistory", page);
        Assert.DoesNotContain("Deluxe Room", page);
        var booking = Server<Rooms>(app).Bookings.Single(b => b.BookingId == "RB3001");
        Assert.Equal(("CANCELLED", 5600.0), (booking.Status, booking.Refund));
    }

    [Fact]
    public void ABookingTheServerWontCancelHasNoConfirmButton()
    {
        using var app = TestApp.Start();
        SignIn(app, "RoomBooking");
        app.Run("tap My Bookings");
        // Cancelled elsewhere while the list was on screen.
        lock (Server<ClubData>(app).Sync)
            Server<Rooms>(app).Bookings.Single(b => b.BookingId == "RB3001").Status = "CANCELLED";
        // The cancellation page asks the server again, so it reports the booking as already
        // cancelled and gives no way to confirm.
        app.Run("tap pink_dot_menu");
        app.Run("answer Cancel Booking");
        var page = app.Screen();
        Assert.Contains("label: Booking is already cancelled!", page);
        Assert.DoesNotContain("Confirm Cancellation", page);
    }

    // ---- tables, new flow ----

    /// <summary>Opens table booking, accepts the terms and checks the slot of restaurant tomorrow for pax persons.</summary>
    static string TableForm(TestApp app, string restaurant, string slot, int pax)
    {
        SignIn(app, "Book a Table");
        // Accept & Continue only gets past the terms popup once TermsAccepted is ticked.
        app.Run("tap TermsAccepted");
        app.Run("tap Accept & Continue");
        app.Run("tap " + restaurant);
        app.Run("pick BookedDatePicker " + Day(Tomorrow));
        app.Run("pick PickerTimeSlot " + slot);
        app.Run("pick PickerPax " + pax);
        app.Run("tap Check Availability");
        return app.Screen();
    }

    /// <summary>
    /// Calls the Tables seat endpoint directly with a restaurant id, slot id and date, and reads
    /// AvailableSeats from its answer.
    /// </summary>
    static int FreeSeats(TestApp app, int restId, int slotId, DateTime date) =>
        Json(Server<Tables>(app).GetSeats(restId, slotId, Day(date)))["AvailableSeats"].GetValue<int>();

    [Fact]
    public void NewTableFlowTermsRestaurantDateSlotSeatsAndCheck()
    {
        using var app = TestApp.Start();
        SignIn(app, "Book a Table");
        var terms = app.Screen();
        Assert.Contains("popup: Terms & Conditions", terms);
        Assert.Contains("The cover charge of Rs. 500 a person", terms);
        app.Run("tap Close");
        // Closing the terms popup without accepting goes back to home.
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());

        app.Run("tap Book a Table");
        app.Run("tap Accept & Continue");
        Assert.Contains("popup: Terms & Conditions", app.Screen());      // not without accepting
        app.Run("tap TermsAccepted");
        app.Run("tap Accept & Continue");
        Assert.DoesNotContain("popup:", app.Screen());

        app.Run("tap Poolside Cafe");
        app.Run("pick BookedDatePicker " + Day(Tomorrow));
        app.Run("pick PickerTimeSlot 16:00  To  18:00");
        var slot = app.Screen();
        Assert.Contains("label: Available 2 of 12", slot);                // 10 of the 12 are booked
        // Persons can only be picked up to the 2 free seats.
        Assert.Contains("picker PickerPax \"Select Persons\":  [1 | 2]", slot);
        app.Run("pick PickerPax 2");
        app.Run("tap Check Availability");
        var form = app.Screen();
        // The 500.00 amount plus 90.00 tax (18%) gives 590.00 payable.
        Assert.Contains("label: Amount: 500.00\nlabel: Tax: 90.00\nlabel: Payable: 590.00", Lines(form));
    }

    [Fact]
    public void NewTableFlowBooksBySmartCardTakingTheSeatsOrOpensTheOnlinePayment()
    {
        using var app = TestApp.Start();
        // The balance is read before booking. Paying by smart card must take off exactly the 590
        // payable, compared to 2 decimal places.
        var before = Server<ClubData>(app).FindCard("A101-00").Balance;
        TableForm(app, "Poolside Cafe", "16:00  To  18:00", 2);
        app.Run("pick PaymentComboBox Smart Card");
        Assert.Contains("ALERT Table Booked!: Your table at Poolside Cafe is booked for 2 on " + Tomorrow.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " 16:00",
            app.Run("tap Book Table"));
        app.Run("answer OK");
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
        // Restaurant 2, slot 4 tomorrow is the Poolside Cafe slot that had 2 seats free. Booking 2
        // persons leaves 0.
        Assert.Equal(0, FreeSeats(app, 2, 4, Tomorrow));
        Assert.Equal(before - 590, Server<ClubData>(app).FindCard("A101-00").Balance, 2);

        app.Run("tap Book a Table");
        app.Run("tap TermsAccepted");
        app.Run("tap Accept & Continue");
        app.Run("tap The Terrace Grill");
        app.Run("pick BookedDatePicker " + Day(Tomorrow));
        app.Run("pick PickerTimeSlot 19:30  To  22:30");
        app.Run("pick PickerPax 3");
        app.Run("tap Check Availability");
        app.Run("pick PaymentComboBox Pay Online");
        app.Run("tap Book Table");
        var page = app.Screen();
        Assert.StartsWith("page NewWebVeiwPage: Table Booking", page);
        // The pattern requires all three of zm, za and zo with non-empty values. The extra "\n"
        // anchors the end of the last one.
        Assert.Matches("web: " + app.Host + "/Mobile/TableBookingPayment/Index\\?zm=[^&]+&za=[^&]+&zo=[^&]+\n", Lines(page) + "\n");
        var held = Server<Tables>(app).Bookings.Last();
        // An online booking is held as PENDING for 3 persons while it waits for payment.
        Assert.Equal(("PENDING", 3), (held.Status, held.Pax));
    }

    [Fact]
    public void MyTableBookingsShowThePhotoAndCancellingFreesTheSeats()
    {
        using var app = TestApp.Start();
        var dinner = DateTime.Today.AddDays(2);
        // Restaurant 1, slot 2 two days from now has 26 seats free because a seeded 4-person
        // booking holds the rest. Cancelling it should bring the count to 26 + 4 = 30.
        Assert.Equal(26, FreeSeats(app, 1, 2, dinner));
        SignIn(app, "Book a Table");
        app.Run("tap TermsAccepted");
        app.Run("tap Accept & Continue");
        app.Run("tap Booking History");
        var tab = app.Screen();
        // The booking-history tab shows the slot's timings and the party size.
        Assert.Contains("label: Timings: 19:30  To  22:30\nlabel: Total Pax: 4", Lines(tab));
        app.Run("tap RestPhoto");
        Assert.StartsWith("page ImageScreenNew: The Terrace Grill", app.Screen());
        app.Run("tap Close");

        app.Run("tap My Bookings");
        Assert.Contains("1. The Terrace Grill | Booking on: " + dinner.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), app.Screen());
        // The red cross asks for confirmation, and Yes cancels booking 2001.
        Assert.Contains("ALERT Confirm!: Are you sure to cancel this booking?", app.Run("tap red_cross_round"));
        Assert.Contains("ALERT Alert: Booking no. 2001 is cancelled.", app.Run("answer Yes"));
        app.Run("answer OK");
        Assert.DoesNotContain("Booking on: " + dinner.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), app.Screen());
        Assert.Equal(30, FreeSeats(app, 1, 2, dinner));
    }

    [Fact]
    public void TheTaxShownIsTheSumOfTheTaxLinesCharged()
    {
        using var app = TestApp.Start();
        // A cover charge whose tax per person is not a whole number of paise.
        lock (Server<ClubData>(app).Sync)
            Server<Tables>(app).Restaurants.Single(r => r.LocCode == 1).Rate = 333;
        // With a cover charge of 333 for 3 persons, the tax line amounts have fractions of paise.
        // The form's tax is then checked against the server's TotalTax, formatted to two decimals
        // with a trailing "\n" so the whole value must match.
        var form = TableForm(app, "The Terrace Grill", "19:30  To  22:30", 3);
        app.Run("pick PaymentComboBox Smart Card");
        app.Run("tap Book Table");
        var booked = Server<Tables>(app).Bookings.Last();
        Assert.Equal("BOOKED", booked.Status);
        Assert.Contains("label: Tax: " + booked.TotalTax.ToString("0.00", CultureInfo.InvariantCulture) + "\n", Lines(form));
    }

    // ---- tables, old flow ----

    [Fact]
    public void OldTableFlowBooksForMembersDependantsAndGuestsAndCancelsFromMyBookings()
    {
        using var app = TestApp.Start();
        SignIn(app, "TableBooking");
        var restaurants = app.Screen();
        Assert.Contains("button: My Bookings", restaurants);
        Assert.Contains("1. The Terrace Grill", restaurants);
        app.Run("row 1");
        // In this flow the date is picked by the text "Tomorrow", not by a formatted date.
        app.Run("pick PickerBookingDate Tomorrow");
        app.Run("pick PickerTimeSlot 19:30  To  22:30");
        // These are the three seat counts shown for the slot before anything is booked.
        Assert.Contains("label: 30\nlabel: 0\nlabel: 30", Lines(app.Screen()));
        // 1 member + 1 dependant + 2 guests make the 4 persons in the alert. Free seats then drop
        // from 30 to 26.
        app.Run("type EntryTotalMember 1");
        app.Run("type EntryTotalDependent 1");
        app.Run("type EntryTotalGuest 2");
        Assert.Contains("ALERT Success!: Your table at The Terrace Grill is booked for 4 on " + Tomorrow.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), app.Run("tap Submit"));
        app.Run("answer OK");
        Assert.Equal(26, FreeSeats(app, 1, 2, Tomorrow));

        app.Run("tap My Bookings");
        Assert.Contains("2. The Terrace Grill | Booking No: 2005 | Date: " + Tomorrow.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " | Timings: 19:30  To  22:30 | Persons: 4 | BOOKED", app.Screen());
        // Row 2 is the new booking 2005. A reason is typed before Cancel Booking is tapped.
        app.Run("row ListViewBookings 2");
        app.Run("type EntryReason Plans changed");
        Assert.Contains("ALERT Success: Booking no. 2005 is cancelled.", app.Run("tap Cancel Booking"));
        app.Run("answer OK");
        Assert.Contains("Booking No: 2005 | Date: " + Tomorrow.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " | Timings: 19:30  To  22:30 | Persons: 4 | CANCELLED", app.Screen());
        // After the cancellation the slot's seats are back to 30.
        Assert.Equal(30, FreeSeats(app, 1, 2, Tomorrow));
    }
}
