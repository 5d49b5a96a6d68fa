using CLUBAPP.Common;
using CLUBAPP.Views.Golf.Models;
using CLUBAPP.Views.Golf.Services;
using CLUBAPP.Views.Golf.Viewmodels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
	/// <summary>
	/// Builds the page from its compiled XAML; the page defines no state or logic of its own here.
	/// </summary>
	public TeeTimeNewBooking()
	{
		// Must run first, so elements declared in the XAML exist before anything touches them.
		InitializeComponent();
	}
}
