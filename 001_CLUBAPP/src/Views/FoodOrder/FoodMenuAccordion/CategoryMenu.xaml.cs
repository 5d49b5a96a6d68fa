/*
 * Binds the page to the shared FoodMenuMainViewModel and, when a menu frame is tapped, stores that
 * frame's position as the view model's selected position.
 */
namespace CLUBAPP.Views.FoodOrder.FoodMenuAccordion
{
    using CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordion;
    using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
    using static CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordionBase;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Controls;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryMenu : Microsoft.Maui.Controls.ContentPage
    {
        public CategoryMenu()
        {
            InitializeComponent();
            // FoodMenuMainViewModel comes through the static import of FoodMenuAccordionBase.
            BindingContext = FoodMenuMainViewModel;
        }

        private void MenuItem_Tapped(object sender, TappedEventArgs e)
        {
            Frame frame = (Frame)sender;
            // get the position from the sender
            if (frame != null)
            {
                // Each frame's binding context is its row's position, and taps on frames bound to
                // anything else are ignored.
                var selectedPos = frame.BindingContext as AccordionMenuPos;
                if (selectedPos == null)
                    return;
                ViewModel.SelectedPos = selectedPos;
            }
        }
        CategoryMenuViewModel vm;
        /// <summary>
        /// The cast result is cached once it is non-null, and retried on each access until then.
        /// </summary>
        CategoryMenuViewModel ViewModel => vm ?? (vm = BindingContext as CategoryMenuViewModel);
    }
}
