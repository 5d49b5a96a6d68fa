// Signing in (LoginPage → LoginViewModel → the club server), and a second start that finds the
// member the first one saved, as a phone would.
namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class SignInTests
{
    [Fact]
    public void WrongPasswordIsRefused()
    {
        using var app = TestApp.Start();
        app.Run("type UserId A101");
        app.Run("type Password wrong");
        Assert.Contains("ALERT", app.Run("tap SIGN IN"));
        app.Run("answer OK");
        Assert.StartsWith("page LoginPage", app.Screen());
    }

    [Fact]
    public void MemberSignsInAndIsRememberedAtTheNextStart()
    {
        using var app = TestApp.Start();
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        var home = app.Screen();
        Assert.StartsWith("page HomeMenuLongRound", home);
        Assert.Contains("Arjun Mehta", home);

        app.Restart();
        Assert.StartsWith("page HomeMenuLongRound", app.Screen());
    }
}
