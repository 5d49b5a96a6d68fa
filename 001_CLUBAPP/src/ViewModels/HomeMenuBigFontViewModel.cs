/*
 * Backs a member home screen. The constructor reads the signed-in user's card code, member code
 * and name from UserInfo and derives the owner and primary-member flags from them. Bindable
 * commands then load the balance, contacts, committee, documents and server date; announcements
 * for a carousel; slide images from a local cache and then the server; and notifications. Other
 * commands fetch the food menu or sports types and open the matching page. IsBusy is shared by the
 * form-data, food-menu, sports-type and resend-email work, so only one of them runs at a time,
 * while announcements and notifications each have their own loading flag.
 */
using Syncfusion.Licensing;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using CLUBAPP.Controls;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Views;
using CLUBAPP.Data;
using CommunityToolkit.Maui.Core.Extensions;
using FFImageLoading;
using CLUBAPP.Views.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Views.SportsBooking;
using CLUBAPP.ViewModels.SportsBooking;
using static CLUBAPP.ViewModels.SportsBooking.SportsBookingBaseModel;
using CLUBAPP.Models.SportsBooking;
using static CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordionBase;
using MvvmHelpers;


namespace CLUBAPP.ViewModels {

  /// <summary>
  /// Inherits IsBusy and SetProperty from BaseViewModel, so every property setter here raises a
  /// change notification only when the value really changes.
  /// </summary>
  public class HomeMenuBigFontViewModel : BaseViewModel
  {
     /// <summary>
     /// The collection is created once and never reassigned; ExecuteLoadNotifications refills it in
     /// place with ReplaceRange so bindings keep the same instance.
     /// </summary>
     readonly ObservableRangeCollection<AppNotificationModel> _notifications = new ObservableRangeCollection<AppNotificationModel>();
    public ObservableRangeCollection<AppNotificationModel> Notifications { get { return _notifications; } }

    /// <summary>
    /// Holds HomeAnnouncementsList items: one welcome entry with the user's name and member code,
    /// followed by the trimmed announcement texts.
    /// </summary>
    public ObservableCollection<object> CarouselData { get; set; } = new ObservableCollection<object>();
    /// <summary>
    /// Holds KeyDescDetails items whose DataDet is an image file name or link, filled from the
    /// local cache, the server or two bundled defaults.
    /// </summary>
    public ObservableCollection<object> SlideImages { get; set; } = new ObservableCollection<object>();
    public ObservableRangeCollection<Grouping<string, AppNotificationModel>> GroupedNotifications { get; } = new ObservableRangeCollection<Grouping<string, AppNotificationModel>>();
    public ObservableRangeCollection<ClubStaffsContactApp> Contacts { get;  } = new ObservableRangeCollection<ClubStaffsContactApp>();
    public ObservableRangeCollection<CommitteeMember> Committee { get; } = new ObservableRangeCollection<CommitteeMember>();
    public ObservableRangeCollection<ClubDocs> DocList { get; } = new ObservableRangeCollection<ClubDocs>();

