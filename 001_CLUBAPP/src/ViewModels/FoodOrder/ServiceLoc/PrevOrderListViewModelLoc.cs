/*
 * Drives the member's order list. A load fetches the orders for the member code read at
 * construction and replaces the bound collection. Cancel and feedback each send one request for
 * the tapped order, show the server's reply and then reload the list, while details only opens a
 * modal page. IsBusy is the shared gate: a load, cancel or feedback started while another runs
 * returns at once, and each clears the flag in finally before its reload so that reload is not
 * blocked.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.FoodOrder.ServiceLoc
{
    /// <summary>
    /// View model of the member's food orders ("My Orders"): lists them, cancels one, opens its
    /// details and sends feedback on it.
    /// </summary>
    public class PrevOrderListViewModelLoc : BaseViewModelNew
    {
        private bool isBusy = false;
        private bool isNotBusy = true;
        private ObservableCollection<PrevOrderView> prevOrderList = new ObservableCollection<PrevOrderView>();

        private Command backButtonCommand;
        private Command loadOrdersCommand;
        private Command cancelOrderCommand;
        private Command detailsCommand;
        private Command sendFeedbackCommand;

        public PrevOrderListViewModelLoc()
        {
            MCode = UserInfo.GetMcode();
        }

        public string MCode { get; set; }

        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to its negation, so bindings on either flag stay in
        /// step.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsNotBusy
        {
            get => isNotBusy;
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged(nameof(IsNotBusy));
            }
        }

        public ObservableCollection<PrevOrderView> PrevOrderList
        {
            get => prevOrderList;
            set
            {
                prevOrderList = value;
                NotifyPropertyChanged(nameof(PrevOrderList));
            }
        }

        /// <summary>
        /// Each command is created on first read and cached in its field, so every binding gets the
        /// same instance.
        /// </summary>
        public Command BackButtonCommand => backButtonCommand ?? (backButtonCommand = new Command(async () => await Application.Current.MainPage.Navigation.PopModalAsync()));

        public Command LoadOrdersCommand => loadOrdersCommand ?? (loadOrdersCommand = new Command(async () => await ExecuteLoadOrdersAsync()));

        public Command CancelOrderCommand => cancelOrderCommand ?? (cancelOrderCommand = new Command(CancelOrderClicked));

        public Command DetailsCommand => detailsCommand ?? (detailsCommand = new Command(DetailsClicked));

        public Command SendFeedbackCommand => sendFeedbackCommand ?? (sendFeedbackCommand = new Command(SendFeedbackClicked));

        /// <summary>
        /// Returns true only when at least one order loaded, and false when busy, offline, empty or
        /// failed; the commands ignore the result.
        /// </summary>
        async Task<bool> ExecuteLoadOrdersAsync()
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
                var orders = await App.ClubService.getMemPrevOrderViewLoc(MCode);
                // A null reply becomes an empty list, and the whole collection is replaced rather
                // than cleared, so the setter raises the change.
                PrevOrderList = new ObservableCollection<PrevOrderView>(orders ?? new List<PrevOrderView>());
                // An empty result has already replaced the old list, so the page shows no rows
                // along with the alert.
                if (PrevOrderList.Count == 0)
                {
                    await Shell.Current.DisplayAlert("Record not found!", "No orders found!", "OK");
                    return false;
                }
            }
            catch (Exception)
            {
                // When the service call throws, the assignment above is skipped and the previous
                // orders stay shown.
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Runs from CancelOrderCommand with the tapped row; a parameter that is not a
        /// PrevOrderView, or a tap while busy, does nothing.
        /// </summary>
        private async void CancelOrderClicked(object obj)
        {
            var order = obj as PrevOrderView;
            if (order == null || IsBusy)
                return;

            // The confirmation comes before the connection check, so an offline member answers Yes
            // and then sees the connection alert.
            if (!await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to cancel this order?", "Yes", "No"))
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                IsBusy = true;
                // OrderNo is converted inside the try, so a non-numeric number ends in the "Error"
                // alert with the conversion's message; the reply's DataKey and DataDet become the
                // alert title and text.
                var record = await App.ClubService.CancelFooOrderLoc(Convert.ToInt32(order.OrderNo), MCode, "Cancellation confirmed by member.");
                if (record != null)
                {
                    await Shell.Current.DisplayAlert(record.DataKey, record.DataDet, "OK");
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                }
            }
            catch (Exception e)
            {
                await Shell.Current.DisplayAlert("Error", e.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after finally has cleared IsBusy, so the reload passes its busy check; it also
            // runs after a failed cancel.
            await ExecuteLoadOrdersAsync();
        }

        private async void DetailsClicked(object obj)
        {
            var order = obj as PrevOrderView;
            if (order == null)
                return;

            await Application.Current.MainPage.Navigation.PushModalAsync(new PrevOrderDetailView_Loc(Convert.ToInt32(order.OrderNo)));
        }

        private async void SendFeedbackClicked(object obj)
        {
            var order = obj as PrevOrderView;
            if (order == null || IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                IsBusy = true;
                // Sends the rating and text already held on the row; a null rating converts to 0.
                var record = await App.ClubService.SendFeedback(Convert.ToInt32(order.OrderNo), Convert.ToInt32(order.FEEDBACKRATING), order.FEEDBACKTEXT);
                if (record != null)
                {
                    await Shell.Current.DisplayAlert(record.DataKey, record.DataDet, "OK");
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                }
            }
            catch (Exception e)
            {
                await Shell.Current.DisplayAlert("Error", e.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

            // As after a cancel, the list reloads whether or not the feedback went through.
            await ExecuteLoadOrdersAsync();
        }

        /// <summary>
        /// Only full internet access counts; values such as ConstrainedInternet or Local are
        /// treated as offline.
        /// </summary>
        public bool isConnection()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
