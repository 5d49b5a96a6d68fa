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

        /// <summary>
        /// Subscribes to one push topic. A topic the service refuses (e.g. a code with a space) is
        /// skipped, so the topics after it are still subscribed.
        /// </summary>
        public static async Task SubscribeTopicAsync(string topic)
        {
            try
            {
                await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(topic);
            }
            catch
            {
            }
        }
    }
}
