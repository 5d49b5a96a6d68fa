/*
 * Builds the visual for each grid item on the previous-order detail page: the loader keeps its
 * owning page and, on every LoadDataTemplate call, returns a fresh PrevOrderDetailViewGridTemplate
 * with its own name scope, bound to itself, orderDetail's binding context and ItemListView.
 */
#pragma warning disable
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Internals;
using CLUBAPP.Views.Templates;
namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class PrevOrderDetailView_Loc : 
    global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class GridItemTemplateLoader
    {
        /// <summary>
        /// Bindings read orderDetail and ItemListView from this page when each item is built.
        /// </summary>
        private readonly PrevOrderDetailView_Loc page;

        internal GridItemTemplateLoader(PrevOrderDetailView_Loc page)
        {
            this.page = page;
        }

        internal object LoadDataTemplate()
        {
            var gridtemplate = new PrevOrderDetailViewGridTemplate();
            var nameScope = new NameScope();
            // A separate scope per item keeps the repeated "gridtemplate" name from clashing.
            NameScope.SetNameScope(gridtemplate, nameScope);
            ((INameScope)nameScope).RegisterName("gridtemplate", gridtemplate);
            // An existing StyleId is kept.
            if (gridtemplate.StyleId == null)
            {
                gridtemplate.StyleId = "gridtemplate";
            }

            gridtemplate.SetBinding(PrevOrderDetailViewGridTemplate.ChildElementProperty,
                new Binding(".", source: gridtemplate));
            // This gives each item the page's data alongside its own item context.
            gridtemplate.SetBinding(PrevOrderDetailViewGridTemplate.ParentBindingContextProperty,
                new Binding("BindingContext", source: page.orderDetail));
            gridtemplate.SetBinding(PrevOrderDetailViewGridTemplate.ParentElementProperty,
                new Binding(".", source: page.ItemListView));
            return gridtemplate;
        }
    }
}
