// Stand-ins for the phone's Essentials that plain net10.0 lacks (they throw there): network, device,
// files, preferences, secure storage, app info, display, and the launcher and browser, which print
// the URL they open. Files, preferences and secure storage live in one data folder, kept between starts.
// Also the platform's named font sizes, which XAML's FontSize="Small" asks for.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PhoneHost;

static class Essentials
{
    /// <summary>Puts the host's Essentials in place through their internal SetCurrent/SetDefault.</summary>
    public static void Install(string dataFolder, Assembly app, Action<string> print)
    {
        Set(typeof(Connectivity), "SetCurrent", new HostConnectivity());
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem(dataFolder));
        Set(typeof(Preferences), "SetDefault", new HostPreferences(Path.Combine(dataFolder, "preferences.json")));
        Set(typeof(SecureStorage), "SetDefault", new HostSecureStorage(Path.Combine(dataFolder, "securestorage.json")));
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo(app, print));
        Set(typeof(Launcher), "SetDefault", new HostLauncher(print));
        Set(typeof(Browser), "SetDefault", new HostBrowser(print));
        // Named font sizes ("Small", "Large") are the platform's to answer.
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new HostFontNamedSizes());
    }

    static void Set(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, new[] { implementation });
}

sealed class HostConnectivity : IConnectivity
{
    /// <summary>
    /// Always Internet over WiFi, and handlers added to ConnectivityChanged are dropped, so it
    /// never fires; MAUI's Connectivity follows the device's network and raises it on each change.
    /// </summary>
    public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
    public NetworkAccess NetworkAccess => NetworkAccess.Internet;
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

sealed class HostDeviceInfo : IDeviceInfo
{
    /// <summary>
    /// All fixed but Name (the host machine's): the app always sees an Android 14 virtual phone.
    /// </summary>
    public string Model => "PhoneHost";
    public string Manufacturer => "PhoneHost";
    public string Name => Environment.MachineName;
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

sealed class HostDeviceDisplay : IDeviceDisplay
{
    public bool KeepScreenOn { get; set; }
    /// <summary>
    /// A fixed 1080 by 2340 portrait display; MainDisplayInfoChanged never fires and KeepScreenOn
    /// changes nothing.
    /// </summary>
    public DisplayInfo MainDisplayInfo => new(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
}

sealed class HostFileSystem : IFileSystem
{
    public HostFileSystem(string dataFolder)
    {
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(dataFolder, "files")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
    }

    public string CacheDirectory { get; }
    public string AppDataDirectory { get; }

    // The app package's files are the files beside the app.
    static string PackageFile(string filename) => Path.Combine(AppContext.BaseDirectory, filename);
    /// <summary>
    /// Package files come from the program's folder, not from an app package's assets.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(PackageFile(filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(PackageFile(filename)));
}

/// <summary>Values kept in one JSON file, written at each change.</summary>
class JsonStore
{
    readonly string file;
    protected readonly Dictionary<string, string> values;

    public JsonStore(string file)
    {
        this.file = file;
        values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();
    }

    protected void Save()
    {
        lock (values) File.WriteAllText(file, JsonSerializer.Serialize(values));
    }
}

sealed class HostPreferences : JsonStore, IPreferences
{
    public HostPreferences(string file) : base(file) { }

    /// <summary>
    /// A sharedName becomes a prefix before '/' in the one JSON file, where the platform keeps each
    /// shared name as a store of its own.
    /// </summary>
    static string Key(string key, string sharedName) => string.IsNullOrEmpty(sharedName) ? key : sharedName + "/" + key;

    public bool ContainsKey(string key, string sharedName = null) { lock (values) return values.ContainsKey(Key(key, sharedName)); }

    public void Remove(string key, string sharedName = null)
    {
        lock (values) values.Remove(Key(key, sharedName));
        Save();
    }

    public void Clear(string sharedName = null)
    {
        lock (values)
            foreach (var k in values.Keys.Where(k => string.IsNullOrEmpty(sharedName) ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
                values.Remove(k);
        Save();
    }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        lock (values)
        {
            if (value == null) values.Remove(Key(key, sharedName));
            else values[Key(key, sharedName)] = value switch
            {
                DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset d => d.ToString("O", CultureInfo.InvariantCulture),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString(),
            };
        }
        Save();
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        string text;
        lock (values)
            if (!values.TryGetValue(Key(key, sharedName), out text)) return defaultValue;
        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (type == typeof(DateTime)) return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
        if (type == typeof(DateTimeOffset)) return (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
        return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}

sealed class HostSecureStorage : JsonStore, ISecureStorage
{
    public HostSecureStorage(string file) : base(file) { }

    public Task<string> GetAsync(string key)
    {
        lock (values) return Task.FromResult(values.TryGetValue(key, out var v) ? v : null);
    }

    public Task SetAsync(string key, string value)
    {
        lock (values) values[key] = value;
        Save();
        return Task.CompletedTask;
    }

    public bool Remove(string key)
    {
        bool removed;
        lock (values) removed = values.Remove(key);
        Save();
        return removed;
    }

    public void RemoveAll()
    {
        lock (values) values.Clear();
        Save();
    }
}

sealed class HostAppInfo : IAppInfo
{
    readonly AssemblyName app;
    readonly Action<string> print;

    public HostAppInfo(Assembly app, Action<string> print)
    {
        this.app = app.GetName();
        this.print = print;
    }

    public string PackageName => app.Name.ToLowerInvariant();
    public string Name => app.Name;
    public string VersionString => Version.ToString(3);
    public Version Version => app.Version ?? new Version(1, 0);
    public string BuildString => Version.Revision.ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// Always Light, whatever the host's theme; ShowSettingsUI below prints a line instead of
    /// opening settings.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    public void ShowSettingsUI() => print("OPEN settings");
}

sealed class HostLauncher : ILauncher
{
    readonly Action<string> print;
    public HostLauncher(Action<string> print) => this.print = print;

    /// <summary>
    /// Every URI counts as openable; opening prints it and returns true, starting no other app.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri)
    {
        print("OPEN " + uri.OriginalString);
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        print("OPEN " + request.File?.FullPath);
        return Task.FromResult(true);
    }

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}

sealed class HostBrowser : IBrowser
{
    readonly Action<string> print;
    public HostBrowser(Action<string> print) => this.print = print;

    /// <summary>
    /// Nothing is shown: the URL is printed and the options are ignored.
    /// </summary>
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        print("OPEN " + uri.OriginalString);
        return Task.FromResult(true);
    }
}

/// <summary>The named font sizes of an Android phone's default text appearances.</summary>
sealed class HostFontNamedSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Default when typeof(Button).IsAssignableFrom(targetElementType) => 14,
        NamedSize.Default when typeof(Label).IsAssignableFrom(targetElementType) => 12,
        NamedSize.Default when typeof(InputView).IsAssignableFrom(targetElementType) => 18,
        NamedSize.Default => 14,
        NamedSize.Micro => 10,
        NamedSize.Small => 12,
        NamedSize.Medium => 14,
        NamedSize.Large => 18,
        NamedSize.Body => 16,
        NamedSize.Caption => 12,
        NamedSize.Header => 14,
        NamedSize.Subtitle => 16,
        NamedSize.Title => 24,
        _ => throw new ArgumentOutOfRangeException(nameof(size)),
    };
}
