/*
 * Code-behind for a home detail page: it binds a HomeDetailViewModel, loads the menu the first
 * time the page is shown, and routes menu button taps to other pages. The tapped button's ClassId
 * is the menu key. A key that resolves to a MenuId name opens a web view at GlobalSetting.HostId
 * plus that name. Any other key goes through a fixed switch of native pages. When offline, the
 * NoInternet page is pushed instead.
 */
using System;

using CLUBAPP.Helpers;
using CLUBAPP.Views;
using CLUBAPP.Views.HomeViews;
using CLUBAPP.ViewModels;
using CLUBAPP.Enums;
using FFImageLoading.Maui;

namespace CLUBAPP.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageDetail : ContentPage 
    {
        HomeDetailViewModel vm;
        /// <summary>
        /// Casts BindingContext on first use and caches the result; if the cast gives null, nothing
        /// is cached and the cast is retried on the next access.
        /// </summary>
        HomeDetailViewModel ViewModel => vm ?? (vm = BindingContext as HomeDetailViewModel);

        public HomePageDetail()
        {
            InitializeComponent();

            // The view model gets this page's Navigation so it can push pages itself.
            BindingContext = new HomeDetailViewModel(Navigation);
        }

        void FlowItemTapped(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
           
            // The menu is loaded only while the carousel is empty, so coming back to this page
            // does not reload it.
            if (ViewModel.CarouselData.Count == 0) {
                ViewModel.LoadMenuCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        async void MenuButtonClickAsync(object sender, EventArgs e){
                 
                if (!Settings.Current.IsConnected)
                {
                    await NavigationService.PushAsync(Navigation, new NoInternet(), true);
                    return;
                }
               string page="";
                // The button's ClassId in the markup carries the menu key; the cast throws if the
                // sender is not a Button.
                string type=((Button)sender).ClassId;
                if(!string.IsNullOrEmpty(type)){
                    try{
                      // Lookup failures are swallowed and leave page empty, so the key falls
                      // through to the switch below.
                      page = type.GetEnumByType<MenuId>().Name;  
                    }catch{
                        
                    }
                 if(!string.IsNullOrEmpty(page))
                     {
                    // Plain concatenation with no separator added, so HostId must already end
                    // where the page name begins.
                    string url = GlobalSetting.HostId + page;
                    await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, EnumTitle.GetEnumTitle(type)), true);
                     }else{
                        switch(type)
                        {
                            case "ClubEvents": // Events
                                await NavigationService.PushAsync(Navigation, new EventView(), true);
                                break;
                            case "AffiliatedClub": // Affliated club
                                await NavigationService.PushAsync(Navigation, new AffiliatedClubList(), true);
                                break;
                            case "Committee": // Management
                                await NavigationService.PushAsync(Navigation, new ClubManagements(), true);
                                break;
                            case "Notification": // Notification
                                 await NavigationService.PushAsync(Navigation, new NotificationList(), true);
                                break;
                            case "Facility":
                                 await NavigationService.PushAsync(Navigation, new ClubFacilityList(), true);
                                break;
                            case "Offers":
                                 await NavigationService.PushAsync(Navigation, new ClubOfferList(), true);
                                break;
                            case "FoodMenu":
                                 await NavigationService.PushAsync(Navigation, new ClubFoodMenu(), true);
                                break;
                            case "Directory":
                                 await NavigationService.PushAsync(Navigation, new MemberDirectory(), true);
                                break;
                            // Keys that match neither a MenuId name nor a case here only show an
                            // alert.
                            default:
                            await DisplayAlert("Alert","Host Url not set!", "Ok");
                            break;


                        }
                     }

                }else{
                // Reached when the button has no ClassId.
                await DisplayAlert("Alert","Menu page is not defined!", "Ok");
                }
               
               
        }
    }
}
