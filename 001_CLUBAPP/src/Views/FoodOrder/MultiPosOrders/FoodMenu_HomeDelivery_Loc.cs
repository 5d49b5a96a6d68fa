/*
 * Builds in code a thin, rounded, bottom-aligned Frame around an empty Grid and returns it as the
 * template's root view.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders
{
	public partial class FoodMenu_HomeDelivery_Loc : ContentPage
	{
		private sealed partial class HeaderBarTemplateLoader
		{
			internal object LoadDataTemplate()
			{
				var __root = new Grid();
				var __f = new Frame
				{
					CornerRadius = 8f,
					Padding = new Thickness(0),
					Margin = new Thickness(0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 8.0,
					VerticalOptions = LayoutOptions.End,
					Content = __root
				};
				// A dynamic resource makes the background follow later changes to the "Gray-White"
				// resource.
				__f.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
				return __f;
			}
		}
	}
}
