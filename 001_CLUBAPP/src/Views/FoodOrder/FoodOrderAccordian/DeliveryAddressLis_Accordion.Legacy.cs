/*
 * Builds a title bar template in code: a StackLayout holding a TitleView, with a back button as
 * its leading view, followed by a ContentPresenter. A new name scope registers the layout, the
 * title view and the back button by name, and gives each a StyleId when none is set. The back
 * button's command binds to BackButtonCommand on the binding context of the element named
 * "MyAdressPage".
 */
using CLUBAPP.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;
public partial class DeliveryAddressLis_Accordion : ContentPage
{
    private sealed partial class TitleBarTemplateLoader
    {
        internal object LoadDataTemplate()
        {
            SfButton backButton = new SfButton();
            TitleView itemCartView = new TitleView();
            ContentPresenter contentPresenter = new ContentPresenter();
            StackLayout titleLayout = new StackLayout();
            // Each call creates its own scope, so registering the same three names again on a
            // later call does not collide with an earlier instance.
            var scope = new NameScope();
            NameScope.SetNameScope(titleLayout, scope);
            ((INameScope)scope).RegisterName("titleLayout", titleLayout);
            if (titleLayout.StyleId == null)
            {
                titleLayout.StyleId = "titleLayout";
            }
            ((INameScope)scope).RegisterName("ItemCartView", itemCartView);
            if (itemCartView.StyleId == null)
            {
                itemCartView.StyleId = "ItemCartView";
            }
            ((INameScope)scope).RegisterName("backButton", backButton);
            if (backButton.StyleId == null)
            {
                backButton.StyleId = "backButton";
            }
            titleLayout.SetValue(StackBase.SpacingProperty, 0d);
            itemCartView.SetValue(TitleView.TitleProperty, "Select Address");
            itemCartView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
            // The lookup tries _scope10 first and falls back to _scope0; if neither finds the
            // name, source is null.
            object source = ((INameScope)_scope10).FindByName("MyAdressPage") ?? ((INameScope)_scope0).FindByName("MyAdressPage");
            backButton.SetBinding(ButtonBase.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: source));
            // The button passes itself as the command parameter.
            backButton.SetValue(ButtonBase.CommandParameterProperty, backButton);
            backButton.SetValue(SfButton.CornerRadiusProperty, new Microsoft.Maui.CornerRadius(4d));
            backButton.SetDynamicResource(VisualElement.StyleProperty, "IconButtonStyle");
            // The button text comes from the "Back" resource and follows changes to it.
            backButton.SetDynamicResource(ButtonBase.TextProperty, "Back");
            backButton.SetDynamicResource(SfButton.TextColorProperty, "TextOnPrimaryColor");
            itemCartView.SetValue(TitleView.LeadingViewProperty, backButton);
            // The title view is added before the presenter, so it sits above the presenter
            // content, with spacing zero leaving no gap.
            titleLayout.Children.Add(itemCartView);
            titleLayout.Children.Add(contentPresenter);
            return titleLayout;
        }
    }
}
