// The member's money pages: month bills served as PDFs, the smart-card ledger with its bill popup and
// recharge, all transactions; and the rules they rest on (From never after To, no recharge of 0).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

/// <summary>
/// Joins the collection that turns off parallel running, so each test has the one server port and
/// one phone to itself.
/// </summary>
[Collection(AppCollection.Name)]
public class AccountsTests
{
    /// <summary>
    /// Signs in as member A101 with password club101; the money pages sit behind the home menu, so
    /// the test fails here at once if sign-in didn't reach HomeMenuLongRound.
    /// </summary>
    static void SignIn(TestApp app)
    {
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
    }

    /// <summary>
    /// Fetches a service from the in-process club server's container, such as Accounts or ClubData,
    /// so a test can check the screen against what the server holds; GetRequiredService throws if
    /// the type isn't registered.
    /// </summary>
    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    /// <summary>
    /// Formats today minus daysAgo as yyyy-MM-dd in the invariant culture, the form the pick
    /// command gets; Day(0) is today and Day(20) is twenty days back.
    /// </summary>
    static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// Two decimals with a dot on any machine culture, matching the balance label; Money(1234.5)
    /// gives "1234.50".
    /// </summary>
    static string Money(double amount) => amount.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>The number of the first list row on the screen that holds text.</summary>
    static int RowOf(string screen, string text) =>
        int.Parse(Regex.Match(screen, @"^\s*(\d+)\. [^\n]*" + Regex.Escape(text), RegexOptions.Multiline).Groups[1].Value);

    [Fact]
    public void MonthBillsOpenAsPdfsTheServerMakes()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("menu Month Bills");
        // The server's month list is reversed so that index i matches list row i + 1; the loop
        // below checks each row's text and buttons.
        var months = Server<ClubServer.Accounts>(app).BillMonths.Select(m => m.ToString("MMM-yyyy", CultureInfo.InvariantCulture)).Reverse().ToList();
        var list = app.Screen();
        Assert.StartsWith("page MonthBillView", list);
        for (int i = 0; i < months.Count; i++)
            Assert.Contains($"{i + 1}. {months[i]} | button: Summary | button: Detail", list);

