// Stand-in for the online payment service (the payment gateway that the club's pages hand a payment to), which
// can't be had here. It answers unpaid: the page says the payment was not completed and nothing is recorded.
// Only a test's own call may set Approve; a payment is then approved and the page records what it pays for.
namespace ClubServer;

/// <summary>Every page that takes money (recharge, outstanding, room, table, food order) pays through Pay.</summary>
public class Payment
{
    /// <summary>Set by a test's own call only: every payment is then approved.</summary>
    public bool Approve { get; set; }

    /// <summary>
    /// Pays amount for what the page titled title sells: approved, record stores what was paid for and its answer
    /// is the page's; otherwise the page says the payment was not completed and record is not run.
    /// </summary>
    public IResult Pay(string title, double amount, Func<string> record) =>
        WebPages.Html(title, Approve ? record() : $"The payment of Rs. {amount:0.00} was not completed. Nothing has been recorded.");
}
