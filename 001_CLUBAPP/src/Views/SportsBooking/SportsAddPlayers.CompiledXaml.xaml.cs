/*
 * A XAML-compiled content page whose constructor only loads the layout defined in its markup.
 */
using Newtonsoft.Json;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Inputs;

namespace CLUBAPP.Views.SportsBooking;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
    public SportsAddPlayers()
    {
        // Named XAML elements stay null until this call builds the tree.
        InitializeComponent();
    }
}
