/*
 * Builds the fixed list of club menu entries for a menu page, including an expandable Contacts
 * entry whose sub-items come from contacts stored in App.Database. A load first turns each stored
 * contact into a phone sub-menu row. It then rebuilds MenuList so that the Contacts entry points
 * at that freshly built collection. ShowSubMenu later toggles one entry's expansion and reports
 * that single item change to the view. Loading reads App.Database rather than a network service
 * and makes no connectivity check.
 */
using CLUBAPP.Controls;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CommunityToolkit.Mvvm.Input;
using MvvmHelpers;
using System.Linq;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    class ClubMenuViewModel : BaseViewModel
    {
        private INavigation navigation;

        /// <summary>
        /// Backing field for MenuList. PopulateMenu replaces it as a whole, so bindings see a new
        /// collection through SetProperty rather than individual item adds.
        /// </summary>
        CustomObservableCollection<ListMenuModel> menulist;

        private ObservableRangeCollection<ListSubMenu> _ClubContactList;
        private ObservableRangeCollection<ClubContactDetails> _ClubContacts;

        private ICommand forceRefreshCommand;
        private ICommand loadClubMenuCommand;

        public ObservableRangeCollection<ClubContactDetails> ClubContacts
        {
            get
            {
                return _ClubContacts;
            }
            set
            {
                SetProperty(ref _ClubContacts, value);
            }
        }
        public ObservableRangeCollection<ListSubMenu> ClubContactList
        {
            get
            {
                return _ClubContactList;
            }
            set
            {
                SetProperty(ref _ClubContactList, value);
            }
        }
        public CustomObservableCollection<ListMenuModel> MenuList
        {
            get
            {
                return menulist;
            }
            set
            {
                SetProperty(ref menulist, value);
            }
        }

        /// <summary>
        /// All three collections start empty so bindings have a non-null source before the first
        /// load.
        /// </summary>
        public ClubMenuViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            MenuList = new CustomObservableCollection<ListMenuModel>();
            ClubContacts = new ObservableRangeCollection<ClubContactDetails>();
            ClubContactList = new ObservableRangeCollection<ListSubMenu>();
        }

        public ICommand ForceRefreshCommand
        {
            get
            {
                return forceRefreshCommand ??= new Command(async () => await ExecuteForceRefreshCommandAsync());
            }
        }

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadClubMenu(force: true);
        }

        public ICommand LoadClubMenuCommand
        {
            get
            {
                return loadClubMenuCommand ??= new Command<bool>(async (force) => await ExecuteLoadClubMenu(force: false));
            }
        }

        /// <summary>
        /// Returns false only when a load is already running and true otherwise. That includes the
        /// case where reading contacts threw: PopulateMenu is then skipped and MenuList keeps its
        /// previous contents.
        /// </summary>
        private async Task<bool> ExecuteLoadClubMenu(bool force = false)
        {
            if (IsBusy)
                return false;

            try
            {
                IsBusy = true;
                // A new collection is made on every load instead of clearing the old one. The menu
                // built below then refers only to this load's rows, and an earlier menu keeps its
                // own list.
                ClubContactList = new ObservableRangeCollection<ListSubMenu>();
                ClubContacts.ReplaceRange(await App.Database.GetAllContacts());
                if (this.ClubContacts != null && this.ClubContacts.Any())
                {
                    foreach (var item in this.ClubContacts)
                    {
                        // Each contact becomes one phone row. DepartMent and PersonName are joined
                        // by a comma, so "Office" and "Secretary" give "Office,Secretary", and
                        // ContactNo1 becomes the SubMenuValue.
                        ClubContactList.Add(new ListSubMenu()
                        {
                            SubMenuText = item.DepartMent + ',' + item.PersonName,
                            MenuType = "PhoneMenu",
                            SubMenuValue = item.ContactNo1
                        });
                    }
                }
                // This must run after the contact rows are built, because the Contacts entry
                // captures the current ClubContactList instance.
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

        /// <summary>
        /// Replaces MenuList with ten fixed entries in display order, all starting collapsed. Every
        /// entry except Contacts gets its own empty sub-menu, and only Gallery carries a MenuUri.
        /// </summary>
        private void PopulateMenu()
        {

            this.MenuList = new CustomObservableCollection<ListMenuModel>()
            {
            new ListMenuModel()
            {
                // Each id is the KeyValue string read from the matching Enums.MenuId attribute.
                // ShowSubMenu looks entries up by these ids, so they must stay distinct.
                MenuId = Enums.MenuId.Committee.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Management",
                MenuIcon = "ic_clubmanagement.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.AffiliatedClub.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Affiliated Clubs",
                MenuIcon = "ic_affilliated.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.Facility.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Club Services",
                MenuIcon = "ic_mynetworks.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.Offers.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Offers",
                MenuIcon = "ic_favourite.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.Gallery.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Gallery",
                MenuIcon = "ic_gallery.png",
                MenuUri = "/Mobile/Gallery/Index",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.ClubEvents.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Club Events",
                MenuIcon = "ic_events.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.Contacts.GetEnumAttribute().KeyValue,
                MenuType="PhoneMenu",
                MenuText = "Contacts",
                MenuIcon = "ic_phone.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = ClubContactList
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.FeedBack.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Send Us Feedback",
                MenuIcon = "ic_feedback.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.ClubDocument.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "Documents",
                MenuIcon = "ic_doc.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            },
            new ListMenuModel()
            {
                MenuId = Enums.MenuId.AboutClub.GetEnumAttribute().KeyValue,
                MenuType="PageMenu",
                MenuText = "About Us",
                MenuIcon = "ic_clubinfo.png",
                MenuUri = "",
                IsSubMenuVisible = false,
                SubMenu = new ObservableRangeCollection<ListSubMenu>()
            }
            };

        }
        /// <summary>
        /// Expects menuid to match exactly one entry. SingleOrDefault throws on duplicates and
        /// returns null when nothing matches, and the next line dereferences that result.
        /// </summary>
        public void ShowSubMenu(string menuid)
        {
            var menu = MenuList.SingleOrDefault(c => c.MenuId == menuid);
            menu.IsSubMenuVisible = !menu.IsSubMenuVisible;
            // The flag is changed on the existing object, so the collection reports a change for
            // that one item and the view redraws it.
            this.MenuList.ReportItemChange(menu);
        }
    }
}
