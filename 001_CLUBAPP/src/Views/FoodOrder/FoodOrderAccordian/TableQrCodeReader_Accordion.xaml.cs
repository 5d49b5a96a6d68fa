/*
 * Runs a camera QR scan that picks the location and table for a food order. The constructor sets a
 * new view model as binding context and limits the reader to one two-dimensional code at a time,
 * and the button handlers switch scanning and the torch. A detected code is used only if it starts
 * with "CHS:" in any case. Its P, L and T values are then checked along with internet access,
 * stored on the view model, and its load command runs.
 */
using System.Diagnostics.CodeAnalysis;
using CLUBAPP.ViewModels.FoodOrder;
using ZXing.Net.Maui;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;
public partial class TableQrCodeReader_Accordion
{
    TableQrCodeReaderViewModel vm;
    /// <summary>
    /// Cached on first use, so a binding context set later is not picked up; it is null if the
    /// context is another type.
    /// </summary>
    TableQrCodeReaderViewModel ViewModel => this.vm ??= this.BindingContext as TableQrCodeReaderViewModel;
    public TableQrCodeReader_Accordion()
    {
        this.InitializeComponent();
        BindingContext = new TableQrCodeReaderViewModel();

        BarcodeScanView.Options = new BarcodeReaderOptions
        {
            Formats = BarcodeFormats.TwoDimensional,
            AutoRotate = true,
            Multiple = false
        };
    }
    /// <summary>
    /// Keeps the reader's visibility, its detection and the view model's IsScanning flag in step.
    /// </summary>
    public void SetScannerProperty(bool scanswitch)
    {
        BarcodeScanView.IsVisible = scanswitch;
        BarcodeScanView.IsDetecting = scanswitch;
        this.ViewModel.IsScanning = scanswitch;
    }
    public void Scan_Barcode(Object sender, EventArgs e)
    {
        this.SetScannerProperty(true);
    }
    public void Cancel_Scan(Object sender, EventArgs e)
    {
        this.SetScannerProperty(false);
    }
    public void Handle_OnFlashButtonClicked(Object sender, EventArgs e) => BarcodeScanView.IsTorchOn = !BarcodeScanView.IsTorchOn;

    /// <summary>
    /// Returns an empty string when the identifier is missing. For example, 'T' in
    /// "CHS:P:12;L:Bar;T:5" is found at 15, so the value starts at 17, has no ';' after it, and
    /// gives "5".
    /// </summary>
    string GetValueForIdentifier(char identifier, string haystack)
    {
        var position = 0;
        var length = 0;
        try
        {
            // Matched case-sensitively against the original text.
            position = haystack.IndexOf($"{identifier}:", StringComparison.Ordinal);

            if (position == -1)
                return "";

            position += 2;
            // The value ends at the next ';', or at the end of the text for the last value.
            var end = haystack.IndexOf(';', position);
            length = (end < 0 ? haystack.Length : end) - position;
        }
        catch (Exception ex)
        {
            this.DisplayAlert("error", ex.Message, "OK");
        }

        return haystack.Substring(position, length);
    }
    public bool isConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }
    void Handle_OnScanResult(Object sender, BarcodeDetectionEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.Results[0].Value)) return;

        var result = e.Results[0].Value;

        // The prefix test ignores case, but the identifier lookups below do not.
        if (!result.ToUpperInvariant().StartsWith("CHS:", StringComparison.Ordinal)) return;


        var loccode = this.GetValueForIdentifier('P', result);
        var locname = this.GetValueForIdentifier('L', result);
        var tableno = this.GetValueForIdentifier('T', result);

        // Checks, alerts and view model updates run through the page's dispatcher.
        this.Dispatcher.Dispatch(async () =>
        {
            if (string.IsNullOrEmpty(loccode))
            {
                await this.DisplayAlert("Invalid Location", "Location code not found!", "OK");
                return;
            }


            if (string.IsNullOrEmpty(locname))
            {
                await this.DisplayAlert("Invalid Location", "Location description not found!", "OK");
                return;
            }

            if (string.IsNullOrEmpty(tableno))
            {
                await this.DisplayAlert("Invalid Table", "Table No. not found!", "OK");
                return;
            }

            if (!this.isConnection())
            {
                await this.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            // Detection is switched off before the values are stored, so no further codes are
            // reported.
            this.SetScannerProperty(false);
            this.ViewModel.PosCode = loccode;
            this.ViewModel.PosName = locname;
            this.ViewModel.TableNo = tableno;
            this.ViewModel.LoadFoodOrderAccordionPosCommand.Execute(false);
        });

        return;
    }
}
