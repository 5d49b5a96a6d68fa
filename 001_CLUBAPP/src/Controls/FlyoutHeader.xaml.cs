/*
 * Code-behind for a MAUI page whose XAML is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FlyoutHeader : ContentPage
{
    public FlyoutHeader()
    {
        // Loads the XAML-declared content; without this call the page shows nothing.
        InitializeComponent();
    }
}
