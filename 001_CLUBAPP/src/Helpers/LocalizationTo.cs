namespace CLUBAPP.Helpers
{
    /// <summary>
    /// Names the string resource a page's texts come from.
    /// </summary>
    public static class LocalizationTo
    {
        public static readonly BindableProperty ResourceIdProperty = BindableProperty.CreateAttached("ResourceId", typeof(string), typeof(LocalizationTo), null);

        public static string GetResourceId(BindableObject view) => (string)view.GetValue(ResourceIdProperty);
        public static void SetResourceId(BindableObject view, string value) => view.SetValue(ResourceIdProperty, value);
    }
}
