/*
 * Supplies the fixed menu data for a list view and lets one entry's sub-list be shown or hidden.
 * The constructor stores the navigation object and calls PopulateMenu, which fills MenuList once
 * with eight hard-coded ListMenuModel entries. Each entry is keyed by a string taken from an
 * attribute on the MenuId enum. Only the Contacts entry has sub-items, four phone entries built
 * beforehand. ShowSubMenu finds an entry by its key, flips its IsSubMenuVisible flag and hands the
 * item to MenuList.ReportItemChange.
 */
using System;
using System.Linq;
using System.Net.Http;
using CLUBAPP.Models;
using MvvmHelpers;
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Controls;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Cells
{
    /// <summary>
    /// MenuList is the only state, and it is replaced as a whole only during construction.
    /// </summary>
    public class ListMenuViewModel : BaseViewModel
    {
        INavigation navigation;
        CustomObservableCollection<ListMenuModel> menulist;
        public CustomObservableCollection<ListMenuModel> MenuList
        {
            get { return menulist; }
            // MvvmHelpers' SetProperty assigns the field and raises PropertyChanged when the
            // reference changes, so a bound list sees the new collection.
            set { SetProperty(ref menulist, value); }
        }

        /// <summary>
        /// PopulateMenu runs before the constructor returns, so MenuList is never null when
        /// ShowSubMenu is called.
        /// </summary>
        public ListMenuViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            PopulateMenu();
        }

        private void PopulateMenu()
        {
            // The contact sub-items are built first so the finished collection can be attached to
            // the Contacts entry below.
            var contactsubmenu = new ObservableRangeCollection<ListSubMenu>();
            contactsubmenu.Add(new ListSubMenu {
                SubMenuText = "Club Main",
                MenuType = "PhoneMenu",
                SubMenuValue = "5550100100"
            });
            contactsubmenu.Add(new ListSubMenu {
                SubMenuText = "Tee Time Booking",
                MenuType = "PhoneMenu",
                SubMenuValue = "5550100100"
            });
            contactsubmenu.Add(new ListSubMenu {
                SubMenuText = "F&B Manager",
                MenuType = "PhoneMenu",
                SubMenuValue = "5550100100"
            });
            contactsubmenu.Add(new ListSubMenu {
                SubMenuText = "Pro Shop",
                MenuType = "PhoneMenu",
                SubMenuValue = "5550100100"
            });

            // Every entry starts with its sub-list hidden. Only Contacts has MenuType "PhoneMenu"
            // and a non-empty SubMenu. Only Gallery has a non-empty MenuUri.
            MenuList = new CustomObservableCollection<ListMenuModel>
            {
                new ListMenuModel {
                    // ShowSubMenu matches on this string, so each entry's KeyValue must be
                    // distinct from the others.
                    MenuId = MenuId.Committee.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Management",
                    MenuIcon = "ic_clubmanagement.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.AffiliatedClub.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Affiliated Clubs",
                    MenuIcon = "ic_affilliated.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.Directory.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Member Directory",
                    MenuIcon = "ic_pupdate.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.Facility.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Club Services",
                    MenuIcon = "ic_mynetworks.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.Offers.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Offers",
                    MenuIcon = "ic_favourite.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.Gallery.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Gallery",
                    MenuIcon = "ic_gallery.png",
                    MenuUri = "/Mobile/Gallery/Index",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.ClubEvents.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Club Events",
                    MenuIcon = "ic_events.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel {
                    MenuId = MenuId.Contacts.GetEnumAttribute().KeyValue,
                    MenuType = "PhoneMenu",
                    MenuText = "Contacts",
                    MenuIcon = "ic_phone.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = contactsubmenu
                },
            };
        }

        public void ShowSubMenu(string menuid)
        {
            // SingleOrDefault throws if two entries share the id. If no entry matches, item is
            // null and the next line throws a NullReferenceException.
            var item = MenuList.SingleOrDefault(c => c.MenuId == menuid);
            // Calling this twice with the same id returns the entry to its original visibility.
            item.IsSubMenuVisible = ! item.IsSubMenuVisible;
            // The flag is flipped in place on an existing item, so the collection itself does not
            // change. The item is therefore passed back to MenuList explicitly.
            MenuList.ReportItemChange(item);
        }
    }
}
