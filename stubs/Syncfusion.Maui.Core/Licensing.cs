// Stands in for Syncfusion.Licensing.SyncfusionLicenseProvider (Syncfusion licence registration).
// This stand-in holds no key and accepts none: every registration is recorded as not valid,
// and, like the real provider given an invalid key, it warns and lets the app go on.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        internal static bool IsLicenseValid { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            IsLicenseValid = false;
            System.Console.Error.WriteLine("Syncfusion licence: the registered licence is not valid.");
        }
    }
}
