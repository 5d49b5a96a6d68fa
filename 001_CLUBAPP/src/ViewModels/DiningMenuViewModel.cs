/*
 * Builds the dining screen's menu. A load command reads the stored contacts filed under
 * "FBCONTACTS", turns each one into a phone sub-menu row, and then rebuilds MenuList with a
 * food-menu entry and an F&B Contacts entry whose sub-menu is that row list. ShowSubMenu later
 * flips one entry's sub-menu visibility for the view. The IsBusy flag from BaseViewModel stops a
 * second load from starting while one is running.
 */
using CLUBAPP.Controls;
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using MvvmHelpers;
using System.Windows.Input;
using System;

namespace CLUBAPP.ViewModels
{
    public class DiningMenuViewModel : BaseViewModel
    {
        INavigation navigation;
        CustomObservableCollection<ListMenuModel> menulist;
        public DiningMenuViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            // Every collection starts as an empty instance, so bindings have something to read
            // before the first load.
            MenuList = new CustomObservableCollection<ListMenuModel>();
            ClubContacts = new ObservableRangeCollection<ClubContactDetails>();
            ClubContactList= new ObservableRangeCollection<ListSubMenu>();
        }

        ObservableRangeCollection<ClubContactDetails> _ClubContacts;
        public ObservableRangeCollection<ClubContactDetails> ClubContacts
        {
            get => _ClubContacts;
            set => SetProperty(ref _ClubContacts, value);
        }

        ObservableRangeCollection<ListSubMenu> _ClubContactList;
        public ObservableRangeCollection<ListSubMenu> ClubContactList
        {
            get => _ClubContactList;
            set => SetProperty(ref _ClubContactList, value);
        }

        public CustomObservableCollection<ListMenuModel> MenuList { get => menulist; set => SetProperty(ref menulist, value); }

        ICommand loadClubMenuCommand;
        /// <summary>
        /// The command is created on first read and then reused, so the view always binds to the
        /// same instance.
        /// </summary>
        public ICommand LoadClubMenuCommand =>
            loadClubMenuCommand ?? (loadClubMenuCommand = new Command<bool>(async (f) => await ExecuteLoadClubMenu()));

        /// <summary>
        /// Returns false at once when a load is already running. Otherwise it returns true, even if
        /// reading the contacts failed, because the catch discards the exception.
        /// </summary>
        async Task<bool> ExecuteLoadClubMenu(bool force = false)
        {
            if (IsBusy)
                return false;

            try
            {
                IsBusy = true;
                // A fresh list is made on each load so rows from an earlier load do not pile up.
                // PopulateMenu then hands this same instance to the contacts entry.
                ClubContactList = new ObservableRangeCollection<ListSubMenu>();
                ClubContacts.ReplaceRange(await App.Database.GetSelectedContacts("FBCONTACTS"));

                if (ClubContacts != null && ClubContacts.Any())
                {
                    foreach(ClubContactDetails contact in ClubContacts)
                    {
                        // Each contact becomes a row whose text joins department and name with a
                        // comma, and whose value is the first contact number. For example,
                        // department "Bar" and name "Ann" give "Bar,Ann".
                        ClubContactList.Add(new ListSubMenu()
                        {
                            SubMenuText = contact.DepartMent + "," + contact.PersonName,
                            MenuType = "PhoneMenu",
                            SubMenuValue = contact.ContactNo1
                        });
                    }   
                }

                // Runs only after the contact rows are built. It replaces MenuList outright, so
                // each entry's sub-menu visibility goes back to the value set in PopulateMenu.
                PopulateMenu();
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }

        private void PopulateMenu()
        {
            MenuList = new CustomObservableCollection<ListMenuModel>
            {
                new ListMenuModel
                {
                    // MenuId is the KeyValue of the attribute on the enum member, and ShowSubMenu
                    // matches entries by this string.
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.FoodMenu).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Food Menu",
                    MenuIcon = "ic_placeorder.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>(),
                },
                new ListMenuModel
                {
                    MenuId=EnumExtensions.GetEnumAttribute(MenuId.Contacts).KeyValue,
                    MenuType = "PhoneMenu",
                    MenuText = "F&B Contacts",
                    MenuIcon = "ic_phone.png",
                    MenuUri = "",
                    IsSubMenuVisible = true,
                    SubMenu = ClubContactList
                }
            };
        }

        /// <summary>
        /// Finds the entry with the given id, toggles whether its sub-menu shows, and passes that
        /// entry to MenuList.ReportItemChange so the view can redraw it. SingleOrDefault throws if
        /// two entries share the id.
        /// </summary>
        public void ShowSubMenu(string menuid)
        {
            var refreshList = MenuList.SingleOrDefault(c => c.MenuId == menuid);
            refreshList.IsSubMenuVisible = !refreshList.IsSubMenuVisible;
            MenuList.ReportItemChange(refreshList);
        }
    }
}
