/*
 * Builds the header template for hole 18. Each instance stacks the fixed hole number above that
 * hole's par, which is read from the page's viewModel.
 */
using CLUBAPP.Models;

using CLUBAPP.Styles;

using CLUBAPP.ViewModels.Golf;

using System.Runtime.CompilerServices;

namespace CLUBAPP.Views.Golf
{
	public partial class TeeTimeScoreUpload: ContentPage
	{
		private DataTemplate CreateHole18HeaderTemplate()
		{
			// The factory runs for every instantiation, so each header gets its own labels.
			return new DataTemplate(() =>
			{
				var holeLabel = new Label
				{
					Text = "18",
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Start
				};
				// Dynamic resources let these colours follow resource dictionary changes at
				// runtime.
				holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
				holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

				var parLabel = new Label();
				parLabel.SetBinding(Label.TextProperty, "Pars.PAR18");
				// Setting BindingContext directly resolves Pars.PAR18 against viewModel, not
				// against the context the template instance inherits.
				parLabel.BindingContext = viewModel;
				parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
				parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
				parLabel.HorizontalOptions = LayoutOptions.Center;
				// EndAndExpand pushes the par to the bottom of the stack, while the hole number
				// stays at the top.
				parLabel.VerticalOptions = LayoutOptions.EndAndExpand;

				var layout = new StackLayout
				{
					Spacing = 0,
					Padding = new Thickness(0, 2),
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				layout.Children.Add(holeLabel);
				layout.Children.Add(parLabel);
				return layout;
			});
		}
	}
}
