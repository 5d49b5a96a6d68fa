using Plugin.Firebase.CloudMessaging;

namespace CLUBAPP;
public partial class App : Application
{
    protected override Window CreateWindow(IActivationState? activationState)
    {
        // A window created without activation state opens the main shell; a restored window opens
        // the login page instead.
        Window window = (activationState == null)
            ? new Window(new AppShell())
            : new Window(new AppLogin());

        // Removing the handler before adding it again keeps at most one subscription of this
        // handler on the static event, however many windows are created.
        // ✅ Unsubscribe to prevent duplicates
        Meeting.BookingEvents.OnBookingSuccess -= HandleBookingSuccess;
        Meeting.BookingEvents.OnBookingSuccess += HandleBookingSuccess;
        window.Destroying += (s, e) =>
        {
            Meeting.BookingEvents.OnBookingSuccess -= HandleBookingSuccess;
        };

        return window;
    }

    public App()
    {
        InitializeComponent();
    }

    void HandleBookingSuccess(string result)
    {
        // Empty or whitespace results are ignored, so no lookup runs for them.
        if (string.IsNullOrWhiteSpace(result))
            return;

        var mtch = App.PortableObjectsList?.FirstOrDefault(x => x.Key == result);  // Fetch user details using matching tag
        // Counts as a member only with a matching portable object that has a key and section, plus
        // a member record whose status is Confirmed, Provisional or Suspended.
        bool IsMember = mtch != null && mtch.Key != null && mtch.Section != null && App.FindingMemberByNoFromList(result) != null &&
            (App.FindingMemberByNoFromList(result).CurrentStatus == MemberApplication.CurrentStatus.Confirmed
            || App.FindingMemberByNoFromList(result).CurrentStatus == MemberApplication.CurrentStatus.Provisional
            || App.FindingMemberByNoFromList(result).CurrentStatus == MemberApplication.CurrentStatus.Suspended);
    }

    static CustomDialog DialogBox;
}
