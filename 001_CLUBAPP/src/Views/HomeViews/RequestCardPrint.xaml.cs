/*
 * Builds a code-only MAUI page that just displays one centered title label.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.HomeViews;

public class RequestCardPrint : ContentPage
{
	public RequestCardPrint()
	{
        // The stack holds a single label, centered on both axes; no other controls or bindings
        // exist.
        Content = new StackLayout
        {
            Children =
            {
                new Label { Text = "Request Card Print", VerticalOptions= LayoutOptions.CenterAndExpand,HorizontalOptions=LayoutOptions.CenterAndExpand }
            }
        };
    }
}
