// Food ordering from the home page (header button "Order Food" and tile "FoodOrder"): the dashboard,
// takeaway outlets and items, the cart, orders paid by credit, smart card or online, delivery addresses
// and charges, and dine-in by a table's QR code, against the club server; and the cart's quantities,
// taxes and promotions with the placed order's detail.
using System.Text.RegularExpressions;
using ClubServer;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class FoodOrderTests
{
    /// <summary>
    /// Signs in from the login page, by default as member A101. Tests that place an order on behalf
    /// of another member pass that member's credentials.
    /// </summary>
    static void SignIn(TestApp app, string userId = "A101", string password = "club101")
    {
        app.Run("type UserId " + userId);
        app.Run("type Password " + password);
        app.Run("tap SIGN IN");
    }

    /// <summary>Home → FoodOrder → Takeaway & Delivery → the first outlet (Cafe Terrace): its items.</summary>
    static string OpenCafe(TestApp app, string userId = "A101", string password = "club101")
    {
        // The order of the taps matters, because each one acts on the page the previous tap
        // opened; row 1 picks the first outlet in the list.
        SignIn(app, userId, password);
        app.Run("tap FoodOrder");
        app.Run("tap Takeaway & Delivery");
        app.Run("row 1");
        return app.Screen();
    }

    /// <summary>Adds the first item shown (Masala Dosa, 180 + 9.00 tax) and opens the cart.</summary>
    static void CartWithDosa(TestApp app)
    {
        // Tapping + adds the first item on screen with quantity 1, and Proceed opens the cart. The
        // callers rely on the resulting 189.00 total (180 plus 9.00 tax).
        app.Run("tap +");
        app.Run("tap Proceed");
    }

    /// <summary>
    /// Resolves a service from the running club server's container, so a test can seed or read
    /// server data directly. It needs a TestApp started with a server, and GetRequiredService
    /// throws if the type is not registered.
    /// </summary>
    static T Server<T>(TestApp app) => app.Server.Services.GetRequiredService<T>();

    /// <summary>
    /// Builds the query value that the payment link is expected to carry: CryptoClass's output,
    /// URL-escaped so it matches the link text character for character.
    /// </summary>
    static string Encrypted(string text) =>
        Uri.EscapeDataString(new Helpers.CryptoClass().encrypt(text, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV"));

    [Fact]
    public void DashboardShowsTheSetupsTileAndTheServerDate()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap Order Food");
        var dashboard = app.Screen();
        Assert.StartsWith("page FoodOrderMainMenu_Loc", dashboard);
        Assert.Contains("tap: Dine-In", dashboard);
        Assert.Contains("tap: Takeaway & Delivery", dashboard);                 // setup "TD"
        // The dashboard date must be today's date, in the same yyyy-MM-dd form, for this to pass.
        Assert.Contains("date: " + DateTime.Today.ToString("yyyy-MM-dd"), dashboard);
    }

    [Fact]
    public void TakeawayOutletItemsPageFilterAndSearch()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap FoodOrder");
        app.Run("tap Takeaway & Delivery");
        var outlets = app.Screen();
        Assert.Contains("Grill House", outlets);
        Assert.DoesNotContain("Sports Bar", outlets);                           // not at the takeaway counter

        app.Run("row 1");
        var items = app.Screen();
        // The first page lists items up to number 10, so item 12 appears only after Load More.
        Assert.Contains("10. Fresh Lime Soda", items);
        Assert.DoesNotContain("Gulab Jamun", items);
        app.Run("tap Load More");
        Assert.Contains("12. Gulab Jamun", app.Screen());

        // The switch hides non-veg items: the sandwich drops out while the dosa stays.
        app.Run("tap NonVegSfSwitch");
        items = app.Screen();
        Assert.DoesNotContain("Club Sandwich", items);
        Assert.Contains("Masala Dosa", items);

        app.Run("tap Filter");
        // Reads the row number of the Desserts group from the filter list, so the test does not
        // depend on where that group sits; the row command then toggles that check box.
        var desserts = Regex.Match(app.Screen(), @"(\d+)\. check: off \| ITEM GROUP: Desserts").Groups[1].Value;
        app.Run("row " + desserts);
        app.Run("tap Apply");
        items = app.Screen();
        Assert.Contains("Chocolate Brownie", items);
        Assert.DoesNotContain("Masala Dosa", items);

        app.Run("tap Search");
        // The search narrows the list to matches only, and the one match is numbered 1.
        app.Run("type SearchEntry Gulab");
        items = app.Screen();
        Assert.Contains("1. Gulab Jamun", items);
        Assert.DoesNotContain("Chocolate Brownie", items);
    }

    [Fact]
    public void CartLinesRemarkPickupTimeAndTotalAsTheServerCharges()
    {
        using var app = TestApp.Start();
        OpenCafe(app);
        app.Run("tap Search");
        app.Run("type SearchEntry Chai");
        app.Run("tap +");
        app.Run("type SearchEntry Dosa");
        app.Run("tap +");
        app.Run("tap +");                                                        // the same item again: its quantity, not a new line
        // Two lines were added even though the dosa was tapped twice, because the second tap
        // raised its quantity.
        Assert.Contains("link: 2 Items Added", app.Screen());

        app.Run("tap Proceed");
        var cart = app.Screen();
        // With two dosas in the cart, the promotion text appears on that line.
        Assert.Contains("2. 10% off on 2 or more | Masala Dosa", cart);
        Assert.Contains("label: ₹ 252.00", cart);                               // 60 + 3.00 and 180 + 9.00 (no promotion for one)

        // Removing the chai leaves one dosa, and the promotion still shows on its line, so the
        // line number drops to 1.
        app.Run("tap Remove");                                                   // the first line: Masala Chai
        app.Run("tap ic_moreinfo");
        // The more-info prompt takes the answer as the line's remark, which is later stored as the
        // order line's Modifier.
        app.Run("answer Less spicy");
        app.Run("tap CustomPickupTime");
        app.Run("pick PickupTime 18:30");
        app.Run("pick Payment Mode Member Credit");
        cart = app.Screen();
        Assert.Contains("1. 10% off on 2 or more | Masala Dosa | Less spicy", cart);
        Assert.DoesNotContain("Masala Chai", cart);
        // 180 + 9.00 for the single dosa gives 189.00, with no promotion below 2 items.
        Assert.Contains("label: ₹ 189.00", cart);

        Assert.Contains("ALERT ORDER PLACED: Your order no. 40513 has been placed. Amount: 189.00", app.Run("tap Takeaway"));
        app.Run("answer OK");
        // After the order is placed the cart is empty, so the items-added link is gone.
        Assert.DoesNotContain("Items Added", app.Screen());
        var order = Server<Food>(app).Orders.Single(o => o.OrderNo == 40513);
        // Checks that the location code, order type, payment mode, pickup time and total were
        // stored as chosen on the cart page.
        Assert.Equal(("TKW", "Takeaway", "CREDIT", "18:30", 189.0), (order.LocCode, order.OrderType, order.PaymentMode, order.PickupTime, order.Total));
        Assert.Equal("Less spicy", Assert.Single(order.Lines).Modifier);
    }

    [Fact]
    public void RemovingTheLastLineEmptiesTheCart()
    {
        using var app = TestApp.Start();
        OpenCafe(app);
        CartWithDosa(app);
        // Removing the only line raises the empty-cart alert, and answering it returns to the
        // outlet's item page.
        Assert.Contains("ALERT Alert: Your cart is empty!", app.Run("tap Remove"));
        app.Run("answer OK");
        Assert.StartsWith("page OrderWishList_Loc", app.Screen());
    }

    [Fact]
    public void SmartCardOrderIsStoredAndDebited()
    {
        using var app = TestApp.Start();
        OpenCafe(app);
        var card = Server<ClubData>(app).FindCard("A101-00");
        var before = card.Balance;
        CartWithDosa(app);
        app.Run("pick Payment Mode Smart Card");
        Assert.Contains("Amount: 189.00", app.Run("tap Takeaway"));
        Assert.Equal("SMART CARD", Server<Food>(app).Orders.Single(o => o.OrderNo == 40513).PaymentMode);
        // The card balance is compared with a 2-digit tolerance, so 189 is debited exactly to the
        // paisa.
        Assert.Equal(before - 189, card.Balance, 2);
    }

    [Fact]
    public void BalanceTooLowForTheTotalIsRefused()
    {
        using var app = TestApp.Start();
        var food = Server<Food>(app);
        var orders = food.Orders.Count;
        // The seeded credit order of 5000 and the card debit of 2900 are there so that the 189
        // total cannot be covered by either credit or card.
        food.Orders.Add(new Food.Order { OrderNo = 900, MCode = "A101", PaymentMode = "CREDIT", OrderStatus = "Placed", OrderDate = DateTime.Now, Total = 5000 });
        Server<ClubData>(app).FindCard("A101-00").Ledger.Add(new CardEntry { TransNo = "T1", DrAmount = 2900 });
        OpenCafe(app);
        CartWithDosa(app);

        app.Run("pick Payment Mode Member Credit");
        Assert.Contains("ALERT Insufficient funds!: Insufficient credit balance!", app.Run("tap Takeaway"));
        app.Run("answer OK");
        app.Run("pick Payment Mode Smart Card");
        Assert.Contains("ALERT Insufficient balance!", app.Run("tap Takeaway"));
        // Neither refused attempt stores an order, so the count grows by the seeded order alone.
        Assert.Equal(orders + 1, food.Orders.Count);                            // only the one above
    }

    [Fact]
    public void OnlinePaymentOpensThePaymentPageWithTheEncryptedValues()
    {
        using var app = TestApp.Start();
        OpenCafe(app);
        CartWithDosa(app);
        app.Run("pick Payment Mode Online Payment");
        app.Run("tap Takeaway");
        var page = app.Screen();
        Assert.StartsWith("page PaymentWebViewPage", page);
        // Online payment stores no order yet, only one pending entry, whose TempRef goes into the
        // link as zo.
        var pending = Assert.Single(Server<Food>(app).PendingOnline);
        Assert.Contains($"web: {app.Host}/Mobile/FoodOrderPayment/Index?zm={Encrypted("A101")}&za={Encrypted("189")}&zo={Encrypted(pending.TempRef)}", page);
    }

    [Fact]
    public void DeliveryAddressesAddEditDeleteChooseAndOrder()
    {
        using var app = TestApp.Start();
        OpenCafe(app);
        CartWithDosa(app);
        app.Run("tap Home Delivery");
        var addresses = app.Screen();
        Assert.Contains("2. Arjun Mehta  Office", addresses);
        // The charge shown, 60, belongs to the default address's pin code.
        Assert.Contains("label: ₹ 60", addresses);                              // the default address's pin code

        app.Run("tap Add");
        // Field names are quoted because several of them contain spaces.
        foreach (var (field, text) in new[] { ("Full Name", "Meera Mehta"), ("Mobile No.", "9800000102"), ("Address", "5 Shanti Path"),
                     ("Landmark", "Near the embassy"), ("City", "New Delhi"), ("State", "Delhi"), ("Pincode", "110021"),
                     ("Type of Address (Home / Office)", "Home"), ("Relation", "SPOUSE") })
            app.Run($"type \"{field}\" {text}");
        Assert.Contains("ALERT Address added!", app.Run("tap Save Address"));
        app.Run("answer OK");
        Assert.Contains("3. Meera Mehta  Home", app.Screen());

        app.Run("tap Edit");                                                     // the first address
        app.Run("type Landmark Opposite the metro gate");
        Assert.Contains("ALERT Address Edited!", app.Run("tap Save Changes"));
        app.Run("answer OK");
        Assert.Contains("Opposite the metro gate", app.Screen());
        // GetAddresses returns an IResult, so it is cast to IValueHttpResult to reach the stored
        // address list.
        var edited = (List<Food.Address>)((IValueHttpResult)Server<Food>(app).GetAddresses("A101")).Value;
        Assert.Equal("9810000101", edited.Single(a => a.AutoId == 1).MobileNo2);   // kept: the form has no field for it

        // Delete asks for confirmation and then reports success, hence the two answers.
        app.Run("tap Delete");
        app.Run("answer Yes");
        app.Run("answer OK");
        Assert.DoesNotContain("Barakhamba", app.Screen());

        app.Run("row myAddress 2");
        Assert.Contains("label: ₹ 100", app.Screen());
        app.Run("pick PaymentTypePicker Member Credit");
        // The 189 food total plus the 100 delivery charge of the chosen second address gives
        // 289.00.
        Assert.Contains("Amount: 289.00", app.Run("tap Place Order"));
        var order = Server<Food>(app).Orders.Single(o => o.OrderNo == 40513);
        Assert.Equal((4, 100.0, 289.0), (order.AddressId, order.DeliveryCharge, order.Total));
    }

    [Fact]
    public void OnlineDeliveryAmountCountsTheDeliveryCharge()
    {
        using var app = TestApp.Start();
        OpenCafe(app);
        CartWithDosa(app);
        app.Run("tap Home Delivery");
        app.Run("pick PaymentTypePicker Online Payment");
        app.Run("tap Place Order");
        Assert.Contains($"&za={Encrypted("249")}&", app.Screen());             // 189 + 60
        Assert.Equal(249, Assert.Single(Server<Food>(app).PendingOnline).Total);
    }

    [Fact]
    public void DeliveryNeedsAnAddressAndADeliveryCharge()
    {
        using var app = TestApp.Start();
        OpenCafe(app, "K176", "club176");                                        // a member with no address
        CartWithDosa(app);
        // A member with no saved address gets this alert when opening the address page.
        Assert.Contains("ALERT Data not found!", app.Run("tap Home Delivery"));
        app.Run("answer OK");
        Assert.Contains("ALERT Invalid Address!: Please select delivery address!", app.Run("tap Place Order"));
        app.Run("answer OK");

        app.Run("tap Add");
        foreach (var (field, text) in new[] { ("Full Name", "K Rao"), ("Mobile No.", "9800000176"), ("Address", "9 Residency Road"),
                     ("Landmark", "Near the park"), ("City", "Bengaluru"), ("State", "Karnataka"), ("Pincode", "560025"),
                     ("Type of Address (Home / Office)", "Home"), ("Relation", "SELF") })
            app.Run($"type \"{field}\" {text}");
        app.Run("tap Save Address");
        app.Run("answer OK");
        app.Run("row myAddress 1");                                              // a pin code the club does not deliver to
        app.Run("pick PaymentTypePicker Member Credit");
        Assert.Contains("ALERT Invalid Delivery Charge!", app.Run("tap Place Order"));
        // The refused delivery leaves no order for this member on the server.
        Assert.Empty(Server<Food>(app).Orders.Where(o => o.MCode == "K176"));
    }

    [Fact]
    public void DineInScanOpensTheTablesOutletsAndOrdersForThatTable()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap FoodOrder");
        app.Run("tap Dine-In");
        app.Run("tap Scan QR Code");
        // A scan that is not a table code keeps the reader open and still reading.
        app.Run("scan https://example.com/menu");                               // not a table's code
        var reader = app.Screen();
        Assert.StartsWith("page TableQrCodeReader_Accordion", reader);
        Assert.Contains("camera: reading barcodes", reader);

        // The table code names location MDR and table 5, which the cart then shows and the order
        // stores.
        app.Run("scan CHS:P:MDR;L:Main Dining Room;T:5");
        Assert.Contains("3. tap: Sports Bar", app.Screen());
        app.Run("row 3");
        app.Run("tap +");                                                        // Masala Peanuts, 150 + 7.50
        app.Run("tap Proceed");
        Assert.Contains("label: Table No - 5", app.Screen());
        app.Run("pick Payment Mode Member Credit");
        // 150 + 7.50 gives 157.50.
        Assert.Contains("Amount: 157.50", app.Run("tap Place Order"));
        var order = Server<Food>(app).Orders.Single(o => o.OrderNo == 40513);
        Assert.Equal(("MDR", "In Campus", "5"), (order.LocCode, order.OrderType, order.TableNo));
    }

    [Fact]
    public void CartQuantitiesReachPromotionsAndTheOrderDetailShowsWhatWasCharged()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap FoodOrder");
        app.Run("tap Dine-In");
        app.Run("tap Scan QR Code");
        app.Run("scan CHS:P:MDR;L:Main Dining Room;T:1");
        app.Run("row 1");                                                        // Cafe Terrace
        app.Run("tap Search");
        app.Run("type SearchEntry Dosa");
        // Setting the stepper before + adds the item with that quantity, here 3.
        app.Run("type _stepper 3");                                              // the item's quantity, then add
        app.Run("tap +");
        app.Run("type SearchEntry Coffee");
        app.Run("type _stepper 3");
        app.Run("tap +");
        app.Run("row #1 3");                                                     // Sports Bar (nothing there for "Coffee")
        app.Run("answer OK");
        app.Run("type SearchEntry Mojito");
        app.Run("tap +");
        app.Run("tap Proceed");
        // 10% off Masala Dosa from 2: 3 x (162 + 8.10); Cold Coffee at 120 from 3: 3 x (120 + 6.00); Virgin Mojito: 180 + 36 + 10% on 216.
        Assert.Contains("label: ₹ 1125.90", app.Screen());
        app.Run("type _stepper 2");                                              // the cart's first line: 2 Masala Dosa
        // With two dosas the 10% promotion still applies: 2 × 170.10 = 340.20, plus 378.00 and
        // 237.60, gives 955.80.
        Assert.Contains("label: ₹ 955.80", app.Screen());
        app.Run("pick Payment Mode Member Credit");
        Assert.Contains("Your order no. 40513 has been placed. Amount: 955.80", app.Run("tap Place Order"));
        Assert.Equal(955.8, Server<Food>(app).Orders.Single(o => o.OrderNo == 40513).Total, 2);

        app.Run("answer OK");
        for (var page = 0; page < 3; page++) app.Run("back");                  // back to the food order menu
        app.Run("tap My Orders");
        app.Run("tap Details");                                                  // the newest order
        var detail = app.Screen();
        Assert.Contains("label: Order Id. 40513", detail);
        // The \r?\n accepts either line ending and makes sure nothing follows 955.8 on that line.
        Assert.Single(Regex.Matches(detail, @"label: Total: ₹ 955\.8\r?\n"));       // shown once, as charged
        Assert.Contains("label:  15 min to serve", detail);                     // its slowest line
    }
}
