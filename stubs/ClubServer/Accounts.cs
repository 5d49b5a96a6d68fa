// Stand-in for the club's back-end server: the member accounts area (smart cards and their ledgers, the member's
// account ledger, all transactions, current usage, month bills served as PDF, the payment history and ledger pages,
// and the recharge and payment pages, which pay through Payment).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// Seed section "accounts": { "billMonths": n, "subscriptions": [Subscription], "vouchers": [Voucher],
/// "bills": [Bill], "cardEntries": [SeedCardEntry], "muc": [Muc] }.
/// The member's account ledger is the vouchers (debit: what the member owes; a bill's debit is the sum of its
/// lines); a smart card's ledger is its entries in ClubData (credit: money on the card). Every balance is what
/// the ledger adds up to. At start the month bills of the last billMonths months are raised from the
/// subscriptions, dated the month's last day.
/// </summary>
public class Accounts
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>The key and IV pairs the app's pages encrypt the recharge and payment parameters with.</summary>
    static readonly (string Key, string Iv)[] AppKeys =
    {
        ("<ENCRYPTION_KEY>", "<ENCRYPTION_IV>"), ("YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV"), ("YOUR_ENCRYPTION_KEY", "YOUR_INIT_VECTOR"),
        ("YOUR_PAYMENT_ENCRYPTION_KEY", "YOUR_PAYMENT_IV"),
    };

    readonly ClubData data;
    public List<Voucher> Vouchers { get; }
    public List<Bill> Bills { get; }
    public List<Muc> Muc { get; }
    /// <summary>The months bills were raised for, oldest first.</summary>
    public List<DateTime> BillMonths { get; } = new();
    /// <summary>Bill links handed out: token → member, month, bill type.</summary>
    public Dictionary<string, (string MCode, DateTime Month, string Type)> BillLinks { get; } = new();

    public Accounts(ClubData data)
    {
        this.data = data;
        var seed = data.Section<AccountsSeed>("accounts") ?? new AccountsSeed();
        Bills = seed.Bills ?? new();
        Muc = seed.Muc ?? new();
        Vouchers = seed.Vouchers ?? new();
        foreach (var v in Vouchers)
        {
            v.On = SeedDate.Parse(v.Date);
            if (FindBill(v.VoucherNo) is Bill b)
                v.DrAmount = b.Total;
        }
        lock (data.Sync)
            foreach (var e in seed.CardEntries ?? new())
            {
                e.TransDate = SeedDate.Parse(e.TransDate).ToString("yyyy-MM-dd", Inv);
                if (FindBill(e.TransNo) is Bill b)
                    e.DrAmount = b.Total;
                data.FindCard(e.CardCode)?.Ledger.Add(new CardEntry { TransDate = e.TransDate, TransNo = e.TransNo, Remarks = e.Remarks, DrAmount = e.DrAmount, CrAmount = e.CrAmount });
            }
        var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        for (int k = seed.BillMonths; k >= 1; k--)
        {
            var month = thisMonth.AddMonths(-k);
            BillMonths.Add(month);
            foreach (var s in seed.Subscriptions ?? new())
            {
                var bill = new Bill { BillNo = $"SUB-{month:yyyyMM}-{s.MCode}", Outlet = "Club office", Type = "SUBSCRIPTION", Lines = s.Lines };
                Bills.Add(bill);
                Vouchers.Add(new Voucher
                {
                    MCode = s.MCode, VoucherNo = bill.BillNo, On = month.AddMonths(1).AddDays(-1), Type = bill.Type, PayMode = "CREDIT",
                    Description = $"Monthly bill {month.ToString("MMM-yyyy", Inv)}", DrAmount = bill.Total,
                });
            }
        }
    }

    public static void Map(WebApplication app)
    {
        // Built now, not at its first call: it adds the seeded card entries that every card balance counts.
        app.Services.GetRequiredService<Accounts>();
        app.MapPost("/api/club/GetMemberCardList", (Accounts s, JsonObject a) => s.GetMemberCardList(a.Str("mcode")));
        app.MapPost("/api/club/GetMemberCardLedger", (Accounts s, JsonObject a) => s.GetMemberCardLedger(a.Str("cardcode"), a.Str("FromDate"), a.Str("ToDate")));
        app.MapPost("/api/club/GetMemberLedgerByDate", (Accounts s, JsonObject a) => s.GetMemberLedgerByDate(a.Str("mcode"), a.Str("FromDate"), a.Str("ToDate")));
        app.MapPost("/api/club/GetMemberAllTransByDate", (Accounts s, JsonObject a) => s.GetMemberAllTransByDate(a.Str("mcode"), a.Str("FromDate"), a.Str("ToDate")));
        app.MapPost("/api/club/GetAllTransBillDetailApi", (Accounts s, JsonObject a) => s.GetBillDetail(a.Str("billno"), a.Str("mcode")));
        app.MapPost("/api/club/GetMemberCurrentUsages", (Accounts s, JsonObject a) => s.GetMemberCurrentUsages(a.Str("mcode")));
        app.MapPost("/api/club/GetMemberInfo", (Accounts s, JsonObject a) => s.GetMemberInfo(a.Str("mcode"), a.Str("cardcode")));
        app.MapPost("/api/club/GetBillMonths", (Accounts s) => s.GetBillMonths());
        app.MapPost("/api/club/GetMultiBillFileLink", (Accounts s, JsonObject a, HttpRequest r) => s.GetBillLink(a.Str("mcode"), a.Str("monthyear"), a.Str("billtype"), Home.Base(r)));
        app.MapPost("/api/club/GetBillFileLink", (Accounts s, JsonObject a, HttpRequest r) => s.GetBillLink(a.Str("mcode"), a.Str("monthyear"), "ALL", Home.Base(r)));
        app.MapPost("/api/club/GetCurrentMonthBillDues", (Accounts s, JsonObject a) => s.GetCurrentMonthBillDues(a.Str("mcode"), a.Str("billdate")));
        app.MapGet("/Bills/{file}", (Accounts s, string file) => s.GetBillPdf(file));
        app.MapGet("/Mobile/SmartRecharge/IndexAmt", (Accounts s, string zx, string zc, string xa) => s.Recharge(zx, zc, xa, null));
        app.MapPost("/Mobile/SmartRecharge/IndexAmt", (Accounts s, Payment p, string zx, string zc, string xa) => s.Recharge(zx, zc, xa, p));
        app.MapGet("/Mobile/MemberOutstandingApp/Index", (Accounts s, string zx, string zc) => s.PayOutstanding(zx, zc, null));
        app.MapPost("/Mobile/MemberOutstandingApp/Index", (Accounts s, Payment p, string zx, string zc) => s.PayOutstanding(zx, zc, p));
        app.MapGet("/Mobile/TransHistory/Index", (Accounts s, SignIn i, HttpRequest r) => s.TransHistory(i.MemberOf(r)));
        app.MapGet("/Mobile/SMLedger/Index", (Accounts s, SignIn i, HttpRequest r) => s.SmartCardPage(i.MemberOf(r)));
        app.MapGet("/Mobile/MemLedger/Index", (Accounts s, SignIn i, HttpRequest r) => s.LedgerPage(i.MemberOf(r), null));
        app.MapPost("/Mobile/MemLedger/Index", (Accounts s, Payment p, SignIn i, HttpRequest r) => s.LedgerPage(i.MemberOf(r), p));
    }

    Bill FindBill(string billno) => Bills.FirstOrDefault(b => string.Equals(b.BillNo, billno?.Trim(), StringComparison.OrdinalIgnoreCase));

    static bool TryDay(string s, string format, out DateTime d) => DateTime.TryParseExact(s?.Trim(), format, Inv, DateTimeStyles.None, out d);

    static DateTime CardDay(CardEntry e) => DateTime.ParseExact(e.TransDate, "yyyy-MM-dd", Inv);

    /// <summary>The member's account ledger, oldest first, each voucher with the balance after it (debit positive).</summary>
    List<(Voucher V, double Balance)> LedgerOf(string mcode)
    {
        double balance = 0;
        return Vouchers.Where(v => string.Equals(v.MCode, mcode, StringComparison.OrdinalIgnoreCase)).OrderBy(v => v.On)
            .Select(v => (v, balance = Math.Round(balance + v.DrAmount - v.CrAmount, 2))).ToList();
    }

    double Outstanding(string mcode) => LedgerOf(mcode).LastOrDefault().Balance;

    IEnumerable<Card> CardsOf(string mcode) =>
        data.Cards.Where(c => string.Equals(c.MCode, mcode, StringComparison.OrdinalIgnoreCase)).OrderBy(c => c.SubCode);

    public IResult GetMemberCardList(string mcode)
    {
        lock (data.Sync)
            return Results.Json(CardsOf(mcode?.Trim()).Select(c => new
            {
                c.CardCode, c.SubCode, c.Name, c.Relation, Balance = c.Balance.ToString("0.00", Inv), c.MCode,
            }).ToList());
    }

    /// <summary>
    /// The card's entries from FromDate to ToDate (yyyy-MM-dd), oldest first. Amount is signed (a debit is
    /// negative) and Balance is the card's balance after the entry, counting every entry before the range too,
    /// so the last row's Balance is the card's balance on ToDate.
    /// </summary>
    public IResult GetMemberCardLedger(string cardcode, string from, string to)
    {
        lock (data.Sync)
        {
            var c = data.FindCard(cardcode);
            if (c == null || !TryDay(from, "yyyy-MM-dd", out var f) || !TryDay(to, "yyyy-MM-dd", out var t))
                return Results.Json(new List<object>());
            double balance = 0;
            int priority = 0;
            var rows = new List<object>();
            foreach (var e in c.Ledger.OrderBy(CardDay))
            {
                balance = Math.Round(balance + e.CrAmount - e.DrAmount, 2);
                priority++;
                var day = CardDay(e);
                if (day >= f && day <= t)
                    rows.Add(new
                    {
                        c.CardCode, TransDate = day.ToString("dd-MMM-yyyy", Inv), e.TransNo, e.Remarks, e.DrAmount, e.CrAmount,
                        Amount = e.CrAmount - e.DrAmount, Balance = balance, Priority = priority,
                    });
            }
            return Results.Json(rows);
        }
    }

    /// <summary>The account ledger from FromDate to ToDate; BALANCE runs from the first voucher (positive: owed by the member).</summary>
    public IResult GetMemberLedgerByDate(string mcode, string from, string to)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null || !TryDay(from, "yyyy-MM-dd", out var f) || !TryDay(to, "yyyy-MM-dd", out var t))
                return Results.Json(new List<object>());
            return Results.Json(LedgerOf(m.MCode).Select((x, i) => (x.V, x.Balance, Id: i + 1))
                .Where(x => x.V.On.Date >= f && x.V.On.Date <= t)
                .Select(x => new
                {
                    AUTOID = x.Id, VOUCHERNO = x.V.VoucherNo, VOUCHERDATE = x.V.On, DESCRIPTION = x.V.Description, SLCODE = m.MCode,
                    DRAMOUNT = x.V.DrAmount, CRAMOUNT = x.V.CrAmount, BALANCE = x.Balance, MNAME = m.Name, FROMDATE = f, TODATE = t,
                    MonthBillUrl = "", ModeOfPayment = x.V.PayMode, BillType = x.V.Type,
                }).ToList());
        }
    }

    /// <summary>Every transaction of the member between the dates: account vouchers and the entries of all the member's cards.</summary>
    public IResult GetMemberAllTransByDate(string mcode, string from, string to)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null || !TryDay(from, "yyyy-MM-dd", out var f) || !TryDay(to, "yyyy-MM-dd", out var t))
                return Results.Json(new List<object>());
            return Results.Json(AllTrans(m).Where(x => x.Date.Date >= f && x.Date.Date <= t)
                .Select((x, i) => new
                {
                    ROWID = i + 1, VOUCHERNO = x.No, VOUCHERDATE = x.Date, DESCRIPTION = x.Desc, SLCODE = m.MCode, DRAMOUNT = x.Dr, CRAMOUNT = x.Cr,
                    ACCOUNTCODE = x.Account, PAYMENTMODE = x.Mode, TRANSTYPE = x.Type,
                }).ToList());
        }
    }

    /// <summary>Every transaction of the member, oldest first: account vouchers and the entries of all the member's cards.</summary>
    IEnumerable<(DateTime Date, string No, string Desc, double Dr, double Cr, string Account, string Mode, string Type)> AllTrans(Member m)
    {
        var account = Vouchers.Where(v => v.MCode == m.MCode).Select(v => (Date: v.On, No: v.VoucherNo, Desc: v.Description,
            Dr: v.DrAmount, Cr: v.CrAmount, Account: m.MCode, Mode: v.PayMode, Type: v.Type));
        var cards = CardsOf(m.MCode).SelectMany(c => c.Ledger.Select(e => (Date: CardDay(e), No: e.TransNo, Desc: e.Remarks,
            Dr: e.DrAmount, Cr: e.CrAmount, Account: c.CardCode, Mode: "SMART CARD",
            Type: FindBill(e.TransNo)?.Type ?? (e.CrAmount > 0 ? "CARD RECHARGE" : "OTHER"))));
        return account.Concat(cards).OrderBy(x => x.Date);
    }

    static string DrCr(double dr, double cr) => dr > 0 ? $"Dr {dr.ToString("0.00", Inv)}" : $"Cr {cr.ToString("0.00", Inv)}";

    /// <summary>The payment history page: every transaction of the signed-in member (as GetMemberAllTransByDate gives them).</summary>
    public IResult TransHistory(Member m)
    {
        if (m == null)
            return WebPages.Html("Payment History", WebPages.SignInAgain);
        lock (data.Sync)
            return WebPages.Html("Payment History", AllTrans(m).Select(x => $"{DayText.Show(x.Date)}  {x.No}  {x.Desc}  {DrCr(x.Dr, x.Cr)}  ({x.Account}, {x.Mode})")
                .Prepend($"Member {m.MCode} ({m.Name})").ToList());
    }

    /// <summary>The smart card page: each of the signed-in member's cards with its balance and its entries.</summary>
    public IResult SmartCardPage(Member m)
    {
        if (m == null)
            return WebPages.Html("Smart Card", WebPages.SignInAgain);
        lock (data.Sync)
            return WebPages.Html("Smart Card", CardsOf(m.MCode).SelectMany(c => c.Ledger.Select(e => $"{DayText.Show(CardDay(e))}  {e.TransNo}  {e.Remarks}  {DrCr(e.DrAmount, e.CrAmount)}")
                .Prepend($"Card {c.CardCode} ({c.Name}): balance Rs. {c.Balance.ToString("0.00", Inv)}")).ToList());
    }

    /// <summary>The ledger page: the member's account ledger (as GetMemberLedgerByDate gives it) and a Pay button for the outstanding.</summary>
    public IResult LedgerPage(Member m, Payment payment)
    {
        if (m == null)
            return WebPages.Html("Ledger & Payments", WebPages.SignInAgain);
        lock (data.Sync)
        {
            var owed = Outstanding(m.MCode);
            if (payment != null && owed > 0)
                return Receive(m, owed, payment);
            return WebPages.Html("Ledger & Payments", LedgerOf(m.MCode)
                .Select(x => $"{DayText.Show(x.V.On)}  {x.V.VoucherNo}  {x.V.Description}  {DrCr(x.V.DrAmount, x.V.CrAmount)}  Balance {x.Balance.ToString("0.00", Inv)}")
                .Prepend($"Member {m.MCode} ({m.Name})").Append($"Outstanding Rs. {owed.ToString("0.00", Inv)}").ToList(), owed > 0 ? new[] { "Pay" } : null);
        }
    }

    /// <summary>
    /// The lines of the member's bill billno (on the account or on one of the member's cards); a voucher or
    /// card entry that is no bill (a receipt, a recharge) gives one line of its own. Any bill type (POS BILL,
    /// OPL, GUEST ENTRY, SUBSCRIPTION) is found by its number.
    /// </summary>
    public IResult GetBillDetail(string billno, string mcode)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            var v = m == null ? null : Vouchers.FirstOrDefault(x => x.MCode == m.MCode && string.Equals(x.VoucherNo, billno?.Trim(), StringComparison.OrdinalIgnoreCase));
            var e = m == null || v != null ? null : CardsOf(m.MCode).SelectMany(c => c.Ledger)
                .FirstOrDefault(x => string.Equals(x.TransNo, billno?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (v == null && e == null)
                return Results.Json(new List<object>());
            if (FindBill(billno) is Bill b)
                return Results.Json(b.Lines.Select(l => new
                {
                    BILLDETAILS = $"{b.BillNo} {b.Outlet}", DESC = l.Desc, UOM = l.Uom ?? "", QTY = l.Qty, AMOUNT = l.Amount, UDF1 = b.Outlet, UDF2 = b.Type,
                }).ToList());
            return Results.Json(new[]
            {
                new { BILLDETAILS = billno, DESC = v != null ? v.Description : e.Remarks, UOM = "", QTY = 1.0, AMOUNT = v != null ? v.DrAmount + v.CrAmount : e.DrAmount + e.CrAmount, UDF1 = "", UDF2 = "" },
            });
        }
    }

    /// <summary>
    /// This month's part of the account ledger (balances running from the first voucher), the member's minimum
    /// usage charge, and this month's usage: the bills charged to the account since the month began.
    /// </summary>
    public IResult GetMemberCurrentUsages(string mcode)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null)
                return Results.NotFound();
            var start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var rows = LedgerOf(m.MCode).Where(x => x.V.On >= start).ToList();
            var muc = Muc.FirstOrDefault(x => x.MCode == m.MCode);
            return Results.Json(new
            {
                muc = muc == null ? null : new { muc.MucDesc, muc.Amount },
                cud = new
                {
                    UsageType = $"Usage {start.ToString("MMM-yyyy", Inv)}",
                    Usage_Amount = Math.Round(rows.Where(x => x.V.Type is "POS BILL" or "GUEST ENTRY").Sum(x => x.V.DrAmount), 2),
                },
                curledger = rows.Select(x => new
                {
                    VOUCHERNO = x.V.VoucherNo, VOUCHERDATE = x.V.On, DESCRIPTION = x.V.Description,
                    DRAMOUNT = x.V.DrAmount, CRAMOUNT = x.V.CrAmount, BALANCE = x.Balance,
                }).ToList(),
            });
        }
    }

    /// <summary>The member's status, the card's balance and the account's outstanding (positive: owed).</summary>
    public IResult GetMemberInfo(string mcode, string cardcode)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null)
                return Results.NotFound();
            var card = data.FindCard(cardcode);
            return Results.Json(new
            {
                CurrentStatus = m.Status,
                SmartBal = card != null && card.MCode == m.MCode ? Math.Round(card.Balance, 2) : 0,
                OutStanding = Outstanding(m.MCode),
            });
        }
    }

    public IResult GetBillMonths()
    {
        lock (data.Sync)
            return Results.Json(BillMonths.Select(b => new { MonthName = b.ToString("MMM-yyyy", Inv) }).ToList());
    }

    /// <summary>
    /// The address of the member's bill for monthyear ("MMM-yyyy"): billtype "SUB" the statement, "DET" the
    /// usage detail, "ALL" both. The address works while the server runs (the bill viewer sends no credentials).
    /// </summary>
    public IResult GetBillLink(string mcode, string monthyear, string billtype, string baseUrl)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null || !TryDay(monthyear, "MMM-yyyy", out var month) || billtype is not ("SUB" or "DET" or "ALL"))
                return Results.Json(new KeyDesc("1", ""));
            var key = (m.MCode, month, billtype);
            var token = BillLinks.FirstOrDefault(x => x.Value == key).Key;
            if (token == null)
                BillLinks[token = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant()] = key;
            return Results.Json(new KeyDesc("0", $"{baseUrl}/Bills/{token}.pdf"));
        }
    }

    /// <summary>billdate "dd-MMM-yyyy": the account balance at the end of that month less what was paid after it (never below 0).</summary>
    public IResult GetCurrentMonthBillDues(string mcode, string billdate)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null || !TryDay(billdate, "dd-MMM-yyyy", out var day))
                return Results.NotFound();
            var end = new DateTime(day.Year, day.Month, 1).AddMonths(1);
            var ledger = LedgerOf(m.MCode);
            var owed = ledger.LastOrDefault(x => x.V.On < end).Balance - ledger.Where(x => x.V.On >= end).Sum(x => x.V.CrAmount);
            return Results.Json(new { Outstanding = Math.Max(0, Math.Round(owed, 2)) });
        }
    }

    /// <summary>The bill behind a link, made from the member's ledgers; none when the member had no bill that month.</summary>
    public IResult GetBillPdf(string file)
    {
        lock (data.Sync)
        {
            if (!BillLinks.TryGetValue(Path.GetFileNameWithoutExtension(file), out var link))
                return Results.NotFound();
            var m = data.FindMemberByCode(link.MCode);
            DateTime start = link.Month, end = link.Month.AddMonths(1);
            var ledger = LedgerOf(m.MCode);
            if (!ledger.Any(x => x.V.Type == "SUBSCRIPTION" && x.V.On >= start && x.V.On < end))
                return Results.NotFound();
            string Amt(double a) => a.ToString("0.00", Inv);
            var lines = new List<string> { $"Member: {m.MCode}  {m.Name}", $"Bill month: {start.ToString("MMMM yyyy", Inv)}", "" };
            if (link.Type != "DET")
            {
                double opening = ledger.LastOrDefault(x => x.V.On < start).Balance;
                lines.Add("STATEMENT");
                lines.Add($"Opening balance: Rs. {Amt(Math.Abs(opening))} {(opening > 0 ? "Dr" : "Cr")}");
                foreach (var x in ledger.Where(x => x.V.On >= start && x.V.On < end))
                    lines.Add($"{x.V.On.ToString("dd-MMM-yyyy", Inv)}   {x.V.VoucherNo}   {x.V.Description}   " +
                        (x.V.DrAmount > 0 ? $"Dr {Amt(x.V.DrAmount)}" : $"Cr {Amt(x.V.CrAmount)}"));
                double closing = ledger.LastOrDefault(x => x.V.On < end).Balance;
                lines.Add($"Closing balance: Rs. {Amt(Math.Abs(closing))} {(closing > 0 ? "Dr" : "Cr")}");
                var sub = FindBill(ledger.Last(x => x.V.Type == "SUBSCRIPTION" && x.V.On >= start && x.V.On < end).V.VoucherNo);
                lines.Add("Subscription charges:");
                lines.AddRange(sub.Lines.Select(l => $"      {l.Desc}   {Amt(l.Amount)}"));
                lines.Add("");
            }
            if (link.Type != "SUB")
            {
                lines.Add("USAGE DETAIL");
                var used = Vouchers.Where(v => v.MCode == m.MCode && v.Type != "SUBSCRIPTION" && v.On >= start && v.On < end).Select(v => (v.On, v.VoucherNo, Mode: v.PayMode))
                    .Concat(CardsOf(m.MCode).SelectMany(c => c.Ledger.Select(e => (On: CardDay(e), VoucherNo: e.TransNo, Mode: $"SMART CARD {c.CardCode}"))))
                    .Where(x => x.On >= start && x.On < end && FindBill(x.VoucherNo) != null).OrderBy(x => x.On).ToList();
                foreach (var u in used)
                {
                    var b = FindBill(u.VoucherNo);
                    lines.Add($"{u.On.ToString("dd-MMM-yyyy", Inv)}   {b.BillNo}   {b.Outlet}   ({u.Mode})");
                    lines.AddRange(b.Lines.Select(l => $"      {l.Desc}   {l.Qty} {l.Uom}   {Amt(l.Amount)}"));
                    lines.Add($"      Bill total: Rs. {Amt(b.Total)}");
                }
                if (used.Count == 0)
                    lines.Add("No usage in this month.");
                lines.Add($"Total usage: Rs. {Amt(used.Sum(u => FindBill(u.VoucherNo).Total))}");
            }
            return Results.File(Pdf.Write($"Monthly bill {start.ToString("MMM-yyyy", Inv)}", lines), "application/pdf");
        }
    }

    /// <summary>The app's encrypted parameter in plain text (CryptoClass.encrypt with one of the app's key pairs), or null.</summary>
    public static string Decrypt(string value)
    {
        foreach (var (key, iv) in AppKeys)
            try
            {
                using var aes = Aes.Create();
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                // Strict UTF-8: a wrong key's bytes are refused rather than read as text.
                return new UTF8Encoding(false, true).GetString(aes.DecryptCbc(Convert.FromBase64String(value ?? ""), MD5.HashData(Encoding.UTF8.GetBytes(iv))));
            }
            catch (Exception ex) when (ex is CryptographicException or FormatException or ArgumentException)
            {
            }
        return null;
    }

    static IResult Page(string title, string body, bool form = false) => form ? WebPages.Html(title, body, "Pay") : WebPages.Html(title, body);

    /// <summary>
    /// The recharge page: GET (no payment) shows the card, member and amount with a Pay button; POST (the button)
    /// pays through payment, which credits the card with a recharge entry when approved.
    /// </summary>
    public IResult Recharge(string zx, string zc, string xa, Payment payment)
    {
        lock (data.Sync)
        {
            var card = data.FindCard(Decrypt(zx));
            var mcode = Decrypt(zc);
            if (card == null || !string.Equals(card.MCode, mcode, StringComparison.OrdinalIgnoreCase)
                || !double.TryParse(Decrypt(xa), NumberStyles.Number, Inv, out var amount) || amount <= 0)
                return Page("Smart Card Recharge", "Invalid recharge request.");
            if (payment == null)
                return Page("Smart Card Recharge", $"Card {card.CardCode} ({card.Name}), amount Rs. {amount:0.00}", true);
            return payment.Pay("Smart Card Recharge", amount, () =>
            {
                card.Ledger.Add(new CardEntry
                {
                    TransDate = DateTime.Today.ToString("yyyy-MM-dd", Inv), TransNo = $"RC-{data.Cards.Sum(c => c.Ledger.Count) + 1}",
                    Remarks = "Card recharge", CrAmount = amount,
                });
                return $"Rs. {amount:0.00} added to card {card.CardCode}. Balance Rs. {card.Balance:0.00}";
            });
        }
    }

    /// <summary>The outstanding-payment page: GET (no payment) shows the member and amount; POST pays through payment.</summary>
    public IResult PayOutstanding(string zx, string zc, Payment payment)
    {
        lock (data.Sync)
        {
            // The bill page sends "mcode@tag", the ledger page the plain code.
            var m = data.FindMemberByCode(Decrypt(zx)?.Split('@')[0]);
            if (m == null || !double.TryParse(Decrypt(zc), NumberStyles.Number, Inv, out var amount) || amount <= 0)
                return Page("Ledger & Payments", "Invalid payment request.");
            return Receive(m, amount, payment);
        }
    }

    /// <summary>Without a payment, the member and amount with a Pay button; with one, the receipt is recorded on the account when it is approved.</summary>
    IResult Receive(Member m, double amount, Payment payment)
    {
        if (payment == null)
            return Page("Ledger & Payments", $"Member {m.MCode} ({m.Name}), amount Rs. {amount:0.00}, outstanding Rs. {Outstanding(m.MCode):0.00}", true);
        return payment.Pay("Ledger & Payments", amount, () =>
        {
            Vouchers.Add(new Voucher
            {
                MCode = m.MCode, VoucherNo = $"RCPT-{Vouchers.Count + 1}", On = SeedDate.Parse("today"), Type = "RECEIPT", PayMode = "ONLINE",
                Description = "Online payment received", CrAmount = amount,
            });
            return $"Rs. {amount:0.00} received. Outstanding Rs. {Outstanding(m.MCode):0.00}";
        });
    }
}

