namespace CLUBAPP.Dependency
{
    /// <summary>
    /// Asks the club's server for the latest version in this platform's store.
    /// </summary>
    public class LatestVersion : ILatestVersion
    {
        static bool IsIos => DeviceInfo.Current.Platform == DevicePlatform.iOS;

        public string InstalledVersionNumber => AppInfo.Current.VersionString;

        /// <summary>
        /// True also when the server gives no version, so that nobody is asked to update then.
        /// </summary>
        public async Task<bool> IsUsingLatestVersion()
        {
            string latest = await GetLatestVersionNumber();
            if (string.IsNullOrEmpty(latest))
                return true;
            if (Version.TryParse(latest, out Version latestVersion) && Version.TryParse(InstalledVersionNumber, out Version installedVersion))
                return installedVersion >= latestVersion;
            return latest == InstalledVersionNumber;
        }

        public async Task<string> GetLatestVersionNumber()
        {
            var version = await App.ClubService.GetLatestVersion(IsIos ? "APPSTORE" : "PLAYSTORE");
            return version?.VersionNo;
        }

        public Task OpenAppInStore()
        {
            return Launcher.OpenAsync(IsIos ? "https://itunes.apple.com/us/app/member-app/id0000000000" : "https://play.google.com/store/apps/details?id=" + App.AppName);
        }
    }
}
