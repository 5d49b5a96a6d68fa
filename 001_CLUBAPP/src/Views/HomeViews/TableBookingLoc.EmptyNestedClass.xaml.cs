/*
 * Declares a private sealed nested class, with an empty constructor, inside a MAUI content page.
 */
namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class nu
    {
        public nu()
        {
        }
    }
}
