// Namespace that the app only names (an unused XAML xmlns); one internal marker so it exists.
namespace Syncfusion.Maui.Scheduler { internal static class NamespaceMarker { } }
