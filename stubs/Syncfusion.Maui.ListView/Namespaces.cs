// Namespaces of Syncfusion.Maui.ListView that the app only names (a C# `using`, an unused XAML xmlns);
// each holds one internal marker so that it exists.
namespace Syncfusion.Maui.ListView.Helpers { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.ListView.Pinch { internal static class NamespaceMarker { } }
