// Stand-in for the club's back-end server: the food area (order setup, outlets, menus, items with prices, taxes and
// promotions, delivery addresses and charges, placing, changing, cancelling and rating food orders, and the online order's
// payment page, which pays through Payment).
using System.Globalization;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The /api/club food calls. Seed section "food" (FoodSeed): setup, takeaway location, locations with their
/// tables, outlets, tax groups, items, promotions, modifiers, payment modes, member credit, delivery areas,
/// addresses, events, sessions, menu images and past orders. The server prices and taxes every order from
/// its own items; a smart-card payment debits the card's ledger in ClubData, a refund credits it back.
/// </summary>
public class Food
{
    /// <summary>The tax levels in the order they cascade: each is charged on the rate plus every earlier level.</summary>
    static readonly string[] TaxLevels = { "0", "0A", "0B", "1", "1A", "1B", "2", "2A", "2B" };
    /// <summary>Statuses after which an order can be rated.</summary>
    static readonly string[] DoneStatuses = { "Delivered", "Served", "Completed" };

    readonly ClubData data;
    readonly IServiceProvider services;
    readonly FoodSeed seed;
    public List<Order> Orders { get; }
    /// <summary>Orders to be paid online: kept until the payment page confirms them.</summary>
    public List<Order> PendingOnline { get; } = new();
    int nextOrderNo, nextTempNo = 1, nextAddressId;

