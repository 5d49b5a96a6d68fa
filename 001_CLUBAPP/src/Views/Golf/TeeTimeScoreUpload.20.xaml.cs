using FormsToolkit;
using System;
using System.Threading.Tasks;
using Syncfusion.SfRating.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CLUBAPP;
using CLUBAPP.Helpers;
using CLUBAPP.Interfaces;
using Xamarin.Essentials;
using CLUBAPP.Models;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.ViewModels;


namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimeScoreUpload : ContentPage
    {
        public TeeTimeScoreUpload()
        {
            InitializeComponent();

            var backButtonImage = new Image();
            // A dynamic resource lets the arrow follow a theme change while the page is open.
            backButtonImage.SetDynamicResource(Image.ImageProperty, "backBlackArrow");

            NavigationPage.SetBackButtonTitle(this, string.Empty);

            var gestureRecognizer = new TapGestureRecognizer();
            // Cancelling the back action throws one of the two cancellation types, and those are
            // swallowed so that no alert appears. Any other error is shown to the user as its
            // message.
            gestureRecognizer.Tapped += async (s, e) =>
            {
                try
                {
                    await ((TeeTimeScoreUploadViewModel)BindingContext).BackCommand();
                }
                catch (TaskCanceledException)
                {
                    // task has been cancelled, do nothing
                }
                catch (OperationCanceledException)
                {
                    // operation has been cancelled, do nothing
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Message", ex.Message, _languageHelper.GetString("ok"));
                }
            };
            backButtonImage.GestureRecognizers.Add(gestureRecognizer);

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var viewModel = BindingContext as TeeTimeScoreUploadViewModel;
            // This runs on every appearance, not once, so the position is refreshed on each return
            // to the page.
            viewModel.GetPositionOfCurrentUser();

            // Field is only replaced when a current event exists. Otherwise it keeps whatever
            // value it already had.
            if (viewModel.CurrentGolfEvent != null)
            {
                viewModel.Field = viewModel.CurrentGolfEvent.Competition;
            }
        }

        /// <summary>
        /// Builds one course-card column for hole 17, with a fixed hole number on top and the bound
        /// par below it.
        /// </summary>
        private DataTemplate CreateHole17Template()
        {
            return new DataTemplate(() =>
            {
                var holeLayout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var holeNumberLabel = new Label
                {
                    Text = "17",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                holeNumberLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeNumberLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                holeLayout.Children.Add(holeNumberLabel);

                // EndAndExpand pushes the par to the bottom of the column, under the number.
                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR17");
                // Par binds against the element named "viewModel" in this page's XAML, so the path
                // resolves on that object and not on whatever context the template item would pass
                // down.
                parLabel.BindingContext = this.FindByName<object>("viewModel");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
                holeLayout.Children.Add(parLabel);

                return holeLayout;
            });
        }
    }
}
