/*
 * Loads the member's details each time the page appears, and redraws the QR code whenever the view
 * model's QRCodeText changes. Taps on the two amounts flip their mask flags on the same view
 * model.
 */
using CLUBAPP.ViewModels;
using ZXing;
using ZXing.Common;

namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// The member's QR code (valid for an hour from loading) with status, smart-card balance and
/// outstanding amount; a tap on an amount shows or masks it.
/// </summary>
public partial class UserQRCodeInfo : ContentPage
{
    UserQRCodeViewModel vm;
    /// <summary>
    /// Caches the BindingContext cast on first use; the constructor sets BindingContext before any
    /// access.
    /// </summary>
    UserQRCodeViewModel ViewModel => vm ??= BindingContext as UserQRCodeViewModel;

    public UserQRCodeInfo()
    {
        InitializeComponent();
        BindingContext = new UserQRCodeViewModel();
        ViewModel.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == nameof(UserQRCodeViewModel.QRCodeText))
                ShowQrCode();
        };
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, so the data reloads each time the page comes back into view.
        ViewModel.LoadMembersInfoCommand.Execute(false);
    }

    void ShowQrCode()
    {
        // Empty text returns early, so any previously drawn code stays shown.
        if (string.IsNullOrEmpty(ViewModel.QRCodeText))
            return;
        var writer = new BarcodeWriterSvg
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new EncodingOptions { Width = 250, Height = 250, Margin = 1 }
        };
        // ZXing writes the code as SVG markup at 250 by 250 with a one-module margin, and the web
        // view renders that markup as HTML.
        QrCodeView.Source = new HtmlWebViewSource { Html = writer.Write(ViewModel.QRCodeText).Content };
    }

    void SmartBal_Tapped(object sender, TappedEventArgs e)
    {
        ViewModel.SmartBalIsMasked = !ViewModel.SmartBalIsMasked;
    }

    void ClosingAmt_Tapped(object sender, TappedEventArgs e)
    {
        ViewModel.ClosingAmtIsMasked = !ViewModel.ClosingAmtIsMasked;
    }
}
