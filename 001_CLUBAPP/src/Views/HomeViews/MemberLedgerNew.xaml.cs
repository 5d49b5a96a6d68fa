/*
 * Code-behind for a member ledger page that creates its own view model as the binding context and
 * loads ledger entries on first appearance and whenever a date changes. The recharge button checks
 * the amount and connectivity, encrypts the member code and amount, and opens them in a web page.
 * Bill detail taps and closes are forwarded to view model commands.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class MemberLedgerNew : ContentPage
{
    /// <summary>
    /// Yields null if BindingContext is replaced with something that is not a
    /// MemberLedgerNewViewModel.
    /// </summary>
    MemberLedgerNewViewModel ViewModel => BindingContext as MemberLedgerNewViewModel;

    public MemberLedgerNew()
    {
        InitializeComponent();

        var viewModel = new MemberLedgerNewViewModel();
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loading only when the list is empty keeps the entries from reloading when the page
        // reappears after a pushed page closes.
        if (ViewModel.MemLedger.Count == 0)
            ViewModel.LoadMemberLedgerCommand.Execute(false);
    }

    /// <summary>
    /// Loads MemberLedger when Date Is changed
    /// </summary>
    private void OnDateSelected(object sender, DateChangedEventArgs args)
    {
        // Clearing first lets the reload start from an empty list for the new date range.
        ViewModel.MemLedger.Clear();
        ViewModel.LoadMemberLedgerCommand.Execute(false);
    }

    private async void ButCardRecharge_Clicked(object sender, EventArgs e)
    {
        if (ViewModel.PayAmount <= 0)
        {
            await DisplayAlert("Alert", "Please provide amount!", "OK");
            return;
        }
        if (!ViewModel.isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }
        CryptoClass crypto = new CryptoClass();
        string finalMcode = crypto.encrypt(ViewModel.Mcode, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        string finalAmt = crypto.encrypt(ViewModel.PayAmount.ToString(), "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        // Both encrypted values are escaped so characters reserved in query strings cannot break
        // the zx and zc parameters.
        string url = GlobalSetting.HostId + "/Mobile/MemberOutstandingApp/Index?" + "zx=" + Uri.EscapeDataString(finalMcode) + "&zc=" + Uri.EscapeDataString(finalAmt);

        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Ledger & Payments"), true);
    }

    /// <summary>
    /// Focusing a date picker opens its selection dialog.
    /// </summary>
    private void OpenStartDate_Dialog(object sender, EventArgs e) => startDatePicker.Focus();
    private void OpenEndDate_Dialog(object sender, EventArgs e) => endDatePicker.Focus();

    private void PopupBillDetail_Tapped(object sender, EventArgs e)
    {
        // The sender's BindingContext is the tapped ledger item, which is passed as the command
        // parameter.
        ViewModel.ViewBillDetailCommand.Execute(((BindableObject)sender).BindingContext);
    }

    private void PopupBillDetail_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupBillDetailCloseCommand.Execute(null);
    }
}
