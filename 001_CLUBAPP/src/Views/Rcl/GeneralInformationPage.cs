namespace CLUBAPP.Views.Rcl;

/// <summary>
/// Page behind the "generalinfo" route. Nothing in the app navigates to it.
/// </summary>
public class GeneralInformationPage : ContentPage
{
    public GeneralInformationPage()
    {
        Title = "General Information";
    }
}