    /// <summary>
    /// The three menu lists are only exposed through properties here; nothing in this class fills
    /// them.
    /// </summary>
    private  CustomObservableCollection<ListMenuModel> bookingPaymentMenulist;
    private  CustomObservableCollection<ListMenuModel> eventNotifcationMenulist;
    private  CustomObservableCollection<ListMenuModel> infoGuideMenulist;
    private bool _IsOwnerAccount;
        private string _MenuName;
        /// <summary>
        /// Set in the constructor from the last two characters of the card code.
        /// </summary>
        private bool isPrimaryMember = false;
        private string _ClubName;
        private string _PrimaryEmail;
        /// <summary>
        /// EmailIsNotVerified and GraceDays together decide whether closing the email popup only
        /// hides it or ends the app (see popUpEmailFeatureClose).
        /// </summary>
        private bool _EmailIsNotVerified = false;
        private int _GraceDays = 0;
        private bool _EmailIsEmpty = false;
        private  bool _EmailIsNotEmpty = false;
        /// <summary>
        /// Toggled by the open and close coming-soon commands to show or hide a popup.
        /// </summary>
        private bool _PopupComingSoon = false;
        private int _CarouselThickness;
        private bool _LoadingNotifications;
        /// <summary>
        /// Starts as the device's local date and is later replaced by the server date in
        /// ExecuteLoadFormData.
        /// </summary>
        private DateTime _TodaysDate;
        private int _RechargeAmount;
        private string _UserName;
        private string _Mcode;
        private CardListModel _SelectedCard;
        private string _UserCardCode;
        private string _SelectedCardCode;
        /// <summary>
        /// Kept as text because it is copied directly from the server's DataDet string; it starts
        /// at "0.00" until the first load.
        /// </summary>
        private string _SmartBal;
        /// <summary>
        /// Setting this through its property also updates IsNewMessage.
        /// </summary>
        private int _NewMessageCount;
        private bool _IsNewMessage;

        private ObservableCollection<AccordionMenuPos> foodmenucatlist;
        private ServiceLocationMaster _TakeawayLocation;

        private bool _LoadingAnnouncements;

