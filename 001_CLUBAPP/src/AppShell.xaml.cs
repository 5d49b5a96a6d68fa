/*
 * Builds the app's main shell: it registers every page route, fills the flyout menu with items,
 * and turns menu taps into page navigation or logout. Each menu item carries a string parameter.
 * That string goes to NavigateCommand, which treats it as a registered route, or to
 * WebViewCommand, which maps it to a web page or native page and pushes it. The routes dictionary
 * filled in RegisterRoutes is what makes those relative route strings resolvable, so it must run
 * before any menu navigation. Logout clears stored account data and push topic subscriptions, then
 * swaps the root page for the login page.
 */
using CLUBAPP.Views.HomeViews;
using CLUBAPP.Pages;
using CLUBAPP.Models;
using CLUBAPP.Helpers;
using CLUBAPP.Services;
using Microsoft.Maui.Networking;

using SQLite;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CLUBAPP.DbModels;
using CLUBAPP.Views.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Views.SportsBooking;
using CLUBAPP.Views.RoomBooking;
using CLUBAPP.Views.TabHomeViews;
using Plugin.Firebase.CloudMessaging;

namespace CLUBAPP;

public partial class AppShell : Shell
{
    /// <summary>
    /// Maps route names to page types; it is filled once in RegisterRoutes and then handed to Shell
    /// routing. Several keys share one type, for example each web-view route uses NewWebVeiwPage.
    /// </summary>
    public Dictionary<string, Type> routes { get; private set; } = new();
    
