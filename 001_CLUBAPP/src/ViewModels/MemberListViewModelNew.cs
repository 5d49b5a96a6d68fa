/*
 * A MAUI view model for a members directory. It loads members from App.ClubService into
 * MemberList, builds the category picker list from their Category values, and projects MemberList
 * into GroupedMembers through the GroupByMName and SearchByMName extensions. Loading, image
 * viewing and search each return early while IsBusy is set, and loading and the image commands
 * hold that flag while they await the service. Filtering depends on a prior load: until MemberList
 * has entries, category changes and searches leave GroupedMembers as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Extensions;
using MvvmHelpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;

namespace CLUBAPP.ViewModels
{
    public class MemberListViewModelNew : MvvmHelpers.BaseViewModel
    {
        /// <summary>
        /// The same text serves as key and description of the first CategoryList entry and of the
        /// initial selection; FilterCategory and SearchDirectory pass it to SearchByMName as the
        /// category.
        /// </summary>
        public const string ALLTRANS = "ALL CATEGORIES";
        public ObservableRangeCollection<MemberData> MemberList { get; }= new ObservableRangeCollection<MemberData>();
        public ObservableRangeCollection<Grouping<string, MemberData>> GroupedMembers { get; } = new ObservableRangeCollection<Grouping<string, MemberData>>();
        public ObservableRangeCollection<KeyDescDetails> CategoryList { get; } = new ObservableRangeCollection<KeyDescDetails>();

        public MemberListViewModelNew()
        {
            Title = "Members Directory";
            Term = "";

            List<KeyDescDetails> l = new List<KeyDescDetails>();
            l.Add(new KeyDescDetails() { DataKey = ALLTRANS, DataDet = ALLTRANS });

            CategoryList.ReplaceRange(l);

            // Assigning the backing field skips the setter, so FilterCategory does not run during
            // construction, and SelectedCategory.DataDet is non-null before any user selection.
            _SelectedCategory = new KeyDescDetails() { DataKey = ALLTRANS, DataDet = ALLTRANS };

        }

        #region Fields
        private bool _NoData;
        private string _Term;
        #endregion
        #region Properties
        public bool NoData
        {
            get => _NoData;
            set => SetProperty(ref _NoData, value);
        }

        public string Term
        {
            get => _Term;
            set => SetProperty(ref _Term, value);
        }

        private KeyDescDetails _SelectedCategory;

        public KeyDescDetails SelectedCategory
        {
            get
            {
                return _SelectedCategory;
            }
            set
            {
                // FilterCategory runs on every assignment, even when SetProperty finds the value
                // unchanged; assigning null throws at the DataDet access below.
                SetProperty(ref _SelectedCategory, value); 
                FilterCategory(_SelectedCategory.DataDet);
            }
        }
        #endregion

        /// <summary>
        /// Combines the current Term with the given category. An empty category or an empty
        /// MemberList returns without touching GroupedMembers, so the previous grouping stays
        /// visible.
        /// </summary>
        public void FilterCategory(string category)
        {

            if (!string.IsNullOrEmpty(category) && MemberList != null && MemberList.Count > 0)
            {
                GroupedMembers.Clear();

                GroupedMembers.ReplaceRange(MemberList.SearchByMName(Term, category));

            }
        }

        /// <summary>
        /// Groups every member, ignoring both Term and SelectedCategory.
        /// </summary>
        void SortDirectory()
        {
            GroupedMembers.ReplaceRange(MemberList.GroupByMName());
        }

        void SearchDirectory(string term)
        {
            GroupedMembers.ReplaceRange(MemberList.SearchByMName(term, SelectedCategory.DataDet));
        }

        #region Commands
        ICommand forceRefreshCommand;
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ??= new Command(async () => await ExecuteForceRefreshCommandAsync());
        async Task ExecuteForceRefreshCommandAsync()
        {
            // The refresh command always loads with force set to true.
            await ExecuteLoadListAsync(true);
        }

        ICommand loadEventsCommand;
        public ICommand LoadEventsCommand =>
            loadEventsCommand ??= new Command<bool>(async (f) => await ExecuteLoadListAsync(f));

        Command viewSpouseImageCmd;
        Command viewMemberImageCmd;

        public Command ViewSpouseImageCmd =>
            viewSpouseImageCmd ??= new Command(ViewSpouseImage);

        public Command ViewMemberImageCmd =>
            viewMemberImageCmd ??= new Command(ViewMemberImage);
        /// <summary>
        /// Expects the tapped MemberData as the parameter; anything else is ignored. Connectivity
        /// is checked before IsBusy is set. "M" selects the member picture. A result with an empty
        /// PersonImage shows nothing and raises no alert. Exceptions are swallowed, and finally
        /// always clears IsBusy.
        /// </summary>
        async void ViewMemberImage(object obj)
        {
            var response = obj as MemberData;

            if (response == null)
                return;

            if (IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return;
            }

            try
            {
                IsBusy = true;

                var dir = await App.ClubService.GetDirectoryImage(response.Mcode, "M");

                if (dir != null)
                {
                    if (!string.IsNullOrEmpty(dir.PersonImage))
                    {
                        ImageSource imageFileSource = dir.DisplayImage;
                        string stitle=dir.PersonName;
                        await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageFileSource, stitle), false);
                    }

                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Image data not found!", "OK");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same flow as ViewMemberImage, but requests the picture with "S" for the spouse.
        /// </summary>
        async void ViewSpouseImage(object obj)
        {
            var response = obj as MemberData;

            if (response == null)
                return;

            if (IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return;
            }

            try
            {
                IsBusy = true;

                var dir = await App.ClubService.GetDirectoryImage(response.Mcode, "S");

                if (dir != null)
                {
                    if (!string.IsNullOrEmpty(dir.PersonImage))
                    {
                        ImageSource imageFileSource = dir.DisplayImage;
                        string stitle = dir.PersonName;
                        await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageFileSource, stitle), false);
                    }

                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Image data not found!", "OK");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the directory and rebuilds the category list from it. Returns false when skipped
        /// (busy or offline) or when the service call threw, and true otherwise.
        /// </summary>
        async Task<bool> ExecuteLoadListAsync(bool force=false)
        {

            // The busy check comes before the connectivity check, so a load requested during
            // another operation returns false without an alert.
            if (IsBusy)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                NoData = false;

                IsBusy = true;

                // The category list is emptied before the fetch, so it stays empty while awaiting
                // and after a failed load.
                CategoryList.Clear();
                List<KeyDescDetails> pays = new List<KeyDescDetails>();

                MemberList.ReplaceRange(await App.ClubService.GetMemberList(""));

                if (MemberList != null && MemberList.Count > 0)
                {
                    NoData = false;

                    pays.Add(new KeyDescDetails() { DataKey = ALLTRANS, DataDet = ALLTRANS });

                    // Distinct categories are sorted by key after the "all" entry. For example,
                    // members in B, A, B give ALL CATEGORIES, A, B.
                    pays.AddRange(MemberList.GroupBy(t => t.Category).OrderBy(t => t.Key).Select(t => new KeyDescDetails { DataKey = t.Key, DataDet = t.Key }).ToList());

                    CategoryList.ReplaceRange(pays);

                }
                else
                {
                    NoData = true;
                }

                // Regrouping runs in both branches, which rebuilds GroupedMembers from the fresh
                // list without applying Term or SelectedCategory.
                SortDirectory();
            }
            catch (Exception)
            {
                // IsBusy is cleared before the alert is awaited, so other commands are not blocked
                // while it is open; finally clears it again.
                IsBusy = false;
                await Shell.Current.DisplayAlert("Alert", "Unable to load members. Please try again.", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;

        }

        ICommand _SearchMemCommand;
        public ICommand SearchMemCommand => _SearchMemCommand ??= new Command(SearchMemList);
        /// <summary>
        /// Does nothing while busy or before members are loaded. A non-empty Term searches within
        /// the selected category. An empty Term regroups all members, so the category filter is
        /// dropped. Exceptions are swallowed.
        /// </summary>
        void SearchMemList()
        {
            if (IsBusy)
                return;

            if (MemberList.Count <= 0)
                return;

            try
            {
                if (!string.IsNullOrEmpty(Term))
                {
                    SearchDirectory(Term);
                }
                else
                {
                    SortDirectory();
                }


            }
            catch (Exception)
            {
            }
        }


        #endregion

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected; constrained, local-only or unknown
        /// access all return false.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess accessType = Connectivity.NetworkAccess;

            if (accessType != NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
    }
}
