/*
 * Holds one HomeMenuLongViewModel, created once, that every user shares.
 */
namespace CLUBAPP.ViewModels;

public static class HomeMenuLongBaseModel
{
    static public HomeMenuLongViewModel MainViewModel { get; } = new HomeMenuLongViewModel();
}
