using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeNewBooking : ContentPage
{
    private sealed partial class op
    {
    }
}
