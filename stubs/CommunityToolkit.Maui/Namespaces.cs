// Namespaces of CommunityToolkit.Maui that the app's C# only names in `using` lines (no member of
// them is used). Each holds one internal marker so that the `using` compiles.
namespace CommunityToolkit.Maui.Views { internal static class NamespaceMarker { } }
namespace CommunityToolkit.Maui.Alerts { internal static class NamespaceMarker { } }
namespace CommunityToolkit.Maui.Core { internal static class NamespaceMarker { } }
namespace CommunityToolkit.Maui.Core.Extensions { internal static class NamespaceMarker { } }
namespace CommunityToolkit.Maui.Extensions { internal static class NamespaceMarker { } }
namespace CommunityToolkit.Maui.Converters { internal static class NamespaceMarker { } }
