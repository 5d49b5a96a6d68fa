/*
 * Pushes a page onto the modal or normal stack only when that stack is empty or its top page has a
 * different runtime type. A push of another instance of the top page's class is skipped without
 * notice.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Extensions;

public static class NavigationExtensions
{
    public static async Task PushModalAsyncSingle(this INavigation nav, Page page, bool animated = false)
    {
        if (nav.ModalStack.Count == 0 || nav.ModalStack.Last().GetType() != page.GetType())
        {
            await nav.PushModalAsync(page, animated);
        }
    }

    public static async Task PushAsyncSingle(this INavigation nav, Page page, bool animated = false)
    {
        if (nav.NavigationStack.Count == 0 || nav.NavigationStack.Last().GetType() != page.GetType())
        {
            await nav.PushAsync(page, animated);
        }
    }
}
