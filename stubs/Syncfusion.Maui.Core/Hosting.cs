// Stands in for Syncfusion.Maui.Core.Hosting (the MauiAppBuilder extension of Syncfusion.Maui.Core).
// The stand-in controls need no handlers, so nothing is registered.
namespace Syncfusion.Maui.Core.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder ConfigureSyncfusionCore(this MauiAppBuilder builder) => builder;
    }
}
