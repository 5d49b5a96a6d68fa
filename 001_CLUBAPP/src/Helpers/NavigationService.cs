/*
 * Pushes a page onto the given navigation stack without animation unless the caller asks for it.
 */
namespace CLUBAPP.Helpers
{
    public static class NavigationService
    {
        public static Task PushAsync(INavigation navigation, Page page, bool animated = false)
        {
            return navigation.PushAsync(page, animated);
        }
    }
}
