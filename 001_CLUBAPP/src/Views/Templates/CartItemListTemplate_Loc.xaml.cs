/*
 * Grid-based template that loads its compiled XAML layout and exposes three one-way bindable
 * object properties, default null, that a containing view can bind to pass in a parent binding
 * context and elements.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
namespace CLUBAPP.Views.Templates;

[Preserve(AllMembers = true)]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CartItemListTemplate_Loc : Grid
{
	/// <summary>
	/// The registered name must match the CLR wrapper property's name so that XAML bindings resolve
	/// to this bindable property.
	/// </summary>
	public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(CartItemListTemplate_Loc), null, BindingMode.OneWay);

	public static BindableProperty ParentElementProperty = BindableProperty.Create("ParentElement", typeof(object), typeof(CartItemListTemplate_Loc), null, BindingMode.OneWay);

	public static BindableProperty ChildElementProperty = BindableProperty.Create("ChildElement", typeof(object), typeof(CartItemListTemplate_Loc), null, BindingMode.OneWay);

	/// <summary>
	/// Reads and writes go through GetValue/SetValue, so bound values live in the bindable property
	/// store, not in a backing field.
	/// </summary>
	public object ParentBindingContext
	{
		get
		{
			return GetValue(ParentBindingContextProperty);
		}
		set
		{
			SetValue(ParentBindingContextProperty, value);
		}
	}

	public object ParentElement
	{
		get
		{
			return GetValue(ParentElementProperty);
		}
		set
		{
			SetValue(ParentElementProperty, value);
		}
	}

	public object ChildElement
	{
		get
		{
			return GetValue(ChildElementProperty);
		}
		set
		{
			SetValue(ChildElementProperty, value);
		}
	}

	public CartItemListTemplate_Loc()
	{
		// Builds the child elements from the XAML, so named elements are unavailable until this
		// call completes.
		InitializeComponent();
	}
}
