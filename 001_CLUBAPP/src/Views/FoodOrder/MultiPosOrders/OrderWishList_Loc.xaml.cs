/*
 * Shows a location's food menu for building a wish list, driven by the shared view model held in
 * FoodOrderBaseModelLoc.MainViewModel. The constructor clears that model's lists and copies in
 * location, table, order type, session, event and delivery data. OnAppearing then loads items
 * whenever the filter options are empty. Search, the veg and non-veg switches, and category taps
 * rewrite the view model's filter options and re-run LoadItemCommand, while the cart buttons push
 * the cart page modally.
 */
using CLUBAPP.Extensions;
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders
{
    public partial class OrderWishList_Loc : ContentPage
    {
        /// <summary>
        /// Cache filled on the first read of ViewModel; it stays null until BindingContext holds a
        /// WishlistViewModelLoc.
        /// </summary>
        private WishlistViewModelLoc vm;

        private WishlistViewModelLoc ViewModel
        {
            // When the cast yields null, nothing is cached, so the next read tries the cast again
            // instead of keeping a null.
            get { return vm ?? (vm = this.BindingContext as WishlistViewModelLoc); }
        }

        public OrderWishList_Loc(string loccode, string locdesc, string tableno, string ordertype,
            string sessionid, string sessionname, DateTime sessiondate, string eventid, string eventname,string deliveryType)
        {
            InitializeComponent();
            // The context is one shared instance, so data from earlier visits carries over. It
            // must be set before any ViewModel read, and the clearing below resets what the
            // earlier visits left behind.
            BindingContext = ViewModels.FoodOrder.FoodOrderBaseModelLoc.MainViewModel;
            try
            {
                // Emptying FilterOptions here is what makes OnAppearing run the first load for
                // this page.
                ViewModel.PaymentTypes.Clear();
                ViewModel.FilterOptions.Clear();
                ViewModel.WishlistDetails.Clear();
                ViewModel.UpdatePrice();
                ViewModel.LocCode = loccode;
                ViewModel.LocDesc = locdesc;
                ViewModel.TableNo = tableno;
                ViewModel.OrderType = ordertype;
                // The match is exact and case-sensitive: only "Takeaway" offers a custom pickup
                // time. Any other type, such as "takeaway", hides the choice and also switches
                // IsCustomPickupTime off.
                if(ordertype == "Takeaway")
                {
                    ViewModel.ViewCustomPickupTime = true;
                }
                else
                {
                    ViewModel.ViewCustomPickupTime = false;
                    ViewModel.IsCustomPickupTime = false;
                }
                // Only the exact text "In Campus" shows the table number field.
                if(ordertype == "In Campus")
                {
                    ViewModel.ViewTableNo = true;
                }
                else
                {
                    ViewModel.ViewTableNo = false;
                }
                ViewModel.EventId = eventid;
                ViewModel.EventName = eventname;
                ViewModel.SessionId = sessionid;
                ViewModel.SessionName = sessionname;
                ViewModel.SessionDate = sessiondate;
                ViewModel.DeliveryType = deliveryType;
            }
            catch (Exception)
            {

            }
            // This runs after the try block, so the bar is hidden even when a view model step
            // throws.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // PopAsync is started but not awaited. Returning true stops the platform's own back
            // handling, so the pop happens only once.
            Shell.Current.Navigation.PopAsync();
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // After a first load fills the filter options, coming back to this page (for example
            // from the cart) keeps the current list and does not reload it.
            if ((ViewModel.FilterOptions == null || ViewModel.FilterOptions.Count == 0))
            {
                ViewModel.LoadItemCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void BackToTitle_Clicked(object sender, EventArgs e)
        {
            // Leaving search resets both the entry and Term, then reloads so the list is no longer
            // filtered by the old text.
            ItemSearchView.IsVisible = false;
            ItemCartView.IsVisible = true;
            SearchEntry.Text = string.Empty;
            ViewModel.Term = string.Empty;
            ViewModel.LoadItemCommand.Execute(false);
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            ItemSearchView.IsVisible = true;
            ItemCartView.IsVisible = false;
            SearchEntry.Focus();
        }

        private async void OpenCart_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushModalAsyncSingle(
                        new CartPage_LocNew(), false);
        }


        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The command runs on every text change, so each keystroke starts a new search.
            ViewModel.SearchCommand.Execute(false);
        }

        private void PopupLayout_Closed(object sender, EventArgs e)
        {
          
            // Closing the filter popup in any way applies the current filter selection.
            ViewModel.FilterAcceptCommand.Execute(null);
        }

        private void VegSfSwitch_StateChanged(object sender, Syncfusion.Maui.Buttons.SwitchStateChangedEventArgs e)
        {
            // NewValue is a nullable bool, and .Value throws if it is null. The "FOOD PREFERENCE"
            // option with code "V" is kept in step with the switch. Both type and code are trimmed
            // and upper-cased, so " food preference " with "v" also matches.
            ViewModel.IsVeg = e.NewValue.Value;
            if (ViewModel.FilterOptions != null && ViewModel.FilterOptions.Count > 0)
            {
                foreach (var item in ViewModel.FilterOptions)
                {
                    if (item.FILTERTYPE.Trim().ToUpper() == "FOOD PREFERENCE" && item.FILTERCODE.Trim().ToUpper() == "V")
                    {
                        item.IsSelected = ViewModel.IsVeg;
                    }
                }
            }
            ViewModel.LoadItemCommand.Execute(false);
        }

        private void NonVegSfSwitch_StateChanged(object sender, Syncfusion.Maui.Buttons.SwitchStateChangedEventArgs e)
        {
            // Same as the veg switch, but for the option with code "N", using IsNonVeg.
            ViewModel.IsNonVeg = e.NewValue.Value;
            if (ViewModel.FilterOptions != null && ViewModel.FilterOptions.Count > 0)
            {
                foreach (var item in ViewModel.FilterOptions)
                {
                    if (item.FILTERTYPE.Trim().ToUpper() == "FOOD PREFERENCE" && item.FILTERCODE.Trim().ToUpper() == "N")
                    {
                        item.IsSelected = ViewModel.IsNonVeg;
                    }
                }
            }
            ViewModel.LoadItemCommand.Execute(false);
        }

        private void MenuItem_Tapped(object sender, TappedEventArgs e)
        {
            // The direct cast throws if the sender is not a Frame, so the null check only catches
            // a null sender.
            var stack = (Frame)sender;
            if (stack != null)
            {
                var Item_model = stack.BindingContext as Models.FoodOrder.FoodMenuAccordion.AccordionMenuPos;
                if (Item_model == null)
                {
                    return;
                }
                // Tapping a category that is already selected does nothing. Otherwise exactly the
                // entries sharing its PosCode become selected. An empty or null PosCode leaves
                // every entry unselected.
                if (!Item_model.IsSelected)
                {
                    foreach (var item in ViewModel.CategoryMenulist)
                    {
                        if (!string.IsNullOrEmpty(Item_model.PosCode) && item.PosCode == Item_model.PosCode)
                        {
                            item.IsSelected = true;
                        }
                        else
                        {
                            item.IsSelected = false;
                        }
                    }
                    if (ViewModel.FilterOptions != null && ViewModel.FilterOptions.Count > 0)
                    {
                        foreach (var item in ViewModel.FilterOptions)
                        {
                            // Only "POS" filter options are touched: the one whose code matches
                            // the tapped category is selected and all others are cleared.
                            if (item.FILTERTYPE.Trim().ToUpper() == "POS")
                            {
                                // This compares trimmed text with case kept, unlike the
                                // upper-cased filter type; a null PosCode matches no entry.
                                if (item.FILTERCODE.Trim() == Item_model.PosCode?.Trim())
                                {
                                    item.IsSelected = true;
                                }
                                else
                                {
                                    item.IsSelected = false;
                                }
                            }
                        }
                    }
                    ViewModel.LoadItemCommand.Execute(false);
                }
            }
        }

        private async void OpenCartItemPopup_Clicked(object sender, TappedEventArgs e)
        {
            // Behaves the same as OpenCart_Clicked and opens a fresh cart page each time.
            await Application.Current.MainPage.Navigation.PushModalAsyncSingle(
                        new CartPage_LocNew(), false);
        }
    }
}
