/*
 * Creates a PrevOrderDetailViewTemplate and binds it to itself, to orderDetail's BindingContext
 * and to the BindingContext two parents above PrevOrderLayout.
 */
using CLUBAPP.Views.Templates;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders
{
	public partial class PrevOrderDetailView_Loc : ContentPage
	{
		private object LoadDataTemplate()
		{
			var template = new PrevOrderDetailViewTemplate();
			// Sets the StyleId only when it is null, so an existing one is kept.
			if (template.StyleId == null)
			{
				template.StyleId = "template";
			}
			template.SetBinding(PrevOrderDetailViewTemplate.ChildElementProperty, new Binding(Binding.SelfPath, source: template));
			template.SetBinding(PrevOrderDetailViewTemplate.ParentBindingContextProperty, new Binding("BindingContext", source: orderDetail));
			// The path climbs two Parent levels from PrevOrderLayout before reading
			// BindingContext.
			template.SetBinding(PrevOrderDetailViewTemplate.ParentElementProperty, new Binding("Parent.Parent.BindingContext", source: PrevOrderLayout));
			return template;
		}
	}
}
