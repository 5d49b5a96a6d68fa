/*
 * Drives the FoodMenu page. It receives the outlet list and the chosen outlet, marks that outlet
 * as selected, and loads the outlet's menu into MenuItems grouped by item group. Loading is
 * started by LoadItemCommand or FilterItemsCommand, which both run the same method, and IsVeg and
 * IsNonVeg act as filters while grouping. IsBusy and IsLoadingItems each update an inverse flag
 * for binding, and NoData is set after a load from whether MenuItems ended up empty. The outlet
 * with PosCode "BR" hides the food-preference switches and turns both filters back on.
 */
using CLUBAPP.Controls;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordion
{
    public class FoodMenuViewModel : BaseViewModelNew
    {

        bool isLoadingItems;
        bool isBusy;


        /// <summary>
        /// The inverse flags start true so that each pair agrees with its false busy and loading
        /// flag before any load.
        /// </summary>
        bool isNotLoadingItems = true;
        bool isNotBusy = true;

        AccordionMenuPos _SelectedPos;

        ObservableCollection<AccordionMenuPos> categoryMenulist;
        ObservableCollection<MenuGroupAndItems> menuItems;

        /// <summary>
        /// Both filters start on, which shows every item.
        /// </summary>
        bool isVeg = true;
        bool isNonVeg = true;
        bool _NoData = false;
        /// <summary>
        /// Starts false, but the constructor sets it before anything can bind.
        /// </summary>
        bool _ShowFoodPreference = false;

        #region ctor

        public FoodMenuViewModel(ObservableCollection<AccordionMenuPos> categorylist, AccordionMenuPos pos)

        {

            // This is a default only; the SelectedPos assignment inside PopulateMenuCategory
            // recomputes it, so outlet "BR" ends up false.
            ShowFoodPreference = true;
            // No items are loaded here, so MenuItems stays null until one of the commands runs.
            PopulateMenuCategory(categorylist, pos);


        }
        #endregion

        #region default properties

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                // IsNotBusy is set and notified before IsBusy itself, so bindings on both see the
                // pair change together.
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
                
            }
        }
        public bool IsNotBusy
        {
            get => isNotBusy;
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
                
            }
        }
        public bool IsLoadingItems
        {
            get => isLoadingItems;
            set
            {

                isLoadingItems = value;
                // Kept in step with IsNotLoadingItems in the same way as the busy pair.
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");

            }
        }
        public bool IsNotLoadingItems
        {
            get => isNotLoadingItems;
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged("IsNotLoadingItems");

            }
        }

        /// <summary>
        /// Changing a filter only notifies; items are reloaded when FilterItemsCommand runs.
        /// </summary>
        public bool IsNonVeg
        {
            get => isNonVeg;
            set
            {
                isNonVeg = value;
                NotifyPropertyChanged("IsNonVeg");

            }
        }
        public bool IsVeg
        {
            get => isVeg;
            set
            {
                isVeg = value;
                NotifyPropertyChanged("IsVeg");

            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Plain setters notify on every assignment, even when the value is the same.
        /// </summary>
        public ObservableCollection<AccordionMenuPos> CategoryMenulist { get => categoryMenulist; set { categoryMenulist = value; NotifyPropertyChanged("CategoryMenulist"); } }

        /// <summary>
        /// Replaced at the start of every load, so bindings receive a new collection each time.
        /// </summary>
        public ObservableCollection<MenuGroupAndItems> MenuItems { get => menuItems; set { menuItems = value; NotifyPropertyChanged("MenuItems"); } }
        public bool NoData { get => _NoData; set { _NoData = value; NotifyPropertyChanged("NoData"); } }
        public AccordionMenuPos SelectedPos
        {
            get => _SelectedPos;
            set
            {
                _SelectedPos = value;
                NotifyPropertyChanged("SelectedPos");
                // Runs on every assignment, including null, where it leaves ShowFoodPreference
                // unchanged.
                ResetSelectedPos();
                
             }
        }
        void ResetSelectedPos()
        {
            if(SelectedPos != null)
            {
                // For PosCode "BR" (case-sensitive), the switches are hidden and both filters are
                // forced on, so the next load shows every item of that outlet.
                if (!string.IsNullOrEmpty(SelectedPos.PosCode) && SelectedPos.PosCode == "BR")
                {
                    ShowFoodPreference = false;
                    IsVeg = true;
                    IsNonVeg = true;
                }
                else
                {
                    ShowFoodPreference = true;
                }
            }
        }
        public bool ShowFoodPreference { get => _ShowFoodPreference; set { _ShowFoodPreference = value; NotifyPropertyChanged("ShowFoodPreference"); } }
        #endregion

        #region methods

        Command loadItemCommand;
        /// <summary>
        /// Created once and cached. As a Command&lt;bool&gt;, its action runs only when the bound
        /// parameter is a bool; the value itself is not used.
        /// </summary>
        public Command LoadItemCommand =>
                 loadItemCommand ?? (loadItemCommand = new Command<bool>(async (f) => await ExecuteLoadItemsAsync()));

        Command filterItemsCommand;
        /// <summary>
        /// Reloads the outlet's menu with the current veg and non-veg flags.
        /// </summary>
        public Command FilterItemsCommand =>
                 filterItemsCommand ?? (filterItemsCommand = new Command(async () => await ExecuteLoadItemsAsync()));
        /// <summary>
        /// Returns false when busy, when offline, or on an exception. It returns true otherwise,
        /// including when no outlet code is set or the service returns nothing.
        /// </summary>
        async Task<bool> ExecuteLoadItemsAsync(bool force = false)

        {
             // Replaced before the busy check, so even a call rejected as busy or offline empties
             // the bound list. Those early returns come before the try, so NoData is not updated
             // for them.
             MenuItems = new CustomObservableCollection<MenuGroupAndItems>();

            if (IsBusy)
                return false;

            if (!isConnection())
            {
               await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
               return false;
            }


            try
            {
                IsBusy = true;
                IsLoadingItems = true;

                // Without an outlet code nothing is fetched, MenuItems stays empty, and NoData
                // becomes true.
                if (SelectedPos != null && !string.IsNullOrEmpty(SelectedPos.PosCode))
                {
                    List<ProductLoc> getitemlist = await App.ClubService.GetAccordionFoodMenuItems(SelectedPos.PosCode);
                    
                    if (getitemlist != null && getitemlist.Count > 0)
                    {
                        List<KeyDescDetails> menuitems_group;

                        // Both filters on or both off show all items; only IsVeg keeps items with
                        // IsVeg true, and only IsNonVeg keeps items with IsNonVeg true. Groups
                        // with no matching item disappear. Example: Soup{veg, non-veg} and
                        // Grill{non-veg} with only IsVeg on give just Soup, with count "1".
                        if (IsVeg && IsNonVeg)
                        {
                             menuitems_group = (from t in getitemlist
                                                                group t by t.ItemGroup into g
                                                                select new KeyDescDetails
                                                                {
                                                                    DataKey = g.Key,
                                                                    DataDet = g.Count().ToString()
                                                                }).ToList();
                        }
                        else if(IsVeg)
                        {
                             menuitems_group = (from t in getitemlist
                                                                where t.IsVeg == true
                                                                group t by t.ItemGroup into g
                                                                select new KeyDescDetails
                                                                {
                                                                    DataKey = g.Key,
                                                                    DataDet = g.Count().ToString()
                                                                }).ToList();
                        }
                        else if(IsNonVeg)
                        {
                            menuitems_group = (from t in getitemlist
                                                               where t.IsNonVeg == true
                                                               group t by t.ItemGroup into g
                                                               select new KeyDescDetails
                                                               {
                                                                   DataKey = g.Key,
                                                                   DataDet = g.Count().ToString()
                                                               }).ToList();
                        }
                        else
                        {
                            menuitems_group = (from t in getitemlist
                                               group t by t.ItemGroup into g
                                               select new KeyDescDetails
                                               {
                                                   DataKey = g.Key,
                                                   DataDet = g.Count().ToString()
                                               }).ToList();
                        }

                        // The item filter per group must match the grouping filter above, so that
                        // MenuItemCount equals the number of items in MenuItemList.
                        foreach (KeyDescDetails grp in menuitems_group)
                        {
                            MenuGroupAndItems menuitem = new MenuGroupAndItems();
                            menuitem.MenuItemGroup = grp.DataKey;
                            menuitem.MenuItemCount = grp.DataDet;

                            
                            if (IsVeg && IsNonVeg)
                            {
                                menuitem.MenuItemList = new ObservableCollection<ProductLoc>(getitemlist.Where(x => x.ItemGroup == grp.DataKey).ToList());
                            }
                            else if(IsVeg)
                            {
                                menuitem.MenuItemList = new ObservableCollection<ProductLoc>(getitemlist.Where(x => x.ItemGroup == grp.DataKey && x.IsVeg).ToList());
                            }
                            else if(IsNonVeg)
                            {
                                menuitem.MenuItemList = new ObservableCollection<ProductLoc>(getitemlist.Where(x => x.ItemGroup == grp.DataKey && x.IsNonVeg).ToList());
                            }
                            else
                            {
                                menuitem.MenuItemList = new ObservableCollection<ProductLoc>(getitemlist.Where(x => x.ItemGroup == grp.DataKey).ToList());
                            }
                            // Groups are added to the collection created at the start of this
                            // call, in group order.
                            MenuItems.Add(menuitem);
                        }
                    }
                }

                

                // Returning from the try still runs the finally block before the caller gets the
                // value.
                return true;
            }
            catch (Exception ex)
            {
                // The error goes only to debug output; no alert is shown, and the groups added
                // before the failure stay in the list.
                System.Diagnostics.Debug.WriteLine(ex);
                return false;
            }
            finally
            {
                IsBusy = false;
                IsLoadingItems = false;

                // MenuItems was assigned at the top of the call, so NoData here depends only on
                // the count.
                if(MenuItems == null || MenuItems.Count<=0)
                {
                    NoData = true;
                }
                else { NoData = false; }

            }

            return true;
        }
        /// <summary>
        /// Only full internet access counts as connected; constrained or local-only access does
        /// not.
        /// </summary>
        public bool isConnection()
        {
            var networkAccess = Microsoft.Maui.Networking.Connectivity.NetworkAccess;
            if (networkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
     
      
        void PopulateMenuCategory(ObservableCollection<AccordionMenuPos> categorylist, AccordionMenuPos pos)
        {
            // The passed collection is stored as is, so the IsSelected changes below are made on
            // the caller's objects.
            CategoryMenulist = categorylist;
            // This assignment runs ResetSelectedPos, which sets the preference flags for this
            // outlet before the loop.
            SelectedPos = pos;
            foreach (AccordionMenuPos item in CategoryMenulist)
            {
                // Both pos and categorylist must be non-null. Exactly the items whose PosCode
                // equals the chosen non-empty PosCode are marked selected, and all others are
                // cleared.
                if (!string.IsNullOrEmpty(SelectedPos.PosCode) && item.PosCode == SelectedPos.PosCode)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
        }
        #endregion
    }
}