        /// <summary>
        /// Everything here is synchronous apart from the slide reset, which is queued to the main
        /// thread; server data is loaded only when the view runs the load commands.
        /// </summary>
        public HomeMenuBigFontViewModel()
        {
             // These three values come from the stored user session and drive the later server
             // calls, the welcome carousel entry and the primary-member check.
             UserCardCode = UserInfo.GetCardCode();
             Mcode = UserInfo.GetMcode();
             UserName = UserInfo.GetUserName();
             
            // The relation code is trimmed before it is compared, so padded values still match.
            if (UserInfo.GetMemRelation().Trim() == "4367") //Owner
            {
                IsOwnerAccount = true;
            }
            else
            {
               IsOwnerAccount = false;
            }

            // Assigning through the property, not the field, so IsNewMessage is derived at
            // start-up as well.
            NewMessageCount = Settings.Current.TotUnReadMessages;
            TodaysDate = DateTime.Now.Date;
            // The balance query uses SelectedCardCode, so it starts out pointing at the user's own
            // card.
            SelectedCardCode = UserCardCode;
            SmartBal = "0.00";
            CarouselThickness = 30;

            EmailIsNotVerified = false;
            PrimaryEmail = "";
            GraceDays = 0;
            EmailIsEmpty = false;
            EmailIsNotEmpty = false;
            ClubName = "Maple Grove Society";

            // A null or empty card code falls to the else branch and leaves the user as not
            // primary.
            if (!string.IsNullOrEmpty(UserCardCode))
            {
                string trimmedCardCode = UserCardCode.Trim();
                // A card code counts as primary when its trimmed form ends in "00": "A1234500"
                // gives true, "A1234501" gives false, and a one-character code such as "0" fails
                // the length check and gives false.
                if (trimmedCardCode.Length >= 2 && trimmedCardCode.Substring(trimmedCardCode.Length - 2) == "00")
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

            // Shows the two bundled images until ExecuteLoadSlideImagesAsync has something better.
            setDefaultSlideImage();
        }

      
        public bool IsOwnerAccount
        {
            get { return _IsOwnerAccount; }
            set { SetProperty(ref _IsOwnerAccount, value); }
        }

        public string MenuName
        {
            get { return _MenuName; }
            set { SetProperty(ref _MenuName, value); }
        }

        public bool IsPrimaryMember
        {
            get => isPrimaryMember;
            set => SetProperty(ref isPrimaryMember, value);
        }

        public string ClubName
        {
            get => _ClubName;
            set => SetProperty(ref _ClubName, value);
        }

        public bool PopupComingSoon
        {
            get => _PopupComingSoon;
            set => SetProperty(ref _PopupComingSoon, value);
        }

        public int CarouselThickness
        {
            get => _CarouselThickness;
            set => SetProperty(ref _CarouselThickness, value);
        }

        public string PrimaryEmail
        {
            get => _PrimaryEmail;
            set => SetProperty(ref _PrimaryEmail, value);
        }

        public bool EmailIsNotVerified
        {
            get => _EmailIsNotVerified;
            set => SetProperty(ref _EmailIsNotVerified, value);
        }

        public int GraceDays
        {
            get => _GraceDays;
            set => SetProperty(ref _GraceDays, value);
        }

        public bool EmailIsEmpty
        {
            get => _EmailIsEmpty;
            set => SetProperty(ref _EmailIsEmpty, value);
        }

        public bool EmailIsNotEmpty
        {
            get => _EmailIsNotEmpty;
            set => SetProperty(ref _EmailIsNotEmpty, value);
        }

        public bool LoadingNotifications
        {
            get => _LoadingNotifications;
            set => SetProperty(ref _LoadingNotifications, value);
        }

        public DateTime TodaysDate
        {
            get => _TodaysDate;
            set => SetProperty(ref _TodaysDate, value);
        }

        public int RechargeAmount
        {
            get => _RechargeAmount;
            set => SetProperty(ref _RechargeAmount, value);
        }

        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        public string Mcode
        {
            get => _Mcode;
            set => SetProperty(ref _Mcode, value);
        }

        public CardListModel SelectedCard
        {
            get { return _SelectedCard; }
            set
            {
                SetProperty(ref _SelectedCard, value);
            }
        }

        public string UserCardCode
        {
            get { return _UserCardCode; }
            set { SetProperty(ref _UserCardCode, value); }
        }


        public string SelectedCardCode
        {
            get { return _SelectedCardCode; }
            set { SetProperty(ref _SelectedCardCode, value); }
        }

        public string SmartBal
        {
            get { return _SmartBal; }
            set { SetProperty(ref _SmartBal, value); }
        }

        public int NewMessageCount
        {
            get { return _NewMessageCount; }
            set
            {
                SetProperty(ref _NewMessageCount, value);
                // Reads the property after SetProperty, so for example a count of 3 sets
                // IsNewMessage to true and 0 sets it to false.
                IsNewMessage = NewMessageCount > 0;
            }
        }


        public bool IsNewMessage
        {
            get { return _IsNewMessage; }
            set
            {
                SetProperty(ref _IsNewMessage, value);
            }
        }

        public CustomObservableCollection<ListMenuModel> BookingPaymentMenuList
        {
            get { return bookingPaymentMenulist; }
            set
            {
                SetProperty(ref bookingPaymentMenulist, value);
            }
        }

        public CustomObservableCollection<ListMenuModel> EventNotifcationMenulist
        {
            get { return eventNotifcationMenulist; }
            set
            {
                SetProperty(ref eventNotifcationMenulist, value);
            }
        }

        public CustomObservableCollection<ListMenuModel> InfoGuideMenulist
        {
            get { return infoGuideMenulist; }
            set
            {
                SetProperty(ref infoGuideMenulist, value);
            }
        }

        /// <summary>
        /// Replaced with a new collection on every food-menu load, not refilled in place.
        /// </summary>
        public ObservableCollection<AccordionMenuPos> FoodMenuCatList
        {
            get { return foodmenucatlist; }
            set
            {
                SetProperty(ref foodmenucatlist, value);
            }
        }


        /// <summary>
        /// Holds the last takeaway location fetched by ExecuteLoadFoodMenuAsync; it is null when
        /// the server returned nothing.
        /// </summary>
        public ServiceLocationMaster TakeawayLocation
        {
            get { return _TakeawayLocation; }
            set
            {
                SetProperty(ref _TakeawayLocation, value);
            }
        }

        public bool LoadingAnnouncements
        {
            get => _LoadingAnnouncements;
            set => SetProperty(ref _LoadingAnnouncements, value);
        }

        ICommand loadEventsCommand;
        public ICommand LoadEventsCommand
        {
            // Each command is created lazily on first read and then cached; the bool argument the
            // view passes in is ignored and not forwarded to the Execute methods.
            get { return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadFormData())); }
        }


