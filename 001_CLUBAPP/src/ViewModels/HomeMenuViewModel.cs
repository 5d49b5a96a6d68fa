/*
 * Supplies the bindable state for a member's home screen: name, codes, balance text, event-booking
 * eligibility and a carousel of text items. The constructor reads the signed-in member from
 * UserInfo and seeds the carousel with a single welcome item, so UserName must be set before that
 * seeding. LoadEventsCommand fetches active announcements and rebuilds the carousel with the
 * welcome item first, while LoadPromotionsCommand fetches gallery items. The announcements loader
 * and GetEventDetailAsync share the IsBusy flag, so whichever starts second returns at once
 * without calling the service.
 */
using System.Windows.Input;
using CLUBAPP.Data;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using FFImageLoading.Maui;
using FFImageLoading;
using MvvmHelpers;

namespace CLUBAPP.ViewModels
{
    public class HomeMenuViewModel : BaseViewModel
    {
        private INavigation navigation;
        private bool _NoEvents;
        private bool _NoAnnuoncement;
        private string _UserName;
        private string _CompanyName;
        private string _Mcode;
        private string _SmartBal;
        private string _UserId;
        private string _UserCardCode;
        private bool _EventBookingAllowed;
        /// <summary>
        /// Exposed for binding; their counts drive NoEvents and NoAnnuoncement in the announcements
        /// loader.
        /// </summary>
        public ObservableRangeCollection<ClubEventCombinedList> Events { get; } = new ObservableRangeCollection<ClubEventCombinedList>();
        public ObservableRangeCollection<Announcements> Announcement { get; } = new ObservableRangeCollection<Announcements>();

        /// <summary>
        /// A public field rather than a property, so assigning a new list in the promotions loader
        /// raises no change notification.
        /// </summary>
        public List<ClubFoodMenuApp> GalleryList = new List<ClubFoodMenuApp>();
        /// <summary>
        /// Holds items keyed "welcome" or "ann" and is always replaced as a whole through
        /// ReplaceRange, never appended to.
        /// </summary>
        public ObservableRangeCollection<KeyDescDetails> CarouselData { get; } = new ObservableRangeCollection<KeyDescDetails>();

        /// <summary>
        /// Holds the last welcome string built by getDefaultWelcomeText.
        /// </summary>
        string welcometext = "";

        public HomeMenuViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            CompanyName = "Northgate Members Society";
            UserName = UserInfo.GetUserName();
            UserId = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            SmartBal = "0.00";
            UserCardCode = UserId;
            // Runs after UserName is assigned above; if the order changes, concatenating a null
            // name yields just "Welcome, ".
            CarouselData.ReplaceRange(getDefaultWelcomeText());
            // Requires a card code of at least two characters, or Substring throws. Booking is
            // allowed only for codes ending "00" or "01": "AB12-00" gives true and "AB12-03" gives
            // false. The login view model stores "-00" codes for the member.
            string lastTwoDigits = UserCardCode.Substring(UserCardCode.Length - 2);
            if (lastTwoDigits == "00" || lastTwoDigits == "01")
            {
                EventBookingAllowed = true;
            }
            else
            {
                EventBookingAllowed = false;
            }
        }

        public string UserCardCode
        {
            get => _UserCardCode;
            set => SetProperty(ref _UserCardCode, value);
        }

        public bool EventBookingAllowed
        {
            get => _EventBookingAllowed;
            set => SetProperty(ref _EventBookingAllowed, value);
        }

        public string SmartBal
        {
            get => _SmartBal;
            set => SetProperty(ref _SmartBal, value);
        }
        public bool NoEvents
        {
            get => _NoEvents;
            set => SetProperty(ref _NoEvents, value);
        }
        public bool NoAnnuoncement
        {
            get => _NoAnnuoncement;
            set => SetProperty(ref _NoAnnuoncement, value);
        }

        public string Mcode
        {
            get => _Mcode;
            set => SetProperty(ref _Mcode, value);
        }
        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        public string UserId
        {
            get => _UserId;
            set => SetProperty(ref _UserId, value);
        }

