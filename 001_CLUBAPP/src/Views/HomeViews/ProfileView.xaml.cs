/*
 * Profile page whose menu rows each lead to an action: the tapped row's label ClassId picks a web
 * page built from GlobalSetting.HostId plus a fixed path, the ChangePassword page, or an alert.
 * Pages are pushed through NavigationService onto this page's Navigation stack. The back button
 * pops the Shell's current stack instead. isConnection reports whether the device has internet
 * access.
 */
using CLUBAPP.Pages;
using CLUBAPP.Helpers;
using CLUBAPP;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Platform;

namespace CLUBAPP.Views.HomeViews
{
    /// <summary>
    /// ProfileView Class
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : ContentPage
    {

        /// <summary>
        /// Constructor for ProfileView
        /// </summary>
        public ProfileView()
        {
            InitializeComponent();
        }
    

        protected override bool OnBackButtonPressed()
        {
            // The pop is not awaited. Returning true marks the back press as handled, so the
            // platform skips its default back behaviour.
            Shell.Current.Navigation.PopAsync();
            return true;
        }
        /// <summary>
        /// MenuItem_Clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MenuItem_Clicked(object sender, TappedEventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            if (stackLayout != null)
            {
                // Relies on the row layout: the tapped StackLayout's second child (index 1) must
                // be the Label. Another child type or fewer than two children makes this throw
                // rather than yield null.
                var lnkButton = (Label)stackLayout.Children[1];
                if (lnkButton != null)
                {
                    string text = lnkButton.Text;
                    string Type = lnkButton.ClassId;
                    Page page = new Page();
                    string Url = string.Empty;
                    // ClassId is the routing key and the label text plays no part. For example,
                    // ClassId AddressChange opens HostId + /AddressChange/Index titled Address
                    // Change Request.
                    switch (Type)
                    {
                        case "ChangeOfEmail":
                            Url = GlobalSetting.HostId + "/Mobile/Profile/ProfileView";
                            await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(Url, "Change of Email & Mobile no."));
                            break;
                        case "AddressChange":
                            Url = GlobalSetting.HostId + "/AddressChange/Index";
                            await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(Url, "Address Change Request"));
                            break;
                        case "ReprintCard":
                            Url = GlobalSetting.HostId + "/smartcardprintreq/Index";
                            await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(Url, "Card Reprint Request"));
                            break;
                        case "ChangePassword":

                            await  NavigationService.PushAsync(this.Navigation, new ChangePassword());
                            break;
                        // Any ClassId not listed above, including null or empty, ends here.
                        default:                            
                            await DisplayAlert("Alert", "Facility not avalilable now!", "Ok");                           
                            break;
                    }                                                            
                }
            }
        }      
        /// <summary>
        /// isConnection
        /// - check internet connection
        /// </summary>
        /// <returns></returns>
        public bool isConnection()
        {
            var current = Connectivity.NetworkAccess;
            // Only full internet access counts. Limited, local-only or unknown access all return
            // false.
            if (current != NetworkAccess.Internet)
            {

                return false;
            }
            else
            {
                return true;
            }

        }

    }
}
