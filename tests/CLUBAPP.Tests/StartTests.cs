// The app starts on the phone and shows its first screen.
namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class StartTests
{
    [Fact]
    public void FirstScreenIsTheLoginPage()
    {
        using var app = TestApp.Start();
        var screen = app.Screen();
        Assert.StartsWith("page LoginPage", screen);
        // An entry line gives the field name, its placeholder in quotes and then its current text,
        // empty at start.
        Assert.Contains("entry UserId \"User Id\": ", screen);
        Assert.Contains("entry Password \"Password\" (password): ", screen);
        Assert.Contains("button: SIGN IN", screen);
        Assert.Contains("button: About Us", screen);
        Assert.Contains("button: Reset here", screen);
        // Nothing on the first screen reports an error.
        Assert.DoesNotContain("ERROR", screen);
    }
}
