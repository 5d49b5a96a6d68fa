/*
 * Builds a horizontal header row with an icon label and a name label, on a background taken from
 * the "PrimaryDark" resource. Each call returns a new row, and the name text comes from a binding
 * on the row's context.
 */
namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuBC : global::Microsoft.Maui.Controls.ContentPage
{
	global::System.Object LoadDataTemplate()
	{
		var view = new Microsoft.Maui.Controls.StackLayout() { Orientation = Microsoft.Maui.Controls.StackOrientation.Horizontal, Spacing = 0, Padding = new Microsoft.Maui.Thickness(16, 0, 0, 0), HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand, VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand };
		// Gives the row its own name scope, so names inside each instance stay separate from the
		// page's.
		var __namescope0 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(view, __namescope0);
		// A dynamic resource stays linked to its key, so replacing "PrimaryDark" at runtime
		// recolours rows already shown.
		view.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "PrimaryDark");
		var __label1 = new Microsoft.Maui.Controls.Label() { FontFamily = "FontIcons", FontSize = 16d };
		// Properties set directly after the style take precedence over its setters.
		__label1.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "OptionButtonLabelStyle");
		__label1.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextProperty, "Account");
		__label1.VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center;
		__label1.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "TextOnPrimaryColor");
		__label1.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
		view.Children.Add(__label1);
		var __label2 = new Microsoft.Maui.Controls.Label() { FontFamily = "Montserrat-SemiBold" };
		__label2.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "OptionButtonLabelStyle");
		// The binding has no source, so it reads MenuName from the inherited BindingContext.
		__label2.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("MenuName"));
		// The row's Spacing is 0, so this left padding is the only gap between icon and name.
		__label2.Padding = new global::Microsoft.Maui.Thickness(8, 0, 0, 0);
		__label2.FontSize = 16d;
		__label2.VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center;
		__label2.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "TextOnPrimaryColor");
		__label2.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
		view.Children.Add(__label2);
		return view;
	}
}
