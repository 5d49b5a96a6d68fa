/*
 * Shows a member's ledger through MemberLedgerOthrViewModel and opens an online payment page. The
 * ledger loads on first appearance if the list is empty, and reloads whenever a date picker
 * changes. The recharge button checks the amount and connectivity first. It then encrypts the
 * member code and amount and opens a web view with them in the query string.
 */
using MvvmHelpers;
using CLUBAPP.Controls;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;
using System.Net.Http;
namespace CLUBAPP.Views.HomeViews;

public partial class MemberLedgerOthr : ContentPage
{
    #region non-bindable properties
    MemberLedgerOthrViewModel vm;

    /// <summary>
    /// Reads BindingContext once and caches it in vm, so a later change to BindingContext is not
    /// picked up.
    /// </summary>
    MemberLedgerOthrViewModel ViewModel => vm ?? (vm = BindingContext as MemberLedgerOthrViewModel);
    #endregion
    public MemberLedgerOthr()
    {
        InitializeComponent();
      
        this.BindingContext = new MemberLedgerOthrViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled, so only the Shell pop above runs.
        return true;
    }


    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loading only when empty keeps the entries already shown when the user returns to this
        // page, for example from the payment web view.
        if (ViewModel.MemLedger.Count == 0)
        {
            ViewModel.LoadMemberLedgerCommand.Execute(false);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    /// <summary>
    /// Loads MemberLedger when Date Is changed
    /// </summary>
    private void OnDateSelected(object sender, DateChangedEventArgs args)
    {
        // Unlike OnAppearing, a date change always empties the list and reloads it.
        ViewModel.MemLedger.Clear();
        ViewModel.LoadMemberLedgerCommand.Execute(false);
    }


    private async void ButCardRecharge_Clicked(object sender, EventArgs e)
    {
        // Zero or negative amounts stop here, before the connectivity check.
        if (ViewModel.PayAmount <= 0)
        {
            await DisplayAlert("Alert", "Please provide amount!", "OK");
            return;
        }
        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }
        string finalAmt = ViewModel.PayAmount.ToString();
        string finalMcode = ViewModel.Mcode;
        CryptoClass crypto = new CryptoClass();
        finalMcode = crypto.encrypt(finalMcode, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        finalAmt = crypto.encrypt(finalAmt, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        // Both encrypted values are URL-escaped so any characters reserved in a query string
        // survive.
        string url = GlobalSetting.HostId + "/Mobile/MemberOutstandingApp/Index?" + "zx=" + Uri.EscapeDataString(finalMcode) + "&zc=" + Uri.EscapeDataString(finalAmt);

        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Ledger & Payments"), true);

    }
    public bool isConnection()
    {
        // Only full Internet access passes; limited or local-only access returns false.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;

    }

    /// <summary>
    /// Focusing the picker opens its date dialog.
    /// </summary>
    private void OpenStartDate_Dialog(object sender, EventArgs e) => startDatePicker.Focus();
    private void OpenEndDate_Dialog(object sender, EventArgs e) => endDatePicker.Focus();

    private void PopupBillDetail_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupBillDetailCloseCommand.Execute(null);
    }
}
