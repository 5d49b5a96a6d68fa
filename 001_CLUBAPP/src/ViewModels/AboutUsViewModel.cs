/*
 * Sets fixed About Us details in the constructor: a welcome line with the club name, one contact
 * number and the host address as the website. The address, e-mail and other contact fields stay
 * null.
 */
using CLUBAPP.Helpers;
using MvvmHelpers;

namespace CLUBAPP.ViewModels
{
    /// <summary>
    /// The club's own details for the About Us page; the server offers no call for them.
    /// </summary>
    public class AboutUsViewModel : BaseViewModel
    {
        public AboutUsViewModel()
        {
            Title = "About Us";
            aboutUs = new AboutUsDetails
            {
                AboutUsText = "Welcome to " + GlobalSetting.CLUBNAME + ".",
                ClubContactNos1 = "5550100100",
                ClubWebsite = GlobalSetting.HostId
            };
        }

        /// <summary>
        /// Get-only and filled once in the constructor, so the page binds to values that never
        /// change while it is open.
        /// </summary>
        public AboutUsDetails aboutUs { get; }
    }

    public class AboutUsDetails
    {
        public string AboutUsText { get; set; }
        public string ClubFullAddress1 { get; set; }
        public string ClubContactNos1 { get; set; }
        public string ClubContactNos2 { get; set; }
        public string ClubContactNos3 { get; set; }
        public string ClubEmail { get; set; }
        public string ClubWebsite { get; set; }
    }
}
