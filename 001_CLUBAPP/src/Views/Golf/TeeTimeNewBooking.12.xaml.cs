using CommunityToolkit.Maui.Core.Extensions;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using static CLUBAPP.Notifications.UerNotificationProviderService;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeNewBooking : ContentPage
{

}
