/*
 * A MAUI content page whose constructor only builds its compiled XAML layout.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.SportsBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SportsAddPlayers : ContentPage
    {
        public SportsAddPlayers()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
