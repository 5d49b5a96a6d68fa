using CLUBAPP.Views.Templates;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.FoodOrder;

public partial class PrevOrderDetailView
{
    //Template which has been bind to the set for DataTemplate in PrevOrderDetailView Page
    private object LoadDataTemplate()
    {
        // Each call builds a new row with its own three bindings, so rows never share one template
        // instance.
        var item = new Views.Templates.PrevOrderDetailViewGridTemplate();
        item.StyleId = "gridtemplate";

        //Binding which gives the template itself to the Grid ChildView as its ChildElement
        item.SetBinding(PrevOrderDetailViewGridTemplate.ChildElementProperty, new Binding()
        {
            Source = item,
        });

        //Binding given to the child view to refer the parent boundContext as BindingContext for the child view
        item.SetBinding(PrevOrderDetailViewGridTemplate.ParentBindingContextProperty, new Binding()
        {
            Source = this.FindByName("orderDetail"),
            Path = "BindingContext"
        });

        //Giving ParentElement View to the child View
        item.SetBinding(PrevOrderDetailViewGridTemplate.ParentElementProperty, new Binding()
        {
            Source = this.FindByName("ItemListView"),
        });

        // The names orderDetail and ItemListView are looked up when each row is built, so both
        // must already be on the page.
        return item;
    }
}
