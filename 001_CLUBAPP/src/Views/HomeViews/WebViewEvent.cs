using CLUBAPP.Helpers;
using CLUBAPP.Pages;

namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// The club's event booking web page.
/// </summary>
public class WebViewEvent : NewWebVeiwPage
{
    public WebViewEvent() : base(GlobalSetting.HostId + "/Event/VIEW", "Events Booking")
    {
    }
}
