/*
 * Code-behind for a XAML-compiled MAUI resource dictionary.
 */
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.Templates;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Styles : ResourceDictionary
{
	public Styles()
	{
		// Populates this dictionary from its XAML.
		InitializeComponent();
	}
}
