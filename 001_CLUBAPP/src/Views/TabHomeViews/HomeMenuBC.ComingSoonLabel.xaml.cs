/*
 * Partial page class that holds the home menu's button click handlers and a shared template that
 * builds a "Coming Soon!" label. Some handlers only show an alert, and the tables handler
 * navigates straight to a Shell route. The club meetings and admin handlers first await API calls
 * for the current player in PlayerSharedData, then navigate through Shell. One passes the player
 * ID in the query string; the other passes the fetched lists as navigation parameters. Any
 * exception from those calls or from navigation is caught and shown as an error alert, so the page
 * stays where it is.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CLUBAPP.StoredData;
using CLUBAPP.Views.ChildViews;
using CLUBAPP.Views.TabCalendarViews;
using CLUBAPP.Views.TabHomeViews;
using Syncfusion.Maui.Buttons;

namespace CLUBAPP.Views.TabHomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomeMenuBC : ContentPage
{
    /// <summary>
    /// Built once for the type and shared; each time the template creates content it calls
    /// CreateComingSoonLabel, so every consumer gets its own Label.
    /// </summary>
    private static readonly DataTemplate ComingSoonLabelTemplate = new DataTemplate(CreateComingSoonLabel);

    private static object CreateComingSoonLabel()
    {
        var label = new Label
        {
            FontFamily = "Montserrat-SemiBold",
            Text = "Coming Soon!",
            FontSize = 16,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
        };
        // Dynamic resources are resolved by key at runtime and follow later dictionary changes, so
        // a theme switch restyles the label; the font values set above are local and win over the
        // style.
        label.SetDynamicResource(VisualElement.StyleProperty, "OptionButtonLabelStyle");
        label.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
        label.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
        return label;
    }

    /// <summary>
    /// Shared placeholder handler; it returns only after the user dismisses the alert.
    /// </summary>
    private async void Button_Clicked(object sender, EventArgs e)
    {
        await DisplayAlert("Coming Soon!", "This page is still under construction. Code waits for no one.", "OK");
    }

    private async void Button_Compete_Clicked(object sender, EventArgs e)
    {
        await DisplayAlert("Competition Options", "Please use the left nav for Competition Options", "Ok");
    }

    private async void Button_ClubMtgs_Clicked(object sender, EventArgs e)
    {
        // get the list of CWs for this player from the API
        // navigate to CWCalendar passing the playerid
        List<CLUBAPP.CLUBAPIs.computedPlayers> apiPlayersList = new List<CLUBAPP.CLUBAPIs.computedPlayers>();
        List<CLUBAPP.CLUBAPIs.computedCWs> apiCWsList = new List<CLUBAPP.CLUBAPIs.computedCWs>();

        try
        {
            // Both lookups run in sequence for the same player; if either throws, the navigation
            // below is skipped.
            apiPlayersList = await ApiCallService.GetComputedPlayersByPlayerIDAsync(PlayerSharedData.CurrentPlayerID);
            apiCWsList = await ApiCallService.GetComputedCWsByPlayerIdAsync(PlayerSharedData.CurrentPlayerID);
            // The ID travels as a PlayerID query parameter, which the CWCalendar page has to read
            // under that name.
            await Shell.Current.GoToAsync($"CWCalendar?PlayerID={PlayerSharedData.CurrentPlayerID}");
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", $"Failed to find League Club Events: {ex.Message}", "OK");
        }

    }

    private async void Button_Tables_Clicked(object sender, EventArgs e)
    {
        // navigate to TabletorList page
        await Shell.Current.GoToAsync("TableTorList");
    }

    private async void Button_Admin_Clicked(object sender, EventArgs e)
    {
        // get all Admin controls
        // get the players for this Player ID
        // get teams list that this player is part of.
        // pass teams and info to the CompAdmin page
        List<CLUBAPP.CLUBAPIs.computedPlayers> apiPlayersList = new List<CLUBAPP.CLUBAPIs.computedPlayers>();
        List<CLUBAPP.CLUBAPIs.computedAdmin> apiAdminList = new List<CLUBAPP.CLUBAPIs.computedAdmin>();
        List<CLUBAPP.CLUBAPIs.computedTeams> apiTeamsList = new List<CLUBAPP.CLUBAPIs.computedTeams>();

        try
        {
            apiPlayersList = await ApiCallService.GetComputedPlayersByPlayerIDAsync(PlayerSharedData.CurrentPlayerID);
            apiAdminList = await ApiCallService.GetComputedAdminAsync();
            // Teams are looked up by the player's comp ID together with the player ID, while the
            // admin list above takes no filter.
            apiTeamsList = await ApiCallService.GetComputedTeamsByCWIDAndPlayerIDAsync(PlayerSharedData.CurrentPlayerCompID, PlayerSharedData.CurrentPlayerID);
            // The lists are passed as navigation parameters rather than query strings, so the page
            // receives them as objects under exactly these keys.
            await Shell.Current.GoToAsync($"CompAdmin", new Dictionary<string, object>
            {
                { "AdminControls", apiAdminList }, 
                { "Players", apiPlayersList }, 
                { "Teams", apiTeamsList },
            });
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", $"Failed to navigate to Competition Admin: {ex.Message}", "OK");
        }
    }

    private async void Button_CallCoach_Clicked(object sender, EventArgs e)
    {
        await DisplayAlert("Coming Soon!", "This page is still under construction. Code waits for no one.", "OK");
    }

    /// <summary>
    /// Informational only; no navigation happens.
    /// </summary>
    private async void Button_Alerts_Clicked(object sender, EventArgs e)
    {
        await DisplayAlert("Alerts", "Please check email for alert information.", "OK");
    }
}
