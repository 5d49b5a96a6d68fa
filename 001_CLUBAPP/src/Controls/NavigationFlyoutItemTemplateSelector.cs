/*
 * Chooses a data template for each flyout entry: a FlyoutItem gets one of two header templates
 * depending on its route prefix, and any other item gets the plain navigation item template.
 */
namespace CLUBAPP.Controls
{
    public class NavigationFlyoutItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TabHeaderTemplate { get; set; }
        public DataTemplate NavigationHeaderTemplate { get; set; }
        public DataTemplate NavigationItemTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemType = item.GetType().Name;
            if (item is FlyoutItem)
            {
                // The prefix check is case-sensitive, so a route "HeaderMain" selects
                // NavigationHeaderTemplate, while "Home" selects TabHeaderTemplate.
                if (!((FlyoutItem)item).Route.StartsWith("Header"))
                {
                    return TabHeaderTemplate;
                }
                else
                {
                    return NavigationHeaderTemplate;
                }
            }
            else
            {
                // Every object that is not a FlyoutItem lands here.
                return NavigationItemTemplate;
            }
        }
    }
}
