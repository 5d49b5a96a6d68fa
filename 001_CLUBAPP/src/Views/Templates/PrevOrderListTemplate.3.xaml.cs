using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.Templates;

public partial class PrevOrderListTemplate : Grid
{
    /// <summary>
    /// BindingMode.TwoWay is the default for bindings that omit a mode, so a row that sets this
    /// property pushes the new value back to its bound source.
    /// </summary>
    public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(PrevOrderListTemplate), null, BindingMode.TwoWay);
    /// <summary>
    /// All three properties default to null and accept any object, so a row sees null until the
    /// page binds them.
    /// </summary>
    public static BindableProperty ParentElementProperty = BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(PrevOrderListTemplate), null, BindingMode.TwoWay);
    public static BindableProperty ChildElementProperty = BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(PrevOrderListTemplate), null, BindingMode.TwoWay);
}
