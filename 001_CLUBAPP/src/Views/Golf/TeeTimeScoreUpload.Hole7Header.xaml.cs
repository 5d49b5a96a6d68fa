/*
 * Builds the header cell for hole seven of a score grid, with the fixed hole number stacked above
 * a label showing that hole's par from the page's view model.
 */
using CLUBAPP.Styles;
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
	public partial class TeeTimeScoreUpload : ContentPage
	{
		private DataTemplate CreateHoleSevenHeaderTemplate()
		{
			// The factory runs each time the template is instantiated, so every header gets its
			// own labels.
			return new DataTemplate(() =>
			{
				var holeLabel = new Label
				{
					Text = "7",
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Start
				};
				holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
				holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

				var parLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.EndAndExpand
				};
				parLabel.SetBinding(Label.TextProperty, "Pars.PAR7");
				// An explicit binding context makes "Pars.PAR7" resolve against the page's
				// "viewModel" element instead of the context the cell inherits.
				parLabel.BindingContext = FindByName("viewModel");
				parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
				parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

				var stack = new StackLayout
				{
					Spacing = 0,
					Padding = new Thickness(0, 2),
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				stack.Children.Add(holeLabel);
				stack.Children.Add(parLabel);
				return stack;
			});
		}
	}
}
