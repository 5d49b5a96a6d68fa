namespace CLUBAPP.Dependency
{
    /// <summary>
    /// Tells whether the installed app is the latest version in its store, and opens the store.
    /// </summary>
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }
        Task<bool> IsUsingLatestVersion();
        Task<string> GetLatestVersionNumber();
        Task OpenAppInStore();
    }
}
