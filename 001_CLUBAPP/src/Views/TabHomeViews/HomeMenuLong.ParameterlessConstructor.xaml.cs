/*
 * Creates this page without arguments and loads the controls declared in its markup.
 */
using ClubApp;
using CLUBAPP.Models;
using CLUBAPP.Resources.Translate;
using Syncfusion.Maui.Expander;
using Syncfusion.Maui.ListView;
using System.Text.Json;
using Syncfusion.Maui.Buttons;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuLong : ContentPage
{
	public HomeMenuLong()
    {
        // Named markup elements stay null until this runs, so it must come before any code that
        // uses them.
        InitializeComponent();
    }
}