        // Tapping a month opens its bill; Summary and Detail open the statement and the usage bill.
        foreach (var (step, type) in new[] { ("row ListViewMonthList 2", "ALL"), ("tap Summary", "SUB"), ("tap Detail", "DET") })
        {
            app.Run(step);
            // Tapping row 2 opens months[1]; the test expects the Summary and Detail taps to open
            // the first row's month, months[0].
            var month = step.StartsWith("row") ? months[1] : months[0];
            // Single throws unless exactly one link matches member A101, the bill type and the
            // month, so a missing or doubled link fails the test; the link's key names the PDF's
            // URL.
            var link = Server<ClubServer.Accounts>(app).BillLinks.Single(l => l.Value.MCode == "A101" && l.Value.Type == type && l.Value.Month.ToString("MMM-yyyy", CultureInfo.InvariantCulture) == month);
            // Downloads the same bill straight from the server, blocking on Result, so its byte
            // count can be compared with what the viewer reports.
            var pdf = new HttpClient().GetByteArrayAsync($"{app.Host}/Bills/{link.Key}.pdf").Result;
            // Latin1 turns each byte into one character, so the raw PDF can be searched as text:
            // detail bills hold USAGE DETAIL, the others Subscription charges.
            Assert.Contains(type == "DET" ? "USAGE DETAIL" : "Subscription charges", Encoding.Latin1.GetString(pdf));
            var bill = app.Screen();
            Assert.StartsWith("page MonthBillPdfView: " + month, bill);
            // An equal byte count shows that the viewer holds the very file the server served.
            Assert.Contains($"PDF document ({pdf.Length} bytes)", bill);
            if (type == "DET")
            {
                // Only the detail bill is checked for Save and Pay; it is the last step, so it
                // needs no back.
                app.Run("tap Save");
                Assert.StartsWith("page MonthBillPdfView", app.Screen());
                app.Run("tap Pay");
                Assert.Contains($"web: {app.Host}/Mobile/MemLedger/Index", app.Screen());
            }
            else app.Run("back");
        }
    }

    [Fact]
    public void SmartCardLedgerShowsCardsBalanceAndEachBillIncludingOpl()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Smart Card Ledger");
        var data = Server<ClubServer.ClubData>(app);
        var page = app.Screen();
        Assert.StartsWith("page SmartCardLedgerNew", page);
        // The picker shows its selected item and then all its items in brackets: both of A101's
        // cards, the member's own first.
        Assert.Contains("picker \"Select Card\": A101-00 [Arjun Mehta] [A101-00 [Arjun Mehta] | A101-01 [Meera Mehta]]", page);
        // The expected balance comes from the server's card, so the test holds no fixed sum.
        Assert.Contains("label: Card Bal. ₹ " + Money(data.FindCard("A101-00").Balance), page);

        app.Run("pick startDatePicker " + Day(20));
        page = app.Screen();
        Assert.Contains("1. POS-3150 [Coffee shop bill]", page);
        Assert.Contains("2. OPL-0088 [OPL]", page);
        // With From 20 days back, POS-3150 and OPL-0088 fall in range, while RC-2101, from 30 days
        // back, does not.
        Assert.DoesNotContain("RC-2101", page);                      // 30 days ago: before From

        app.Run("row 2");
        page = app.Screen();
        // Carriage returns are dropped so that the multi-line popup text matches on any line
        // ending.
        Assert.Contains("popup: \n  label: Bill No: OPL-0088\n  label: Total:  ₹ 1450.00\n  label: Golf balls (dozen)", page.Replace("\r", ""));
        app.Run("tap CLOSE");
        Assert.DoesNotContain("popup:", app.Screen());

        // Choosing the second card must reload both the balance and the ledger for A101-01.
        app.Run("pick \"Select Card\" A101-01 [Meera Mehta]");
        page = app.Screen();
        Assert.Contains("label: Card Bal. ₹ " + Money(data.FindCard("A101-01").Balance), page);
        Assert.Contains("CS-3160 [Coffee shop]", page);
    }

    [Fact]
    public void FromDateNeverPassesToDate()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Smart Card Ledger");
        app.Run("pick startDatePicker " + Day(30));
        app.Run("pick endDatePicker " + Day(4));
        // To is 4 days back, so From set to 1 day back is later than To; the page pulls From back
        // to Day(4), which leaves only OPL-0088 in range.
        app.Run("pick startDatePicker " + Day(1));
        var page = app.Screen();
        Assert.Contains("date startDatePicker: " + Day(4), page);
        Assert.Contains("1. OPL-0088 [OPL]", page);
        Assert.DoesNotContain("POS-3150", page);                     // 12 days ago: before From
    }

    [Fact]
    public void RechargeOfZeroIsRefusedAndAPaidRechargeRaisesTheBalance()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Smart Card Ledger");
        // Recharge with the amount still empty raises the alert and stays on the ledger.
        Assert.Contains("ALERT Alert: Please provide amount!", app.Run("tap Recharge"));
        app.Run("answer OK");
        Assert.StartsWith("page SmartCardLedgerNew", app.Screen());

        // The balance is read before paying, so the final check is relative: before + 500.
        var before = Server<ClubServer.ClubData>(app).FindCard("A101-00").Balance;
        // Types into the field whose placeholder is 0.00.
        app.Run("type 0.00 500");
        app.Run("tap Recharge");
        var web = app.Screen();
        Assert.StartsWith("page NewWebVeiwPage: Smart Card Recharge", web);
        // The member presses Pay on the recharge page, and the payment (approved by the test) is made.
        Server<ClubServer.Payment>(app).Approve = true;
        app.Run("tap Pay");
        Assert.Contains("Rs. 500.00 added to card A101-00", app.Screen());

        app.Run("back");
        // The page is refreshed with ic_sync before the balance is read again.
        app.Run("tap ic_sync");
        Assert.Contains("label: Card Bal. ₹ " + Money(before + 500), app.Screen());
    }

    [Fact]
    public void AllTransactionsListAccountAndCardEntriesAndOpenABill()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap mytransactions");
        // From 13 days back takes in the coffee shop bill from 12 days back, but not the bar bill
        // from 35 days back.
        app.Run("pick startDatePicker " + Day(13));
        var page = app.Screen();
        Assert.StartsWith("page MemberAllTrans", page);
        // A row shows the text, the date as dd-MMM-yyyy and the amount with Dr for a debit.
        Assert.Contains("Coffee shop bill | " + DateTime.Today.AddDays(-12).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " | 560 Dr", page);
        Assert.Contains("Card recharge", page);                       // a card's entry
        Assert.Contains("Restaurant bill", page);                     // an account voucher
        Assert.DoesNotContain("Bar bill", page);                      // 35 days ago: before From

        // The row number is looked up on the screen, because card and account entries are mixed in
        // one list.
        app.Run("row " + RowOf(page, "Coffee shop bill"));
        page = app.Screen().Replace("\r", "");
        Assert.Contains("popup: \n  label: Bill No: POS-3150\n  label: Total:  ₹ 560.00\n  label: Cappuccino", page);
    }
}
