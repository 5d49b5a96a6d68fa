namespace CLUBAPP.Helpers
{
    public static class NotificationsHelper
    {
        /// <summary>
        /// Whether the device lets this app post notifications.
        /// </summary>
        public static bool AreDeviceNotificationsEnabled()
        {
            return Permissions.CheckStatusAsync<Permissions.PostNotifications>().GetAwaiter().GetResult() == PermissionStatus.Granted;
        }
    }
}
