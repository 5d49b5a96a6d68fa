/*
 * Most properties here read and write Preferences under their own property name as the key,
 * returning a default when the key was never written. Renaming such a property therefore changes
 * its key, and the value stored under the old name is no longer read. IsConnected and
 * MessageStatus live only in the shared instance's memory.
 */
using CLUBAPP.Models;

namespace CLUBAPP.Helpers
{
    /// <summary>
    /// The app's settings, kept in Preferences so that they outlast a restart. IsConnected and
    /// MessageStatus describe the running app only and are kept in memory.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The one shared instance. Only IsConnected and MessageStatus depend on it; the
        /// Preferences-backed properties keep nothing in the object, so any instance reads the same
        /// values.
        /// </summary>
        public static Settings Current { get; } = new Settings();

        public bool IsConnected { get; set; }

        /// <summary>
        /// Get-only and created once, so callers add to and clear this same list; it starts empty
        /// on each launch.
        /// </summary>
        public List<AppNotificationModel> MessageStatus { get; } = new List<AppNotificationModel>();

        public bool PushNotifcationTagsUpdated
        {
            get => Preferences.Default.Get(nameof(PushNotifcationTagsUpdated), false);
            set => Preferences.Default.Set(nameof(PushNotifcationTagsUpdated), value);
        }

        public bool PushNotificationsEnabled
        {
            get => Preferences.Default.Get(nameof(PushNotificationsEnabled), false);
            set => Preferences.Default.Set(nameof(PushNotificationsEnabled), value);
        }

        public string GcmToken
        {
            get => Preferences.Default.Get(nameof(GcmToken), string.Empty);
            set => Preferences.Default.Set(nameof(GcmToken), value);
        }

        public int WrongOtpAttempts
        {
            get => Preferences.Default.Get(nameof(WrongOtpAttempts), 0);
            set => Preferences.Default.Set(nameof(WrongOtpAttempts), value);
        }

        /// <summary>
        /// Reads as DateTime.MinValue until first set.
        /// </summary>
        public DateTime AccountLoginBlockedAt
        {
            get => Preferences.Default.Get(nameof(AccountLoginBlockedAt), DateTime.MinValue);
            set => Preferences.Default.Set(nameof(AccountLoginBlockedAt), value);
        }

        public bool AttemptedPush
        {
            get => Preferences.Default.Get(nameof(AttemptedPush), false);
            set => Preferences.Default.Set(nameof(AttemptedPush), value);
        }

        public DateTime NotificationCheckedLast
        {
            get => Preferences.Default.Get(nameof(NotificationCheckedLast), DateTime.MinValue);
            set => Preferences.Default.Set(nameof(NotificationCheckedLast), value);
        }

        /// <summary>
        /// Reads as 0 until first set.
        /// </summary>
        public int IdOfLastMessageRead
        {
            get => Preferences.Default.Get(nameof(IdOfLastMessageRead), 0);
            set => Preferences.Default.Set(nameof(IdOfLastMessageRead), value);
        }

        public int TotUnReadMessages
        {
            get => Preferences.Default.Get(nameof(TotUnReadMessages), 0);
            set => Preferences.Default.Set(nameof(TotUnReadMessages), value);
        }
    }
}
