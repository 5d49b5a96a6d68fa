/*
 * Contract for launching an external app from a URI string, returning a Boolean asynchronously.
 */
namespace CLUBAPP.Dependency
{
    public interface ILanunchExternalApp
    {
        Task<Boolean> LaunchApp(string uri);
    }
}
