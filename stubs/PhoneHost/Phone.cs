// Stand-in for the phone: starts the MAUI app here (no MAUI platform for Linux, no screen), does the
// platform's part (dispatcher, handlers, window, Essentials, dialogs) and takes a user's commands.
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;

namespace PhoneHost;

/// <summary>The running app on the stand-in phone. One per process (MAUI keeps process-wide state).</summary>
public sealed partial class Phone : IDisposable
{
    /// <summary>How long the app must stay idle (no queued work, no HTTP in flight) to count as settled.</summary>
    public static TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(150);

    /// <summary>The longest wait for the app to settle after a command.</summary>
    public static TimeSpan MaxSettle { get; set; } = TimeSpan.FromSeconds(30);

    readonly TextWriter output;
    readonly StringBuilder printed = new();
    readonly Alerts alerts;
    IMauiContext context;

    /// <summary>The app's thread and dispatcher.</summary>
    public AppThread App { get; } = new();

    public MauiApp MauiApp { get; private set; }
    public Application Application { get; private set; }
    public Window Window { get; private set; }

    /// <summary>The folder that holds the app's files, preferences and secure storage.</summary>
    public string DataFolder { get; }

    public bool Quit { get; private set; }

    Phone(TextWriter output)
    {
        this.output = output;
        alerts = new Alerts(this);
        DataFolder = Environment.GetEnvironmentVariable("CLUBAPP_DATA") is { Length: > 0 } data ? data
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".clubapp");
        Directory.CreateDirectory(DataFolder);
        App.OnError = e =>
        {
            Print("ERROR " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        };
    }

    /// <summary>Starts the app made by createApp (by default CLUBAPP's MauiProgram.CreateMauiApp),
    /// shows its first page and waits until it settles. Lines the phone prints go to output too.</summary>
    public static Phone Start(Func<MauiApp> createApp = null, TextWriter output = null)
    {
        createApp ??= AppHooks.CreateMauiApp;
        var phone = new Phone(output);
        HttpWatch.Start();
        phone.App.Invoke(() => phone.Boot(createApp));
        phone.Settle();
        return phone;
    }

