/*
 * Backs the category list of the accordion food menu. Selecting an outlet through SelectedPos
 * fetches that outlet's menu items from the club service and groups them by item group. It then
 * opens a FoodMenu page with the category list, the chosen outlet and the grouped items. The
 * member's name, code and card code are read from UserInfo at construction. The network is checked
 * both in the selection setter and again inside the load, and IsBusy stops a second load while one
 * is running.
 */
using CLUBAPP.Views;
using CLUBAPP.Helpers;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Collections.ObjectModel;
using Application = Microsoft.Maui.Controls.Application;
using CommunityToolkit.Mvvm.Input;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Views.FoodOrder.FoodMenuAccordion;

namespace CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordion
{
    public class CategoryMenuViewModel : MvvmHelpers.BaseViewModel
    {

        #region variables
        INavigation navigation;
        private ObservableCollection<AccordionMenuPos> categoryMenulist;

        public string MCode { get; set; }
        public string MName { get; set; }
        public string CardCode { get; set; }

        AccordionMenuPos _SelectedPos;

        private string loccode, locdesc;

        #endregion

        #region ctor

        public CategoryMenuViewModel()
        {
            MName = UserInfo.GetUserName();
            MCode = UserInfo.GetMcode();
            CardCode = UserInfo.GetCardCode();
        }
        #endregion

        #region properties

        public string LocCode { get => loccode; set => SetProperty(ref loccode, value); }
        public string LocDesc { get => locdesc; set => SetProperty(ref locdesc, value); }
        public ObservableCollection<AccordionMenuPos> CategoryMenulist { get => categoryMenulist; set => SetProperty(ref categoryMenulist, value); }

        /// <summary>
        /// Selected Pos
        /// </summary>
        public AccordionMenuPos SelectedPos
        {
            get => _SelectedPos;

            set
            {
                // The return value of SetProperty is ignored, so any non-null assignment starts a
                // load, even re-selecting the same item; null clears the selection without
                // loading.
                SetProperty(ref _SelectedPos, value);
                if (_SelectedPos != null)
                {
                    if (isConnection())
                        GetAccordionFoodMenuItems();
                    else
                        Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                }
            }
        }
        public List<MenuGroupAndItems> MenuItems { get; set; }

        #endregion

        #region methods

        public void GetAccordionFoodMenuItems()
        {

            // Not awaited, so the caller returns at once while the load runs on its own and its
            // result is not observed here.
            ExecuteLoadItemsAsync();
        }
        

        /// <summary>
        /// Returns false when already busy, when offline, or when the service returns no items.
        /// Otherwise it returns true, which also happens when grouping or navigation throws,
        /// because the empty catch absorbs the exception.
        /// </summary>
        async Task<bool> ExecuteLoadItemsAsync(bool force = false)
        {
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

                List<ProductLoc> getitemlist = await App.ClubService.GetAccordionFoodMenuItems(SelectedPos.PosCode);
                if (getitemlist == null || getitemlist.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Menu Items not found!", "OK");
                    return false;
                }

                // A new list is built on each load, so groups from an earlier outlet do not carry
                // over.
                MenuItems = new List<MenuGroupAndItems>();
               
                // GroupBy keeps first-seen order, so groups follow the order of their first item
                // in the service list, and DataDet holds the item count as text. Example: items in
                // groups A, B, A give A with "2" and then B with "1".
                List<KeyDescDetails> menuitems_group = (from t in getitemlist
                                                 group t by t.ItemGroup into g
                                                 select new KeyDescDetails
                                                 {
                                                     DataKey = g.Key,
                                                     DataDet = g.Count().ToString()
                                                 }).ToList();

                foreach (KeyDescDetails grp in menuitems_group)
                {
                    MenuGroupAndItems menuitem = new MenuGroupAndItems();
                    menuitem.MenuItemGroup = grp.DataKey;
                    menuitem.MenuItemCount = grp.DataDet;
                    // Each group's items are picked again from the full list by ItemGroup, so they
                    // keep the service order.
                    menuitem.MenuItemList = new ObservableCollection<ProductLoc>(getitemlist.Where(x=>x.ItemGroup == grp.DataKey).ToList());
                    MenuItems.Add(menuitem);
                }

                // Navigation happens only after grouping is done, and IsBusy stays true until the
                // push completes.
                await Application.Current.MainPage.Navigation.PushAsync(new FoodMenu(CategoryMenulist,SelectedPos,MenuItems));
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }
        /// <summary>
        /// True only for full internet access; constrained, local-only, no or unknown access all
        /// count as offline.
        /// </summary>
        public bool isConnection()
        {
            var networkAccess = Connectivity.NetworkAccess;
            if (networkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
        #endregion

    }
}
