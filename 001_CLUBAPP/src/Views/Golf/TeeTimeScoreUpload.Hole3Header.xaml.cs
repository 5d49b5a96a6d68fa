namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateParThreeHeaderTemplate()
        {
            // Each call of the factory builds a fresh header with the fixed caption "3" above the
            // bound par value.
            return new DataTemplate(() =>
            {
                var parLabel = new Label
                {
                    Text = "3",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                parLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var parValueLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parValueLabel.SetBinding(Label.TextProperty, "Pars.PAR3");
                // The label's context is replaced with the element registered as "viewModel".
                // Pars.PAR3 is therefore read from that object, not from the item the template is
                // bound to.
                parValueLabel.BindingContext = this.FindByName<object>("viewModel");
                parValueLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parValueLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

                return new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { parLabel, parValueLabel }
                };
            });
        }
    }
}