public class AccountsSeed
{
    public int BillMonths { get; set; }
    public List<Subscription> Subscriptions { get; set; }
    public List<Voucher> Vouchers { get; set; }
    public List<Bill> Bills { get; set; }
    public List<SeedCardEntry> CardEntries { get; set; }
    public List<Muc> Muc { get; set; }
}

/// <summary>A member's monthly charges, billed at each month's end.</summary>
public class Subscription
{
    public string MCode { get; set; }
    public List<BillLine> Lines { get; set; }
}

/// <summary>
/// An entry of a member's account ledger. Type: POS BILL, GUEST ENTRY, SUBSCRIPTION, RECEIPT, OPENING;
/// a voucher with a bill of its number is debited the bill's total.
/// </summary>
public class Voucher
{
    public string MCode { get; set; }
    public string VoucherNo { get; set; }
    /// <summary>The seed's date (SeedDate); On is the date it stands for.</summary>
    public string Date { get; set; }
    public DateTime On { get; set; }
    public string Type { get; set; }
    public string PayMode { get; set; }
    public string Description { get; set; }
    public double DrAmount { get; set; }
    public double CrAmount { get; set; }
}

/// <summary>A bill's lines, for a voucher or a card entry of the same number. Type as the all-transactions list shows it.</summary>
public class Bill
{
    public string BillNo { get; set; }
    public string Outlet { get; set; }
    public string Type { get; set; } = "POS BILL";
    public List<BillLine> Lines { get; set; } = new();
    public double Total => Math.Round(Lines.Sum(l => l.Amount), 2);
}

public class BillLine
{
    public string Desc { get; set; }
    public string Uom { get; set; }
    public double Qty { get; set; }
    public double Amount { get; set; }
}

/// <summary>A card entry of the seed: added to the card's ledger at start, its date a SeedDate.</summary>
public class SeedCardEntry : CardEntry
{
    public string CardCode { get; set; }
}

/// <summary>A member's minimum usage charge.</summary>
public class Muc
{
    public string MCode { get; set; }
    public string MucDesc { get; set; }
    public double Amount { get; set; }
}
