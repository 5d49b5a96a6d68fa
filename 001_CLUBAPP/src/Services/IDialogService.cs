/*
 * Abstracts an awaitable message dialog built from a title, message and cancel label.
 */
using System.Threading.Tasks;

namespace CLUBAPP.Services
{
    public interface IDialogService
    {
        Task ShowDialogAsync(string title, string message, string cancel);
        
    }
}
