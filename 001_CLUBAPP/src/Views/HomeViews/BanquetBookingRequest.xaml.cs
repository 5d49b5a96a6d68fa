/*
 * MAUI page code-behind whose constructor just builds the layout declared in XAML.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.HomeViews
{
    public partial class BanquetBookingRequest : ContentPage
    {
        public BanquetBookingRequest()
        {
            InitializeComponent();
        }
    }
}
