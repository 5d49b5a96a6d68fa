/*
 * Turns a scanned table into a dine-in order. The load fetches the outlets listed under PosCode,
 * stores them on the shared order view model and pushes the outlet category page with the table's
 * values. IsBusy stops a second load while one is in flight, and the IsScanning pair is kept in
 * step the same way as the busy pair.
 */
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels.FoodOrder
{
    /// <summary>
    /// View model of the Dine-In table QR scan. The scanned location code, location name and table
    /// number are set by the page; the load fetches the outlets of that location and opens the
    /// outlet page for a dine-in order at that table.
    /// </summary>
    public class TableQrCodeReaderViewModel : BaseViewModelNew
    {
        private bool isBusy = false;
        private bool isNotBusy = true;
        private bool isScanning = false;
        private bool isNotScanning = true;
        private ICommand loadFoodOrderPosCommand;

        public string PosCode { get; set; }

        public string PosName { get; set; }

        public string TableNo { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
        }

        public bool IsNotBusy
        {
            get { return isNotBusy; }
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
        }

        public bool IsScanning
        {
            get { return isScanning; }
            set
            {
                isScanning = value;
                IsNotScanning = !isScanning;
                NotifyPropertyChanged("IsScanning");
            }
        }

        public bool IsNotScanning
        {
            get { return isNotScanning; }
            set
            {
                isNotScanning = value;
                NotifyPropertyChanged("IsNotScanning");
            }
        }

        public ICommand LoadFoodOrderAccordionPosCommand
        {
            get
            {
                // The bool parameter is not used, but Command<bool> runs its action only for a
                // parameter that is a bool, so the page must execute it with true or false rather
                // than null.
                return loadFoodOrderPosCommand ?? (loadFoodOrderPosCommand = new Command<bool>(async (f) => await ExecuteLoadFoodOrderPosAsync()));
            }
        }

        /// <summary>
        /// Returns false when busy, offline, on no outlets or on any exception, and true after the
        /// page was pushed.
        /// </summary>
        async Task<bool> ExecuteLoadFoodOrderPosAsync()
        {
            if (IsBusy)
            {
                return false;
            }

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;

                var posList = await App.ClubService.GetAccordionFoodOrderPos(PosCode);
                // A null reply and an empty reply are both treated as "POS not found".
                if (posList != null && posList.Count > 0)
                {
                    // The shared order view model holds the outlets that the pushed page lists.
                    FoodOrderBaseModelLoc.MainViewModel.CategoryMenulist = new ObservableCollection<AccordionMenuPos>(posList);
                    // "In Campus" and an empty string are fixed for every scan; PosCode, PosName
                    // and TableNo must be set before the load, or the page receives nulls.
                    await Application.Current.MainPage.Navigation.PushAsync(new FoodCategoryList_Loc(PosCode, PosName, TableNo, "In Campus", ""));
                }
                else
                {
                    await Shell.Current.DisplayAlert("POS not found!", "POS details not found, or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception)
            {
                // A failure while pushing the page also lands here and shows the connection alert.
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // The flag is cleared only after the push completes, so a second load cannot start
                // during navigation.
                IsBusy = false;
            }

            return true;
        }
    }
}
