/*
 * Sends the text a user types as feedback to App.ClubService. SendFeedBackCommand passes its
 * string parameter to ExecuteSendFeedBack, which rejects empty text, checks connectivity and
 * builds a new UserFeedBack from the account's user id, the user name and the cleaned message. A
 * reply of "ok" in any letter case counts as success and clears FeedBackText. Any exception is
 * shown to the user with its message, and IsBusy is reset in finally.
 */
using CLUBAPP.Data;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using MvvmHelpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
namespace CLUBAPP.ViewModels
{
    public class SendFeedBackViewModel : BaseViewModel
    {
        private string _feedbacktext;
        private ICommand sendFeedBackCommand;
        /// <summary>
        /// Holds the last record built for sending; a new instance is made for each send, so fields
        /// from an earlier message do not carry over.
        /// </summary>
        public UserFeedBack FeedBack;


        public SendFeedBackViewModel()
        {
            Title = "Feedback Form";
            FeedBackText = string.Empty;
            FeedBack = new UserFeedBack();
        }


        public string FeedBackText
        {
            get { return _feedbacktext; }
            set { SetProperty(ref _feedbacktext, value); }
        }

        public ICommand SendFeedBackCommand => sendFeedBackCommand ?? (sendFeedBackCommand = new Command<string>(async (string f) => await ExecuteSendFeedBack(f)));

        public async Task ExecuteSendFeedBack(string fb)
        {
            if (IsBusy)
                return;

            try
            {

                // Null and empty text are rejected before IsBusy is set. Whitespace-only text
                // passes this check and is sent as an empty message after Trim.
                if (fb == null || string.IsNullOrEmpty(fb))
                {
                    await Shell.Current.DisplayAlert("Alert", "Feedback text is required!", "OK");
                    return;
                }

                if (isConnection())
                {
                    IsBusy = true;
                    FeedBack = new UserFeedBack();
                    FeedBack.UserId = App.UserAccount.UserId;
                    FeedBack.UserName = UserInfo.GetUserName();
                    // Surrounding spaces are trimmed and every single quote is removed, so "it's
                    // ok " is sent as "its ok".
                    FeedBack.Msg = fb.Trim().Replace("'","");
                    string result = await App.ClubService.SendFeedBack(FeedBack);
                    // A null reply throws on ToLower and is reported through the catch alert with
                    // the exception's message.
                    if (result.ToLower() == "ok")
                    {
                        await Shell.Current.DisplayAlert("Alert", "Feedback sent successfully!", "OK");
                        FeedBackText = string.Empty;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Failed to connect, please try again!", "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                }

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

        }

        public bool isConnection()
        {
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
    }
}