    void Boot(Func<MauiApp> createApp)
    {
        DispatcherProvider.SetCurrent(App);
        Essentials.Install(DataFolder, createApp.Method.DeclaringType!.Assembly, Print);
        MauiApp = createApp();
        context = new MauiContext(new HostServices(MauiApp.Services, alerts));
        var application = MauiApp.Services.GetRequiredService<IApplication>();
        Application = (Application)application;
        Application.Handler = new HostHandler(this, context);
        Window = (Window)application.CreateWindow(new ActivationState(context));
        Window.Handler = new HostHandler(this, context);
        Window.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(Window.Page) && Window.Page != null) Show(Window.Page); };
        Window.ModalPushed += (_, e) => Show(e.Modal);
        if (Window.Page != null) Show(Window.Page);
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
        AppHooks.Started(this);
    }

    /// <summary>Gives a page that is shown a handler (as the platform does), and so its children pages.</summary>
    internal void Show(Page page)
    {
        if (page.Handler == null)
        {
            page.Handler = new HostHandler(this, context);
            handlerCount++;
            if (page is Shell shell) shell.Navigated += (_, _) => ShowCurrent();
        }
        switch (page)
        {
            case Shell shell:
                // The Shell's platform part makes the page of the shown ShellContent.
                if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                    content.GetOrCreateContent();
                if (shell.CurrentPage != null) Show(shell.CurrentPage);
                break;
            case NavigationPage nav when nav.CurrentPage != null: Show(nav.CurrentPage); break;
            case FlyoutPage flyout:
                if (flyout.Flyout != null) Show(flyout.Flyout);
                if (flyout.Detail != null) Show(flyout.Detail);
                break;
            case MultiPage<Page> tabs when tabs.CurrentPage != null: Show(tabs.CurrentPage); break;
        }
    }

    /// <summary>Gives handlers to the pages now on screen; true when one had none.</summary>
    bool ShowCurrent()
    {
        var before = handlerCount;
        if (Window?.Page != null) Show(Window.Page);
        foreach (var modal in Window?.Navigation.ModalStack ?? (IReadOnlyList<Page>)Array.Empty<Page>())
            Show(modal);
        return handlerCount != before;
    }

    int handlerCount;   // handlers given to pages so far

    /// <summary>The page the user sees: the top modal page, or the current page of the window's page.</summary>
    public Page CurrentPage => App.Invoke(() =>
    {
        var modal = Window.Navigation.ModalStack.LastOrDefault();
        return Innermost(modal ?? Window.Page);
    });

    internal static Page Innermost(Page page) => page switch
    {
        Shell shell when shell.CurrentPage != null => Innermost(shell.CurrentPage),
        NavigationPage nav when nav.CurrentPage != null => Innermost(nav.CurrentPage),
        FlyoutPage flyout when flyout.IsPresented && flyout.Flyout != null => Innermost(flyout.Flyout),
        FlyoutPage flyout when flyout.Detail != null => Innermost(flyout.Detail),
        MultiPage<Page> tabs when tabs.CurrentPage != null => Innermost(tabs.CurrentPage),
        _ => page,
    };

    /// <summary>Prints a line of the phone (an alert, a URL opened, ...): to the output and to the command's result.</summary>
    internal void Print(string line)
    {
        lock (printed) printed.AppendLine(line);
        output?.WriteLine(line);
        output?.Flush();
    }

    /// <summary>Waits until the app's work settles: nothing queued or running on the app thread, no
    /// delayed work and no HTTP request in flight, for the quiet period.</summary>
    public void Settle()
    {
        try { SettleOrHang(); }
        catch (TimeoutException e) { Print("ERROR " + e.Message); }
    }

    /// <summary>Work the app runs on the thread pool (database calls, Task.Run) counts as the app's work too.</summary>
    static bool PoolBusy()
    {
        ThreadPool.GetMaxThreads(out var max, out _);
        ThreadPool.GetAvailableThreads(out var available, out _);
        return ThreadPool.PendingWorkItemCount > 0 || max - available > 0;
    }

    void SettleOrHang()
    {
        var deadline = DateTime.UtcNow + MaxSettle;
        var quietSince = DateTime.UtcNow;
        while (DateTime.UtcNow < deadline)
        {
            if (App.IsBusy || App.HasDelayed || HttpWatch.Pending > 0 || PoolBusy())
                quietSince = DateTime.UtcNow;
            else if (DateTime.UtcNow - quietSince >= Quiet)
            {
                if (!App.Invoke(ShowCurrent, MaxSettle)) return;
                quietSince = DateTime.UtcNow;
            }
            Thread.Sleep(5);
        }
    }

    /// <summary>Runs one command line (see the README), waits until the app settles and returns what the
    /// phone printed meanwhile (the screen for `screen`, alerts that opened, URLs opened, errors).</summary>
    public string Run(string line)
    {
        lock (printed) printed.Clear();
        line = line.Trim();
        if (line.Length > 0 && !line.StartsWith('#'))
        {
            var space = line.IndexOf(' ');
            var verb = (space < 0 ? line : line[..space]).ToLowerInvariant();
            var rest = space < 0 ? "" : line[(space + 1)..].Trim();
            if (verb == "wait")
            {
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)));
            }
            else if (verb == "quit")
            {
                Quit = true;
            }
            else
            {
                string message;
                try { message = App.Invoke(() => Command(verb, rest), MaxSettle); }
                catch (TimeoutException e) { message = "ERROR " + e.Message; }
                catch (Exception e) when (e is not OutOfMemoryException) { message = "ERROR " + e.GetType().Name + ": " + e.Message; Console.Error.WriteLine(e); }
                if (message != null) Print(message);
            }
            if (!Quit) Settle();
        }
        lock (printed) return printed.ToString();
    }

    /// <summary>The current screen, as the `screen` command prints it.</summary>
    public string Screen() => Run("screen");

    public void Dispose()
    {
        Quit = true;
        App.Stop();
    }
}
