using CLUBAPP.ViewModels;


using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.HomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubAnnouncements : ContentPage
    {
        ClubAnnouncementsViewModel vm;
        // Constructor to initialize the announcements page
        public ClubAnnouncements()
        {
            InitializeComponent();
            // The view model is created here and read back lazily through ViewModel; replacing
            // BindingContext after the first read leaves vm pointing at the old instance.
            BindingContext = new ClubAnnouncementsViewModel();
        }
        // Handles the back button press event
        protected override bool OnBackButtonPressed()
        {
            // PopAsync is not awaited, so the override returns at once; returning true stops the
            // platform from also popping the page.
            Shell.Current.Navigation.PopAsync();
            return true; // Return true to prevent default back behavior
        }
        // This method will be called when the page appears
        protected override void OnAppearing()
        {
            base.OnAppearing(); // Call the base class implementation

            // If the announcement list is empty, load the announcements
            if (ViewModel.Announcement.Count == 0)
            {
                // Execute the command to load the announcements
                ViewModel.LoadEventsCommand.Execute(false);
            }
        }

        // This method is called when the page disappears (goes out of view)
        protected override void OnDisappearing()
        {
            base.OnDisappearing(); // Call the base class implementation
        }
        /// <summary>
        /// Cached on first use; null if BindingContext is not a ClubAnnouncementsViewModel, which
        /// makes OnAppearing throw.
        /// </summary>
        private ClubAnnouncementsViewModel ViewModel => vm ?? (vm = BindingContext as ClubAnnouncementsViewModel);
    }
}
