// Stands in for Plugin.Firebase.CloudMessaging (Firebase push messaging), a service that can't be
// had here. Topics are kept in memory, the token is made on this machine (the same on every start),
// and the phone host raises the events with the Raise*/ChangeToken methods below.
using System.Security.Cryptography;
using System.Text;
using Plugin.Firebase.CloudMessaging.EventArgs;

namespace Plugin.Firebase.CloudMessaging
{
    public static class CrossFirebaseCloudMessaging
    {
        public static FirebaseCloudMessaging Current { get; } = new FirebaseCloudMessaging();
    }

    public class FirebaseCloudMessaging
    {
        readonly HashSet<string> topics = new HashSet<string>();
        string token = MakeToken();

        public event EventHandler<FCMNotificationReceivedEventArgs> NotificationReceived;
        EventHandler<FCMTokenChangedEventArgs> tokenChanged;

        /// <summary>As the messaging service does when an app starts listening, a new handler is told the current token.</summary>
        public event EventHandler<FCMTokenChangedEventArgs> TokenChanged
        {
            add { tokenChanged += value; value(this, new FCMTokenChangedEventArgs(token)); }
            remove { tokenChanged -= value; }
        }
        public event EventHandler<FCMNotificationTappedEventArgs> NotificationTapped;

        /// <summary>The topics subscribed to, for the phone host and tests.</summary>
        public IReadOnlyCollection<string> SubscribedTopics
        {
            get { lock (topics) return topics.ToList(); }
        }

        public Task CheckIfValidAsync() => Task.CompletedTask;

        public Task<string> GetTokenAsync() => Task.FromResult(token);

        public Task SubscribeToTopicAsync(string topic)
        {
            lock (topics)
                topics.Add(topic);
            return Task.CompletedTask;
        }

        public Task UnsubscribeFromTopicAsync(string topic)
        {
            lock (topics)
                topics.Remove(topic);
            return Task.CompletedTask;
        }

        /// <summary>For the phone host: a notification arrives while the app runs.</summary>
        public void RaiseNotificationReceived(string title, string body)
            => NotificationReceived?.Invoke(this, new FCMNotificationReceivedEventArgs(new FCMNotification(title, body)));

        /// <summary>For the phone host: the user taps a notification.</summary>
        public void RaiseNotificationTapped(string title, string body)
            => NotificationTapped?.Invoke(this, new FCMNotificationTappedEventArgs(new FCMNotification(title, body)));

        /// <summary>For the phone host: the messaging service hands out a new token.</summary>
        public void ChangeToken(string newToken)
        {
            token = newToken;
            tokenChanged?.Invoke(this, new FCMTokenChangedEventArgs(newToken));
        }

        static string MakeToken()
        {
            var seed = Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName);
            return Convert.ToHexString(SHA256.HashData(seed)).ToLowerInvariant();
        }
    }

    public class FCMNotification
    {
        public FCMNotification(string title, string body)
        {
            Title = title;
            Body = body;
        }

        public string Title { get; }
        public string Body { get; }
    }
}

namespace Plugin.Firebase.CloudMessaging.EventArgs
{
    public class FCMNotificationReceivedEventArgs : System.EventArgs
    {
        public FCMNotificationReceivedEventArgs(FCMNotification notification)
        {
            Notification = notification;
        }

        public FCMNotification Notification { get; }
    }

    public class FCMNotificationTappedEventArgs : System.EventArgs
    {
        public FCMNotificationTappedEventArgs(FCMNotification notification)
        {
            Notification = notification;
        }

        public FCMNotification Notification { get; }
    }

    public class FCMTokenChangedEventArgs : System.EventArgs
    {
        public FCMTokenChangedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }
}