    /// <summary>
    /// Routes are registered before the menu is built, and the binding context is the shell itself,
    /// so XAML bindings resolve against these command properties. IsOwnerAccount is set to false
    /// just before setShellMenuItems, so construction always builds the member menu.
    /// </summary>
    public AppShell()
	{
        InitializeComponent();
        RegisterRoutes();
        BindingContext = this;
        NavigationPage.SetHasNavigationBar(this, false);
        Shell.SetTabBarIsVisible(this, false);
        IsOwnerAccount = false;
        setShellMenuItems();
    }
    /// <summary>
    /// The parameter given to Navigate is the menu item's CommandParameter, which must be a key in
    /// routes for GoToAsync to resolve it.
    /// </summary>
    public ICommand NavigateCommand => new Command(Navigate);
    public ICommand ChangePasswordCommand => new Command(async () => {
        await PushPage(new ChangePassword());
    });
    public ICommand LogoutCommand => new Command(Logout);
    public ICommand WebViewCommand => new Command(NavigateToWebView);
    public bool IsOwnerAccount { get; set; }
    /// <summary>
    /// Appends items to the shell's existing Items without clearing them, so a second call adds a
    /// second copy of the menu. The owner branch returns early, so owner and member menus never
    /// mix.
    /// </summary>
    public void setShellMenuItems()
    {
        if (IsOwnerAccount)
        {
            Items.Add(new MenuItem { Text = "Payment History", Command = WebViewCommand, CommandParameter = "transhistory", IconImageSource = "ic_onlinepayments.png" });
            Items.Add(new MenuItem { Text = "Notifications", Command = NavigateCommand, CommandParameter = "notification", IconImageSource = "ic_notification_white.png" });
            Items.Add(new MenuItem { Text = "Facilities", Command = NavigateCommand, CommandParameter = "facilities", IconImageSource = "ic_services_white.png" });
            Items.Add(new MenuItem { Text = "Club Contacts", Command = WebViewCommand, CommandParameter = "contacts", IconImageSource = "ic_contacts_white.png" });
            Items.Add(new MenuItem { Text = "Managing Committee", Command = NavigateCommand, CommandParameter = "management", IconImageSource = "ic_clubmanagement.png" });
            Items.Add(new MenuItem { Text = "Gallery", Command = WebViewCommand, CommandParameter = "gallery", IconImageSource = "ic_galleryimages.png" });
            Items.Add(new MenuItem { Text = "Privacy Policy", Command = WebViewCommand, CommandParameter = "privacypolicy", IconImageSource = "ic_info.png" });
            Items.Add(new MenuItem { Text = "Term Conditions", Command = WebViewCommand, CommandParameter = "termconditions", IconImageSource = "ic_info.png" });
            Items.Add(new MenuItem { Text = "Refund Policy", Command = WebViewCommand, CommandParameter = "refundpolicy", IconImageSource = "ic_info.png" });
            Items.Add(new MenuItem { Text = "About the Club", Command = NavigateCommand, CommandParameter = "aboutus", IconImageSource = "ic_aboutus_white.png" });
            // This owner item goes through NavigateCommand with "changepassword", which is
            // registered in routes; ChangePasswordCommand is the other way into the same page.
            Items.Add(new MenuItem { Text = "Change Pasword", Command = NavigateCommand, CommandParameter = "changepassword", IconImageSource = "ic_resetpassword_white.png" });
            Items.Add(new MenuItem { Text = "Logout", Command = LogoutCommand , CommandParameter = "logout", IconImageSource = "ic_logout_white.png" });
            return;
        }
          
        // Add MenuItems dynamically
        Items.Add(new MenuItem { Text = "My QR Code", Command = NavigateCommand, CommandParameter = "myqrcode", IconImageSource = "ic_userprofile_white.png" });
        Items.Add(new MenuItem { Text = "Profile", Command = NavigateCommand, CommandParameter = "myprofile", IconImageSource = "ic_monthbill.png" });
        Items.Add(new MenuItem { Text = "Payment History", Command = WebViewCommand, CommandParameter = "transhistory", IconImageSource = "ic_event_white.png" });
        Items.Add(new MenuItem { Text = "Month Bills", Command = NavigateCommand, CommandParameter = "paymentsdue", IconImageSource = "ic_payurbills_white.png" });
        Items.Add(new MenuItem { Text = "Notice board", Command = NavigateCommand, CommandParameter = "clubdocuments", IconImageSource = "ic_newsletter.png" });
        Items.Add(new MenuItem { Text = "Notifications", Command = NavigateCommand, CommandParameter = "notification", IconImageSource = "ic_notification_white.png" });
        Items.Add(new MenuItem { Text = "Facilities", Command = NavigateCommand, CommandParameter = "facilities", IconImageSource = "ic_services_white.png" });
        Items.Add(new MenuItem { Text = "Newsletter", Command = NavigateCommand, CommandParameter = "newsletter", IconImageSource = "ic_newsletter.png" });
        Items.Add(new MenuItem { Text = "Offers", Command = NavigateCommand, CommandParameter = "offers", IconImageSource = "ic_offers.png" });
        Items.Add(new MenuItem { Text = "Feedback", Command = NavigateCommand, CommandParameter = "feedback", IconImageSource = "ic_feedback_white.png" });
        Items.Add(new MenuItem { Text = "Club Contacts", Command = WebViewCommand, CommandParameter = "contacts", IconImageSource = "ic_contacts_white.png" });
        Items.Add(new MenuItem { Text = "Affiliated Clubs", Command = NavigateCommand, CommandParameter = "affiliated", IconImageSource = "ic_affilliated.png" });
        Items.Add(new MenuItem { Text = "Management", Command = NavigateCommand, CommandParameter = "management", IconImageSource = "ic_clubmanagement.png" });
        Items.Add(new MenuItem { Text = "Gallery", Command = WebViewCommand, CommandParameter = "gallery", IconImageSource = "ic_galleryimages.png" });
        Items.Add(new MenuItem { Text = "Privacy Policy", Command = WebViewCommand, CommandParameter = "privacypolicy", IconImageSource = "ic_info.png" });
        Items.Add(new MenuItem { Text = "Term Conditions", Command = WebViewCommand, CommandParameter = "termconditions", IconImageSource = "ic_info.png" });
        Items.Add(new MenuItem { Text = "Refund Policy", Command = WebViewCommand, CommandParameter = "refundpolicy", IconImageSource = "ic_info.png" });
        Items.Add(new MenuItem { Text = "About the Club", Command = NavigateCommand, CommandParameter = "aboutus", IconImageSource = "ic_aboutus_white.png" });
        Items.Add(new MenuItem { Text = "Logout", Command = LogoutCommand, CommandParameter = "logout", IconImageSource = "ic_logout_white.png" });
    }

