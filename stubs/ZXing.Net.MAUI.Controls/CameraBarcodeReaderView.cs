// Stands in for ZXing.Net.Maui (assembly ZXing.Net.MAUI.Controls), the camera barcode reader.
// There is no camera here: CameraBarcodeReaderView is a plain view whose detection the phone host
// raises with Detect(text), as if the camera had read a code with that text while IsDetecting.
namespace ZXing.Net.Maui
{
    [Flags]
    public enum BarcodeFormats
    {
        None = 0,
        OneDimensional = 1,
        TwoDimensional = 2,
        All = OneDimensional | TwoDimensional
    }

    public class BarcodeReaderOptions
    {
        public BarcodeFormats Formats { get; set; } = BarcodeFormats.All;
        public bool AutoRotate { get; set; }
        public bool Multiple { get; set; }
    }

    public class BarcodeResult
    {
        public BarcodeResult(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public class BarcodeDetectionEventArgs : EventArgs
    {
        public BarcodeDetectionEventArgs(BarcodeResult[] results)
        {
            Results = results;
        }

        public BarcodeResult[] Results { get; }
    }
}

namespace ZXing.Net.Maui.Controls
{
    public class CameraBarcodeReaderView : View
    {
        public static readonly BindableProperty IsDetectingProperty =
            BindableProperty.Create(nameof(IsDetecting), typeof(bool), typeof(CameraBarcodeReaderView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(CameraBarcodeReaderView), false);

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(BarcodeReaderOptions), typeof(CameraBarcodeReaderView), null);

        public bool IsDetecting { get => (bool)GetValue(IsDetectingProperty); set => SetValue(IsDetectingProperty, value); }
        public bool IsTorchOn { get => (bool)GetValue(IsTorchOnProperty); set => SetValue(IsTorchOnProperty, value); }
        public BarcodeReaderOptions Options { get => (BarcodeReaderOptions)GetValue(OptionsProperty); set => SetValue(OptionsProperty, value); }

        public event EventHandler<BarcodeDetectionEventArgs> BarcodesDetected;

        /// <summary>
        /// For the phone host: the camera "reads" a code whose text is <paramref name="text"/>.
        /// Returns false (and raises nothing) while the reader is not detecting.
        /// </summary>
        public bool Detect(string text)
        {
            if (!IsDetecting)
                return false;
            BarcodesDetected?.Invoke(this, new BarcodeDetectionEventArgs(new[] { new BarcodeResult(text) }));
            return true;
        }
    }

    public static class MauiAppBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }
}
