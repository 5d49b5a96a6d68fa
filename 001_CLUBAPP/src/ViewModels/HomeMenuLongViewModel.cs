/*
 * Drives a member home screen. On construction it reads the signed-in member's codes and name from
 * UserInfo, sets display defaults and seeds two bundled slide images. It then exposes lazily built
 * commands that the view triggers to load data. The balance loader, food menu, sports booking and
 * resend-link paths all guard on the inherited IsBusy flag, so only one of them runs at a time.
 * Announcements, slides and notifications each have their own loading flag and can overlap with
 * those. Carousel and slide collections are changed through a helper that runs work on the UI
 * thread.
 */
using CLUBAPP.Controls;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Pages;
using static CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordionBase;
using static CLUBAPP.ViewModels.SportsBooking.SportsBookingBaseModel;
using CLUBAPP.Views.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Views.SportsBooking;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    public class HomeMenuLongViewModel : BaseViewModel {
        /// <summary>
        /// Filled by ExecuteLoadNotifications through ReplaceRange, which swaps the whole contents
        /// as one change instead of appending item by item.
        /// </summary>
        public ObservableRangeCollection<AppNotificationModel> Notifications { get; }
        = new ObservableRangeCollection<AppNotificationModel>();

        public ObservableRangeCollection<Grouping<string, AppNotificationModel>> GroupedNotifications { get; }
            = new ObservableRangeCollection<Grouping<string, AppNotificationModel>>();

        private CustomObservableCollection<ListMenuModel> bookingPaymentMenulist;

        private CustomObservableCollection<ListMenuModel> eventNotifcationMenulist;

        private CustomObservableCollection<ListMenuModel> infoGuideMenulist;

        /// <summary>
        /// Replaced wholesale by ExecuteLoadFormData on each pass that gets this far; it keeps its
        /// old contents if an earlier call in that method throws.
        /// </summary>
        public ObservableRangeCollection<ClubStaffsContactApp> Contacts { get; }
            = new ObservableRangeCollection<ClubStaffsContactApp>();

        public ObservableRangeCollection<CommitteeMember> Committee { get; }
        = new ObservableRangeCollection<CommitteeMember>();

        public ObservableRangeCollection<ClubDocs> DocList { get; }
       = new ObservableRangeCollection<ClubDocs>();

        /// <summary>
        /// Reads the member's card code, member code, name and relation from UserInfo and derives
        /// the owner and primary flags from them. Every other display property gets a fixed
        /// starting value until a load command replaces it.
        /// </summary>
        public HomeMenuLongViewModel()
        {
            UserCardCode = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            UserName = UserInfo.GetUserName();
            // IsOwnerAccount is true only when the trimmed relation value equals "4367" exactly;
            // any other value, including an empty one, gives false.
            if (UserInfo.GetMemRelation().Trim() == "4367")
            {
                IsOwnerAccount = true;
            }
            else
            {
                IsOwnerAccount = false;
            }
            // Assigning through the property, not the field, also sets IsNewMessage from the
            // stored unread count.
            NewMessageCount = Settings.Current.TotUnReadMessages;
            TodaysDate = DateTime.Now.Date;
            // The selected card starts as the user's own card. ExecuteLoadFormData fetches the
            // balance for SelectedCardCode, so changing the selection changes which balance the
            // next load shows.
            SelectedCardCode = UserCardCode;
            // Shown until ExecuteLoadFormData replaces it with the server value.
            SmartBal = "0.00";
            CarouselThickness = 30;
            EmailIsNotVerified = false;
            PrimaryEmail = "";
            // With GraceDays 0 and EmailIsNotEmpty false, closing the email registration popup
            // ends the process until these values are set to something else.
            GraceDays = 0;
            EmailIsEmpty = false;
            EmailIsNotEmpty = false;
            ClubName = "Northfield Society Ltd";
            // Example: a trimmed card code "A1200" ends with "00" and gives true, and "A1201"
            // gives false. A null or empty code gives false without Trim being called.
            if (!string.IsNullOrEmpty(UserCardCode))
            {
                if (UserCardCode.Trim().EndsWith("00"))
                {
                    IsPrimaryMember = true;
                }
                else
                {
                    IsPrimaryMember = false;
                }
            }
            else
            {
                IsPrimaryMember = false;
            }
            // Gives the slide carousel content before ExecuteLoadSlideImagesAsync has run or when
            // it finds nothing.
            setDefaultSlideImage();
        }

        private bool _IsOwnerAccount;
        public bool IsOwnerAccount
        {
            get => _IsOwnerAccount;
            set => SetProperty(ref _IsOwnerAccount, value);
        }

        private string _MenuName;
        public string MenuName
        {
            get => _MenuName;
            set => SetProperty(ref _MenuName, value);
        }

        private bool isPrimaryMember;
        public bool IsPrimaryMember {
            get => isPrimaryMember;
            set => SetProperty(ref isPrimaryMember, value);
        }

        private string _ClubName;
        public string ClubName
        {
            get => _ClubName;
            set => SetProperty(ref _ClubName, value);
        }

        private string _PrimaryEmail;
        public string PrimaryEmail
        {
            get => _PrimaryEmail;
            set => SetProperty(ref _PrimaryEmail, value);
        }

        private bool _EmailIsNotVerified;
        public bool EmailIsNotVerified
        {
            get => _EmailIsNotVerified;
            set => SetProperty(ref _EmailIsNotVerified, value);
        }

        private int _GraceDays;
        public int GraceDays
        {
            get => _GraceDays;
            set => SetProperty(ref _GraceDays, value);
        }

        private bool _EmailIsEmpty;
        public bool EmailIsEmpty
        {
            get => _EmailIsEmpty;
            set => SetProperty(ref _EmailIsEmpty, value);
        }

        private bool _EmailIsNotEmpty;
        public bool EmailIsNotEmpty
        {
            get => _EmailIsNotEmpty;
            set => SetProperty(ref _EmailIsNotEmpty, value);
        }

        private bool _PopupComingSoon;
        public bool PopupComingSoon
        {
            get => _PopupComingSoon;
            set => SetProperty(ref _PopupComingSoon, value);
        }

        private int _CarouselThickness;
        public int CarouselThickness
        {
            get => _CarouselThickness;
            set => SetProperty(ref _CarouselThickness, value);
        }

        private bool _LoadingNotifications;
        public bool LoadingNotifications
        {
            get => _LoadingNotifications;
            set => SetProperty(ref _LoadingNotifications, value);
        }

        private DateTime _TodaysDate;
        public DateTime TodaysDate
        {
            get => _TodaysDate;
            set => SetProperty(ref _TodaysDate, value);
        }

        private int _RechargeAmount;
        public int RechargeAmount
        {
            get => _RechargeAmount;
            set => SetProperty(ref _RechargeAmount, value);
        }

        private string _UserName;
        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        private string _Mcode;
        public string Mcode
        {
            get => _Mcode;
            set => SetProperty(ref _Mcode, value);
        }

        private CardListModel _SelectedCard;
        public CardListModel SelectedCard
        {
            get => _SelectedCard;
            set => SetProperty(ref _SelectedCard, value);
        }

        private string _UserCardCode;
        public string UserCardCode
        {
            get => _UserCardCode;
            set => SetProperty(ref _UserCardCode, value);
        }

        private string _SelectedCardCode;
        public string SelectedCardCode
        {
            get => _SelectedCardCode;
            set => SetProperty(ref _SelectedCardCode, value);
        }

        private string _SmartBal;
        public string SmartBal
        {
            get => _SmartBal;
            set => SetProperty(ref _SmartBal, value);
        }

        private int _NewMessageCount;
        public int NewMessageCount
        {
            get => _NewMessageCount;
            set {
                // SetProperty runs first, so the getter below reads the new value. For example, 3
                // makes IsNewMessage true, while 0 or a negative count makes it false. The derived
                // flag is reassigned even when the count did not change.
                SetProperty(ref _NewMessageCount, value);
                IsNewMessage = (NewMessageCount > 0) ? true : false;
            }
        }

        private bool _IsNewMessage;
        public bool IsNewMessage
        {
            get => _IsNewMessage;
            set => SetProperty(ref _IsNewMessage, value);
        }

        public CustomObservableCollection<ListMenuModel> BookingPaymentMenuList
        {
            get => bookingPaymentMenulist;
            set => SetProperty(ref bookingPaymentMenulist, value);
        }

        public CustomObservableCollection<ListMenuModel> EventNotifcationMenulist
        {
            get => eventNotifcationMenulist;
            set => SetProperty(ref eventNotifcationMenulist, value);
        }

        public CustomObservableCollection<ListMenuModel> InfoGuideMenulist
        {
            get => infoGuideMenulist;
            set => SetProperty(ref infoGuideMenulist, value);
        }

        /// <summary>
        /// Holds HomeAnnouncementsList items: the welcome card first, then one card per
        /// announcement. It is cleared and refilled by ExecuteLoadAnnouncements through the
        /// UI-thread helper.
        /// </summary>
        public ObservableCollection<object> CarouselData { get; set; }
            = new ObservableCollection<object>();

        /// <summary>
        /// Holds KeyDescDetails entries whose DataDet carries the image source. It is changed only
        /// inside BeginInvokeOnMainThread callbacks, from the constructor's default and the slide
        /// loader.
        /// </summary>
        public ObservableCollection<object> SlideImages { get; set; }
            = new ObservableCollection<object>();

        ObservableCollection<AccordionMenuPos> foodMenucatlist;
        public ObservableCollection<AccordionMenuPos> FoodMenuCatList {
            get => foodMenucatlist;
            set => SetProperty(ref foodMenucatlist, value);
        }

        ServiceLocationMaster _TakeawayLocation;
        public ServiceLocationMaster TakeawayLocation
        {
            get => _TakeawayLocation;
            set => SetProperty(ref _TakeawayLocation, value);
        }

        private bool _LoadingAnnouncements;
        public bool LoadingAnnouncements {
            get => _LoadingAnnouncements;
            set => SetProperty(ref _LoadingAnnouncements, value);
        }

        private bool _LoadingSlideImages;
        public bool LoadingSlideImages
        {
            get => _LoadingSlideImages;
            set => SetProperty(ref _LoadingSlideImages, value);
        }

        ICommand loadEventsCommand;
        /// <summary>
        /// Each load command is built on first access and cached in its field. The bool the view
        /// passes is ignored, and false is always forwarded to the loader.
        /// </summary>
        public ICommand LoadEventsCommand =>
              loadEventsCommand ?? (loadEventsCommand = new Command<bool>
                 (async (bool f) => await ExecuteLoadFormData(false)));

        ICommand loadFoodMenuCommand;
        public ICommand LoadFoodMenuCommand =>
              loadFoodMenuCommand ?? (loadFoodMenuCommand = new Command<bool>
                 (async (bool f) => await ExecuteLoadFoodMenuAsync(false)));

        ICommand loadLatestNotificationsCommand;
        public ICommand LoadLatestNotificationsCommand =>
            loadLatestNotificationsCommand ?? (loadLatestNotificationsCommand = new Command<bool>
           (async (bool f) => await ExecuteLoadNotifications(false)));

        ICommand loadAnnouncementsCommand;
        public ICommand LoadAnnouncementsCommand =>
            loadAnnouncementsCommand ?? (loadAnnouncementsCommand = new Command<bool>
           (async (bool f) => await ExecuteLoadAnnouncements(false)));

        ICommand loadSlidesCommand;
        public ICommand LoadSlidesCommand =>
            loadSlidesCommand ?? (loadSlidesCommand = new Command<bool>
           (async (bool f) => await ExecuteLoadSlideImagesAsync(false)));

        Command popupComingSoonCloseCommand;
        public Command PopupComingSoonCloseCommand
        {
            // The open and close commands only toggle PopupComingSoon; neither touches any other
            // state.
            get => popupComingSoonCloseCommand ?? (popupComingSoonCloseCommand = new Command(CloseComingSoonPopup));
        }

        Command popupComingSoonOpenCommand;
        public Command PopupComingSoonOpenCommand
        {
            get => popupComingSoonOpenCommand ?? (popupComingSoonOpenCommand = new Command(OpenComingSoonPoup));
        }

        Command loadSportsTypeCommand;
        public Command LoadSportsTypeCommand =>
          loadSportsTypeCommand ?? (loadSportsTypeCommand = new Command<bool>
          (async (bool f) => await ExecuteLoadSportsTypeAsync(false)));

        ICommand submitResendLinkCommand;
        public ICommand SubmitResendLinkCommand
        {
            // Wraps ExecuteSubmitMemDetAsync in an async lambda. A second tap while a request is
            // running returns early through the IsBusy check.
            get => submitResendLinkCommand ?? (submitResendLinkCommand = new Command(async () => await ExecuteSubmitMemDetAsync()));
        }

        /// <summary>
        /// Asks the club service to resend the email verification link for the logged-in user id.
        /// IsBusy is set only after connectivity is confirmed, but the finally clears it on every
        /// path, including the missing-id and offline alerts. A null reply shows a credentials
        /// alert, and any exception is shown using its own message.
        /// </summary>
        async Task ExecuteSubmitMemDetAsync()
        {
            if (IsBusy)
                return;
            try {
                // Read inside the try, so a missing account object ends in the error alert rather
                // than escaping the command.
                string userid = App.UserAccount.UserId;
                if (string.IsNullOrEmpty(userid))
                {
                    await Shell.Current.DisplayAlert("Alert", "User Id not found, please try later!", "OK");
                }
                else {
                    if (isConnection()) {
                        IsBusy = true;
                        // The reply's DataDet text is shown to the user as the server gave it.
                        KeyDescDetails emailVer = await App.ClubService.ReSendEmailVerificationLink(userid);
                        if (emailVer != null)
                        {
                            await Shell.Current.DisplayAlert("Alert", emailVer.DataDet, "OK");
                        }
                        else {
                            await Shell.Current.DisplayAlert("Alert", "Invalid Credentials!", "OK");
                        }
                    }
                    else {
                        await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    }
                }
            }
            catch (Exception exg)
            {
                await Shell.Current.DisplayAlert("Error", exg.Message, "OK");
            }
            finally {
                IsBusy = false;
            }
        }

        Command _PopupEmailRegistrationCloseCommand;
        public Command PopupEmailRegistrationCloseCommand
        {
            get => _PopupEmailRegistrationCloseCommand ?? (_PopupEmailRegistrationCloseCommand = new Command(CloseEmailRegistrationPopup));
        }

        private void OpenComingSoonPoup(object obj)
        {
            PopupComingSoon = true;
        }

        private void CloseComingSoonPopup(object obj)
        {
            PopupComingSoon = false;
        }

        /// <summary>
        /// Hides the email registration popup only when an email exists and at least one grace day
        /// remains. For example, GraceDays 2 with an email hides it, while GraceDays 0, a negative
        /// value or no email kills the current process at once.
        /// </summary>
        private void CloseEmailRegistrationPopup(object obj)
        {
            if (EmailIsNotEmpty && GraceDays > 0)
            {
                EmailIsNotVerified = false;
            }
            else
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        private async void ViewFullImage(object sender, TappedEventArgs e)
        {
            try {
                var theImage = (Image)sender;
                var tgr = (TapGestureRecognizer)theImage.GestureRecognizers[0];
                if (theImage != null)
                {
                    var img = theImage.Source;
                    var title = "Full Image";
                    await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(img, title), false);
                }
            }
            catch { 
            }
        }

        #region ExecuteLoadFormData--------------------------------------------------------------------------------
        /// <summary>
        /// Loads the dashboard data one call after another: balance for SelectedCardCode, staff
        /// contacts, committee, documents, then the server date. A failure stops the rest. For
        /// example, if GetSmartBal returns null, reading DataDet throws, nothing after it is
        /// loaded, and the catch discards the exception. The method returns false only when busy or
        /// offline, and true otherwise, even after such a failure.
        /// </summary>
        async Task<bool> ExecuteLoadFormData(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try {
                IsBusy = true;
                KeyDescDetails smartBal = await App.ClubService.GetSmartBal(SelectedCardCode);
                SmartBal = smartBal.DataDet;
                Contacts.ReplaceRange(await App.ClubService.GetClubStaffContacts());
                Committee.ReplaceRange(await App.ClubService.PresentCommitteeList());
                var Lists = await App.ClubService.GetClubDocumets();
                // ReplaceRange on a filled list and AddRange on an empty one. Either way, DocList
                // ends up holding exactly the fetched documents.
                if (DocList.Count > 0)
                    DocList.ReplaceRange(Lists);
                else
                    DocList.AddRange(Lists);
                // Replaces the device date set in the constructor with the server's date; it is
                // skipped when any earlier call throws.
                TodaysDate =  await App.ClubService.GetServerDate();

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
        #endregion

        #region ExecuteLoadFoodMenuAsync--------------------------------------------------------------------------------
        /// <summary>
        /// Opens the takeaway food menu. It fetches the takeaway service location, then that
        /// location's accordion categories, and navigates only when at least one category exists.
        /// Every failure path shows an alert and returns false. The outer finally still clears
        /// IsBusy after those early returns.
        /// </summary>
        async Task<bool> ExecuteLoadFoodMenuAsync(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;

                try
                {
                        TakeawayLocation = await App.ClubService.GetTakeawayLoc();
                        // A null location ends in the unreachable-server alert and false, without
                        // asking for categories.
                        if (TakeawayLocation != null) {
                            if (!string.IsNullOrEmpty(TakeawayLocation.LocCode.ToString())) {
                                string LOCCODE = TakeawayLocation.LocCode.ToString();
                                string LOCNAME = TakeawayLocation.LocName;
                                var Lists = await App.ClubService.GetAccordionFoodOrderPos(LOCCODE);
                                // If the service returns null, this constructor throws and the
                                // inner catch reports a connection issue rather than the
                                // data-not-found alert.
                                FoodMenuCatList = new ObservableCollection<AccordionMenuPos>(Lists);

                                if (FoodMenuCatList != null && FoodMenuCatList.Count > 0)
                                {
                                    // The category list, location code and name are assigned on
                                    // FoodMenuMainViewModel by type name before the push, so the
                                    // values are already in place when CategoryMenu is created.
                                    FoodMenuMainViewModel.CategoryMenulist = FoodMenuCatList;
                                    FoodMenuMainViewModel.LocCode = LOCCODE;
                                    FoodMenuMainViewModel.LocDesc = LOCNAME;
                                    await Application.Current.MainPage.Navigation.PushAsync(
                                        new CategoryMenu());
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert("Data not found!", "POS details not found, or server may not be reachable at this time!", "OK");
                                    return false;
                                }
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Alert", "Server is not reachable at this time!", "OK");
                                return false;
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Alert", "Server is not reachable at this time!", "OK");
                            return false;
                        }
                }
                catch (Exception ex)
                {
                    await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                    return false;
                }
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }
        #endregion

        #region ExecuteLoadAnnouncements-------------------------------------------------------------------------
        /// <summary>
        /// Rebuilds the announcement carousel. The welcome card showing UserName and Mcode always
        /// comes first, followed by one card per active announcement. It returns false without
        /// touching the carousel when a load is already running or there is no internet. A failed
        /// fetch is discarded and leaves the current cards as they were.
        /// </summary>
        async Task<bool> ExecuteLoadAnnouncements(bool force = false)
        {
            if (LoadingAnnouncements)
                return false;
            if (!isConnection())
                return false;
            try
            {
                LoadingAnnouncements = true;
                var AnnouncementsList = await App.ClubService.GetActiveAnnouncements();
                if (AnnouncementsList != null && AnnouncementsList.Count >0) {

                    // The clear and each later add are separate dispatches, queued in turn, so the
                    // welcome card is added before any announcement card.
                    BeginInvokeOnMainThread(() => {
                        CarouselData.Clear();
                        CarouselData.Add(
                        new HomeAnnouncementsList {
                            IsUserDetails = true,
                            IsAnnounceMentDetails = false,
                            DataKey = "Welcome,",
                            DataDet = UserName,
                            MemCode = Mcode
                        });
                    });

                    foreach (var an in AnnouncementsList) {

                                // Long messages are cut. A 150-character message becomes its first
                                // 110 characters plus "...", 113 in all, while one of exactly 111
                                // characters stays whole.
                                BeginInvokeOnMainThread(() => {
                                    CarouselData.Add(
                                    new HomeAnnouncementsList {
                                        IsUserDetails = false,
                                        IsAnnounceMentDetails = true,
                                        DataKey = "ann",
                                        DataDet = an.Msg.Length > 111 ? an.Msg.Substring(0, 110) + "..." : an.Msg
                                    });
                                });
                    }
                }
                else {
                    // With a null or empty announcement list, the carousel still shows the welcome
                    // card alone.
                    BeginInvokeOnMainThread(() => {
                        CarouselData.Clear();
                        CarouselData.Add(
                            new HomeAnnouncementsList {
                                IsUserDetails = true,
                                IsAnnounceMentDetails = false,
                                DataKey = "Welcome,",
                                DataDet = UserName,
                                MemCode = Mcode
                            });
                    });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                LoadingAnnouncements = false;
            }

            return true;
        }
        #endregion

        #region ExecuteLoadSlideImagesAsync----------------------------------------------------------------------
        /// <summary>
        /// Fills SlideImages in two stages. It first uses the copy stored in the local database, or
        /// the two bundled images when none is stored. It then fetches from the server, whose list
        /// replaces the display and is saved locally. An empty or null server list restores the
        /// bundled images and deletes the stored copy, so the next load starts from the defaults.
        /// </summary>
        async Task<bool> ExecuteLoadSlideImagesAsync(bool force = false)
        {
            if (LoadingSlideImages)
                return false;
            if (!isConnection())
                return false;
            try
            {
                LoadingSlideImages = true;
                var slides = await App.Database.GetSlideImagesAsync();
                if (slides != null && slides.Count > 0)
                {
                    BeginInvokeOnMainThread(() =>
                    {
                        SlideImages.Clear();
                        // New KeyDescDetails objects are added instead of the stored ones; only
                        // DataKey and DataDet carry over.
                        foreach (KeyDescDetails item in slides)
                        {
                            SlideImages.Add(
                                new KeyDescDetails
                                {
                                    DataKey = item.DataKey,
                                    DataDet = item.DataDet
                                });
                        }
                    });
                }
                else
                {
                    setDefaultSlideImage();
                }
                // Checked again because the database read awaited in between. When offline at this
                // point, the local or default slides stay on screen.
                if (isConnection()) {
                    var slideimageslink = await App.ClubService.GetSlideImages();
                    if (slideimageslink != null && slideimageslink.Count > 0)
                    {
                        if (slideimageslink == slides)
                            return true;
                        BeginInvokeOnMainThread(() => {
                            SlideImages.Clear();
                            foreach (KeyDescDetails item in slideimageslink)
                            {
                                SlideImages.Add(
                                    new KeyDescDetails
                                    {
                                        DataKey = item.DataKey,
                                        DataDet = item.DataDet
                                    });
                            }
                        });
                        // Saved after the display update is queued, so the next load can show
                        // these slides from the database before the server answers.
                        await App.Database.SaveSlideImagesAsync(slideimageslink);
                    }
                    else
                    {
                        setDefaultSlideImage();
                        await App.Database.DeleteSlideImagesAsync();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                LoadingSlideImages = false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Replaces whatever SlideImages holds with the two bundled slides, both keyed "0". It is
        /// called from the constructor and from both empty-data paths of the slide loader.
        /// </summary>
        private void setDefaultSlideImage()
        {
            BeginInvokeOnMainThread(() =>
            {
                SlideImages.Clear();
                SlideImages.Add(
                    new KeyDescDetails
                    {
                        DataKey = "0",
                        DataDet = "slideimage_1.jpg"
                    });
                SlideImages.Add(
                    new KeyDescDetails
                    {
                        DataKey = "0",
                        DataDet = "slideimage_2.jpg"
                    });
            });
        }

        #region ExecuteLoadSportsTypeAsync-------------------------------------------------------------------------
        /// <summary>
        /// Opens the sports booking page. It fetches the sport types, hands the list to
        /// SportsBookinMainViewModel by type name with the first entry preselected, then pushes
        /// SportsNewBooking. An empty list shows the data-not-found alert, and any exception shows
        /// the connection-issue alert; both return false, with IsBusy cleared in the finally.
        /// </summary>
        async Task<bool> ExecuteLoadSportsTypeAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                // A null reply makes this constructor throw, which ends in the connection-issue
                // alert rather than the data-not-found one.
                var tempdata = new ObservableCollection<SportsTypeMaster>(await App.ClubService.GetSportsTypeList());
                if (tempdata != null && tempdata.Count > 0) {
                    SportsBookinMainViewModel.SportsTypeList = tempdata;
                    // The first type returned becomes the preselected sport. The Count check above
                    // ensures index 0 exists.
                    SportsBookinMainViewModel.SelectedSports = tempdata[0];
                    await Application.Current.MainPage.Navigation.PushAsync(
                        new SportsNewBooking());
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Data not found Or Server is not reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally {
                IsBusy = false;
            }

            return true;
        }
        #endregion

        #region ExecuteLoadNotifications-------------------------------------------------------------------------
        /// <summary>
        /// Fetches the latest notifications into Notifications. A null reply keeps the existing
        /// list, and failures are discarded. The method reports false only when a load is already
        /// running or there is no internet access.
        /// </summary>
        async Task<bool> ExecuteLoadNotifications(bool force = false)
        {
            if (LoadingNotifications)
                return false;

            if (!isConnection())
                return false;

            try
            {
                LoadingNotifications = true;
                // Uses UserCardCode, the signed-in member's own card, not SelectedCardCode.
                var loadedNotifications = await App.ClubService.GetUserLatestNotifications(UserCardCode);
                if (loadedNotifications != null)
                    Notifications.ReplaceRange(loadedNotifications);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                LoadingNotifications = false;
            }

            return true;
        }
        #endregion

        #region LocalVoid-----------------------------------

        /// <summary>
        /// Runs the action at once on the UI thread, or queues it there from another thread, as
        /// MainThread.BeginInvokeOnMainThread does, through the app's dispatcher.
        /// </summary>
        static void BeginInvokeOnMainThread(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;
            // On the UI thread the action runs at once, so the caller continues after the change.
            // From another thread it is queued, and the caller does not wait for it.
            if (dispatcher.IsDispatchRequired)
                dispatcher.Dispatch(action);
            else
                action();
        }

        /// <summary>
        /// Method to check Network is available in device or not
        /// </summary>
        /// <returns>True Or False</returns>
        public bool isConnection()
        {
            // Only full internet access counts. Other states, such as constrained internet or a
            // local-only network, report false.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
        #endregion

    }
}
