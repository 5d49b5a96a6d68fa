/*
 * Shows one club event and its actions: the passed event is wrapped in a view model that becomes
 * the binding context, booking opens a web page only when online, and tapping the event image
 * opens it full screen.
 */
using CLUBAPP.Enums;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Models;

namespace CLUBAPP.Views.HomeViews
{
    public partial class EventDetailsPage : ContentPage
    {
        private EventDetailsViewModel vm;
        /// <summary>
        /// Casts BindingContext once and caches it; this is null if the context is not an
        /// EventDetailsViewModel.
        /// </summary>
        private EventDetailsViewModel ViewModel =>
                vm ?? (vm = BindingContext as EventDetailsViewModel);

        public EventDetailsPage(ClubEventDet ev)
        {
            InitializeComponent();
            BindingContext = new EventDetailsViewModel(ev);
        }

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.Navigation.PopAsync();
            // True marks the press handled, so only the explicit pop above runs.
            return true;
        }

        private async void butbook_clicked(object sender, EventArgs e)
        {
            if (!Settings.Current.IsConnected)
            {
                // When offline the user goes to the NoInternet page and no booking link is built.
                await NavigationService.PushAsync(Navigation, new NoInternet(), true);
                return;
            }
            var neww = EnumExtensions.GetEnumByType<MenuId>("BookTicket");
            // The URL is GlobalSetting.HostId joined with the Name of the BookTicket MenuId entry.
            var link = GlobalSetting.HostId + neww.Name;
            var webv = new NewWebVeiwPage(link, "Event Booking");
            await NavigationService.PushAsync(Navigation, webv, true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private async void ViewFullImage(object sender, TappedEventArgs e)
        {
            try
            {
                // Get the image which was tapped
                var image = (Image)sender;

                // The event comes from the first gesture recognizer's CommandParameter; if that
                // recognizer is not a TapGestureRecognizer, the cast throws and the empty catch
                // ignores it.
                if (((TapGestureRecognizer)image.GestureRecognizers[0]).CommandParameter is ClubEventDet record
                    && record.EventImage is not null)
                {
                    ImageSource source = record.EventImage;
                    var Header = record.Header;
                    await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(source, Header), false);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
