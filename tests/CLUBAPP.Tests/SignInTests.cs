// Signing in (LoginPage → LoginViewModel → the club server), a second start that finds the member the
// first one saved, password reset, About Us, the flyout menu, logout and a tapped push notification.
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class SignInTests
{
    /// <summary>
    /// Types the user id and then the password, taps SIGN IN and returns that tap's output, which
    /// is where an ALERT line appears; the defaults are the member account the other tests sign in
    /// with, so a caller passes only the value it is testing.
    /// </summary>
    static string SignIn(TestApp app, string user = "A101", string password = "club101")
    {
        app.Run("type UserId " + user);
        app.Run("type Password " + password);
        return app.Run("tap SIGN IN");
    }

    [Fact]
    public void EmptyFieldAndWrongPasswordAreRefused()
    {
        using var app = TestApp.Start();
        // With both fields left empty, SIGN IN is refused with the blank User-Id alert, which must
        // be answered before the next step.
        Assert.Contains("ALERT Alert: User-Id can't be blank!", app.Run("tap SIGN IN"));
        app.Run("answer Ok");
        Assert.Contains("ALERT Alert: Invalid Credentials!", SignIn(app, password: "wrong"));
        app.Run("answer OK");
        // After both refusals the app is still on the login page.
        Assert.StartsWith("page LoginPage", app.Screen());
    }

    [Fact]
    public void MemberSignsInAndIsRememberedAtTheNextStart()
    {
        using var app = TestApp.Start();
        SignIn(app);
        var home = app.Screen();
        Assert.StartsWith("page HomeMenuLongRound", home);
        Assert.Contains("Arjun Mehta", home);

        // Restart starts the app again without signing in; the home page still shows the member's
        // name and code label, so the member saved by the first start was found.
        app.Restart();
        home = app.Screen();
        Assert.StartsWith("page HomeMenuLongRound", home);
        Assert.Contains("label: Arjun Mehta", home);
        Assert.Contains("label: A101-00", home);
    }

    [Fact]
    public void ServerDownAtSignInSaysSo()
    {
        // withServer: false starts the app with no club server, so sign-in ends in the server
        // alert and not in the credentials alert.
        using var app = TestApp.Start(withServer: false);
        Assert.Contains("ALERT Alert: Server not connected, please try again!", SignIn(app));
    }

    [Fact]
    public void ForgottenPasswordIsResetWithTheServersOtp()
    {
        using var app = TestApp.Start();
        app.Run("tap Reset here");
        app.Run("type TxtUserId A101");
        app.Run("type TxtEmailId arjun.mehta@example.com");
        app.Run("type TxtCellNo 9800000101");
        Assert.Contains("OTP has been sent", app.Run("tap Submit"));
        app.Run("answer OK");
        // SubmitOtp with no OTP typed gives the prompt; a wrong OTP gives its alert only in the
        // output of "wait 2", after the check finishes.
        Assert.Contains("Please provid OTP!", app.Run("tap SubmitOtp"));
        app.Run("answer OK");
        app.Run("type TxtOtp 000000");
        app.Run("tap SubmitOtp");
        Assert.Contains("ALERT Alert: Invalid OTP!", app.Run("wait 2"));
        app.Run("answer OK");

        // The real OTP is read from the server's Otps store by user id; Single fails the test if
        // there is no entry, or more than one, for that user.
        var otp = app.Server.Services.GetRequiredService<ClubServer.SignIn>().Otps.Single(o => o.Key.UserId == "A101").Value.Otp;
        app.Run("type TxtOtp " + otp);
        app.Run("tap SubmitOtp");
        // The wait lets the OTP check finish before the new-password fields are typed.
        app.Run("wait 2");
        app.Run("type txtNewPass new555");
        app.Run("type txtConfirmPass new555");
        Assert.Contains("Password reset successfull!", app.Run("tap Submit"));
        app.Run("answer Ok");
        Assert.StartsWith("page LoginPage", app.Screen());
        // After the reset the login page is the only page left, so back has nothing to return to.
        Assert.Equal("nothing to go back to", app.Run("back").Trim());

        // The old password is refused now and only the new one signs in.
        Assert.Contains("Invalid Credentials!", SignIn(app));
        app.Run("answer OK");
        SignIn(app, password: "new555");
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
    }

    [Fact]
    public void AboutUsOpensFromTheLoginPageAndTheFlyout()
    {
        using var app = TestApp.Start();
        app.Run("tap About Us");
        Assert.StartsWith("page AboutUs", app.Screen());
        app.Run("back");
        SignIn(app);
        app.Run("menu About the Club");
        Assert.StartsWith("page AboutUs", app.Screen());
    }

    [Fact]
    public void EveryFlyoutItemOpensItsPage()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // The open flyout shows the member above its items.
        var flyout = app.Run("menu").ReplaceLineEndings("\n");
        Assert.Contains("label: Arjun Mehta\nlabel: Member Code - A101\nlabel: 9800000101\nmenu: Home | My QR Code", flyout);
        // Maps each flyout item to what it should show: app pages by page name, the rest as web
        // views at the test host plus a path.
        var opens = new Dictionary<string, string>
        {
            ["My QR Code"] = "page UserQRCodeInfo", ["Profile"] = "page ProfileView",
            ["Month Bills"] = "page MonthBillView", ["Notice board"] = "page ClubDocuments",
            ["Notifications"] = "page ApiNotifications", ["Facilities"] = "page ClubFacilityList",
            ["Newsletter"] = "page ClubNewsLetters", ["Offers"] = "page ClubOfferList",
            ["Feedback"] = "page SendFeedBack", ["Affiliated Clubs"] = "page AffiliatedClubList",
            ["Management"] = "page ClubManagements",
            ["Payment History"] = "web: " + app.Host + "/Mobile/TransHistory/Index",
            ["Club Contacts"] = "web: " + app.Host + "/Mobile/ClubStaffContact/ViewContacts",
            ["Gallery"] = "web: " + app.Host + "/Mobile/Gallery/Index",
            ["Privacy Policy"] = "web: " + app.Host + "/TermConditions/PrivacyPolicy",
            ["Term Conditions"] = "web: " + app.Host + "/TermConditions/Index",
            ["Refund Policy"] = "web: " + app.Host + "/TermConditions/RefundPolicy",
        };
        // Each item is opened from home and closed with back, so the final check proves every back
        // returned to the home page.
        foreach (var (item, shows) in opens)
        {
            app.Run("menu " + item);
            Assert.Contains(shows, app.Screen());
            app.Run("back");
        }
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
    }

    [Fact]
    public void LogoutAsksThenClearsTheMemberAndLogsIt()
    {
        using var app = TestApp.Start();
        SignIn(app);
        // Logout first asks for confirmation; answering NO keeps the member on the home page.
        Assert.Contains("ALERT Confirm: Do you want to logout?", app.Run("menu Logout"));
        app.Run("answer NO");
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());

        app.Run("menu Logout");
        app.Run("answer YES");
        Assert.StartsWith("page LoginPage", app.Screen());
        // The server has logged the logout under a SessionId equal to the member code.
        Assert.Contains(app.Server.Services.GetRequiredService<ClubServer.SignIn>().Logs, l => l.SessionId == "A101");
        app.Run("tap About Us");
        Assert.StartsWith("page AboutUs", app.Screen());
        app.Run("back");
        app.Run("tap Reset here");
        Assert.StartsWith("page ForgotPasswordPage", app.Screen());

        // After logout no member is saved, so a restart opens the login page, unlike the
        // remembered start above.
        app.Restart();
        Assert.StartsWith("page LoginPage", app.Screen());
    }

    [Fact]
    public void TappedPushOpensNotificationsAndTheDeviceIsRegistered()
    {
        using var app = TestApp.Start();
        var registrations = app.Server.Services.GetRequiredService<ClubServer.SignIn>().Registrations;
        // The token handler sends the messaging token as the app starts.
        Assert.Contains(registrations, r => r.DevicePlatform == "Android" && !string.IsNullOrEmpty(r.RegId));
        SignIn(app);
        // Simulates tapping a notification whose title and body are split at the bar; the app
        // opens the notifications page.
        app.Run("push Monthly bill|Your bill is ready");
        Assert.StartsWith("page ApiNotifications", app.Screen());
        // After sign-in a registration also carries the member code as its audience.
        Assert.Contains(registrations, r => r.AudienceCode == "A101" && r.DevicePlatform == "Android" && !string.IsNullOrEmpty(r.RegId));
    }
}
