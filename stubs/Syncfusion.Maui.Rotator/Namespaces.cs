// Namespace that the app only names (C# `using` and an unused XAML xmlns); one internal marker so it compiles.
namespace Syncfusion.Maui.Rotator { internal static class NamespaceMarker { } }
