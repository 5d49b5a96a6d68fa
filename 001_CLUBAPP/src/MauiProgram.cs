/*
 * Builds the MAUI app. It registers App, wires Syncfusion, the Community Toolkit, the barcode
 * reader and FFImageLoading into the builder, then registers the fonts and two services before
 * building.
 */
using CLUBAPP.Dependency;
using CommunityToolkit.Maui;
using FFImageLoading.Maui;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Maui.Core.Hosting;
using ZXing.Net.Maui.Controls;

namespace CLUBAPP;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureSyncfusionCore()
            .UseMauiCommunityToolkit()
            .UseBarcodeReader()
            .UseFFImageLoading()
            .ConfigureFonts(fonts =>
            {
                // The second argument of each AddFont is the alias XAML names as FontFamily.
                // Changing an alias breaks every style that uses it.
                fonts.AddFont("Montserrat-Regular.ttf", "Montserrat-Regular");
                fonts.AddFont("Montserrat-Medium.ttf", "Montserrat-Medium");
                fonts.AddFont("Montserrat-SemiBold.ttf", "Montserrat-SemiBold");
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("WoodlandsSans.ttf", "WoodlandsSans");
                fonts.AddFont("UIFontIcons.ttf", "FontIcons");
                fonts.AddFont("fa-solid-900.ttf", "FAS");
            });

        // The home page that Shell builds asks for it in its constructor.
        builder.Services.AddSingleton<ILatestVersion, LatestVersion>();
        // The home page's WhatsApp button asks DependencyService for it.
        DependencyService.Register<ILanunchExternalApp, LaunchExternalApp>();

        // Build creates the service container, so registrations on builder.Services have to come
        // before this line.
        return builder.Build();
    }
}
