/*
 * Fetches the club's contact list for the tabbed home screen and keeps a local copy through
 * App.Database. LoadClubContactCommand, built in the constructor, runs the fetch.
 */
using System;
using System.Collections.Generic;
using MvvmHelpers;
using System.Linq;
using System.Threading.Tasks;
using CLUBAPP.Models;
using Microsoft.Maui.Controls;
using CLUBAPP;
using System.Diagnostics.Contracts;
using CLUBAPP.Data;
using System.Windows.Input;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace CLUBAPP.ViewModels
{
    public class TabbedHomeViewModel : BaseViewModel
    {
        INavigation navigation;
        public ICommand LoadClubContactCommand { get; }
        List<ClubContactDetails> _ClubContacts;
        public List<ClubContactDetails> ClubContacts
        {
            get { return _ClubContacts; }
            set { SetProperty(ref _ClubContacts, value); }
        }
        bool _IsMember;
        /// <summary>
        /// True when the signed-in user is the member (relation "SELF"), false for a dependent.
        /// </summary>
        public bool IsMember
        {
            get { return _IsMember; }
            set { SetProperty(ref _IsMember, value); }
        }

        public TabbedHomeViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            ClubContacts = new List<ClubContactDetails>();
            LoadClubContactCommand = new Command(async () => await ExecuteLoadClubContacts());
        }

        /// <summary>
        /// ClubContacts takes whatever the service returns, including null. It is saved locally
        /// only when it holds at least one entry. If the fetch throws, the earlier list stays. If
        /// saving throws, the new list is already shown but not stored. A call while IsBusy is set
        /// returns without doing anything.
        /// </summary>
        async Task ExecuteLoadClubContacts()
        {
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                ClubContacts = await App.ClubService.GetClubContacts();
                if (ClubContacts != null && ClubContacts.Any())
                {
                    await App.Database.SaveContactsAsync(ClubContacts);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
