/*
 * A code-behind page that loads its XAML layout and exposes its binding context as a typed view
 * model.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using System.Net.Http;
using System.Text.Json;
using Syncfusion.Maui.ListView;
using Authentication;
using Microsoft.Maui.Controls;
using System.Net.Http.Json;
using CLUBAPP.Popups;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuBigFont : ContentPage
{
    HomeMenuBigFontViewModel ViewModel
    {
        // The `as` cast yields null when the binding context is unset or holds a different type.
        get { return BindingContext as HomeMenuBigFontViewModel; }
    }

    public HomeMenuBigFont()
	{
		InitializeComponent();
	}
}
