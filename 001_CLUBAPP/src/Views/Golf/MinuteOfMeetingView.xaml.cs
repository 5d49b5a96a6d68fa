using CLUBAPP.Models;

namespace CLUBAPP.Views.Golf;

/// <summary>
/// Shows one meeting's minutes: subject, date and summary, as MinOfMeetingViewModel opens it.
/// </summary>
public partial class MinuteOfMeetingView : ContentPage
{
    public MinuteOfMeetingView(MinuteOfMeeting meeting)
    {
        InitializeComponent();
        BindingContext = meeting;
    }
}
