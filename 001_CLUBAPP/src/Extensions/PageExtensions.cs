/*
 * Reports whether the page is anywhere in its modal stack, compared by reference, not only on top.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Extensions;

public static class PageExtensions
{
    public static bool IsModal(this Page page)
    {
        for (int i = 0; i < page.Navigation.ModalStack.Count; i++)
            if (page == page.Navigation.ModalStack[i])
                return true;

        return false;
    }
}