        ICommand loadFoodMenuCommand;
        public ICommand LoadFoodMenuCommand
        {
            get { return loadFoodMenuCommand ?? (loadFoodMenuCommand = new Command<bool>(async (f) => await ExecuteLoadFoodMenuAsync())); }
        }

        ICommand loadLatestNotificationsCommand;
        public ICommand LoadLatestNotificationsCommand
        {
            get { return loadLatestNotificationsCommand ?? (loadLatestNotificationsCommand = new Command<bool>(async (f) => await ExecuteLoadNotifications())); }
        }


        ICommand loadAnnouncementsCommand;
        public ICommand LoadAnnouncementsCommand
        {
            get { return loadAnnouncementsCommand ?? (loadAnnouncementsCommand = new Command<bool>(async (f) => await ExecuteLoadAnnouncements())); }
        }


        ICommand loadSlidesCommand;
        public ICommand LoadSlidesCommand
        {
            get { return loadSlidesCommand ?? (loadSlidesCommand = new Command<bool>(async (f) => await ExecuteLoadSlideImagesAsync())); }
        }

        /// <summary>
        /// The two coming-soon commands only flip PopupComingSoon; they use the object-parameter
        /// overload and ignore the parameter.
        /// </summary>
        Command popupComingSoonCloseCommand;
        public Command PopupComingSoonCloseCommand
        {
            get
            {
                return popupComingSoonCloseCommand ?? (popupComingSoonCloseCommand = new Command(popUpComingSoonFeatureClose));
            }
        }

        Command popupComingSoonOpenCommand;
        public Command PopupComingSoonOpenCommand
        {
            get
            {
                return popupComingSoonOpenCommand ?? (popupComingSoonOpenCommand = new Command(popupComingSoonFeatureOpen));
            }
        }


        Command loadSportsTypeCommand;
        public Command LoadSportsTypeCommand
        {
            get { return loadSportsTypeCommand ?? (loadSportsTypeCommand = new Command<bool>(async (f) => await ExecuteLoadSportsTypeAsync())); }
        }


        #region Re-Submit Email and ClosePopup
        
