/*
 * Creates one previous-order item view, gives it a private name scope, and binds it to itself, to
 * the orderDetail element's BindingContext and to PrevOrderLayout.
 */
using CLUBAPP.Controls;
using CLUBAPP.Views.Templates;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
namespace CLUBAPP.Views.FoodOrder;
public partial class PrevOrderDetailView : ContentPage
{
    private object LoadPrevOrderItemTemplate()
    {
        PrevOrderDetailViewTemplate _obj = new PrevOrderDetailViewTemplate();
        // Each call makes a new scope, so every instance can register "template" without clashing
        // with the others.
        NameScope templateScope = new NameScope();
        NameScope.SetNameScope(_obj, templateScope);
        ((INameScope)templateScope).RegisterName("template", _obj);
        // A StyleId that is already set is kept.
        if (_obj.StyleId == null)
        {
            _obj.StyleId = "template";
        }
        _obj.SetBinding(PrevOrderDetailViewTemplate.ChildElementProperty, new Binding(Binding.SelfPath, source: _obj));
        // This gives each item the page-level context instead of only its own item data.
        _obj.SetBinding(PrevOrderDetailViewTemplate.ParentBindingContextProperty, new Binding("BindingContext", source: orderDetail));
        _obj.SetBinding(PrevOrderDetailViewTemplate.ParentElementProperty, new Binding(Binding.SelfPath, source: PrevOrderLayout));
        return _obj;
    }
}