    /// <summary>
    /// Returns true only for full internet access; NetworkAccess values such as ConstrainedInternet
    /// or Local give false.
    /// </summary>
    public bool isConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each route name may appear only once. Separate
    /// keys may share a page type, as "documents" and "clubdocuments" do.
    /// </summary>
    private void RegisterRoutes()
    {
        routes.Add("SportsBookingHistory", typeof(SportsBookingHistory));
        routes.Add("myqrcode", typeof(UserQRCodeInfo));
        routes.Add("tablebooking", typeof(TableBookingLoc));
        routes.Add("fooddeliverymenu", typeof(CategoryMenu));
        routes.Add("MemberAllTrans", typeof(MemberAllTrans));
        routes.Add("myprofile", typeof(ProfileView));
        routes.Add("guide", typeof(NewWebVeiwPage));
        routes.Add("paymentsdue", typeof(MonthBillView));
        routes.Add("smartcard", typeof(SmartCardLedgerNew));
        routes.Add("bookevents", typeof(WebViewEvent));
        routes.Add("bookpartyhall", typeof(WebViewPartyHall));  
        routes.Add("bookrooms", typeof(RoomBooking_Nw));
        routes.Add("affiliated", typeof(AffiliatedClubList));
        routes.Add("newsletter", typeof(ClubNewsLetters));
        routes.Add("foodorder", typeof(Views.FoodOrder.FoodOrderMainMenu));
        routes.Add("aboutus", typeof(AboutUs));
        routes.Add("management", typeof(ClubManagements));
        routes.Add("facilities", typeof(ClubFacilityList));
        routes.Add("contacts", typeof(NewWebVeiwPage));
        routes.Add("payonline", typeof(MemberLedgerOthr));
        routes.Add("transhistory", typeof(NewWebVeiwPage));
        routes.Add("bookedevents", typeof(NewWebVeiwPage));
        routes.Add("gallery", typeof(NewWebVeiwPage));
        routes.Add("notification", typeof(ApiNotifications));
        routes.Add("offers", typeof(ClubOfferList));
        routes.Add("feedback", typeof(SendFeedBack));
        routes.Add("changepassword", typeof(ChangePassword));
        routes.Add("logout", typeof(ConfirmLogout));
        routes.Add("foodmenu", typeof(ClubFoodMenu));
        routes.Add("documents", typeof(ClubDocuments));
        routes.Add("memberdirectory", typeof(MemberDirectoryNew));
        routes.Add("announcement", typeof(ClubAnnouncements));
        routes.Add("generalinfo", typeof(Views.Rcl.GeneralInformationPage));
        routes.Add("upcomingevents", typeof(EventView));
        routes.Add("bookings", typeof(Views.Rcl.BookParty));
        routes.Add("privacypolicy", typeof(NewWebVeiwPage));
        routes.Add("termconditions", typeof(NewWebVeiwPage));
        routes.Add("refundpolicy", typeof(NewWebVeiwPage));
        routes.Add("profilechange", typeof(NewWebVeiwPage));
        routes.Add("addresschange", typeof(NewWebVeiwPage));
        routes.Add("reprintcard", typeof(NewWebVeiwPage));
        routes.Add("clubdocuments", typeof(ClubDocuments));

        // Registers every pair with Shell routing so relative GoToAsync calls can build these
        // pages by type.
        foreach(var route in routes) { Routing.RegisterRoute(route.Key, route.Value);}
    }

