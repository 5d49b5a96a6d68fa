namespace CLUBAPP.Views.FoodOrder;

/// <summary>
/// Shows the club's online payment page for an order; Close returns to the order screen.
/// </summary>
public partial class PaymentWebViewPage : ContentPage
{
    public PaymentWebViewPage(string url, string title)
    {
        InitializeComponent();
        Title = title;
        PageTitle.Text = title;
        PaymentView.Source = url;
        NavigationPage.SetHasNavigationBar(this, false);
    }

    async void Close_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopModalAsync();
    }
}
