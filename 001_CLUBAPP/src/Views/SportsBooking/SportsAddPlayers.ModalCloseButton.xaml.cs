/*
 * Builds the Add Players page and, only when it is shown as a modal, adds a toolbar Close button
 * that pops the modal stack.
 */
using CLUBAPP.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.SportsBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SportsAddPlayers : ContentPage
    {
        public SportsAddPlayers()
        {
            // Page title and close button
            this.Title = "Add Players";

            // Show close button only for modal pages
            bool closeAdded = false;
            Appearing += (s, e) =>
            {
                // Pages pushed normally get no button, and the captured closeAdded flag stops
                // repeated Appearing events from adding duplicates.
                if (!closeAdded && this.Navigation.ModalStack.Contains(this))
                {
                    closeAdded = true;
                    ToolbarItems.Add(new ToolbarItem
                    {
                        Text = "Close",
                        IconImageSource = "backbutton.png",
                        Command = new Command(() => Navigation.PopModalAsync())
                    });
                }
            };

            // The Appearing handler first runs when the page is shown, after construction.
            InitializeComponent();


        }
    }
}
