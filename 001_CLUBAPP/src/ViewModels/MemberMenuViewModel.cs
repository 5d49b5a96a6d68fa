/*
 * Builds the fixed list of member menu entries shown on the member menu page and lets the page
 * expand or collapse an entry's submenu. The constructor fills MenuList once with nine entries in
 * display order, each keyed by a MenuId string read from an attribute on the MenuId enum member.
 * ShowSubMenu looks an entry up by that key, flips its submenu flag and reports the change through
 * the collection so the bound view can refresh that item.
 */
using CLUBAPP.Controls;
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using System.Linq;

namespace CLUBAPP.ViewModels
{
    using Microsoft.Maui.Controls;
    using CLUBAPP;
    using MvvmHelpers;

    public class MemberMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Navigation handed in by the page and stored when the view model is constructed.
        /// </summary>
        INavigation navigation;
        CustomObservableCollection<ListMenuModel> menulist;

        /// <summary>
        /// Replacing the whole collection raises a property change, so a view bound to MenuList
        /// picks up the new instance.
        /// </summary>
        public CustomObservableCollection<ListMenuModel> MenuList
        {
            get => menulist;
            set
            {
                SetProperty(ref menulist, value);
            }
        }

        /// <summary>
        /// The menu is built here, so MenuList is populated before any binding reads it.
        /// </summary>
        public MemberMenuViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            PopulateMenu();
        }

        void PopulateMenu()
        {
            // Every entry starts collapsed with an empty submenu collection, and only Profile
            // carries a MenuUri; the others leave it empty. Entry order here is the order shown.
            MenuList = new CustomObservableCollection<ListMenuModel>()
            {
                new ListMenuModel()
                {
                    // The id is the attribute's KeyValue rather than the enum name, and
                    // ShowSubMenu matches against this same string.
                    MenuId = MenuId.MemberLedger.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Billing",
                    MenuIcon = "ic_payurbills.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.RoomBooking.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Room Booking",
                    MenuIcon = "ic_rooms.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.SmartCard.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Smart Card",
                    MenuIcon = "ic_smartcard.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.BookEvent.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Book Event",
                    MenuIcon = "ic_events.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.BookedEvents.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Booked Events",
                    MenuIcon = "ic_doc.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.Notification.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Notifications",
                    MenuIcon = "ic_notification.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.ProfileChange.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Profile",
                    MenuIcon = "ic_profile.png",
                    MenuUri = "/Mobile/Profile/ProfileView",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.ChangePassword.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Change Password",
                    MenuIcon = "ic_changepassword.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                },
                new ListMenuModel()
                {
                    MenuId = MenuId.Logout.GetEnumAttribute().KeyValue,
                    MenuType = "PageMenu" ,
                    MenuText = "Logout",
                    MenuIcon = "ic_logout.png",
                    MenuUri = "",
                    IsSubMenuVisible = false,
                    SubMenu = new ObservableRangeCollection<ListSubMenu>()
                }
            };
        }

        /// <summary>
        /// Toggles one entry between expanded and collapsed; calling it twice with the same id
        /// restores the original state.
        /// </summary>
        public void ShowSubMenu(string menuid)
        {
            // The id must match exactly one entry: SingleOrDefault throws when two entries share
            // it, and when none matches it returns null, which the next line dereferences.
            ListMenuModel menu = MenuList.SingleOrDefault(c => c.MenuId == menuid);
            menu.IsSubMenuVisible = !menu.IsSubMenuVisible;
            // The flag change alone is not relied on to update the view; the changed item is
            // passed to the collection so it can report that item's change to its observers.
            MenuList.ReportItemChange(menu);
        }
    }
}
