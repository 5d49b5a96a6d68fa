// Golf score upload: from "My Bookings" (tile "TeeBookingHistory") the score sheet of a
// played booking opens with the course's pars and the booking's players; strokes and a tee colour entered
// there are uploaded to the club server.
using Microsoft.Extensions.DependencyInjection;

namespace CLUBAPP.Tests;

[Collection(AppCollection.Name)]
public class ScoreUploadTests
{
    [Fact]
    public void ScoresEnteredForAPlayedBookingAreUploadedToTheServer()
    {
        using var app = TestApp.Start();
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        app.Run("tap TeeBookingHistory");
        app.Run("tap Upload Score");                         // booking 3004, played three days ago
        var sheet = app.Screen();
        Assert.StartsWith("page TeeTimeScoreUpload", sheet);
        Assert.Contains("link: Arjun Mehta", sheet);
        Assert.Contains("link: Beatrice Fernandes", sheet);

        app.Run("type HOLE1 5");                              // the first row: Arjun Mehta
        app.Run("type HOLE2 4");
        var row = app.Screen().Replace("\r", "");
        Assert.Contains("entry HOLE9 \"\": 0\nlink: 9", row);                          // OUT
        Assert.Contains("entry HOLE18 \"\": 0\nlink: 0\nlink: 9\nlink: Beatrice", row);  // IN, TOT
        app.Run("tap Arjun Mehta");                           // the name opens the tee colours
        app.Run("row ColorListView 3");                       // BLACK, WHITE, RED
        Assert.Contains("ALERT success: Score uploaded for 2 player(s).", app.Run("tap Submit"));
        app.Run("answer OK");

        var arjun = app.Server.Services.GetRequiredService<ClubServer.Golf>().Bookings.Single(b => b.BookingNo == 3004).Players[0];
        Assert.True(arjun.ScoreUploaded);
        Assert.Equal(new[] { 5, 4, 0 }, arjun.Strokes.Take(3));
        Assert.Equal("RED", arjun.TeeMarker);
    }

    [Fact]
    public void ResetThatCannotReachTheServerKeepsTheScoresSavedOnThePhone()
    {
        using var app = TestApp.Start();
        app.Run("type UserId A101");
        app.Run("type Password club101");
        app.Run("tap SIGN IN");
        app.Run("tap TeeBookingHistory");
        app.Run("tap Upload Score");
        app.Run("type HOLE1 5");
        app.Run("tap Arjun Mehta");
        app.Run("row ColorListView 3");                       // a tee colour saves the sheet on the phone
        app.Server.StopAsync().Wait();
        Assert.Contains("ALERT Connection Issue", app.Run("tap Reset"));
        app.Run("answer OK");
        app.Run("back");
        app.Run("answer OK");                                 // My Bookings cannot reload either
        app.Run("tap Upload Score");
        Assert.Contains("entry HOLE1 \"\": 5", app.Screen());  // the sheet saved on the phone
    }
}
