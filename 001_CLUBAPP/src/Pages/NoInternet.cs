namespace CLUBAPP.Pages
{
    /// <summary>
    /// Shown instead of a page that needs the internet while the phone is offline.
    /// </summary>
    public class NoInternet : ContentPage
    {
        public NoInternet()
        {
            Title = "No Internet";
            Content = new Label
            {
                Text = "Please check your internet connection!",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
