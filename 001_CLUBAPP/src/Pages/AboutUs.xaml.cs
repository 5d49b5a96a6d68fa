/*
 * Code-behind for a page that binds a new AboutUsViewModel when constructed and turns label taps
 * into phone, mail or web launches, each built from the tapped label's text. The back button pops
 * the page from the app's main navigation stack, and two handlers push either a web-view page on
 * the host's president's message path or a ClubManagements page.
 */
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;

namespace CLUBAPP.Pages
{
    public partial class AboutUs : ContentPage
    {
        private AboutUsViewModel vm;
        /// <summary>
        /// Reads BindingContext on first use and caches it, so it stays null if the context is not
        /// an AboutUsViewModel and ignores later context changes.
        /// </summary>
        private AboutUsViewModel ViewModel => vm ?? (vm = BindingContext as AboutUsViewModel);
        public AboutUs()
        {
            InitializeComponent();
            BindingContext = new AboutUsViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Begin an asynchronous operation to pop the current page off the navigation stack
            Application.Current.MainPage.Navigation.PopAsync();

            // Returning true marks the back press as handled, so the default back navigation does
            // not also run.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        private void GestPhone_Clicked(object sender, TappedEventArgs e)
        {
            var number = (Label)sender;
            if (!string.IsNullOrEmpty(number.Text))
            {
                try
                {
                    // The label text is appended to tel:, so 555-1234 gives tel:555-1234; a URI
                    // that cannot be built throws here and the empty catch discards it.
                    Launcher.OpenAsync(new Uri("tel:" + number.Text));
                }
                catch
                {
                }
            }
        }

        private void GestEmail_Clicked(object sender, TappedEventArgs e)
        {
            var number = (Label)sender;
            if (!string.IsNullOrEmpty(number.Text))
            {
                try
                {
                    Launcher.OpenAsync(new Uri("mailto:" + number.Text));
                }
                catch
                {
                }
            }
        }

        private void GestUri_Clicked(object sender, TappedEventArgs e)
        {
            var number = (Label)sender;
            if (!string.IsNullOrEmpty(number.Text))
            {
                try
                {
                    Launcher.OpenAsync(new Uri(number.Text));
                }
                catch
                {
                }
            }
        }

        private async void PresidentMessage_ClickedAsync(object sender, EventArgs e)
        {
            Page Futurepage = new Page();
            // The URL is GlobalSetting.HostId followed directly by the path, with no separator
            // added in between.
            Futurepage = new NewWebVeiwPage($"" + GlobalSetting.HostId + "/TermConditions/PresidentsMessage", "President`s Message");
            await NavigationService.PushAsync(Navigation, Futurepage, true);
        }

        private async void Committee_ClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ClubManagements());
        }
    }
}