    /// <summary>
    /// Pushes first and then closes the flyout, the reverse of Navigate's order. Only
    /// ChangePasswordCommand uses it.
    /// </summary>
    private async Task PushPage(Page page)
    {
        await Shell.Current.Navigation.PushAsync(page);
        Shell.Current.FlyoutIsPresented = false;
    }

    /// <summary>
    /// Closes the flyout, then appends the parameter to the current location as a relative route.
    /// For example, from location "//home" with parameter "myprofile" it goes to
    /// "//home/myprofile". The parameter must be non-null and a registered route name.
    /// </summary>
    private async void Navigate(object route)
    {
        Shell.Current.FlyoutIsPresented = false;
        // Because the target is appended to the current location, each menu navigation stacks onto
        // the page that is already showing.
        var route_ = $"{Shell.Current.CurrentState.Location}/{route.ToString()}";
        await Shell.Current.GoToAsync(route_);
    }

    /// <summary>
    /// Chooses a page from the parameter and pushes it onto the navigation stack. Most cases build
    /// a NewWebVeiwPage from a path under GlobalSetting.HostId plus a title. The payonline,
    /// bookevents and bookpartyhall cases create their own native page types instead.
    /// </summary>
    private async void NavigateToWebView(object route)
    {
        string url = string.Empty;
        Page? page = null;    
        // The switch matches string constants against an object, so a non-string or unknown
        // parameter matches no case and page stays null.
        switch (route)
        {
            
            case "guide":
                url = "https://docs.google.com/gview?url=http://app.club.example/DOCS/Guide.pdf&embedded=true";
                page = new NewWebVeiwPage(url, "App Guide");
                break;
            case "BanquetBookingHistory":
                url = $"{GlobalSetting.HostId}/PartyHallBooking/BookedDetails";
                page = new NewWebVeiwPage(url, "Banquet Booking History");
                break;
            case "EventsTicket":
                url = $"{GlobalSetting.HostId}/Event/VIEW";
                page = new NewWebVeiwPage(url, "Events Ticket");
                break;
            case "EventsTicketHistory":
                url = $"{GlobalSetting.HostId}/Event/BookingHistory";
                page = new NewWebVeiwPage(url, "Events Ticket History");
                break;
            case "profilechange":
                url = $"{GlobalSetting.HostId}/Mobile/Profile/ProfileView";
                page = new NewWebVeiwPage(url, "Change of Email & Mobile no.");
                break;
            case "addresschange":
                url = $"{GlobalSetting.HostId}/AddressChange/Index";
                page = new NewWebVeiwPage(url, "Address Change Request");
                break;
            case "reprintcard":
                url = $"{GlobalSetting.HostId}/smartcardprintreq/Index";
                page = new NewWebVeiwPage(url, "Card Reprint Request");
                break;
            case "paymentsdue":
                url = $"{GlobalSetting.HostId}/ViewAndMonthBill/Index";
                page = new NewWebVeiwPage(url, "Payments Due");
                break;
            // This case and the two after it set no url, because their pages build their own
            // content.
            case "payonline":
                page = new MemberLedgerOthr();
                break;
            case "bookevents":
                page = new WebViewEvent();
                break;
            case "bookpartyhall":
                page = new WebViewPartyHall();
                break;
            case "bookrooms":
                url = $"{GlobalSetting.HostId}/Mobile/RoomBooking/Create";
                page = new NewWebVeiwPage(url, "Book Rooms");
                break;
            case "smartcard":
                url = $"{GlobalSetting.HostId}/Mobile/SMLedger/Index";
                page = new NewWebVeiwPage(url, "Smart Card");
                break;
            case "transhistory":
                url = $"{GlobalSetting.HostId}/Mobile/TransHistory/Index";
                page = new NewWebVeiwPage(url, "Payment History");
                break;
            case "bookedevents":
                url = $"{GlobalSetting.HostId}/Mobile/EventCatholic/BookingHistory";
                page = new NewWebVeiwPage(url, "Booked Events");
                break;
            case "contacts":
                url = $"{GlobalSetting.HostId}/Mobile/ClubStaffContact/ViewContacts";
                page = new NewWebVeiwPage(url, "Club Contacts");
                break;
            case "gallery":
                url = $"{GlobalSetting.HostId}/Mobile/Gallery/Index";
                page = new NewWebVeiwPage(url, "Image Gallery");
                break;
            case "privacypolicy":
                url = $"{GlobalSetting.HostId}/TermConditions/PrivacyPolicy";
                page = new NewWebVeiwPage(url, "Privacy Policy");
                break;
            case "termconditions":
                url = $"{GlobalSetting.HostId}/TermConditions/Index";
                page = new NewWebVeiwPage(url, "Terms and Conditions");
                break;
            case "refundpolicy":
                url = $"{GlobalSetting.HostId}/TermConditions/RefundPolicy";
                page = new NewWebVeiwPage(url, "Refund Policy");
                break;
        }

        // The flyout is closed only when a page was chosen, so an unmatched parameter leaves the
        // menu open and does nothing.
        if (page != null)
        {
            Shell.Current.FlyoutIsPresented = false;
            await Shell.Current.Navigation.PushAsync(page);
        }
    }

