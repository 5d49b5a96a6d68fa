/*
 * Page code-behind whose XAML is compiled at build time; the constructor only builds its declared
 * controls.
 */
using CLUBAPP;

namespace CLUBAPP.Views.HomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubDetails : ContentPage
    {
        public ClubDetails()
        {
            InitializeComponent();
        }
    }
}
