/*
 * Builds a header template showing a centered "IN" label, styled through page or application
 * resources. The style lookup tries the page's resources first, then the application's, and
 * returns null when neither holds the key.
 */
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{ 
    public partial class TeeTimeScoreUpload : ContentPage
	{
		private DataTemplate CreateInHeaderTemplate ()
		{
			// The lambda runs for each template instance, so every header gets its own layout and
			// label.
			return new DataTemplate (() =>
			{
				var layout = new StackLayout
				{
					Spacing = 0d,
					Padding = new Thickness (0d, 2d),
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.StartAndExpand
				};

				var label = new Label
				{
					Text = "IN",
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Start
				};
				label.SetDynamicResource (Label.TextColorProperty, "Gray-White");
				// A null style leaves default styling, and the directly bound colors take
				// precedence over this style's setters.
				label.Style = FindStyle ("SmallTextStyle");
				label.SetDynamicResource (VisualElement.BackgroundColorProperty, "Transparent");

				layout.Children.Add (label);
				return layout;
			});
		}

		private Style FindStyle (string key)
		{
			// A page value under the key that isn't a Style returns null without checking
			// application resources.
			if (Resources != null && Resources.TryGetValue (key, out object value))
				return value as Style;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value as Style;
			return null;
		}
	}
}
