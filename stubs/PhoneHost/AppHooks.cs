// What the stand-in phone knows of the app it hosts: how to build it (CLUBAPP.MauiProgram), and the
// phone's parts that the app meets through stand-ins: push messages (Plugin.Firebase) and the camera's
// barcode reader (ZXing.Net.Maui).
using Microsoft.Maui.Hosting;
using Plugin.Firebase.CloudMessaging;
using ZXing.Net.Maui.Controls;

namespace PhoneHost;

static class AppHooks
{
    public static MauiApp CreateMauiApp() => CLUBAPP.MauiProgram.CreateMauiApp();

    public static void Started(Phone phone) { }

    /// <summary>`push TITLE|BODY`: the user taps a push notification.</summary>
    public static string Push(Phone phone, string text)
    {
        var bar = text.IndexOf('|');
        var title = bar < 0 ? text : text[..bar];
        var body = bar < 0 ? "" : text[(bar + 1)..];
        CrossFirebaseCloudMessaging.Current.RaiseNotificationTapped(title.Trim(), body.Trim());
        return null;
    }

    /// <summary>`scan TEXT`: the camera's barcode reader on screen reads a code with TEXT.</summary>
    public static string Scan(Phone phone, string text)
    {
        var reader = phone.Visible().OfType<CameraBarcodeReaderView>().FirstOrDefault();
        if (reader == null) return "no barcode reader on screen";
        return reader.Detect(text) ? null : "the barcode reader is not detecting";
    }
}
