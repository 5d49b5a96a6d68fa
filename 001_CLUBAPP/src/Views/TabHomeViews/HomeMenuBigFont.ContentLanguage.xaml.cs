/*
 * Keeps one static content language for the app and signals subscribers when ChangeLanguage
 * replaces it.
 */
using CLUBAPP.Models;
using CLUBAPP.Repositories;
using CLUBAPP.Services;
using CLUBAPP.Utilities;
using CLUBAPP.ViewModels.TabViewModels;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.TabHomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomeMenuBigFont : ContentPage
{
    private readonly QrCodeManager qrCodeManager;

    public ReservationModel? CurrentReservation { get; set; }

    int _requestCount;

    bool _isAdmin;

    /// <summary>
    /// Shared by all instances; "Español" until first changed.
    /// </summary>
    public static string LanguageCMS { get; set; } = "Español";


    // Event to notify when the language changes  
    public static event Action? LanguageChanged;

    public static void ChangeLanguage(string language)
    {
        // Set before invoking, since handlers get no argument and read LanguageCMS for the new
        // value.
        LanguageCMS = language;
        LanguageChanged?.Invoke();
    }
}
