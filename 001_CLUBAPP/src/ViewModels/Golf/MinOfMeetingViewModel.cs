/*
 * Backs a minutes-of-meeting screen. It holds the fetched minutes in an observable collection,
 * exposes busy and loading flags paired with their negations for binding, and offers commands that
 * load the list and open one meeting. Each network path first checks connectivity through
 * isConnection, then calls App.ClubService, and reports empty results or exceptions with a Shell
 * alert instead of throwing. IsBusy guards list loading and IsLoadingItems guards detail fetching.
 * Both are cleared in finally blocks, so a failed call does not leave a flag set.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using MvvmHelpers;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CLUBAPP.Models;

namespace CLUBAPP.ViewModels.Golf
{
    [Microsoft.Maui.Controls.Internals.Preserve(AllMembers = true), DataContract]
    public class BaseViewModelNew: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so each setter
        /// below can call this with no argument.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class MinOfMeetingViewModel : BaseViewModelNew
    {
        public MinOfMeetingViewModel()
        {
            MMList = new ObservableCollection<MinuteOfMeeting>();
            
        }

        private bool isBusy;
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                isBusy = value;
                // Setting IsNotBusy raises its own notification before IsBusy's, so bindings to
                // either property stay in step. IsNotBusy's setter does not write IsBusy back, so
                // there is no loop.
                IsNotBusy = !isBusy;
                NotifyPropertyChanged();
            }
        }

        private bool isNotBusy = true;
        public bool IsNotBusy
        {
            get
            {
                return isNotBusy;
            }

            set
            {
                isNotBusy = value;
                NotifyPropertyChanged();
            }
        }

        private bool isLoadingItems;
        public bool IsLoadingItems
        {
            get
            {
                return isLoadingItems;
            }

            set
            {
                isLoadingItems = value;
                // Keeps IsNotLoadingItems the inverse of IsLoadingItems in the same way IsBusy
                // keeps IsNotBusy.
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged();
            }
        }

        private bool isNotLoadingItems = true;
        public bool IsNotLoadingItems
        {
            get
            {
                return isNotLoadingItems;
            }

            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<MinuteOfMeeting> mmlist;
        public ObservableCollection<MinuteOfMeeting> MMList
        {
            get
            {
                return mmlist;
            }
            set
            {
                // Assigning the same instance raises no notification. Assigning a new collection
                // always notifies, and that is how ExecuteGetMMListAsync refreshes the bound list.
                if (mmlist == value)
                    return;
                mmlist = value;              
                NotifyPropertyChanged();
            }
        }

        private Command loadListCommand;
        public Command LoadListCommand
        {
            // The command is created once on first access. The bound parameter f is ignored, force
            // is always passed as false, and the bool result is discarded.
            get { return loadListCommand ?? (loadListCommand = new Command<bool>(async (f) => await ExecuteGetMMListAsync(false))); }
        }

        private Command meetingDetailCommand;
        public Command MeetingDetailCommand
        {
            get
            {
                // The command is created lazily and bound to ViewMeetingDetailAsync, which
                // receives the command parameter as the tapped item.
                return meetingDetailCommand ?? (meetingDetailCommand = new Command(ViewMeetingDetailAsync));

            }
        }

        /// <summary>
        /// Returns true only when the list was fetched and is non-empty. It returns false on
        /// re-entry while busy, with no network, on an empty result or on any exception, and every
        /// case except re-entry also shows an alert.
        /// </summary>
        private async Task<bool> ExecuteGetMMListAsync(bool force = false)
        {
            if (IsBusy)
                return false;

            if (!(isConnection()))
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                // IsBusy is set only after the connectivity check, so early returns leave it
                // untouched. The finally block clears it on every exit from the try.
                IsBusy = true;
                var MMLst = await App.ClubService.GetMinutesOfMeetingList();

                // Replaces the whole collection instead of adding items, so the MMList setter
                // raises one change notification.
                MMList = new ObservableCollection<MinuteOfMeeting>(MMLst);

                if (MMList == null || MMList.Count == 0)
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Data does not exist or server may not be reachable at this time!", "OK");
                    return false;
                }

            }
            catch (Exception ex)
            {

                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");

                return false;
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }


        /// <summary>
        /// Ignores the call while either flag is set or when the parameter is not a
        /// MinuteOfMeeting. Otherwise it fetches details by Autoid and pushes MinuteOfMeetingView
        /// only when MeetingSubject is non-empty.
        /// </summary>
        private async void ViewMeetingDetailAsync(object obj)
        {

            if (IsBusy) return;

            if (IsLoadingItems) return;

            var item = obj as MinuteOfMeeting;

            if (item is null)
                return;

            if (!(isConnection()))
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return;
            }

            try
            {
                MinuteOfMeeting meetdet = null;

                try
                {
                    meetdet = await App.ClubService.GetMinutesOfMeetingDet(item.Autoid);

                    if (meetdet != null && !string.IsNullOrEmpty(meetdet.MeetingSubject))
                    {
                        // Navigation goes through Application.Current.MainPage, while alerts in
                        // this method go through Shell.Current.
                        await Application.Current.MainPage.Navigation.PushAsync(new CLUBAPP.Views.Golf.MinuteOfMeetingView(meetdet));

                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Record not found!", "Meeting details not found!", "OK");
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                    return;
                }

            }
            finally
            {
                // Clears IsLoadingItems on every exit from the outer try, including the early
                // returns after each alert.
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Fetches a meeting by id string and shows its subject and summary in an alert instead of
        /// navigating. It sets IsLoadingItems for the duration of the fetch and returns true only
        /// when a non-empty subject came back.
        /// </summary>
        private async Task<bool> ExecuteGetMeetingDetail(string id)
        {
            if (IsBusy) return false;
            if (IsLoadingItems) return false;

            if (!(isConnection()))
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }


            // The id check runs after the connectivity check, so with no network the connection
            // alert wins. For example, an id of "" leads to the "ID not found!" alert and a result
            // of false.
            if (id == null || String.IsNullOrEmpty(id))
            {
                await Shell.Current.DisplayAlert("Alert", "ID not found!", "OK");
                return false;
            }


            try
            {
                IsLoadingItems = true;

                MinuteOfMeeting meetdet = null;

                try
                {
                    meetdet = await App.ClubService.GetMinutesOfMeetingDet(id);

                    // A record with an empty MeetingSubject is treated the same as a missing one.
                    if (meetdet != null && !string.IsNullOrEmpty(meetdet.MeetingSubject))
                    {

                        await Shell.Current.DisplayAlert(meetdet.MeetingSubject, meetdet.MeetingSummary, "OK");

                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Record not found!", "Meeting details not found!", "OK");
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    await Shell.Current.DisplayAlert("Connection Issue!", "There was some issue while connecting to server!", "OK");
                    return false;
                }


            }
            finally
            {

                IsLoadingItems = false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when NetworkAccess is Internet. Constrained, local-only, none and
        /// unknown access all count as no connection.
        /// </summary>
        public bool isConnection()
        {
            bool hasinternet;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                hasinternet = true;
            }
            else
            {
                hasinternet = false;
            }
            return hasinternet;
        }
    }
}
