/*
 * Drives a food-ordering screen where the user picks a menu category and the matching items are
 * fetched and grouped. The constructor reads the member's identity from UserInfo and builds a
 * fixed list of eight categories. Setting SelectedPos to a non-null value checks connectivity and
 * starts a background load. The load asks App.ClubService for the items of that category's
 * PosCode, groups them by ItemGroup into MenuItems and marks the category selected. IsBusy keeps
 * loads from overlapping, and alerts report a missing network, empty data or a failed call.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Controls;
using MvvmHelpers;
using System.Collections.ObjectModel;
using CLUBAPP.Helpers;

namespace CLUBAPP.ViewModels.FoodOrder.FoodOrderAccordian
{
    public class FoodCategoryListViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled once in the constructor; these plain auto-properties raise no change
        /// notification, so later assignments do not refresh bindings.
        /// </summary>
        public string MCode { get; set; }
        public string MName { get; set; }
        public string CardCode { get; set; }

        INavigation navigation;

        private CustomObservableCollection<AccordionMenuPos> categoryMenulist;
        private AccordionMenuPos selectedPos;
        private string loccode;
        private string locdesc;
        private string tableno;
        private string ordertype;
        private string deliveryType;
       
        public FoodCategoryListViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            MName = UserInfo.GetUserName();
            MCode = UserInfo.GetMcode();
            CardCode = UserInfo.GetCardCode();
            PopulateMenu();
        }

        /// <summary>
        /// These location and order properties notify bindings through SetProperty but are not
        /// assigned anywhere in this class.
        /// </summary>
        public string LocCode
        {
            get { return loccode; }
            set { SetProperty(ref loccode, value); }
        }
        public string LocDesc
        {
            get { return locdesc; }
            set { SetProperty(ref locdesc, value); }
        }
        public string TableNo
        {
            get { return tableno; }
            set { SetProperty(ref tableno, value); }
        }
        public string OrderType
        {
            get { return ordertype; }
            set { SetProperty(ref ordertype, value); }
        }

        public string DeliveryType
        {
            get { return deliveryType; }
            set { SetProperty(ref deliveryType, value); }
        }
        public CustomObservableCollection<AccordionMenuPos> CategoryMenulist
        {
            get { return categoryMenulist; }
            set { SetProperty(ref categoryMenulist, value); }
        }

        public AccordionMenuPos SelectedPos
        {
            get { return selectedPos; }
            set
            {
                // The value is stored before the load starts, because ExecuteLoadItemsAsync reads
                // SelectedPos. Picking the same non-null item again still triggers a reload, since
                // the check below ignores whether the value changed.
                SetProperty(ref selectedPos, value);
                if (selectedPos != null)
                {
                    if (isConnection())
                    {
                        GetAccordionFoodMenuItems();
                    }
                    else
                    {
                        // The alert task is not awaited because a property setter cannot be async.
                        Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    }
                }
            }
        }
        /// <summary>
        /// Replaced with a new list on each successful load; it raises no change notification of
        /// its own.
        /// </summary>
        public List<MenuGroupAndItems> MenuItems { get; set; }

        public void GetAccordionFoodMenuItems()
        {

         // The load runs fire-and-forget and its bool result is dropped. Failures inside it are
         // handled by its own catch and shown as an alert.
         _= ExecuteLoadItemsAsync();
          
        }
        async Task<bool> ExecuteLoadItemsAsync(bool force = false)
        {
            // A selection made while a load is running is stored but gets no items, and no alert
            // is shown.
            if (IsBusy)
            {
                return false;
            }
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;

                // The selection is captured once, so a later change of SelectedPos during the
                // await cannot alter which category gets IsSelected.
                var pos = SelectedPos;
                var items = await App.ClubService.GetAccordionFoodMenuItems(pos.PosCode);

                if (items != null)
                {
                    if (items.Count > 0)
                    {
                        MenuItems = new List<MenuGroupAndItems>();

                        // GroupBy keeps the order in which each group key first appears. For
                        // example, items in groups A, A, B, A become two entries: A with count "3"
                        // and B with count "1". The count is stored as a string.
                        foreach (var grp in items.GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails { DataKey = t.Key, DataDet = t.Count().ToString() }).ToList())
                        {
                            MenuGroupAndItems fgrp = new MenuGroupAndItems();
                            fgrp.MenuItemGroup = grp.DataKey; fgrp.MenuItemCount = grp.DataDet;
                            // Each group gets its own collection holding only the items whose
                            // ItemGroup matches that key.
                            fgrp.MenuItemList = new ObservableCollection<Models.FoodOrder.ServiceLoc.ProductLoc>(items.Where(x => x.ItemGroup == grp.DataKey).ToList());
                            MenuItems.Add(fgrp);
                        }
                        // Set only after items load; other categories that were selected before
                        // are not cleared here.
                        pos.IsSelected = true;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Data not found!", "Menu Items not found!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Menu Items not found!", "OK");
                    return false;
                }
            }
            catch (Exception)
            {
                await Shell.Current.DisplayAlert("Alert", "Unable to load menu items. Please try again.", "OK");
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns and the catch, so
                // IsBusy cannot stay stuck at true.
                IsBusy = false;
            }

            return true;
        }

        private void PopulateMenu()
        {
            // The category list is hard-coded; PosCode is the key sent to the service when a
            // category is selected.
            CategoryMenulist = new CustomObservableCollection<AccordionMenuPos>()
            {
                new AccordionMenuPos() { PosCode = "SN", PosDesc = "Snacks", PreviewImage = "ic_snacks.png", Timing = "7AM to 11PM" ,SelectedImage="ic_sn_white.png",UnSelectedImage="ic_sn_black.png"},
                new AccordionMenuPos() { PosCode = "LI", PosDesc = "Lunch Indian", PreviewImage = "ic_lunch_indian.png", Timing = "12PM to 3:30PM" ,SelectedImage="ic_li_white.png",UnSelectedImage="ic_li_black.png"},
                new AccordionMenuPos() { PosCode = "LC", PosDesc = "Lunch Chinese", PreviewImage = "ic_lunch_chinese.png", Timing = "12PM to 3:30PM",SelectedImage="ic_lc_white.png",UnSelectedImage="ic_lc_black.png" },
                new AccordionMenuPos() { PosCode = "DI", PosDesc = "Dinner Indian", PreviewImage = "ic_dinner_indian.png", Timing = "7PM to 11PM",SelectedImage="ic_di_white.png",UnSelectedImage="ic_di_black.png" },
                new AccordionMenuPos() { PosCode = "DC", PosDesc = "Dinner Chinese", PreviewImage = "ic_dinner_chinese.png", Timing = "7PM to 11PM",SelectedImage="ic_dc_white.png",UnSelectedImage="ic_dc_black.png" },
                new AccordionMenuPos() { PosCode = "BR", PosDesc = "Bar", PreviewImage = "ic_bar.png", Timing = "7PM to 11PM",SelectedImage="ic_br_white.png",UnSelectedImage="ic_br_black.png" },
                new AccordionMenuPos() { PosCode = "SM", PosDesc = "Smoke", PreviewImage = "ic_smoke_menu.png", Timing = "7PM to 11PM",SelectedImage="ic_smoke_menu.png",UnSelectedImage="ic_smoke_menu.png" },
                new AccordionMenuPos() { PosCode = "OT", PosDesc = "Others", PreviewImage = "ic_others_menu.png", Timing = "7PM to 11PM",SelectedImage="ic_others_menu.png",UnSelectedImage="ic_others_menu.png" }
            };
        }

        /// <summary>
        /// Returns true only for full Internet access; None, Local and ConstrainedInternet all
        /// count as offline.
        /// </summary>
        public bool isConnection()
        {
            var networkAccess = Connectivity.NetworkAccess;
            if (networkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
