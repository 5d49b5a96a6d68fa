/*
 * Shows a list of affiliated clubs from an AffiliatedViewModel that the constructor creates and
 * ViewModel reads back lazily. The list loads the first time the page appears while it is still
 * empty. Tapping a phone, email or web label hands its text to the system launcher. A segmented
 * control switches the affiliation type and runs the view model's switch command.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;

namespace CLUBAPP.Views.HomeViews
{
    public partial class AffiliatedClubList : ContentPage
    {
        private AffiliatedViewModel vm = null;

        /// <summary>
        /// Casts BindingContext once and caches it in vm; if the cast yields null, it is retried on
        /// the next access.
        /// </summary>
        AffiliatedViewModel ViewModel =>
            vm ?? (vm = BindingContext as AffiliatedViewModel);

        public AffiliatedClubList()
        {
            InitializeComponent();
            BindingContext = new AffiliatedViewModel();

            // Clearing the selection at once leaves no row highlighted, so tapping the same row
            // again raises ItemSelected again.
            ListViewAffiliated.ItemSelected += (sender, e) =>
            {
                var listView = (ListView)sender;
                listView.SelectedItem = null;
            };
        }

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.Navigation.PopAsync();
            // Returning true marks the back press as handled, so only the Shell pop runs.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading only on an empty list keeps already loaded items when the page reappears.
            if (ViewModel.Affiliated.Count == 0)
            {
                ViewModel.LoadAffiliateCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void GestPhone_Clicked(object sender, TappedEventArgs e)
        {
            var lbl = (Label)sender;
            if (!string.IsNullOrEmpty(lbl.Text))
            {
                try
                {
                    // A label "12345" becomes "tel:12345"; a malformed Uri throws and is swallowed
                    // here.
                    Launcher.OpenAsync(new Uri("tel:" + lbl.Text));
                }
                catch
                {
                }
            }
        }

        void GestEmail_Clicked(object sender, TappedEventArgs e)
        {
            var lbl = (Label)sender;
            if (!string.IsNullOrEmpty(lbl.Text))
            {
                try
                {
                    Launcher.OpenAsync(new Uri("mailto:" + lbl.Text));
                }
                catch
                {

                }
            }
        }

        void GestWeb_ClickedAsync(object sender, TappedEventArgs e)
        {
            var lbl = (Label)sender;
            if (!string.IsNullOrEmpty(lbl.Text))
            {
                var webLink = lbl.Text;
                if (!webLink.Contains("http"))
                {
                    webLink = "http://" + webLink;
                }
                try
                {
                    Launcher.OpenAsync(new Uri(webLink));
                }
                catch
                {

                }
            }
        }

        void Segment_SelectionChanged(object sender, Syncfusion.Maui.Buttons.SelectionChangedEventArgs e)
        {
            // Index 0 picks the view model's INDIAN value and any other index picks
            // "INTERNATIONAL" before the switch runs.
            if (e.NewIndex == 0)
            {
                ViewModel.AffType = ViewModel.INDIAN;
            }
            else
            {
                ViewModel.AffType = "INTERNATIONAL";
            }
            ViewModel.SwitchCommand.Execute(false);
        }
    }
}
