using CLUBAPP.ViewModels;

namespace CLUBAPP.Pages;

/// <summary>
/// Feedback form; the text is sent with the signed-in member's id and name.
/// </summary>
public partial class SendFeedBack : ContentPage
{
    public SendFeedBack()
    {
        InitializeComponent();
        BindingContext = new SendFeedBackViewModel();
    }
}
