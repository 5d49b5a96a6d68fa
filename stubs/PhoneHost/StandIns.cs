// How the fingers reach the stand-in controls (stubs/Syncfusion.* and the like), which derive from MAUI
// controls but keep their items, values and selection in their own properties.
using System.Collections;
using System.Reflection;

namespace PhoneHost;

static class StandIns
{
    static PropertyInfo Prop(object o, string name) => o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name);

    /// <summary>A stand-in list's row is tapped: it selects the item and raises its tap event.</summary>
    public static void TapRow(Element list, object item)
    {
        var method = list.GetType().GetMethods().FirstOrDefault(m => m.Name is "TapItem" or "RaiseItemTapped" or "NotifyItemTapped" && m.GetParameters().Length == 1);
        if (method != null) method.Invoke(list, new[] { item });
        else if (Prop(list, "SelectedItem") is { CanWrite: true } selected) selected.SetValue(list, item);
    }

    public static bool IsTextInput(Element e) => e.GetType().Assembly != typeof(Element).Assembly && (Prop(e, "Value") is { CanWrite: true } || Prop(e, "Text") is { CanWrite: true, PropertyType: var t } && t == typeof(string));

    public static void SetText(Element e, string text)
    {
        if (Prop(e, "Text") is { CanWrite: true } p && p.PropertyType == typeof(string)) { p.SetValue(e, text); return; }
        var value = Prop(e, "Value");
        var type = Nullable.GetUnderlyingType(value.PropertyType) ?? value.PropertyType;
        value.SetValue(e, type == typeof(object) ? text : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture));
    }

    public static bool IsPickable(Element e) => e.GetType().Assembly != typeof(Element).Assembly && Prop(e, "ItemsSource") != null && (Prop(e, "SelectedItem") ?? Prop(e, "SelectedIndex")) != null;

    public static string Display(Element e, object item)
    {
        var path = Prop(e, "DisplayMemberPath")?.GetValue(e) as string;
        return path != null && item != null ? item.GetType().GetProperty(path)?.GetValue(item)?.ToString() : item?.ToString();
    }

    public static string Pick(Element e, string choice)
    {
        if (Prop(e, "ItemsSource")?.GetValue(e) is not IEnumerable source) return $"nothing to pick in '{choice}'";
        var items = source.Cast<object>().ToList();
        var index = items.FindIndex(i => Alerts.Same(Display(e, i), choice));
        if (index < 0) return $"no '{choice}' in [{string.Join(" | ", items.Select(i => Display(e, i)))}]";
        if (Prop(e, "SelectedItem") is { CanWrite: true } selected) selected.SetValue(e, items[index]);
        else Prop(e, "SelectedIndex").SetValue(e, index);
        return null;
    }
}
