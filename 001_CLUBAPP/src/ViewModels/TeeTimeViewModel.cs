/*
 * Builds the golf section's menu for binding: three page entries plus a Contacts entry whose
 * submenu lists phone contacts loaded from the local database. Both commands lead to
 * ExecuteLoadTeeMenu, which reads the booking contact and the golf contacts, turns each contact
 * into a phone submenu item, then rebuilds MenuList. IsBusy keeps a second load from starting
 * while one runs. ShowSubMenu toggles one entry's submenu visibility and needs a menu that has
 * already been built.
 */
using CLUBAPP.Controls;
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using System.Diagnostics;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    public class TeeTimeViewModel : MvvmHelpers.BaseViewModel
    {
        INavigation navigation;
        #region private variables
        CustomObservableCollection<ListMenuModel> menulist;
        MvvmHelpers.ObservableRangeCollection<ListSubMenu> _ClubContactList;
        MvvmHelpers.ObservableRangeCollection<ClubContactDetails> _ClubContacts;
        ClubContactDetails _TeeTimeBookingContact;
        #endregion

        #region public properties
        public MvvmHelpers.ObservableRangeCollection<ClubContactDetails> ClubContacts { get => _ClubContacts; set => SetProperty(ref _ClubContacts, value); }
        public MvvmHelpers.ObservableRangeCollection<ListSubMenu> ClubContactList { get => _ClubContactList; set => SetProperty(ref _ClubContactList, value); }
        public CustomObservableCollection<ListMenuModel> MenuList { get => menulist; set => SetProperty(ref menulist, value); }
        /// <summary>
        /// Creates every collection and the booking contact up front, so bindings see non-null
        /// values before the first load runs.
        /// </summary>
        public TeeTimeViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            MenuList = new CustomObservableCollection<ListMenuModel>();
            ClubContacts = new MvvmHelpers.ObservableRangeCollection<ClubContactDetails>();
            ClubContactList = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>();
            TeeTimeBookingContact = new();
        }
        public ClubContactDetails TeeTimeBookingContact { get => _TeeTimeBookingContact; set => SetProperty(ref _TeeTimeBookingContact, value); }
        #region Force Refresh
        /// <summary>
        /// Created on first access and then cached, so bindings always get the same command
        /// instance; it runs the load with force set to true.
        /// </summary>
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadTeeMenu(true);
        }
        #endregion
        #endregion

        #region Commands
        ICommand loadTeeMenuCommand;
        ICommand forceRefreshCommand;
        /// <summary>
        /// Also created once and cached; the view passes a bool, and execution goes to
        /// ExecuteLoadTeeMenu.
        /// </summary>
        public ICommand LoadTeeMenuCommand => loadTeeMenuCommand ?? (loadTeeMenuCommand = new Command<bool>(async (f) => await ExecuteLoadTeeMenu()));
        #endregion

        #region Methods
        /// <summary>
        /// Returns false without doing anything when a load is already running. Otherwise it
        /// returns true, even when the load threw, because exceptions are only written to debug
        /// output.
        /// </summary>
        private async Task<bool> ExecuteLoadTeeMenu(bool force = false)
        {
            if (IsBusy)
                return false;

            try
            {
                IsBusy = true;
                #region Get Display Contacts 
                // The string keys select which contact group the database returns.
                TeeTimeBookingContact = await App.Database.GetTeeTimeBookingContact("TEETIMEBOOKINGCONTACTS");
                // A fresh list on each load, so contacts from an earlier load are not added twice.
                // PopulateMenu must run after this list is filled, because the Contacts entry
                // takes this exact instance as its submenu.
                ClubContactList = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>();
                ClubContacts.ReplaceRange(await App.Database.GetSelectedContacts("GOLFCONTACTS"));
                if (ClubContacts is not null && ClubContacts.Any())
                {
                    foreach (ClubContactDetails contact in ClubContacts)
                    {
                        // Joins department and name with a comma: department "Bar" and name
                        // "Manager" give "Bar,Manager". The phone number goes in SubMenuValue for
                        // the phone menu.
                        ClubContactList.Add(new ListSubMenu() { SubMenuText = contact.DepartMent + ',' + contact.PersonName, MenuType = "PhoneMenu", SubMenuValue = contact.ContactNo1 });
                    }
                }
                #endregion

                PopulateMenu();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            finally
            {
                // Clearing the flag in finally covers both success and failure; if it stayed set,
                // every later load would return false at once.
                IsBusy = false;
            }

            return true;
        }
        /// <summary>
        /// Replaces MenuList with a new collection on every call instead of editing it, so any
        /// submenu opened through ShowSubMenu is hidden again after a reload.
        /// </summary>
        void PopulateMenu()
        {
            MenuList = new CustomObservableCollection<ListMenuModel>()
            {
                new ListMenuModel()
                {
                    MenuId = MenuId.TeeTimeBooking.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Tee Time Booking",
                    MenuIcon = "ic_golfball.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.HandiCapInfo.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Handicap Info",
                    MenuIcon = "ic_golfplayer.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.CourseLayout.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Course Layout",
                    MenuIcon = "ic_flag.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.Contacts.GetEnumAttribute().KeyValue,
                    MenuType = "PhoneMenu",
                    MenuText = "Contacts",
                    MenuIcon = "ic_phone.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = ClubContactList
                }
            };
        }
        /// <summary>
        /// Expects exactly one entry with this id. SingleOrDefault throws when two entries share
        /// it, and an unknown id leaves m1 null, so the next line throws.
        /// </summary>
        public void ShowSubMenu(string menuid)
        {
            var m1 = MenuList.SingleOrDefault(c => c.MenuId == menuid);
            m1.IsSubMenuVisible = !m1.IsSubMenuVisible;
            MenuList.ReportItemChange(m1);
        }
        #endregion
    }
}
