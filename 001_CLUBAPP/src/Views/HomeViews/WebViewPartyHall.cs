using CLUBAPP.Helpers;
using CLUBAPP.Pages;

namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// The club's banquet hall booking request web page.
/// </summary>
public class WebViewPartyHall : NewWebVeiwPage
{
    public WebViewPartyHall() : base(GlobalSetting.HostId + "/PartyHallBooking/Index", "Banquet Hall Booking Request")
    {
    }
}
