/*
 * Loads the signed-in member's delivery addresses from the club service into a bindable
 * collection. LoadItemCommand runs ExecuteLoadAddressAsync, which checks connectivity, fetches the
 * list for the code from UserInfo.GetMcode and shows a Shell alert when the device is offline, the
 * list is empty or the call fails. IsBusy blocks overlapping loads and is cleared in a finally
 * block, which also updates IsNotBusy.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models.FoodOrder;
using Microsoft.Maui.Controls.Internals;
using System.Collections.ObjectModel;
using Network = Microsoft.Maui.Networking.Connectivity;

namespace CLUBAPP.ViewModels.FoodOrder;

/// <summary>
/// Preserve(AllMembers = true) keeps every member through linker trimming, so members reached only
/// through XAML bindings are kept.
/// </summary>
[Preserve(AllMembers = true)]
public class DeliveryAddressViewModel : BaseViewModelNew
{
    bool isBusy;
    bool isNotBusy;
    ObservableCollection<DeliveryAddressModel> deliveryAddressList = new ObservableCollection<DeliveryAddressModel>();
    Command editCommand;
    Command deleteCommand;
    Command addCardCommand;
    Command loadItemCommand;
   
    public DeliveryAddressViewModel()
    {
    }

    public bool IsBusy
    {
        get { return isBusy; }
        // Setting IsBusy also sets IsNotBusy to the opposite value, so views can bind either flag;
        // IsNotBusy is notified before IsBusy.
        set
        {
            isBusy = value;
            IsNotBusy = !isBusy;
            NotifyPropertyChanged(nameof(IsBusy));
        }
    }

    public bool IsNotBusy
    {
        get { return isNotBusy; }
        set { isNotBusy = value; NotifyPropertyChanged(nameof(IsNotBusy)); }
    }

    public ObservableCollection<DeliveryAddressModel> DeliveryAddressList
    {
        get { return deliveryAddressList; }
        set { deliveryAddressList = value; NotifyPropertyChanged(nameof(DeliveryAddressList)); }
    }

    public Command EditCommand
    {
        // Each command is created on first read and then cached, so every binding gets the same
        // instance.
        get { return editCommand ?? (editCommand = new Command(EditButtonClicked)); }
    }

    public Command DeleteCommand
    {
        get { return deleteCommand ?? (deleteCommand = new Command(DeleteButtonClicked)); }
    }

    public Command AddCardCommand
    {
        get { return addCardCommand ?? (addCardCommand = new Command(AddCardButtonClicked)); }
    }

    public Command LoadItemCommand
    {
        get
        {
            // The bool command parameter is not passed on, so the load always runs with force left
            // at false.
            return loadItemCommand ?? (loadItemCommand = new Command<bool>(async (f) => await ExecuteLoadAddressAsync()));
        }
    }

    async Task<bool> ExecuteLoadAddressAsync(bool force = false)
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

            string mcode = UserInfo.GetMcode();

            var cardlist = await App.ClubService.getMemberDeliveryAddressList(mcode);
            // A new collection replaces the old one and raises the DeliveryAddressList change so
            // bound lists rebind. A null result makes this constructor throw, which ends in the
            // Connection Issue alert.
            DeliveryAddressList = new ObservableCollection<DeliveryAddressModel>(cardlist);

            // An empty result shows the not-found alert and returns false, and the empty
            // collection stays bound.
            if (DeliveryAddressList == null || DeliveryAddressList.Count <= 0)
            {
                await Shell.Current.DisplayAlert("Data not found!", "Address list not found, server may not be reachable or address does not exist!", "OK");
                return false;
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine("Error: " + ex.Message);
            await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
            return false;
        }
        finally
        {
            // Runs on every exit from the try, including the early return for an empty list, so
            // the busy flag is always reset.
            IsBusy = false;
        }
        return true;
    }


    void EditButtonClicked(object obj)
    {
    }

    void DeleteButtonClicked(object obj)
    {
    }

    void AddCardButtonClicked(object obj)
    {
    }

    public bool isConnection()
    {
        // Only full Internet access counts as connected; ConstrainedInternet, Local, None and
        // Unknown all return false.
        if (Network.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            return false;

        return true;
    }
}
