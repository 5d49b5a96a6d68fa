// Namespaces of Syncfusion assemblies that the app's C# only names in `using` lines (no member of
// them is used). Each holds one internal marker so that the `using` compiles.
namespace Syncfusion.Maui.Calendar { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.Primitives { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.Core.Carousel { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.Core.Internals { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.DataSource { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.DataSource.Extensions { internal static class NamespaceMarker { } }
namespace Syncfusion.Maui.DataSource.Helper { internal static class NamespaceMarker { } }
