// The food menu (home tile "FoodMenu": CategoryMenu → FoodMenu with its outlet chips and veg/non-veg
// switches), My Orders (PrevOrderList_Loc: feedback, cancel) and the order detail (PrevOrderDetailView_Loc
// from My Orders and from a notification: list/grid, Save Changes), against the club server.
using ClubServer;
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class FoodMenuAndOrdersTests
{
    static void SignIn(TestApp app)
    {
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
    }

    static string OpenMyOrders(TestApp app)
    {
        SignIn(app);
        app.Run("tap FoodOrder");
        app.Run("tap My Orders");
        return app.Screen();
    }

    /// <summary>An order of A101 at the takeaway counter, as the kitchen holds it: 2 Masala Dosa and 1 Idli Sambar.</summary>
    static Food.Order AddOrder(TestApp app, int orderNo, string status, int minutesAgo)
    {
        var order = new Food.Order
        {
            OrderNo = orderNo, MCode = "A101", CardCode = "A101-00", LocCode = "TKW", OrderType = "Takeaway", TableNo = "",
            PaymentMode = "CREDIT", PickupTime = "", OrderDate = DateTime.Now.AddMinutes(-minutesAgo), OrderStatus = status,
            KotDet = "", Reason = "", Total = 466.2,
            Lines =
            {
                new Food.OrderLine { ItemCode = "CF01", Name = "Masala Dosa", Uom = "PLT", PosCode = "CAFE", Qty = 2, Rate = 162, Amount = 324, TaxAmount = 16.2, Modifier = "" },
                new Food.OrderLine { ItemCode = "CF02", Name = "Idli Sambar", Uom = "PLT", PosCode = "CAFE", Qty = 1, Rate = 120, Amount = 120, TaxAmount = 6, Modifier = "" },
            },
        };
        app.Server.Services.GetRequiredService<Food>().Orders.Add(order);
        return order;
    }

    [Fact]
    public void FoodMenuShowsTheOutletsItemsByGroupWithOutletChips()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap FoodMenu");
        var outlets = app.Screen();
        Assert.StartsWith("page CategoryMenu", outlets);
        Assert.Contains("Grill House", outlets);

        app.Run("row #1 1");
        var menu = app.Screen();
        Assert.StartsWith("page FoodMenu", menu);
        Assert.Contains("1. Cafe Terrace", menu);
        Assert.Contains("2. Grill House", menu);
        Assert.Contains("label: South Indian\n  label: (3)", menu.ReplaceLineEndings("\n"));
        app.Run("tap South Indian");
        Assert.Contains("Masala Dosa", app.Screen());

        app.Run("row #1 2");
        menu = app.Screen();
        Assert.Contains("Tandoor", menu);
        Assert.DoesNotContain("South Indian", menu);
    }

    [Fact]
    public void VegSwitchesFilterTheMenuAndTheFilterStaysForTheNextOutlet()
    {
        using var app = TestApp.Start();
        SignIn(app);
        app.Run("tap FoodMenu");
        app.Run("row #1 1");

        app.Run("tap VegSfSwitch");
        var nonVeg = app.Screen();
        Assert.DoesNotContain("South Indian", nonVeg);
        Assert.Contains("label: Snacks\n  label: (1)", nonVeg.ReplaceLineEndings("\n"));
        app.Run("tap Snacks");
        nonVeg = app.Screen();
        Assert.Contains("Chicken Keema Pav", nonVeg);
        Assert.DoesNotContain("Vegetable Samosa", nonVeg);

        app.Run("tap VegSfSwitch");
        app.Run("tap NonVegSfSwitch");
        app.Run("tap Snacks");
        var veg = app.Screen();
        Assert.Contains("South Indian", veg);
        Assert.Contains("Vegetable Samosa", veg);
        Assert.DoesNotContain("Chicken Keema Pav", veg);

        app.Run("row #1 2");
        var grill = app.Screen();
        Assert.Contains("Breads", grill);
        Assert.DoesNotContain("Continental", grill);
    }

    [Fact]
    public void MyOrdersSendsFeedbackOnceWithARating()
    {
        using var app = TestApp.Start();
        var list = OpenMyOrders(app);
        Assert.StartsWith("page PrevOrderList_Loc", list);
        Assert.Contains("Ref No. 1000", list);
        Assert.Contains("2 x Masala Dosa, 1 x Cold Coffee", list);

        Assert.Contains("ALERT Rating required", app.Run("tap Send Feedback"));
        app.Run("answer OK");
        app.Run("tap Star4");
        app.Run("type Text here... Crisp dosa");
        Assert.Contains("ALERT success: Thank you for your feedback!", app.Run("tap Send Feedback"));
        app.Run("answer OK");

        Assert.DoesNotContain("Send Feedback", app.Screen());
        var order = app.Server.Services.GetRequiredService<Food>().Orders.Single(o => o.OrderNo == 1000);
        Assert.Equal(4, order.FeedbackRating);
        Assert.Equal("Crisp dosa", order.FeedbackText);
    }

    [Fact]
    public void MyOrdersCancelsOnlyAnOrderPlacedWithinTheClubsMinutes()
    {
        using var app = TestApp.Start();
        var recent = AddOrder(app, 2001, "Placed", 2);
        var old = AddOrder(app, 2002, "Placed", 30);
        var rows = OpenMyOrders(app).Split('\n');
        Assert.Contains("button: Cancel", rows.Single(r => r.Contains("Ref No. 2001")));
        Assert.DoesNotContain("button: Cancel", rows.Single(r => r.Contains("Ref No. 2002")));
        Assert.DoesNotContain("Send Feedback", rows.Single(r => r.Contains("Ref No. 2001")));

        Assert.Contains("ALERT Confirm!: Do you want to cancel this order?", app.Run("tap Cancel"));
        Assert.Contains("ALERT success: Order no. 2001 has been cancelled.", app.Run("answer Yes"));
        app.Run("answer OK");

        Assert.Contains("Cancelled", app.Screen().Split('\n').Single(r => r.Contains("Ref No. 2001")));
        Assert.Equal("Cancelled", recent.OrderStatus);
        Assert.Equal("Placed", old.OrderStatus);
    }

    [Fact]
    public void OrderDetailTogglesListAndGridAndSavesTheChangedOrder()
    {
        using var app = TestApp.Start();
        var order = AddOrder(app, 2001, "Placed", 2);
        OpenMyOrders(app);
        app.Run("tap Details");
        var detail = app.Screen();
        Assert.StartsWith("page PrevOrderDetailView_Loc", detail);
        Assert.Contains("Order Id. 2001", detail);
        Assert.Contains("Idli Sambar", detail);
        Assert.DoesNotContain("list ItemListView", detail);

        app.Run("tap GridLayout");
        Assert.Contains("list ItemListView", app.Screen());
        app.Run("tap ListLayout");
        Assert.DoesNotContain("list ItemListView", app.Screen());

        app.Run("tap Cancel Item");
        Assert.Contains("ALERT success: Order no. 2001 has been updated.", app.Run("tap Save Changes"));
        app.Run("answer OK");
        Assert.Equal("CF02", Assert.Single(order.Lines).ItemCode);
    }

    [Fact]
    public void NotificationOfAFoodOrderOpensItsDetail()
    {
        using var app = TestApp.Start();
        // The seeded notification tells of the seed's order 40512 (above the range of a short).
        SignIn(app);
        app.Run("menu Notifications");
        app.Run("tap View");
        var detail = app.Screen();
        Assert.StartsWith("page PrevOrderDetailView_Loc", detail);
        Assert.Contains("Order Id. 40512", detail);
        Assert.Contains("Masala Dosa", detail);
        app.Run("tap backButton");
        Assert.StartsWith("page ApiNotifications", app.Screen());
    }
}
