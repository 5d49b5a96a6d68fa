// Stands in for CommunityToolkit.Maui's MauiAppBuilder extension. The stand-in toolkit needs no
// handlers or services, so nothing is registered.
namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}
