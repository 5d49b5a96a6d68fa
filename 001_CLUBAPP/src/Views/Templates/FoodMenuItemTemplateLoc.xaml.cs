/*
 * Grid template code-behind that adds a one-way bindable ParentBindingContext beside the item's
 * own context and loads its compiled XAML layout.
 */
namespace CLUBAPP.Views.Templates;

	[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class FoodMenuItemTemplateLoc : Grid
	{
		/// <summary>
		/// Typed as object with a null default, so any context can be bound; one-way means changes
		/// flow only into this template.
		/// </summary>
		public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(FoodMenuItemTemplateLoc), null, BindingMode.OneWay);

		public object ParentBindingContext { get => GetValue(ParentBindingContextProperty); set => SetValue(ParentBindingContextProperty, value); }

		
		public FoodMenuItemTemplateLoc()
		{
			InitializeComponent();
		}
	}
