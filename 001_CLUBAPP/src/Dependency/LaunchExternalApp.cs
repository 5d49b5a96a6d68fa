namespace CLUBAPP.Dependency
{
    /// <summary>
    /// Opens another app through the phone's launcher; a uri the launcher can't take (such as a bare
    /// package name) counts as not opened.
    /// </summary>
    public class LaunchExternalApp : ILanunchExternalApp
    {
        public Task<Boolean> LaunchApp(string uri)
        {
            return Uri.TryCreate(uri, UriKind.Absolute, out var target) ? Launcher.Default.TryOpenAsync(target) : Task.FromResult(false);
        }
    }
}
