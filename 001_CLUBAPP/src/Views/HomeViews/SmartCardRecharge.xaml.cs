/*
 * Page that lets a member top up a smart card. On first appearance it asks its ledger view model
 * to load the member's cards. The recharge button checks the amount and connectivity, encrypts the
 * card code, member code and amount, and opens the server's recharge page in an in-app web view.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class SmartCardRecharge : ContentPage
{
    private SmartCardLdgrViewModel vm;
    /// <summary>
    /// Casts BindingContext on first use and caches it; while the cast yields null, later reads
    /// retry it.
    /// </summary>
    private SmartCardLdgrViewModel ViewModel => vm ??= this.BindingContext as SmartCardLdgrViewModel;

    public SmartCardRecharge()
    {
        InitializeComponent();
        BindingContext = new SmartCardLdgrViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true suppresses the default back handling, so only this pop runs.
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loads only when the card list is empty, so coming back to the page keeps loaded cards.
        if (ViewModel.MemCards.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    async void ButCardRecharge_Clicked(object sender, EventArgs e)
    {
        // Zero or negative amounts stop here, before connectivity is checked.
        if (ViewModel.RechargeAmount <= 0)
        {  
            await DisplayAlert("Alert", "Please provide amount!", "OK");
            return;
        }

        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }

        string AMT = ViewModel.RechargeAmount.ToString();
        CryptoClass cc = new CryptoClass();

        string CRDSTR = ViewModel.SelectedCardCode;
        string MemSTR = UserInfo.GetMcode();
        // All three values use the same key and vector, then are escaped as query values.
        CRDSTR = cc.encrypt(CRDSTR, "YOUR_ENCRYPTION_KEY", "YOUR_INIT_VECTOR");
        MemSTR = cc.encrypt(MemSTR, "YOUR_ENCRYPTION_KEY", "YOUR_INIT_VECTOR");
        AMT = cc.encrypt(AMT, "YOUR_ENCRYPTION_KEY", "YOUR_INIT_VECTOR");


        string Url = GlobalSetting.HostId + "/Mobile/SmartRecharge/IndexAmt?zx=" + Uri.EscapeDataString(CRDSTR) + "&zc=" + Uri.EscapeDataString(MemSTR) + "&xa=" + Uri.EscapeDataString(AMT);

        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(Url, "Smart Card Recharge"), true);
    }

    public bool isConnection()
    {
        // Only full Internet access passes; local-only or constrained access counts as offline.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            return false;
        else
            return true;
    }
}
