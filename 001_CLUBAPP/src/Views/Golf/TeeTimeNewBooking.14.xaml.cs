using Microsoft.Maui.Controls;
using Syncfusion.Maui.Inputs;
using CLUBAPP.Api;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeNewBooking : ContentPage
    {
    }
}
