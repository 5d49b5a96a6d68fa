/*
 * Loads one placed order for the signed-in member and lets the page edit it before resending. The
 * header is the matching entry from the member's order list, and the lines come from a separate
 * detail call. Remarks and removals change only the local line collection until EditOrderAsync
 * posts all remaining lines in one call. The shared IsBusy flag keeps loading, remark picking and
 * saving from overlapping. Each network action first checks for Internet access and shows an alert
 * instead when there is none.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models.FoodOrder;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.FoodOrder.ServiceLoc
{
    /// <summary>
    /// View model of one placed order: its header from the member's order list, its lines from the
    /// order detail, and, while the order allows it, line remarks, removal and saving the changes.
    /// </summary>
    public class PrevOrderDetailViewModelLoc : BaseViewModelNew
    {
        private bool isBusy = false;
        private bool isNotBusy = true;
        private bool isLoadingItems = false;
        private bool isNotLoadingItems = true;
        private bool itemList = true;
        private bool itemGrid = false;
        private double totalPrice;
        private PrevOrderView prevOrderHdr;
        private ObservableCollection<PrevOrderDetail> prevOrderDet = new ObservableCollection<PrevOrderDetail>();

        private Command backButtonCommand;
        private Command editOrderCommand;
        private Command getModifierCommand;
        private Command removeCommand;

        public PrevOrderDetailViewModelLoc(int orderNo)
        {
            OrderNo = orderNo;
            MCode = UserInfo.GetMcode();
        }

        public int OrderNo { get; }

        public string MCode { get; set; }

        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to its inverse, so the page can bind either flag.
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

        /// <summary>
        /// Same paired-flag pattern as IsBusy, for the line-loading indicator.
        /// </summary>
        public bool IsLoadingItems
        {
            get => isLoadingItems;
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged(nameof(IsLoadingItems));
            }
        }

        public bool IsNotLoadingItems
        {
            get => isNotLoadingItems;
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged(nameof(IsNotLoadingItems));
            }
        }

        /// <summary>
        /// The lines are shown either as a list or as a grid; the page switches between the two.
        /// </summary>
        public bool ItemList
        {
            get => itemList;
            set
            {
                itemList = value;
                NotifyPropertyChanged(nameof(ItemList));
            }
        }

        public bool ItemGrid
        {
            get => itemGrid;
            set
            {
                itemGrid = value;
                NotifyPropertyChanged(nameof(ItemGrid));
            }
        }

        public PrevOrderView PrevOrderHdr
        {
            get => prevOrderHdr;
            set
            {
                prevOrderHdr = value;
                NotifyPropertyChanged(nameof(PrevOrderHdr));
            }
        }

        public ObservableCollection<PrevOrderDetail> PrevOrderDet
        {
            get => prevOrderDet;
            set
            {
                prevOrderDet = value;
                NotifyPropertyChanged(nameof(PrevOrderDet));
            }
        }

        public double TotalPrice
        {
            get => totalPrice;
            set
            {
                totalPrice = value;
                NotifyPropertyChanged(nameof(TotalPrice));
            }
        }

        public Command BackButtonCommand => backButtonCommand ?? (backButtonCommand = new Command(BackButtonClicked));

        public Command EditOrderCommand => editOrderCommand ?? (editOrderCommand = new Command(async () => await EditOrderAsync()));

        public Command GetModifierCommand => getModifierCommand ?? (getModifierCommand = new Command(ViewItemModifiers));

        public Command RemoveCommand => removeCommand ?? (removeCommand = new Command(RemoveClicked));

        /// <summary>
        /// Loads the order's header (from the member's order list) and its lines.
        /// </summary>
        public async Task<bool> LoadOrderAsync()
        {
            // A second call during a load, or during a remark pick or save, returns false at once.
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

                var orders = await App.ClubService.getMemPrevOrderViewLoc(MCode);
                // Compared as text, so an order with OrderNo 42 matches OrderNo 42 whatever its
                // numeric type; no match leaves the header null.
                PrevOrderHdr = orders?.FirstOrDefault(o => Convert.ToString(o.OrderNo) == OrderNo.ToString());

                var lines = await App.ClubService.getFoodOrderDetailLoc(OrderNo);
                // A null reply is treated as an empty order.
                PrevOrderDet = new ObservableCollection<PrevOrderDetail>(lines ?? new List<PrevOrderDetail>());
                UpdateTotal();
                // The busy flags are still reset by the finally block after this early return.
                if (PrevOrderDet.Count == 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Order details not found!", "OK");
                    return false;
                }
            }
            catch (Exception)
            {
                // Any failure in either call lands here, so a half-loaded header and lines may
                // remain bound.
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
                IsLoadingItems = false;
            }

            return true;
        }

        void UpdateTotal()
        {
            // The total is the header's figure, not a sum of the lines; with no header it is 0.
            TotalPrice = PrevOrderHdr?.TotalPrice ?? 0;
        }

        /// <summary>
        /// The page is pushed modally from the order list and on the navigation stack from a
        /// notification; it is closed the way it came.
        /// </summary>
        private async void BackButtonClicked(object obj)
        {
            var nav = Application.Current.MainPage.Navigation;
            // Pops the modal only when the top modal page is this order's detail view; otherwise
            // it pops the navigation stack.
            if (nav.ModalStack.Count > 0 && nav.ModalStack.Last() is Views.FoodOrder.MultiPosOrders.PrevOrderDetailView_Loc)
                await nav.PopModalAsync();
            else
                await nav.PopAsync();
        }

        /// <summary>
        /// Removes a line from the order being edited; Save Changes sends the remaining lines.
        /// </summary>
        private void RemoveClicked(object obj)
        {
            var line = obj as PrevOrderDetail;
            if (line == null)
                return;

            // Removes this exact line from the bound collection; the server is not told until the
            // changes are saved.
            PrevOrderDet.Remove(line);
            UpdateTotal();
        }

        /// <summary>
        /// Asks for a remark for a line, from the server's list or as free text.
        /// </summary>
        private async void ViewItemModifiers(object obj)
        {
            var line = obj as PrevOrderDetail;
            // Also ignored while any other busy action runs, so two remark dialogs cannot stack.
            if (line == null || IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                IsBusy = true;
                string Cancel = "Cancel";
                string NotHere = "New Instruction";
                string selected = "";
                var models = await App.ClubService.getModifiers("KOTITEMREM");
                if (models != null && models.Count > 0)
                {
                    // Cancel is the cancel button, "New Instruction" the destructive button, and
                    // each server remark's DataDet text is an option.
                    selected = await Application.Current.MainPage.DisplayActionSheet(line.Name, Cancel, NotHere, models.Select(x => x.DataDet).ToArray());
                }
                // With no server list, or when "New Instruction" is chosen, the member types a
                // remark; a cancelled prompt gives null.
                if (models == null || models.Count == 0 || selected == NotHere)
                {
                    selected = await Application.Current.MainPage.DisplayPromptAsync(line.Name, "Please provide modifier of your choice.", "OK", "Cancel");
                }
                // Choosing Cancel or leaving the text blank sets the remark to empty, which clears
                // any remark the line had.
                if (selected == Cancel || string.IsNullOrWhiteSpace(selected))
                    selected = "";

                // Apostrophes become spaces, so "chef's" is stored as "chef s".
                line.Modifier = selected.Replace("'", " ");
            }
            catch (Exception)
            {
                await Shell.Current.DisplayAlert("Alert", "There was some issue while adding modifiers!", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends the order's remaining lines, with their remarks, as the changed order.
        /// </summary>
        private async Task EditOrderAsync()
        {
            if (IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                IsBusy = true;
                // Every remaining line becomes one row with the same order number and member code,
                // and its TotalQuantity as the quantity. If every line was removed, an empty list
                // is sent.
                var rows = PrevOrderDet.Select(d => new ProductOrder
                {
                    OrderNo = OrderNo,
                    MemCode = MCode,
                    ItemCode = d.ItemCode,
                    Uom = d.Uom,
                    Qty = d.TotalQuantity,
                    Modifier = d.Modifier,
                }).ToList();

                var result = await App.ClubService.UpdateFooOrderLoc(rows);
                if (result != null)
                {
                    // The server's reply supplies both the alert title (DataKey) and the message
                    // (DataDet).
                    await Shell.Current.DisplayAlert(result.DataKey, result.DataDet, "OK");
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                }
            }
            catch (Exception e)
            {
                // The exception's own message is shown to the member.
                await Shell.Current.DisplayAlert("Error", e.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public bool isConnection()
        {
            // Only full Internet access counts; local-only or restricted access is treated as
            // offline.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
