// Namespace of another camera barcode package (BarcodeScanning.Native.Maui) that the app's C# only
// names in a `using` line (HomeMenu.xaml.cs); one internal marker so that the `using` compiles.
namespace BarcodeScanning { internal static class NamespaceMarker { } }
