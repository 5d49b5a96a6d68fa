/*
 * Builds the hole 15 header cell for the score upload page: a vertical stack with the hole number
 * on top and that hole's par from the view model below it.
 */
namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private object LoadDataTemplate()
        {
            var stack = new StackLayout { Spacing = 0, Padding = new Thickness(0, 2), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.FillAndExpand };
            var label1 = new Label { Text = "15", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start };
            // Dynamic resources follow later changes to these resource entries.
            label1.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            label1.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            stack.Children.Add(label1);

            // EndAndExpand gives this label the spare height and pins the par to the bottom.
            var label2 = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.EndAndExpand };
            label2.SetBinding(Label.TextProperty, "Pars.PAR15");
            // The path Pars.PAR15 resolves against the element named "viewModel".
            label2.BindingContext = this.FindByName<object>("viewModel");
            label2.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            label2.SetDynamicResource(Label.TextColorProperty, "Accent");
            stack.Children.Add(label2);

            return stack;
        }
    }
}