    /// <summary>
    /// Runs only after the user answers YES. Any exception during cleanup is caught, and the login
    /// page is still installed as the new root.
    /// </summary>
    private async void Logout()
    {
        var answer = await DisplayAlert("Confirm", "Do you want to logout?", "YES", "NO");
        if (answer)
        {
            try
            {
                // Takes the first stored user record. If none exists, the topic unsubscription
                // step is skipped, but credentials are still deleted.
                var uDetails = App.AccountDb.GetUser().FirstOrDefault();
                string mcode = string.Empty;
                string cardcode = string.Empty;
                // Unsubscribing needs both a connection and a stored user, since the per-user
                // topic names come from that user's MCode and CardCode.
                if (Settings.Current.IsConnected && uDetails != null)
                {
                    mcode = uDetails.MCode;
                    cardcode = uDetails.CardCode;
                    try
                    {
                        await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("member");
                        await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("all");
                        // Each code is unsubscribed in two forms: spaces removed and lowercased,
                        // and only lowercased. For example, "AB 12" gives the topics "ab12" and
                        // "ab 12".
                        await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(mcode.Replace(" ", "").ToLower());
                        await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardcode.Replace(" ", "").ToLower());
                        await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(mcode.ToLower());
                        await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardcode.ToLower());
                    }
                    catch { }
                    // The flag is cleared only when the unsubscription step ran, that is, when
                    // connected and a user was stored.
                    Settings.Current.PushNotifcationTagsUpdated = false;
                }
                // The user id is read before credentials are deleted so it can still be passed to
                // CreateLog afterwards.
                var uname = App.UserAccount.UserId;
                App.AccountDb.DeleteUser();
                App.UserAccount.DeleteCredentials();
                // The log call depends on connectivity separately from the earlier check, so it
                // can run even when no user record was found.
                if (Settings.Current.IsConnected)
                {
                    await App.ClubService.CreateLog(uname);
                }
            }
            catch (Exception)
            {  }
            // Replacing MainPage with a new NavigationPage throws away the whole shell and its
            // navigation stack.
            Application.Current.MainPage = new NavigationPage(new CLUBAPP.Pages.LoginPage());
        }
    }

    /// <summary>
    /// Both handlers have empty bodies, so navigation events pass through them with no effect.
    /// </summary>
    private void OnNavigating(object sender, Microsoft.Maui.Controls.ShellNavigatingEventArgs e) { }
    private void OnNavigated(object sender, Microsoft.Maui.Controls.ShellNavigatedEventArgs e) { }
}
