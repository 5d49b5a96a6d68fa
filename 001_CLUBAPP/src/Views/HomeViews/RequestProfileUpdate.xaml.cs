/*
 * Builds a code-only MAUI page showing one centered label with its title text.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.HomeViews;

public class RequestProfileUpdate : ContentPage
{
    public RequestProfileUpdate()
    {
        // Content is assigned once in the constructor, so the label appears as soon as the page is
        // created.
        Content = new StackLayout
        {
            Children =
            {
                new Label { Text = "Request Profile Update", VerticalOptions=LayoutOptions.CenterAndExpand,HorizontalOptions=LayoutOptions.CenterAndExpand }
            }
        };
    }
}
