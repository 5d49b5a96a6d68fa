/*
 * Adds to the partial home page a computed code, chosen from how the page was reached, the home
 * model's preset flag and whether the first window currently shows the app shell.
 */
using DataProvider.Helpers;
using DataProvider.Models;
using NodaTime;
using System.Runtime.InteropServices.ComTypes;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CLUBAPP.Controls;

using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using CLUBAPP.Platforms.Android;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Extensions;
using ZXing;
using Plugin.Firebase.CloudMessaging;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.Picker;
using CLUBAPP.Helpers;
using Color = Microsoft.Maui.Graphics.Color;
using HorizontalAlignment = Microsoft.Maui.Controls.HorizontalAlignment;
using Microsoft.Maui.ApplicationModel;
using CLUBAPP.Services;

namespace CLUBAPP.Views.TabHomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomeMenuLong : ContentPage
{
  /// <summary>
  /// Returns -1 unless opened from the menu; otherwise 1 whenever the shell is shown, else 0
  /// without the preset and 2 with it.
  /// </summary>
  int DoUpdateLastActivity {
    get {
      // For example, menu-opened, preset set and another page shown gives 2.
      if (!_fromMenu)
        return -1;
      else if (!Models.HomeModel.LastActivityPreset || Application.Current.Windows[0].Page == Shell.Current)
        return Application.Current.Windows[0].Page == Shell.Current ? 1 : 0;
      else
        return 2;
    }
  }

}
