namespace CLUBAPP.Views.Golf;

using CLUBAPP.Models;
using CLUBAPP.Models.Golf;
using CLUBAPP.Services.Updation;
using CLUBAPP.Services.Validation;


using Syncfusion.Maui.DataGrid;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
    private sealed partial class LocalTeeTime
    {
    }
}