        ICommand submitResendLinkCommand;
        public ICommand SubmitResendLinkCommand
        {
            get
            {
                return submitResendLinkCommand ?? (submitResendLinkCommand = new Command(async () => await ExecuteSubmitMemDetAsync()));
            }
        }
        /// <summary>
        /// Asks the server to resend the email verification link for the signed-in user and shows
        /// the server's message in an alert.
        /// </summary>
        private async Task ExecuteSubmitMemDetAsync()
        {
            // Returns silently while any other IsBusy-guarded load is running.
            if (IsBusy) return;
            try
            {
                // The user id is checked before the connection check, so a missing id is reported
                // even when offline.
                string _userid = App.UserAccount.UserId;
                if (string.IsNullOrEmpty(_userid))
                {
                    await Shell.Current.DisplayAlert("Alert", "User Id not found, please try later!", "OK");
                    return;
                }
                if (isConnection())
                {
                    IsBusy = true;
                    // IsBusy is set only after both checks pass, and the finally block clears it
                    // on every path, including the early returns.
                    KeyDescDetails rec = await App.ClubService.ReSendEmailVerificationLink(_userid);

                    if (rec != null)
                    {
                        // The alert text is whatever the server put in DataDet; a null response is
                        // shown as "Invalid Credentials!".
                        await Shell.Current.DisplayAlert("Alert", rec.DataDet, "OK");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Invalid Credentials!", "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                }

            }
            catch (Exception ex)
            {

                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private Command _PopupEmailRegistrationCloseCommand;
        public Command PopupEmailRegistrationCloseCommand
        {
            get
            {
                return _PopupEmailRegistrationCloseCommand ?? (_PopupEmailRegistrationCloseCommand = new Command(popUpEmailFeatureClose));
            }
        }

        #endregion

        void popupComingSoonFeatureOpen(object obj)
        {
            PopupComingSoon = true;
        }

        void popUpComingSoonFeatureClose(object obj)
        {
            PopupComingSoon = false;
        }

        
        /// <summary>
        /// Closing the email popup only hides it when an email exists and grace days remain; for
        /// example with GraceDays 5 the popup closes, while with GraceDays 0 or no email the
        /// process is killed, which ends the app.
        /// </summary>
        void popUpEmailFeatureClose(object obj)
        {
            if (EmailIsNotEmpty && GraceDays>0)
            {
                EmailIsNotVerified = false;
            }
            else
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Loads the smart-card balance, staff contacts, committee list, club documents and server
        /// date one after another under IsBusy.
        /// </summary>
        async Task<bool> ExecuteLoadFormData(bool force = false)
        {
            // Returns false without an alert if another IsBusy-guarded task is running; the
            // offline case shows an alert before returning false.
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
                
                // The calls run in order, so an exception in any one of them, such as a null
                // balance response, skips all the calls after it and leaves those collections
                // unchanged.
                var smartbal = await App.ClubService.GetSmartBal(SelectedCardCode);
                SmartBal = smartbal.DataDet;

                var contacts = await App.ClubService.GetClubStaffContacts();
                Contacts.ReplaceRange(contacts);

                var committeelist = await App.ClubService.PresentCommitteeList();
                Committee.ReplaceRange(committeelist);

                var docList =  await App.ClubService.GetClubDocumets();

                // A filled list is replaced and an empty one is appended to; either way the list
                // ends up holding exactly the returned documents.
                if (DocList.Count >0)
                {
                    DocList.ReplaceRange(docList);
                }
                else
                {
                    DocList.AddRange(docList);
                }
               
                // Replaces the device date set in the constructor with the server's date.
                TodaysDate = await App.ClubService.GetServerDate();

            }
            catch (Exception)
            {

            }
            finally
            {
                IsBusy = false;
            }

            // Returns true whenever both guards pass, even when one of the server calls threw
            // inside the try block.
            return true;
        }

        /// <summary>
        /// Fetches the takeaway location, loads its food categories, passes them to
        /// FoodMenuMainViewModel and opens the CategoryMenu page.
        /// </summary>
        async Task<bool> ExecuteLoadFoodMenuAsync(bool force = false)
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


                // Each failure step below shows its own alert and returns false, and the finally
                // block still clears IsBusy.
                TakeawayLocation = await App.ClubService.GetTakeawayLoc();


                if (TakeawayLocation != null)
                {
                    // LocCode is converted to text, and that text is both the check here and the
                    // key used for the category query.
                    if (!string.IsNullOrEmpty(TakeawayLocation.LocCode.ToString()))
                    {
                        string LOCCODE = TakeawayLocation.LocCode.ToString();
                        string LOCNAME = TakeawayLocation.LocName;


                        var menuaccordinatedcatmenulist = await App.ClubService.GetAccordionFoodOrderPos(LOCCODE);
                        // Building the collection here throws if the service returns null, which
                        // lands in the catch and shows the connection alert.
                        FoodMenuCatList = new ObservableCollection<AccordionMenuPos>(menuaccordinatedcatmenulist);


                        if (FoodMenuCatList != null && FoodMenuCatList.Count > 0)
                        {

                            // The categories and location are stored in static members of
                            // FoodMenuMainViewModel before the page is pushed, so they are already
                            // set when CategoryMenu is created.
                            FoodMenuMainViewModel.CategoryMenulist = FoodMenuCatList;
                            FoodMenuMainViewModel.LocCode = LOCCODE;
                            FoodMenuMainViewModel.LocDesc = LOCNAME;

                            // Navigates through Application.Current.MainPage, while the alerts go
                            // through Shell.Current.
                            await Application.Current.MainPage.Navigation.PushAsync(new CategoryMenu());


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
                // The exception message is kept only in a local; the user always sees the same
                // generic connection alert.
                string exmess = ex.Message;
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }


        /// <summary>
        /// Rebuilds the welcome and announcement carousel; it is guarded by LoadingAnnouncements
        /// rather than IsBusy, so it can run alongside the IsBusy-guarded loads.
        /// </summary>
        async Task<bool> ExecuteLoadAnnouncements(bool force = false)
        {
            if (LoadingAnnouncements)
            {
                return false;
            }

            // When offline it returns false without an alert, unlike the user-triggered loads.
            if (!isConnection())
            {
                return false;
            }

            try
            {
                LoadingAnnouncements = true;

                var announcements = await App.ClubService.GetActiveAnnouncements();

                if (announcements != null && announcements.Count > 0)
                {
                    // The clear and each announcement add are queued to the main thread, while the
                    // welcome entry and a retry of the load run on the current context.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CarouselData.Clear();
                    });

                    var clubannouncements = new List<HomeAnnouncementsList>();

                    // The welcome entry carries the user's name and member code and is flagged
                    // IsUserDetails so the template can show it differently from announcements.
                    CarouselData.Add(new HomeAnnouncementsList() { IsUserDetails = true, IsAnnounceMentDetails = false, DataKey = "Welcome,", DataDet = UserName, MemCode = Mcode});

                    foreach (var an in announcements)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // Messages longer than 111 characters are cut to their first 110 plus
                            // "...": a 150-character message becomes 113 characters, while one of
                            // exactly 111 is kept whole.
                            CarouselData.Add(new HomeAnnouncementsList() { IsUserDetails = false, IsAnnounceMentDetails = true, DataKey = "ann", DataDet = an.Msg.Length > 111 ? an.Msg.Substring(0, 110) + "..." : an.Msg });
                        });
                    }
                }
                else
                {
                    // With no announcements, or a null result, the carousel is reset to the
                    // welcome entry alone.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CarouselData.Clear();
                        CarouselData.Add(new HomeAnnouncementsList() { IsUserDetails = true, IsAnnounceMentDetails = false, DataKey = "Welcome,", DataDet = UserName, MemCode = Mcode });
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


        /// <summary>
        /// Shows cached slide images first, or the defaults when the cache is empty, and then, if
        /// online, replaces them with the server list and refreshes the cache.
        /// </summary>
        async Task<bool> ExecuteLoadSlideImagesAsync(bool force = false)
        {
            
            try
            {
                //Carousal Images of Home Page
                var slides = await App.Database.GetSlideImagesAsync();
                // Builds new KeyDescDetails objects from the cached records, and the collection is
                // rebuilt on the main thread.
                if (slides!=null && slides.Count > 0)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SlideImages.Clear();
                        foreach (var im in slides)
                        {
                            SlideImages.Add(new KeyDescDetails() {
                                DataKey = im.DataKey,
                                DataDet = im.DataDet
                            });
                        }
                    });
                }
                else
                {
                    setDefaultSlideImage();//Default Slide Images
                }

                // Without internet the cached or default images stay on screen and the cache is
                // left untouched.
                if (isConnection())
                {
                    var slideimageslink = await App.ClubService.GetSlideImages();
                    // A non-empty server list replaces the displayed images and is saved to the
                    // local database for the next start.
                    if (slideimageslink!=null && slideimageslink.Count > 0)
                    {
                        if((slideimageslink != slides))
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                SlideImages.Clear();
                                foreach (var im in slideimageslink)
                                {
                                    SlideImages.Add(new KeyDescDetails()
                                    {
                                        DataKey = im.DataKey,
                                        DataDet = im.DataDet
                                    });
                                }
                            });
                            await App.Database.SaveSlideImagesAsync(slideimageslink);
                        }
                    }
                    else
                    {
                        // An empty or null server list brings back the defaults and also clears
                        // the local cache, so the next start shows the defaults too.
                        setDefaultSlideImage();//Default Slide Images
                        await App.Database.DeleteSlideImagesAsync();
                    }
                }
            }
            catch (Exception )
            {
                
            }
            finally
            {
                IsBusy = false;
            }


            return true;
        }

        /// <summary>
        /// Builds two fixed sample announcements; nothing in this class calls it.
        /// </summary>
        List<HomeAnnouncementsList> getTestAnnouncements()
        {
            List<HomeAnnouncementsList> test = new List<HomeAnnouncementsList>();
            test.Add(new HomeAnnouncementsList() { IsAnnounceMentDetails = true, IsUserDetails = false, DataKey = "ANN", DataDet = "This is a test message to check.", MemCode = "Test"});
            test.Add(new HomeAnnouncementsList() { IsAnnounceMentDetails = true, IsUserDetails = false, DataKey = "ANN", DataDet = "This is another test message to check.", MemCode = "Test" });

            return test;
        }

        /// <summary>
        /// Resets the slides to the two bundled images, each with DataKey "0"; the work is queued
        /// to the main thread so it can be called from the constructor or from a background
        /// continuation.
        /// </summary>
        void setDefaultSlideImage()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                SlideImages.Clear();
                SlideImages.Add(new KeyDescDetails() { DataKey = "0", DataDet = "slideimage_1.jpg" });
                SlideImages.Add(new KeyDescDetails() { DataKey = "0", DataDet = "slideimage_2.jpg" });
            });
        }

        /// <summary>
        /// Loads the list of sports types, passes it to SportsBookinMainViewModel with the first
        /// type preselected, and opens the new booking page.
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
                // Wrapping the result in a collection throws on a null result, so a null list
                // reaches the catch block rather than the empty-list alert.
                ObservableCollection<SportsTypeMaster> sportstpelist =  new ObservableCollection<SportsTypeMaster>(await App.ClubService.GetSportsTypeList());
 
                if (sportstpelist != null && sportstpelist.Count > 0)
                {

                    // Set before navigation because the booking page reads these static members;
                    // index 0 is safe here because the count was just checked to be above zero.
                    SportsBookinMainViewModel.SportsTypeList = sportstpelist;
                    SportsBookinMainViewModel.SelectedSports = sportstpelist[0];

                    await Application.Current.MainPage.Navigation.PushAsync(new SportsNewBooking());
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Data not found Or Server is not reachable at this time!", "OK");
                    return false;
                }

            }

            catch (Exception ex)
            {
                string exmess = ex.Message;
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the user's latest notifications under its own LoadingNotifications flag, so it
        /// does not wait for or block the IsBusy-guarded loads.
        /// </summary>
        async Task<bool> ExecuteLoadNotifications(bool force = false)
        {
            if (LoadingNotifications)
            {
                return false;
            }

            if (!isConnection())
            {
                return false;
            }

            try
            {
                LoadingNotifications = true;

                var notifications = await App.ClubService.GetUserLatestNotifications(UserCardCode);
                // A null result leaves the current notifications in place instead of clearing
                // them.
                if (notifications != null)
                    Notifications.ReplaceRange(notifications);

            }
            catch (Exception)
            {

            }
            finally
            {
                LoadingNotifications = false;
            }

            return true;
        }

        /// <summary>
        /// Used by every loader as the online check before calling the server.
        /// </summary>
        public bool isConnection()
        {
            var current = Connectivity.Current.NetworkAccess;

            // Only full internet access counts as connected; states such as constrained or
            // local-only access are treated as offline.
            if (current != NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }


    }
}
