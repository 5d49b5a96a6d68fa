/*
 * Defines a compiled-XAML page whose constructor only loads its markup.
 */
using CLUBAPP.APIServices;
using CLUBAPP.Data;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using MvvmHelpers;
using System.Net.Http;
using System.Net.Http.Headers;

namespace CLUBAPP.Views.SportsBooking;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
    public SportsAddPlayers()
    {
        // Builds the controls declared in the page's XAML, so it must run before any code uses
        // them.
        InitializeComponent();
    }
}