    public Food(ClubData data, IServiceProvider services)
    {
        this.data = data;
        this.services = services;
        seed = data.Section<FoodSeed>("food") ?? new FoodSeed();
        Orders = seed.Orders ?? new();
        nextOrderNo = Orders.Select(o => o.OrderNo).DefaultIfEmpty(1000).Max() + 1;
        nextAddressId = seed.Addresses.Select(a => a.AutoId).DefaultIfEmpty(0).Max() + 1;
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/club/GetFoodOrderSetup", (Food f) => Results.Json(f.seed.Setup));
        app.MapPost("/api/club/GetTakeawayLoc", (Food f) => f.GetTakeawayLoc());
        app.MapPost("/api/club/GetServerDate", () => Results.Json(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified)));
        app.MapPost("/api/club/GetAccordionFoodOrderPos", (Food f, JsonObject a) => f.GetOutlets(a.Str("loccode")));
        app.MapPost("/api/club/GetAccordionFoodMenuItems", (Food f, JsonObject a) => f.GetMenuItems(a.Str("poscode")));
        app.MapPost("/api/club/GetItemFiltersLoc", (Food f, JsonObject a) => f.GetItemFilters(a.Str("loccode")));
        app.MapPost("/api/club/GetFoodItemListLoc", (Food f, JsonObject a) => f.GetItemList(a.Obj<List<KeyDesc>>("kdd")));
        app.MapPost("/api/club/getItemTaxDet", (Food f, JsonObject a) => f.GetItemTax(a.Str("itemcode"), a.Str("poscode"), a.Str("uom")));
        app.MapPost("/api/club/getModifiers", (Food f, JsonObject a) => f.GetModifiers(a.Str("modifiertype")));
        app.MapPost("/api/club/getWebPaymentModeAll", (Food f) => Results.Json(f.seed.PaymentModes));
        app.MapPost("/api/club/GetMemberDetail", (Food f, JsonObject a) => f.GetMemberDetail(a.Str("mcode"), a.Str("cardcode")));
        app.MapPost("/api/club/GetFoodDeliveryCharges", (Food f, JsonObject a) => f.GetDeliveryCharge(a.Str("pincode"), Num(a, "billamt")));
        app.MapPost("/api/club/getMemberDeliveryAddressList", (Food f, JsonObject a) => f.GetAddresses(a.Str("mcode")));
        app.MapPost("/api/club/AddMemberDeliveryAddress", (Food f, JsonObject a) => f.SaveAddress(a.Obj<Address>("tp")));
        app.MapPost("/api/club/VoidMemberDeliveryAddress", (Food f, JsonObject a) => f.VoidAddress(a.Int("id"), a.Str("userid")));
        app.MapPost("/api/club/PlaceFooOrderPaymentLoc", (Food f, JsonObject a) => f.PlaceOrder(a.Obj<List<OrderRow>>("OrderedItems"), false));
        app.MapPost("/api/club/PlaceFooOrder_TempLoc", (Food f, JsonObject a) => f.PlaceOrder(a.Obj<List<OrderRow>>("OrderedItems"), true));
        app.MapPost("/api/club/getMemPrevOrderViewLoc", (Food f, JsonObject a) => f.GetOrders(a.Str("mcode")));
        app.MapPost("/api/club/getFoodOrderDetailLoc", (Food f, JsonObject a) => f.GetOrderDetail(a.Int("orderno")));
        app.MapPost("/api/club/CancelFooOrderLoc", (Food f, JsonObject a) => f.CancelOrder(a.Int("orderno"), a.Str("mcode"), a.Str("reason")));
        app.MapPost("/api/club/UpdateFooOrderLoc", (Food f, JsonObject a) => f.UpdateOrder(a.Obj<List<OrderRow>>("OrderedItems")));
        app.MapPost("/api/club/SendFeedback", (Food f, JsonObject a) => f.SendFeedback(a.Int("orderno"), a.Int("feedbackrating"), a.Str("feedbacktext")));
        app.MapPost("/api/club/GetFoodOrderEvents", (Food f) => f.GetEvents());
        app.MapPost("/api/club/GetOnlineFoodMenuSessions", (Food f) => f.GetSessions());
        app.MapPost("/api/club/GetClubFoodMenuListFull", (Food f) => Results.Json(f.seed.MenuImages));
        app.MapGet("/Mobile/FoodOrderPayment/Index", (Food f, string zm, string zo) => f.PayOnline(zm, zo, null));
        app.MapPost("/Mobile/FoodOrderPayment/Index", (Food f, Payment p, string zm, string zo) => f.PayOnline(zm, zo, p));
    }

    static double Num(JsonObject a, string name) =>
        double.TryParse(a.Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

    static bool Is(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

    static string Money(double d) => d.ToString("0.00", CultureInfo.InvariantCulture);

    Location FindLocation(string loccode) => seed.Locations.FirstOrDefault(l => Is(l.LocCode, loccode));

    Outlet FindOutlet(string poscode) => seed.Outlets.FirstOrDefault(o => Is(o.PosCode, poscode));

    /// <summary>Items of the outlets that serve the location.</summary>
    IEnumerable<Item> ItemsOf(string loccode) =>
        seed.Items.Where(i => FindOutlet(i.PosCode)?.Locations.Any(l => Is(l, loccode)) == true);

    Promotion PromoOf(Item item) => seed.Promotions.FirstOrDefault(p => Is(p.ItemId, item.Id));

    // ---- Dashboard, outlets and items ----

    public IResult GetTakeawayLoc()
    {
        var loc = FindLocation(seed.TakeawayLoc);
        return loc == null ? Results.NotFound() : Results.Json(new { loc.LocCode, loc.LocName });
    }

    public IResult GetOutlets(string loccode) =>
        Results.Json(seed.Outlets.Where(o => o.Locations.Any(l => Is(l, loccode)))
            .Select(o => new { o.PosCode, o.PosDesc, o.PosImage, o.Timing, o.MenuId, IsSelected = false }));

    public IResult GetMenuItems(string poscode) =>
        Results.Json(seed.Items.Where(i => Is(i.PosCode, poscode)).Select(ToProduct));

    /// <summary>The location's filters: its outlets ("POS"), veg / non-veg ("FOOD PREFERENCE") and item groups ("ITEM GROUP").</summary>
    public IResult GetItemFilters(string loccode)
    {
        var items = ItemsOf(loccode).ToList();
        var filters = seed.Outlets.Where(o => o.Locations.Any(l => Is(l, loccode))).Select(o => Filter("POS", o.PosCode)).ToList();
        if (items.Any(i => i.Veg))
            filters.Add(Filter("FOOD PREFERENCE", "V"));
        if (items.Any(i => !i.Veg))
            filters.Add(Filter("FOOD PREFERENCE", "N"));
        filters.AddRange(items.Select(i => i.ItemGroup).Distinct().Select(g => Filter("ITEM GROUP", g)));
        return Results.Json(filters);
    }

    /// <summary>A filter as the app's ItemFilterModel; veg and non-veg come chosen, as the item page's switches start on.</summary>
    static object Filter(string type, string code) => new { FILTERTYPE = type, FILTERCODE = code, IsSelected = type == "FOOD PREFERENCE" };

    /// <summary>
    /// One page of the location's items: a filter type given several times matches any of its codes, different
    /// types must all match; term searches name, description and group.
    /// </summary>
    public IResult GetItemList(List<KeyDesc> kdd)
    {
        kdd ??= new();
        string Value(string key) => kdd.FirstOrDefault(k => Is(k.DataKey, key))?.DataDet;
        List<string> Codes(string key) => kdd.Where(k => Is(k.DataKey, key)).Select(k => k.DataDet?.Trim()).ToList();

        int.TryParse(Value("pagesize"), out var size);
        int.TryParse(Value("pageindex"), out var index);
        size = size <= 0 ? 10 : size;
        index = index <= 0 ? 1 : index;
        var term = Value("term")?.Trim() ?? "";
        var pos = Codes("POS");
        var prefs = Codes("FOOD PREFERENCE");
        var groups = Codes("ITEM GROUP");

        var found = ItemsOf(Value("loccode"))
            .Where(i => pos.Count == 0 || pos.Any(p => Is(p, i.PosCode)))
            .Where(i => prefs.Count == 0 || prefs.Any(p => Is(p, i.Veg ? "V" : "N")))
            .Where(i => groups.Count == 0 || groups.Any(g => Is(g, i.ItemGroup)))
            .Where(i => term == "" || new[] { i.Name, i.Description, i.ItemGroup }.Any(t => t?.Contains(term, StringComparison.OrdinalIgnoreCase) == true))
            .ToList();
        return Results.Json(new { items = found.Skip((index - 1) * size).Take(size).Select(ToProduct), dataCnt = found.Count });
    }

    object ToProduct(Item i)
    {
        var p = PromoOf(i);
        return new
        {
            i.Id, i.Name, i.Uom, ItemPosCode = i.PosCode, i.ItemGroup, i.Description, i.Summary, i.ItemImage,
            IsVeg = i.Veg, IsNonVeg = !i.Veg, HasServeTime = !string.IsNullOrEmpty(i.ServingTime), i.ServingTime, i.MaxQty,
            ActualPrice = i.Rate, DiscountPrice = i.Rate, DiscountPercent = 0, TotalQuantity = 0,
            HasPromotion = p != null, p?.PromoType, p?.PromoCode, PromoOnQty = p?.PromoOnQty ?? 0,
            PromoDiscPercent = p?.PromoDiscPercent ?? 0, PromoLessPrice = p?.PromoLessPrice ?? 0, p?.PromoImageFile, p?.PromoDescText,
        };
    }

    /// <summary>The item's taxes on one unit at its rate, in cascade order.</summary>
    public IResult GetItemTax(string itemcode, string poscode, string uom)
    {
        var item = seed.Items.FirstOrDefault(i => Is(i.Id, itemcode) && Is(i.PosCode, poscode) && Is(i.Uom, uom));
        if (item == null)
            return Results.NotFound();
        var rows = TaxRows(item, item.Rate);
        UnitTax(rows);
        return Results.Json(rows);
    }

    List<TaxRow> TaxRows(Item item, double rate) =>
        (seed.TaxGroups.GetValueOrDefault(item.TaxGroup ?? "") ?? new())
            .Select(t => new TaxRow { Rate = rate, TaxCode = t.TaxCode, TaxOn = t.TaxOn, TaxPercentage = t.TaxPercentage }).ToList();

    /// <summary>
    /// The tax on one unit, each row's TaxAmount set on the way: a level is charged on the rate plus the levels
    /// before it of the same tax code; "CIGCESS" is a flat amount.
    /// </summary>
    static double UnitTax(List<TaxRow> rows)
    {
        double amount = 0;
        var levels = new double[TaxLevels.Length];
        string lastCode = "";
        foreach (var r in rows)
        {
            if (r.TaxCode != lastCode)
            {
                lastCode = r.TaxCode;
                Array.Clear(levels);
            }
            if (Is(r.TaxCode, "CIGCESS"))
            {
                r.TaxAmount = r.TaxPercentage;
                amount += r.TaxAmount;
                continue;
            }
            var k = Array.IndexOf(TaxLevels, r.TaxOn);
            if (k < 0)
                continue;
            r.TaxAmount = (r.Rate + levels.Take(k).Sum()) * r.TaxPercentage / 100;
            levels[k] += r.TaxAmount;
            amount += r.TaxAmount;
        }
        return Math.Round(amount, 2);
    }

    public IResult GetModifiers(string type) =>
        Results.Json((seed.Modifiers.GetValueOrDefault(type?.Trim() ?? "") ?? new()).Select(m => new KeyDesc(type, m)));

    public IResult GetEvents()
    {
        var today = DateTime.Today;
        return Results.Json(seed.Events.Where(e => e.InDays >= 0)
            .Select(e => new { e.EventId, EventName = $"{e.EventName} ({today.AddDays(e.InDays):dd-MMM-yyyy})" }));
    }

    /// <summary>The meal sessions; the one being served now is ActiveYn "Y".</summary>
    public IResult GetSessions()
    {
        var now = DateTime.Now.TimeOfDay;
        return Results.Json(seed.Sessions.Select(s => new
        {
            s.SessionId, s.SessionName,
            Timings = $"{DateTime.Today.Add(s.From):hh:mm tt} - {DateTime.Today.Add(s.To):hh:mm tt}",
            ActiveYn = now >= s.From && now <= s.To ? "Y" : "N",
        }));
    }

    // ---- Member balances ----

    Credit CreditOf(string mcode) =>
        seed.Credit.FirstOrDefault(c => Is(c.MCode, mcode)) ?? new Credit { MCode = mcode, CreditAllowedYn = "N", CheckCreditLimitYn = "Y", AllowZeroSmartBal = "N" };

    /// <summary>What the member's food orders on credit (not cancelled) have used.</summary>
    public double CreditUsed(string mcode)
    {
        lock (data.Sync)
            return Math.Round(Orders.Where(o => Is(o.MCode, mcode) && Is(o.PaymentMode, "CREDIT") && o.OrderStatus != "Cancelled").Sum(o => o.Total), 2);
    }

    /// <summary>The credit limit less what the member's food orders and table bookings on credit have used.</summary>
    double CreditBalance(Credit c) =>
        Math.Round(c.CreditLimit - CreditUsed(c.MCode) - (services.GetService<Tables>()?.CreditUsed(c.MCode) ?? 0), 2);

    /// <summary>The member's credit and the smart card's balance; an empty answer when the card is not the member's.</summary>
    public IResult GetMemberDetail(string mcode, string cardcode)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            var card = data.FindCard(cardcode);
            if (m == null || card == null || !Is(card.MCode, m.MCode))
                return Results.Json(new { });
            var c = CreditOf(m.MCode);
            return Results.Json(new
            {
                card.CardCode, Mname = m.Name, c.CreditAllowedYn, c.CheckCreditLimitYn, CreditBal = CreditBalance(c),
                c.AllowZeroSmartBal, SmartBal = Math.Round(card.Balance, 2),
            });
        }
    }

    // ---- Delivery ----

    DeliveryArea AreaOf(string pincode) => seed.DeliveryAreas.FirstOrDefault(d => Is(d.PinCode, pincode));

    /// <summary>The charge of the last slab the bill reaches; 0 where the club does not deliver.</summary>
    static double ChargeOf(DeliveryArea area, double billamt) =>
        area?.Charges.Where(s => billamt >= s.FromAmount).OrderBy(s => s.FromAmount).LastOrDefault()?.Charge ?? 0;

    public IResult GetDeliveryCharge(string pincode, double billamt) =>
        Results.Json(new { DeliveryCharge = ChargeOf(AreaOf(pincode), billamt) });

    public IResult GetAddresses(string mcode)
    {
        lock (data.Sync)
            return Results.Json(seed.Addresses.Where(a => Is(a.UserId, mcode) && !Is(a.Void, "Y")).ToList());
    }

    /// <summary>Adds an address (AutoId 0) or changes one of the member's own; only one stays the default.</summary>
    public IResult SaveAddress(Address tp)
    {
        if (tp == null)
            return Results.BadRequest();
        lock (data.Sync)
        {
            if (data.FindMemberByCode(tp.UserId) == null)
                return Results.Json(new KeyDesc("failed", "Member not found"));
            if (new[] { tp.FullName, tp.MobileNo1, tp.Address1, tp.City, tp.PinCode }.Any(string.IsNullOrWhiteSpace))
                return Results.Json(new KeyDesc("failed", "Name, mobile no., address, city and pin code are required"));
            Address saved;
            var added = tp.AutoId == 0;
            if (added)
            {
                saved = tp;
                saved.AutoId = nextAddressId++;
                seed.Addresses.Add(saved);
            }
            else
            {
                var old = seed.Addresses.FirstOrDefault(a => a.AutoId == tp.AutoId && Is(a.UserId, tp.UserId) && !Is(a.Void, "Y"));
                if (old == null)
                    return Results.Json(new KeyDesc("failed", "Address not found"));
                // The address keeps the member it belongs to and who added it.
                tp.UserId = old.UserId;
                tp.AddUserId = old.AddUserId;
                seed.Addresses[seed.Addresses.IndexOf(old)] = saved = tp;
            }
            saved.Void = "N";
            saved.IsDefault = Is(saved.IsDefault, "Y") ? "Y" : "N";
            if (saved.IsDefault == "Y")
                foreach (var a in seed.Addresses.Where(a => a != saved && Is(a.UserId, saved.UserId)))
                    a.IsDefault = "N";
            return Results.Json(new KeyDesc("success", added ? "Address added successfully" : "Address updated successfully"));
        }
    }

    public IResult VoidAddress(int id, string userid)
    {
        lock (data.Sync)
        {
            var a = seed.Addresses.FirstOrDefault(x => x.AutoId == id && Is(x.UserId, userid) && !Is(x.Void, "Y"));
            if (a == null)
                return Results.Json(new KeyDesc("failed", "Address not found"));
            a.Void = "Y";
            a.IsDefault = "N";
            return Results.Json(new KeyDesc("success", "Address deleted successfully"));
        }
    }

    // ---- Orders ----

    /// <summary>
    /// Checks and prices the cart sent (one row per line) and stores the order: paid from member credit or the
    /// smart card at once, or kept pending (temp) for the online payment page. The server's own prices, taxes,
    /// promotions and delivery charge make the total; the balance is checked against that total.
    /// </summary>
    public IResult PlaceOrder(List<OrderRow> rows, bool temp)
    {
        if (rows == null || rows.Count == 0)
            return Results.Json(new KeyDesc("Alert", "Your cart is empty!"));
        lock (data.Sync)
        {
            var first = rows[0];
            var m = data.FindMemberByCode(first.MemCode);
            if (m == null || !Is(m.Status, "Active"))
                return Results.Json(new KeyDesc("Not allowed", "Member is not active"));
            if (rows.Any(r => !Is(r.MemCode, first.MemCode) || !Is(r.LocCode, first.LocCode) || !Is(r.PaymentMode, first.PaymentMode) || !Is(r.AddressId, first.AddressId)))
                return Results.Json(new KeyDesc("Invalid order", "All lines of an order must be for one member, location, payment mode and address"));
            var loc = FindLocation(first.LocCode);
            if (loc == null)
                return Results.Json(new KeyDesc("Invalid location", "Your location is not valid!"));
            if (Is(first.OrderType, "In Campus") && !loc.Tables.Any(t => Is(t.TableNo, first.TableNo)))
                return Results.Json(new KeyDesc("Invalid table", $"Table {first.TableNo} is not a table of {loc.LocName}"));

            var order = new Order
            {
                MCode = m.MCode, CardCode = first.CardCode, LocCode = loc.LocCode, OrderType = first.OrderType,
                TableNo = Is(first.OrderType, "In Campus") ? first.TableNo : "", PaymentMode = first.PaymentMode?.Trim().ToUpperInvariant(),
                PickupTime = first.Expected_Pickup_Time ?? "", OrderDate = DateTime.Now, OrderStatus = "Placed", Reason = "",
            };
            foreach (var r in rows)
            {
                var item = seed.Items.FirstOrDefault(i => Is(i.Id, r.ItemCode) && Is(i.Uom, r.Uom) && Is(i.PosCode, r.ItemPosCode));
                if (item == null || FindOutlet(item.PosCode)?.Locations.Any(l => Is(l, loc.LocCode)) != true)
                    return Results.Json(new KeyDesc("Item not available", $"Item {r.ItemCode} is not served at {loc.LocName}"));
                var line = new OrderLine { ItemCode = item.Id, Uom = item.Uom, PosCode = item.PosCode, Qty = r.Qty, Modifier = r.Modifier ?? "" };
                var error = PriceLine(line, item);
                if (error != null)
                    return Results.Json(new KeyDesc("Invalid quantity", error));
                order.Lines.Add(line);
            }
            order.Total = Math.Round(order.Lines.Sum(l => l.Amount + l.TaxAmount), 2);

            if (!string.IsNullOrWhiteSpace(first.AddressId))
            {
                var address = seed.Addresses.FirstOrDefault(a => a.AutoId.ToString() == first.AddressId.Trim() && Is(a.UserId, m.MCode) && !Is(a.Void, "Y"));
                if (address == null)
                    return Results.Json(new KeyDesc("Invalid Address!", "Please select delivery address!"));
                var area = AreaOf(address.PinCode);
                order.DeliveryCharge = ChargeOf(area, order.Total);
                if (area == null || order.DeliveryCharge <= 0)
                    return Results.Json(new KeyDesc("Delivery not available", $"Food is not delivered to pin code {address.PinCode}"));
                order.AddressId = address.AutoId;
                order.DeliveryMinutes = area.DeliveryMinutes;
                order.Total = Math.Round(order.Total + order.DeliveryCharge, 2);
            }

            if (temp)
            {
                if (order.PaymentMode != "ONLINE")
                    return Results.Json(new KeyDesc("Invalid payment mode!", "Please select payment mode!"));
                order.OrderStatus = "Payment Pending";
                order.TempRef = $"TFO{nextTempNo++}";
                PendingOnline.Add(order);
                return Results.Json(new KeyDesc("success", order.TempRef));
            }

            var refusal = Charge(order, m, order.Total);
            if (refusal != null)
                return Results.Json(refusal);
            order.OrderNo = nextOrderNo++;
            if (order.PaymentMode == "SMART CARD")
                Debit(order, order.Total, $"Food order {order.OrderNo}");
            Orders.Add(order);
            return Results.Json(new KeyDesc("success", $"Your order no. {order.OrderNo} has been placed. Amount: {Money(order.Total)}"));
        }
    }

    /// <summary>
    /// The payment page of an order kept for online payment (the app's encrypted member code and order reference): GET
    /// (no payment) shows the order and its total with a Pay button; POST pays through payment, which places the
    /// order when approved.
    /// </summary>
    public IResult PayOnline(string zm, string zo, Payment payment)
    {
        lock (data.Sync)
        {
            var o = PendingOnline.FirstOrDefault(x => Is(x.TempRef, Accounts.Decrypt(zo)) && Is(x.MCode, Accounts.Decrypt(zm)));
            if (o == null)
                return WebPages.Html("Food Order", "Invalid payment request.");
            if (payment == null)
                return WebPages.Html("Food Order", o.Lines.Select(l => $"{l.Name} x {l.Qty}").Prepend($"Order {o.TempRef}, {FindLocation(o.LocCode)?.LocName}")
                    .Append($"Amount Rs. {Money(o.Total)}").ToList(), new[] { "Pay" });
            return payment.Pay("Food Order", o.Total, () =>
            {
                PendingOnline.Remove(o);
                (o.OrderNo, o.OrderStatus, o.OrderDate) = (nextOrderNo++, "Placed", DateTime.Now);
                Orders.Add(o);
                return $"Your order no. {o.OrderNo} has been placed. Amount: {Money(o.Total)}";
            });
        }
    }

    /// <summary>Prices a line from the item: the promotion applies from PromoOnQty on; tax is per unit, times the quantity.</summary>
    string PriceLine(OrderLine line, Item item)
    {
        if (line.Qty <= 0 || item.MaxQty > 0 && line.Qty > item.MaxQty)
            return $"{item.Name}: quantity must be 1 to {(item.MaxQty > 0 ? item.MaxQty : 99)}";
        var p = PromoOf(item);
        var rate = item.Rate;
        line.PromoCode = "";
        if (p != null && line.Qty >= p.PromoOnQty)
        {
            if (Is(p.PromoType, "0"))
                rate = item.Rate - Math.Round(item.Rate * p.PromoDiscPercent / 100, 2);
            else if (Is(p.PromoType, "F"))
                rate = p.PromoLessPrice;
            line.PromoCode = p.PromoCode;
        }
        line.Name = item.Name;
        line.Rate = rate;
        line.Amount = Math.Round(rate * line.Qty, 2);
        line.TaxAmount = Math.Round(UnitTax(TaxRows(item, rate)) * line.Qty, 2);
        return null;
    }

    /// <summary>Whether the member can pay amount for the order by its payment mode; null when they can.</summary>
    KeyDesc Charge(Order order, Member m, double amount)
    {
        var c = CreditOf(m.MCode);
        switch (order.PaymentMode)
        {
            case "CREDIT":
                if (!Is(c.CreditAllowedYn, "Y"))
                    return new KeyDesc("Credit Not Allowed!", "Payment mode credit is not allowed!");
                if (Is(c.CheckCreditLimitYn, "Y") && amount > CreditBalance(c))
                    return new KeyDesc("Insufficient funds!", "Insufficient credit balance!");
                return null;
            case "SMART CARD":
                var card = data.FindCard(order.CardCode);
                if (card == null || !Is(card.MCode, m.MCode))
                    return new KeyDesc("Credits Not Found!", "Smart card not found");
                if (!Is(c.AllowZeroSmartBal, "Y") && amount > card.Balance)
                    return new KeyDesc("Insufficient balance!", "Insufficient smart card balance,please topup your card!");
                return null;
            default:
                return new KeyDesc("Invalid payment mode!", "Please select payment mode!");
        }
    }

    /// <summary>Debits (or, for a negative amount, credits) the order's smart card.</summary>
    void Debit(Order order, double amount, string remarks)
    {
        if (Math.Round(amount, 2) == 0)
            return;
        data.FindCard(order.CardCode)?.Ledger.Add(new CardEntry
        {
            TransDate = DateTime.Now.ToString("yyyy-MM-dd"), TransNo = $"FO-{order.OrderNo}", Remarks = remarks,
            DrAmount = amount > 0 ? Math.Round(amount, 2) : 0, CrAmount = amount < 0 ? Math.Round(-amount, 2) : 0,
        });
    }

    /// <summary>The cancellation rule: only a placed order (no kitchen order yet) within the club's minutes of placing it.</summary>
    bool Cancelable(Order o) => o.OrderStatus == "Placed" && DateTime.Now - o.OrderDate <= TimeSpan.FromMinutes(seed.CancelWithinMinutes);

    public IResult GetOrders(string mcode)
    {
        lock (data.Sync)
            return Results.Json(Orders.Where(o => Is(o.MCode, mcode)).OrderByDescending(o => o.OrderDate).Select(ToView).ToList());
    }

    object ToView(Order o)
    {
        var delivery = o.AddressId > 0;
        var done = DoneStatuses.Contains(o.OrderStatus);
        var sent = o.FeedbackRating > 0;
        return new
        {
            o.OrderNo, OrderDate = o.OrderDate.ToString("dd-MMM-yyyy hh:mm tt", CultureInfo.InvariantCulture),
            OrderType = delivery ? "Home Delivery" : o.OrderType,
            PosDesc = string.Join(", ", o.Lines.Select(l => FindOutlet(l.PosCode)?.PosDesc).Distinct()),
            o.TableNo, ViewTableNo = !string.IsNullOrEmpty(o.TableNo), TotalItems = o.Lines.Sum(l => l.Qty),
            ItemDesc = string.Join(", ", o.Lines.Select(l => $"{l.Qty} x {l.Name}")),
            // Minutes to deliver, or to serve: the slowest line's serving time.
            ExpectedTime = delivery ? o.DeliveryMinutes.ToString() : o.Lines.Select(l => int.TryParse(seed.Items.FirstOrDefault(i => Is(i.Id, l.ItemCode))?.ServingTime, out var m) ? m : 0).DefaultIfEmpty().Max().ToString(),
            ViewExpectedTime = delivery || !string.IsNullOrEmpty(o.PickupTime), ViewDeliveryTime = delivery,
            o.PickupTime, ViewPickupTime = !delivery && !string.IsNullOrEmpty(o.PickupTime),
            o.OrderStatus, KotDet = o.OrderStatus == "Placed" ? "KOT not generated yet" : o.KotDet, o.Reason, TotalPrice = o.Total,
            ItemEditAllowed = o.OrderStatus == "Placed", Cancelable = Cancelable(o),
            ViewFeedback = done, SendFeedback = done && !sent, FeedbackSent = sent,
            FEEDBACKRATING = o.FeedbackRating, FEEDBACKTEXT = o.FeedbackText,
        };
    }

    public IResult GetOrderDetail(int orderno)
    {
        lock (data.Sync)
        {
            var o = Orders.FirstOrDefault(x => x.OrderNo == orderno);
            if (o == null)
                return Results.Json(new List<object>());
            return Results.Json(o.Lines.Select(l =>
            {
                var item = seed.Items.FirstOrDefault(i => Is(i.Id, l.ItemCode) && Is(i.Uom, l.Uom));
                return new
                {
                    l.ItemCode, l.Name, ProdName = l.Name, l.Uom, UomDesc = l.Uom, ActualPrice = l.Rate, Price = l.Amount, IsFree = false,
                    o.OrderStatus, item?.ItemImage, IsVeg = item?.Veg == true, IsNonVeg = item?.Veg == false,
                    HasServeTime = !string.IsNullOrEmpty(item?.ServingTime), item?.ServingTime,
                    ItemEditAllowed = o.OrderStatus == "Placed", TotalQuantity = l.Qty, l.Modifier,
                };
            }).ToList());
        }
    }

    public IResult CancelOrder(int orderno, string mcode, string reason)
    {
        lock (data.Sync)
        {
            var o = Orders.FirstOrDefault(x => x.OrderNo == orderno && Is(x.MCode, mcode));
            if (o == null)
                return Results.Json(new KeyDesc("failed", "Order not found"));
            if (!Cancelable(o))
                return Results.Json(new KeyDesc("Not allowed", o.OrderStatus == "Placed"
                    ? $"An order can be cancelled only within {seed.CancelWithinMinutes} minutes of placing it"
                    : $"The order is {o.OrderStatus} and can no longer be cancelled"));
            o.OrderStatus = "Cancelled";
            o.Reason = reason ?? "";
            if (o.PaymentMode == "SMART CARD")
                Debit(o, -o.Total, $"Food order {o.OrderNo} cancelled");
            return Results.Json(new KeyDesc("success", $"Order no. {o.OrderNo} has been cancelled. {Money(o.Total)} is returned to your {(o.PaymentMode == "SMART CARD" ? "smart card" : "credit")}."));
        }
    }

    /// <summary>
    /// Changes a placed order to the lines sent (quantities and remarks of its own items; a line left out is
    /// removed), reprices it and settles the difference on the same payment mode.
    /// </summary>
    public IResult UpdateOrder(List<OrderRow> rows)
    {
        if (rows == null || rows.Count == 0)
            return Results.Json(new KeyDesc("failed", "An order needs at least one item; cancel the order instead"));
        lock (data.Sync)
        {
            var o = Orders.FirstOrDefault(x => x.OrderNo == rows[0].OrderNo && Is(x.MCode, rows[0].MemCode));
            if (o == null || rows.Any(r => r.OrderNo != o.OrderNo))
                return Results.Json(new KeyDesc("failed", "Order not found"));
            if (o.OrderStatus != "Placed")
                return Results.Json(new KeyDesc("Not allowed", $"The order is {o.OrderStatus} and can no longer be changed"));
            var lines = new List<OrderLine>();
            foreach (var r in rows)
            {
                var old = o.Lines.FirstOrDefault(l => Is(l.ItemCode, r.ItemCode) && Is(l.Uom, r.Uom));
                var item = old == null ? null : seed.Items.FirstOrDefault(i => Is(i.Id, old.ItemCode) && Is(i.Uom, old.Uom) && Is(i.PosCode, old.PosCode));
                if (item == null)
                    return Results.Json(new KeyDesc("failed", $"Item {r.ItemCode} is not in order no. {o.OrderNo}"));
                var line = new OrderLine { ItemCode = old.ItemCode, Uom = old.Uom, PosCode = old.PosCode, Qty = r.Qty, Modifier = r.Modifier ?? "" };
                var error = PriceLine(line, item);
                if (error != null)
                    return Results.Json(new KeyDesc("Invalid quantity", error));
                lines.Add(line);
            }
            var total = Math.Round(lines.Sum(l => l.Amount + l.TaxAmount) + o.DeliveryCharge, 2);
            var m = data.FindMemberByCode(o.MCode);
            var oldTotal = o.Total;
            if (total > oldTotal)
            {
                // Only the increase needs paying: credit used by this order is counted again, so leave it out first.
                o.Total = 0;
                var refusal = Charge(o, m, o.PaymentMode == "CREDIT" ? total : total - oldTotal);
                o.Total = oldTotal;
                if (refusal != null)
                    return Results.Json(refusal);
            }
            o.Lines = lines;
            o.Total = total;
            if (o.PaymentMode == "SMART CARD")
                Debit(o, total - oldTotal, $"Food order {o.OrderNo} changed");
            return Results.Json(new KeyDesc("success", $"Order no. {o.OrderNo} has been updated. Amount: {Money(total)}"));
        }
    }

    public IResult SendFeedback(int orderno, int rating, string text)
    {
        lock (data.Sync)
        {
            var o = Orders.FirstOrDefault(x => x.OrderNo == orderno);
            if (o == null)
                return Results.Json(new KeyDesc("failed", "Order not found"));
            if (!DoneStatuses.Contains(o.OrderStatus))
                return Results.Json(new KeyDesc("Not allowed", "Feedback can be given once the order is served"));
            if (o.FeedbackRating > 0)
                return Results.Json(new KeyDesc("Not allowed", "Feedback for this order has already been sent"));
            if (rating < 1 || rating > 5)
                return Results.Json(new KeyDesc("Rating required", "Please rate the order from 1 to 5"));
            o.FeedbackRating = rating;
            o.FeedbackText = text ?? "";
            return Results.Json(new KeyDesc("success", "Thank you for your feedback!"));
        }
    }

    // ---- Seed and stored data ----

    public class FoodSeed
    {
        public Setup Setup { get; set; } = new();
        public string TakeawayLoc { get; set; }
        public int CancelWithinMinutes { get; set; } = 15;
        public List<Location> Locations { get; set; } = new();
        public List<Outlet> Outlets { get; set; } = new();
        public Dictionary<string, List<TaxRow>> TaxGroups { get; set; } = new();
        public List<Item> Items { get; set; } = new();
        public List<Promotion> Promotions { get; set; } = new();
        public Dictionary<string, List<string>> Modifiers { get; set; } = new();
        public List<PayMode> PaymentModes { get; set; } = new();
        public List<Credit> Credit { get; set; } = new();
        public List<DeliveryArea> DeliveryAreas { get; set; } = new();
        public List<Address> Addresses { get; set; } = new();
        public List<FoodEvent> Events { get; set; } = new();
        public List<Session> Sessions { get; set; } = new();
        public List<FoodMenuImage> MenuImages { get; set; } = new();
        public List<Order> Orders { get; set; }
    }

    public class Setup { public string OrderType { get; set; } }
    public class Location { public string LocCode { get; set; } public string LocName { get; set; } public List<Table> Tables { get; set; } = new(); }
    /// <summary>A dine-in table; QrCode is the text of the code on it, which the app scans.</summary>
    public class Table { public string TableNo { get; set; } public string QrCode { get; set; } }
    public class Outlet
    {
        public string PosCode { get; set; }
        public string PosDesc { get; set; }
        public string PosImage { get; set; }
        public string Timing { get; set; }
        public string MenuId { get; set; }
        public List<string> Locations { get; set; } = new();
    }
    public class TaxRow
    {
        public double Rate { get; set; }
        public string TaxCode { get; set; }
        public string TaxOn { get; set; }
        public double TaxPercentage { get; set; }
        public double TaxAmount { get; set; }
    }
    public class Item
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Uom { get; set; }
        public string PosCode { get; set; }
        public string ItemGroup { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
        public string ItemImage { get; set; }
        public bool Veg { get; set; }
        public double Rate { get; set; }
        public string TaxGroup { get; set; }
        public string ServingTime { get; set; }
        public int MaxQty { get; set; }
    }
    /// <summary>PromoType "0": PromoDiscPercent off the rate; "F": sold at PromoLessPrice; from PromoOnQty on.</summary>
    public class Promotion
    {
        public string PromoCode { get; set; }
        public string ItemId { get; set; }
        public string PromoType { get; set; }
        public int PromoOnQty { get; set; }
        public double PromoDiscPercent { get; set; }
        public double PromoLessPrice { get; set; }
        public string PromoImageFile { get; set; }
        public string PromoDescText { get; set; }
    }
    public class PayMode { public string PaymentCode { get; set; } public string PaymentName { get; set; } }
    public class Credit
    {
        public string MCode { get; set; }
        public string CreditAllowedYn { get; set; }
        public string CheckCreditLimitYn { get; set; }
        public double CreditLimit { get; set; }
        public string AllowZeroSmartBal { get; set; }
    }
    /// <summary>A pin code delivered to: the charge of the highest slab whose FromAmount the bill reaches.</summary>
    public class DeliveryArea
    {
        public string PinCode { get; set; }
        public string AreaName { get; set; }
        public int DeliveryMinutes { get; set; }
        public List<Slab> Charges { get; set; } = new();
    }
    public class Slab { public double FromAmount { get; set; } public double Charge { get; set; } }
    /// <summary>The app's DeliveryAddressModel: UserId is the member code, AddUserId the card code of who added it.</summary>
    public class Address
    {
        public int AutoId { get; set; }
        public string UserId { get; set; }
        public string AddUserId { get; set; }
        public string FullName { get; set; }
        public string MobileNo1 { get; set; }
        public string MobileNo2 { get; set; }
        public string EmailId { get; set; }
        public string Relation { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Landmark { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PinCode { get; set; }
        public string GeoLocation { get; set; }
        public string AddressType { get; set; }
        public string IsDefault { get; set; }
        public string Void { get; set; }
    }
    /// <summary>An event food can be booked for, InDays days after the server's start.</summary>
    public class FoodEvent { public string EventId { get; set; } public string EventName { get; set; } public int InDays { get; set; } }
    public class Session { public string SessionId { get; set; } public string SessionName { get; set; } public TimeSpan From { get; set; } public TimeSpan To { get; set; } }
    public class FoodMenuImage { public string Header { get; set; } public string MenuImage { get; set; } }
    /// <summary>One line as the app sends it (ProductOrderPaymentLoc to place, ProductOrder to change an order).</summary>
    public class OrderRow
    {
        public int OrderNo { get; set; }
        public string MemCode { get; set; }
        public string CardCode { get; set; }
        public string LocCode { get; set; }
        public string TableNo { get; set; }
        public string OrderType { get; set; }
        public string PaymentMode { get; set; }
        public string ItemCode { get; set; }
        public string ItemPosCode { get; set; }
        public string Uom { get; set; }
        public int Qty { get; set; }
        public string Modifier { get; set; }
        public string Expected_Pickup_Time { get; set; }
        public string AddressId { get; set; }
    }
    public class Order
    {
        public int OrderNo { get; set; }
        public string TempRef { get; set; }
        public string MCode { get; set; }
        public string CardCode { get; set; }
        public string LocCode { get; set; }
        public string OrderType { get; set; }
        public string TableNo { get; set; }
        public string PaymentMode { get; set; }
        public string PickupTime { get; set; }
        public int AddressId { get; set; }
        public int DeliveryMinutes { get; set; }
        public double DeliveryCharge { get; set; }
        public DateTime OrderDate { get; set; }
        public string OrderStatus { get; set; }
        public string KotDet { get; set; }
        public string Reason { get; set; }
        public double Total { get; set; }
        public int FeedbackRating { get; set; }
        public string FeedbackText { get; set; }
        public List<OrderLine> Lines { get; set; } = new();
    }
    public class OrderLine
    {
        public string ItemCode { get; set; }
        public string Name { get; set; }
        public string Uom { get; set; }
        public string PosCode { get; set; }
        public int Qty { get; set; }
        public double Rate { get; set; }
        public double Amount { get; set; }
        public double TaxAmount { get; set; }
        public string Modifier { get; set; }
        public string PromoCode { get; set; }
    }
}
