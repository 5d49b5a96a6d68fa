/*
 * Content view that shows the text held in its bindable Text property.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace CLUBAPP.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]

	public partial class EmptyListMsg : ContentView
	{
		/// <summary>
		/// Text binds two-way by default and has no change callback, so the XAML bindings alone
		/// carry the value.
		/// </summary>
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EmptyListMsg), default(string), propertyChanged: null, defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay);
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public EmptyListMsg()
		{
			InitializeComponent();
		}
	}
}
