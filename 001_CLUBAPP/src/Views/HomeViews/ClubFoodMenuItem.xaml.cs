/*
 * Shows the menu items for one food-order session. The constructor creates the view model and
 * copies the session, its name and its timings into it, and the item list loads the first time the
 * page appears.
 */
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubFoodMenuItem : ContentPage
    {
        ClubFoodMenuItemViewModel vm; 
        /// <summary>
        /// Reads the view model from BindingContext once and caches it. If BindingContext is not
        /// that type, the field stays null and the lookup is tried again next time.
        /// </summary>
        ClubFoodMenuItemViewModel ViewModel => vm ?? (vm = BindingContext as ClubFoodMenuItemViewModel);

        public ClubFoodMenuItem(Models.FoodOrder.FoodOrderSession sess)
        {
            InitializeComponent();
            // Must be set before the ViewModel property is first read at the next line, since that
            // property caches whatever BindingContext holds at that moment.
            BindingContext = new ClubFoodMenuItemViewModel();
            ViewModel.SelectedSession = sess;
            ViewModel.SessionName = sess.SessionName;
            ViewModel.SessionTime = sess.Timings;
        }

        /// <summary>
        /// If the page appears again after items have loaded, the list is kept and not reloaded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Setup the command to only run if we don't have any events yet
            if (ViewModel.MenuItemList.Count == 0)
                ViewModel.LoadEventsCommand.Execute(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
