using CLUBAPP.ViewModels;

namespace CLUBAPP.Pages;

/// <summary>
/// Shows one image full screen under its title; opened modally and closed with its button.
/// </summary>
public partial class ImageScreenNew : ContentPage
{
    public ImageScreenNew(ImageSource img, string title)
    {
        InitializeComponent();
        BindingContext = new ImageScreenViewModel(img, title);
    }

    async void Close_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopModalAsync();
    }
}
