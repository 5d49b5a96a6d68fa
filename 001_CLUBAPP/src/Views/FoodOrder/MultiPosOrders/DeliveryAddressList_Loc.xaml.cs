namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using CLUBAPP.Controls;

public partial class DeliveryAddressList_Loc
{
    private View CreateTitleLayout()
    {
        var titleLayout = new StackLayout
        {
            StyleId = "titleLayout",
            Spacing = 0d,
        };
        var nameScope = new NameScope();
        NameScope.SetNameScope(titleLayout, nameScope);
        ((INameScope)nameScope).RegisterName("titleLayout", titleLayout);

        var backButton = new SfButton
        {
            StyleId = "backButton",
        };
        ((INameScope)nameScope).RegisterName("backButton", backButton);

        // Binds through the named element's BindingContext, so the command follows context
        // changes.
        backButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: this.FindByName("MyAdressPage")));
        backButton.CommandParameter = backButton;

        object iconButtonStyle;
        // Page resources are checked first, then application resources; if neither has the key,
        // the style ends up null.
        if (!Resources.TryGetValue("IconButtonStyle", out iconButtonStyle))
        {
            Application.Current.Resources.TryGetValue("IconButtonStyle", out iconButtonStyle);
        }

        backButton.Style = iconButtonStyle as Style;
        // Text follows the "Back" resource if it changes.
        backButton.SetDynamicResource(SfButton.TextProperty, "Back");

        var titleView = new TitleView();
        titleView.SetValue(TitleView.TitleProperty, "Select Address");
        titleView.SetValue(TitleView.LeadingViewProperty, backButton);

        titleLayout.Children.Add(titleView);
        // Presents the page content below the title bar.
        titleLayout.Children.Add(new ContentPresenter());
        return titleLayout;
    }
}
