/*
 * Abstracts page navigation: push a page chosen by type parameter, or pop the current page.
 */
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using CLUBAPP.Models;

namespace CLUBAPP.Services
{
    public interface INavigationService
    {
        Task PushAsync<TPage>() where TPage : Page;
        Task PopAsync();
    }
}
