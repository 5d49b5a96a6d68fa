namespace CLUBAPP.Helpers
{
    public static class NotificationsHelper
    {
        /// <summary>
        /// Whether the device lets this app post notifications.
        /// </summary>
        public static bool AreDeviceNotificationsEnabled()
        {
            try
            {
                return Permissions.CheckStatusAsync<Permissions.PostNotifications>().GetAwaiter().GetResult() == PermissionStatus.Granted;
            }
            catch (NotImplementedException)
            {
                // A platform without notification permissions (plain .NET) has none to refuse.
                return true;
            }
        }
    }
}
