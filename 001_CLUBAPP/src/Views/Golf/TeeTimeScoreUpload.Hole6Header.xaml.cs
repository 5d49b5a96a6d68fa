/*
 * Builds a header column for hole 6 of the score upload page, with the fixed hole number on top
 * and that hole's par below it, bound to the page's view model.
 */
namespace CLUBAPP.Views.Golf {

    public partial class TeeTimeScoreUpload : ContentPage {

        private View CreateParSixTemplate()
        {
            StackLayout parLine = new StackLayout();
            parLine.Spacing = 0;
            parLine.Padding = new Thickness(0, 2);
            parLine.Orientation = StackOrientation.Vertical;
            parLine.HorizontalOptions = LayoutOptions.Center;
            // FillAndExpand lets the column take the row's full height, which the par label needs
            // for EndAndExpand to push it to the bottom.
            parLine.VerticalOptions = LayoutOptions.FillAndExpand;

            Label holeLabel = new Label();
            holeLabel.Text = "6";
            // Dynamic resources follow later changes to these resource keys, unlike a one-time
            // colour lookup.
            holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            holeLabel.HorizontalOptions = LayoutOptions.Center;
            holeLabel.VerticalOptions = LayoutOptions.Start;
            parLine.Children.Add(holeLabel);

            Label parLabel = new Label();
            parLabel.SetBinding(Label.TextProperty, "Pars.PAR6");
            // The binding path Pars.PAR6 resolves against the element named viewModel in this
            // page's namescope, not the label's inherited context.
            parLabel.BindingContext = this.FindByName("viewModel");
            parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
            parLabel.HorizontalOptions = LayoutOptions.Center;
            parLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            parLine.Children.Add(parLabel);

            return parLine;
        }
    }
}
