/*
 * Wraps one subscribed topic for display and gives it a command that, when run, passes that topic
 * to the unsubscribe delegate the creator supplied.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

#nullable disable

namespace CLUBAPP.ViewModels.Notifications
{
    public class SubscribedTopicViewModel
    {
        public SubscribedTopicViewModel(string topic, Func<string, Task> unsubscribeFunc)
        {
            Topic = topic;
            UnsubscribeCommand = new AsyncRelayCommand(() => unsubscribeFunc(Topic));
        }

        public string Topic { get; }

        public ICommand UnsubscribeCommand { get; }
    }
}
