/*
 * Gives the page a cancellation source field and loads its XAML-defined layout.
 */
using CLUBAPP.Services;
using System.Threading;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsAddPlayers : ContentPage
{
    /// <summary>
    /// Starts null, because this constructor never assigns it.
    /// </summary>
    CancellationTokenSource cts;
    public SportsAddPlayers()
    {
        InitializeComponent();
    }
}