        public string CompanyName
        {
            get => _CompanyName;
            set => SetProperty(ref _CompanyName, value);
        }

        private ICommand loadEventsCommand;
        public ICommand LoadEventsCommand
        {
            get
            {
                // Created once and cached; the bool command parameter is ignored, so the loader
                // always runs with force false.
                return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async f => await ExecuteLoadEventsAsync()));
            }
        }
        private ICommand loadPromotionsCommand;
        public ICommand LoadPromotionsCommand
        {
            get
            {
                return loadPromotionsCommand ?? (loadPromotionsCommand = new Command<bool>(async f => await ExecuteLoadPromotionsAsync()));
            }
        }
        private async Task<bool> ExecuteLoadEventsAsync(bool force = false)
        {
            // Returns false without calling the service while another IsBusy-guarded call is
            // running.
            if (IsBusy)
                return false;
            try
            {
                IsBusy = true;
                // These flags reflect the collections' counts at the start of the call, before any
                // fetch.
                NoEvents = Events.Count == 0;
                NoAnnuoncement = Announcement.Count == 0;
                List<Announcements> dataSet = await App.ClubService.GetActiveAnnouncements();
                // A null or empty result leaves the carousel as it was, including the welcome-only
                // seed from the constructor.
                if (dataSet != null && dataSet.Count > 0)
                {
                    var AnnList = new List<KeyDescDetails>();
                    AnnList.AddRange(getDefaultWelcomeText());
                    foreach (Announcements ann in dataSet)
                    {
                        // Messages over 150 characters are cut to their first 110 plus "...": a
                        // 200-character message shows 113 characters, while one of exactly 150
                        // shows whole.
                        AnnList.Add(new KeyDescDetails { DataKey = "ann", DataDet = ann.Msg.Length > 150 ? ann.Msg.Substring(0, 110) + "..." : ann.Msg });
                    }

                    CarouselData.ReplaceRange(AnnList);
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Reset in finally so a thrown fetch does not leave the view model busy for later
                // calls; the method then still returns true.
                IsBusy = false;
            }
            return true;
        }

        public async Task<ClubEventDet> GetEventDetailAsync(string EventId)
        {
            // Returned as an empty instance when the view model is busy or when the fetch throws.
            ClubEventDet EventDet = new ClubEventDet();
            if (IsBusy)
                return EventDet;
            try
            {
                IsBusy = true;
                EventDet = await App.ClubService.GetClubEvent(EventId);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            return EventDet;
        }

        private async Task<bool> ExecuteLoadPromotionsAsync(bool force = false)
        {
            // Not guarded by IsBusy, so it can run alongside the other loaders.
            try
            {
                GalleryList = await App.ClubService.GetCommitteeAchivementsGallery();
                if (GalleryList != null && GalleryList.Count > 0)
                {
                    // Called only when at least one gallery item came back.
                    ViewPromotionsPage();
                }
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        /// <summary>
        /// Builds a one-item list keyed "welcome": UserName "Member" gives "Welcome, Member". The
        /// constructor and the announcements loader both start the carousel with this item.
        /// </summary>
        List<KeyDescDetails> getDefaultWelcomeText()
        {
            welcometext = "Welcome, " + UserName;
            var AnnList = new List<KeyDescDetails>();
            {
                AnnList.Add(new KeyDescDetails { DataKey = "welcome", DataDet = welcometext });
            }
            return AnnList;
        }

        bool popupGalleryImg;
        /// <summary>
        /// A change-notifying flag; the close command below sets it to false.
        /// </summary>
        public bool PopupGalleryImg
        {
            get { return popupGalleryImg; }
            set
            {
                SetProperty(ref popupGalleryImg, value);
            }
        }

        Command popupGalleryImgCloseCommand;
        public Command PopupGalleryImgCloseCommand
        {
            get
            {
                return popupGalleryImgCloseCommand ?? (popupGalleryImgCloseCommand = new Command(CloseGalleryImgPopup));
            }
        }
        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        private void CloseGalleryImgPopup(object obj)
        {
            this.PopupGalleryImg = false;

        }

        public void ViewPromotionsPage()
        {
        }
    }
}
