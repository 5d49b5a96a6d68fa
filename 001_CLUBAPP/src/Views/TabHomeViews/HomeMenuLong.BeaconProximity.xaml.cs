/*
 * Code-behind for a home menu page that passes swipes, selections, list taps and the back button
 * to its view model, and recomputes the view model's danger state from beacon distance each time
 * the page appears. On disappearing, it clears the shared beacon state in Globals unless the next
 * view equals the previous one or the previous one was the beacon-enter URI.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.FileHandling;
using CLUBAPP.Models.Javascript;
using CLUBAPP.Models.Media;
using CLUBAPP.Models.Network;
using CLUBAPP.Models.Widgets;
using CLUBAPP.ViewModels.TabHomeViewModels;
namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuLong : ContentPage
{
   HomeMenuLongViewModel? _viewModel;
   public HomeMenuLong() => InitializeComponent();
   public HomeMenuLong(HomeMenuLongViewModel viewModel)
   {
      InitializeComponent();
      BindingContext = _viewModel = viewModel;
   }
   protected override void OnAppearing()
   {
      // WEBSITE
      // >> CHECK PROXIMITY
      if (_viewModel != null)
      {
         // Danger is judged only when beacon data exists and no beacon-enter link is recorded;
         // otherwise it is reset.
         if(Globals.BeaconData != null && Globals.LinkBeaconEnter == null)
         {
            // For example, 3.5 m against a maximum of 2 gives false, so DangerState becomes true.
            bool distanceLess = Globals.BeaconData.Distance.ToMeter() <= Globals.ScreensUploaded.TargetConfigurations.BeaconTarget.MaximumDistance;
            _viewModel.DangerState = !distanceLess;
         }
         else
            _viewModel.DangerState = false;
      }
      base.OnAppearing();
      Preferences.Default.Set(Globals.KEY_HOME_NAVIGATION_BEGIN, LutFactory.NavigationBegin.Home);
   }
   protected override bool OnBackButtonPressed()
   {
      if (_viewModel != null)
         Dispatcher.Dispatch(async () => await _viewModel.BackButtonPressAction());
      // Returning true suppresses the default back navigation.
      return true;
   }
   bool isLoading = false;
   async void SwipeGestureRecognizer_Swiped(Object sender, SwipedEventArgs e)
   {
      // Swipes arriving while a refresh is still awaited are dropped.
      if (isLoading) return;
      isLoading = true;
      if (_viewModel != null)
      {
         await _viewModel.SwipeRefreshHomeMenu();
      }
      isLoading = false;
   }
   void FeatureCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
   {
      if (_viewModel != null)
      {
         _viewModel.FeatureCollectionSelectionChangedAction(sender, e);
      }
   }
   void SyncfusionList_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e) => _viewModel?.ListViewItemTappedAction(sender, e);
   protected override void OnDisappearing()
   {
      // WEBSITE
      // >> CLEAN
      Uri? view_after = Globals.UriViewAfter;
      if((view_after == null || view_after.ToString() != Globals.UriViewBefore.ToString()) && Globals.UriViewBefore != Globals.URI_BEACON_ENTER)
      {
         Globals.BeaconData = null;
         Globals.LinkBeaconEnter = null;
      }
      base.OnDisappearing();
   }
}
