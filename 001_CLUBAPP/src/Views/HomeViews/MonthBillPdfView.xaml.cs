/*
 * Shows a month's bill PDF with its payable amount, and lets the user print it, open the member
 * ledger, or start a payment in a web page. The constructor sets the title to the month, builds
 * the view model from the file URL and stores the amount on it. The click handlers later read that
 * amount and the member code from the same view model. The payment handler checks the amount and
 * network access first, encrypts the tagged member code and the amount, and passes them as escaped
 * query parameters to a web view page.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.PdfViewer;
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class MonthBillPdfView : ContentPage
{
    private MonthBillPdfViewModel vm;
    private MonthBillPdfViewModel ViewModel
    {
        get
        {
            // Caches the cast on first read; if BindingContext is not this view model type, it
            // returns null and retries on the next read.
            return vm ?? (vm = BindingContext as MonthBillPdfViewModel);
        }
    }

    public MonthBillPdfView(string fileurl, string month, double payableamount)
    {
        InitializeComponent();
        Title = month;
        BindingContext = new MonthBillPdfViewModel(fileurl);
        // This runs after BindingContext is assigned, because reading ViewModel earlier would
        // return null and throw here.
        ViewModel.PayAmount = payableamount;
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        // Zero or negative amounts stop here, before the connectivity check.
        if (ViewModel.PayAmount <= 0)
        {
            await DisplayAlert("Alert", "Invalid amount!", "OK");
            return;
        }

        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }

        string personalWa = "SDRS";
        string payableAmount = ViewModel.PayAmount.ToString();
        string memberCode = ViewModel.Mcode;

        // Append WhatsApp or NA to member code
        if (!string.IsNullOrEmpty(personalWa))
        {
            // A member code such as "M1" becomes "M1@SDRS".
            memberCode = memberCode + "@" + personalWa;
        }
        else
        {
            memberCode = memberCode + "@NA";
        }

        // Encrypt the parameters
        CryptoClass crypto = new CryptoClass();
        memberCode = crypto.encrypt(memberCode, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        payableAmount = crypto.encrypt(payableAmount, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");

        // Escaping keeps URL-reserved characters in the encrypted text from breaking the query
        // string.
        string url = $"{GlobalSetting.HostId}/Mobile/MemberOutstandingApp/Index?zx={Uri.EscapeDataString(memberCode)}&zc={Uri.EscapeDataString(payableAmount)}";

        // Push payment/WebView page directly
        await NavigationService.PushAsync(Navigation, new CLUBAPP.Pages.NewWebVeiwPage(url, "Ledger & Payments"), true);
    }

    private async void Butledger_Clicked(object sender, EventArgs e)
    {
        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }

        string mcode = GlobalSetting.HostId + "/Mobile/MemLedger/Index";
        await NavigationService.PushAsync(Navigation, new CLUBAPP.Pages.NewWebVeiwPage(mcode, "Ledger & Payments"), true);
    }

    public bool isConnection()
    {
        var Isconnected = Connectivity.NetworkAccess;

        // Only full internet access passes; constrained or local-only access returns false.
        if (Isconnected != NetworkAccess.Internet)
            return false;
        return true;
    }
    void PrintMonthBill(System.Object sender, System.EventArgs e)
    {
        this.pdfViewerControl.PrintDocument();
    }
}
