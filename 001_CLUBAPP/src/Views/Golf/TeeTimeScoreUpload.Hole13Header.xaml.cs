/*
 * Builds the hole 13 header cell, a hole number stacked above its par; the expression-bodied
 * property returns a new template on each access, and every instantiation creates fresh labels.
 */
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
	public partial class TeeTimeScoreUpload : ContentPage
	{
		#region Templates

		// Header cell for hole 13: the hole number above its par.
		private DataTemplate Hole13HeaderTemplate => new DataTemplate(() =>
		{
			var holeLabel = new Label
			{
				Text = "13",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			};
			// Dynamic resources let these colors follow runtime changes to the named resources.
			holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
			holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

			// Setting the binding context explicitly makes the par binding resolve against the
			// page's view model rather than the cell's inherited context.
			var parLabel = new Label
			{
				BindingContext = viewModel,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			// If Pars is null, the path yields no text.
			parLabel.SetBinding(Label.TextProperty, "Pars.PAR13");
			parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
			parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

			// The stack fills its height, so the par label's EndAndExpand pushes it to the bottom
			// under the top-aligned hole number.
			return new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(0, 2),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { holeLabel, parLabel }
			};
		});

		#endregion Templates
	}
}
