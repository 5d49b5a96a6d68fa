/*
 * Builds the home screen's three grouped menus as fixed, in-memory lists and exposes each one as a
 * bindable collection. The constructor keeps the navigation object it is given and then fills all
 * three groups in one call to PopulateMenu, so the lists exist before any view reads them. Every
 * entry is a page-level item with a display text and an icon file. Its id is the key value of its
 * MenuId enum member, and its submenu is empty and hidden. Nothing in this class changes the lists
 * after construction.
 */
using MvvmHelpers;
using CLUBAPP.Controls;
using CLUBAPP.Models;
using CLUBAPP.Enums;
using Microsoft.Maui.Graphics;
using CLUBAPP.Helpers;
using CLUBAPP.Services;

namespace CLUBAPP.ViewModels
{
    /// <summary>
    /// View model for the grouped home menu; its state is the three menu lists plus the navigation
    /// handle passed in when it is created.
    /// </summary>
    public class HomeMenuNewViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Navigation handle from the constructor's caller, held for the lifetime of this view
        /// model.
        /// </summary>
        private INavigation navigation;

        /// <summary>
        /// Backing fields for the three menu groups; PopulateMenu replaces each one with a whole
        /// new collection rather than adding items to it.
        /// </summary>
        private CustomObservableCollection<ListMenuModel> bookingPaymentMenulist;
        private CustomObservableCollection<ListMenuModel> eventNotifcationMenulist;
        private CustomObservableCollection<ListMenuModel> infoGuideMenulist;

        #endregion

        /// <summary>
        /// Stores the navigation handle first, then builds the menus, so the instance is fully
        /// populated as soon as construction returns.
        /// </summary>
        public HomeMenuNewViewModel(INavigation navigation)
        {

            this.navigation = navigation;
            PopulateMenu();

        }



        /// <summary>
        /// The setter goes through SetProperty, which updates the field and raises PropertyChanged
        /// only when the reference differs. A bound list therefore refreshes when the whole
        /// collection is swapped.
        /// </summary>
        public CustomObservableCollection<ListMenuModel> BookingPaymentMenuList
        {
            get => bookingPaymentMenulist;

            set => SetProperty(ref bookingPaymentMenulist, value);
        }

        /// <summary>
        /// Same pattern as BookingPaymentMenuList; holds the events, offers and notifications
        /// group.
        /// </summary>
        public CustomObservableCollection<ListMenuModel> EventNotifcationMenulist
        {
            get => eventNotifcationMenulist;

            set => SetProperty(ref eventNotifcationMenulist, value);
        }

        /// <summary>
        /// Same pattern; holds the contacts, affiliated clubs and feedback group.
        /// </summary>
        public CustomObservableCollection<ListMenuModel> InfoGuideMenulist
        {
            get => infoGuideMenulist;

            set => SetProperty(ref infoGuideMenulist, value);
        }
        /// <summary>
        /// Assigns through the public setters rather than the fields, so change notification fires
        /// if the lists are rebuilt after a view has bound. Items are listed in the order each
        /// collection holds them, which is the order a bound list shows them.
        /// </summary>
        private void PopulateMenu()
        {
            // Four entries: smart card, smart card ledger, ledger and payments, room booking.
            BookingPaymentMenuList = new CustomObservableCollection<ListMenuModel>()
           {
               new ListMenuModel()
                {
                  // The id comes from the KeyValue of the attribute that EnumExtensions reads from
                  // the MenuId member. The enum, not MenuText, decides the identifier an item
                  // carries, so renaming the display text leaves the id unchanged.
                  MenuId= EnumExtensions.GetEnumAttribute(MenuId.SmartCard).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Smart Card",
                    MenuIcon = "ic_menu_smartcard.png",
                    MenuUri = "",
                    IsSubMenuVisible= false,
                    SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
               
              
                 new ListMenuModel()
                {
                     MenuId= EnumExtensions.GetEnumAttribute(MenuId.SmartCardLedger).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Smart Card Ledger",
                    MenuIcon = "ic_menu_payurbills.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
                 new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.MemberLedger).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Ledger & Payments",
                    MenuIcon = "ic_menu_ledger.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
              
              
              
                 new ListMenuModel()
                {
                     MenuId= EnumExtensions.GetEnumAttribute(MenuId.RoomBooking).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Room Booking",
                    MenuIcon = "ic_menu_roombooking.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                }
            };
            // Three entries: events, offers, notifications.
            EventNotifcationMenulist = new CustomObservableCollection<ListMenuModel>()
            {
              
                new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.ClubEvents).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Event",
                    MenuIcon = "ic_menu_events.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
                 new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.Offers).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Offers",
                    MenuIcon = "ic_menu_offers.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
                 new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.Notification).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Notifications",
                    MenuIcon = "ic_menu_notifications.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                }
            };
                
            // Three entries: club contacts, affiliated clubs, feedback.
            InfoGuideMenulist = new CustomObservableCollection<ListMenuModel>()
            {
               new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.Contacts).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Club Contacts",
                    MenuIcon = "ic_menu_contacts.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
                 new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.AffiliatedClub).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Affiliated Clubs",
                    MenuIcon = "ic_menu_affilliated.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                },
                 new ListMenuModel()
                {
                    MenuId= EnumExtensions.GetEnumAttribute(MenuId.FeedBack).KeyValue,
                    MenuType = "PageMenu",
                    MenuText = "Feedback",
                    MenuIcon = "ic_menu_feedback.png",
                    MenuUri = "",
                     IsSubMenuVisible= false,
                     SubMenu = new MvvmHelpers.ObservableRangeCollection<ListSubMenu>(),
                }
            };
        }
        
       
    }
}
