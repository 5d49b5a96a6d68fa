// Stand-in for the platform handlers: the application, the window and each page shown get one.
// It holds the MauiContext and has no platform view; the window's and the navigation pages' requests
// are answered the way a phone's handlers answer them.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics;

using Microsoft.Maui.Controls.Internals;

namespace PhoneHost;

sealed class HostHandler : IViewHandler
{
    readonly Phone phone;

    public HostHandler(Phone phone, IMauiContext context)
    {
        this.phone = phone;
        MauiContext = context;
    }

    public object PlatformView => null;
    public IElement VirtualView { get; private set; }
    IView IViewHandler.VirtualView => VirtualView as IView;
    public IMauiContext MauiContext { get; private set; }
    public bool HasContainer { get; set; }
    public object ContainerView => null;

    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
    public void SetVirtualView(IElement view) => VirtualView = view;
    public void DisconnectHandler() => VirtualView = null;
    public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
    public void PlatformArrange(Rect frame) { }

    public void UpdateValue(string property)
    {
        // The window shows its page: the page gets a handler, as a phone's window handler gives it one.
        if (VirtualView is Window window && property == nameof(IWindow.Content) && window.Page != null)
            phone.Show(window.Page);
    }

    public void Invoke(string command, object args = null)
    {
        // A NavigationPage or Shell section asks the platform to show its new stack; it is shown at once.
        if (command == nameof(IStackNavigation.RequestNavigation) && VirtualView is IStackNavigation stack && args is NavigationRequest request)
        {
            foreach (var view in request.NavigationStack)
                if (view is Page page) phone.Show(page);
            phone.App.Dispatch(() => stack.NavigationFinished(request.NavigationStack));
        }
    }
}

/// <summary>The services the host's MauiContext gives: the app's own, plus the three alert delegates.</summary>
sealed class HostServices : IServiceProvider, IKeyedServiceProvider
{
    readonly IServiceProvider inner;
    readonly Alerts alerts;

    public HostServices(IServiceProvider inner, Alerts alerts)
    {
        this.inner = inner;
        this.alerts = alerts;
    }

    public object GetService(Type serviceType) =>
        serviceType == typeof(IServiceProvider) || serviceType == typeof(IKeyedServiceProvider) ? this : inner.GetService(serviceType);

    public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
    {
        "Microsoft.Maui.Controls.DisplayAlert" when serviceType == typeof(Func<Page, AlertArguments, Task<bool>>) => (Func<Page, AlertArguments, Task<bool>>)alerts.Alert,
        "Microsoft.Maui.Controls.DisplayActionSheet" when serviceType == typeof(Func<Page, ActionSheetArguments, Task<string>>) => (Func<Page, ActionSheetArguments, Task<string>>)alerts.ActionSheet,
        "Microsoft.Maui.Controls.DisplayPrompt" when serviceType == typeof(Func<Page, PromptArguments, Task<string>>) => (Func<Page, PromptArguments, Task<string>>)alerts.Prompt,
        _ => (inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
    };

    public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
        GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No keyed service {serviceType} '{serviceKey}'.");
}
