/*
 * Code-behind for a page showing a member's smart-card ledger. It creates its own view model,
 * loads the member's cards when first shown, and reloads the ledger when a card is picked, a date
 * changes or sync is pressed. Each reload clears the ledger collection first, and the card and
 * sync paths also reset the shown balance, before running a view-model command. Recharge checks
 * the amount and connectivity, encrypts the card code, member code and amount, and opens a web
 * page with them as query values.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Networking;
using CommunityToolkit.Maui.Core;
using CLUBAPP.ViewModels;
using CLUBAPP.Models;
using CLUBAPP.Controls;
using CommunityToolkit.Maui.Alerts;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;

namespace CLUBAPP.Views.HomeViews;

#nullable disable
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SmartCardLedgerNew : ContentPage
{
    private SmartCardLdgrViewModel vm;

    /// <summary>
    /// Caches the first non-null cast of BindingContext. If BindingContext is not this view model
    /// type, the result is null and the cast is retried on the next access.
    /// </summary>
    private SmartCardLdgrViewModel ViewModel => vm ?? (vm = BindingContext as SmartCardLdgrViewModel);

    public SmartCardLedgerNew()
    {
        InitializeComponent();
        // This must run before any handler below reads ViewModel, which relies on this instance.
        BindingContext = new SmartCardLdgrViewModel();

        // Set up the event handler for the Picker's SelectedIndexChanged event
        PickerMemberCards.SelectedIndexChanged += (sender, e) =>
        {
            // Ensure the picker has a valid card being selected
            if (PickerMemberCards.SelectedIndex != -1)
            {
                var selectedCard = PickerMemberCards.SelectedItem as CardListModel;
                if (selectedCard != null)
                {
                    ViewModel.SelectedCard = selectedCard; // Store the selected card
                    ViewModel.SelectedCardCode = selectedCard.CardCode;
                    // The balance and ledger are reset before the reload so entries from the
                    // previously chosen card are not shown.
                    ViewModel.SmartBal = "0.00";
                    ViewModel.CardLedger.Clear(); // Clear the existing items
                                                     // Trigger the reload of the ledger for the selected card
                    ViewModel.LoadCardLedgerCommand.Execute(false);
                }
            }
        };
    }
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled, so only the PopAsync above navigates.
        return true;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Cards load only while the list is empty, so returning to the page does not fetch them
        // again.
        if (ViewModel.MemCards.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    void OnDateSelected(System.Object sender, Microsoft.Maui.Controls.DateChangedEventArgs args)
    {
        // Without cards there is no selected card to load a ledger for, so date changes are
        // ignored.
        if (ViewModel.MemCards.Count > 0) // Check if the card collection is not empty
        {
            ViewModel.CardLedger.Clear(); // Clear the existing items
            ViewModel.LoadCardLedgerCommand.Execute(false);
        }
    }

    void SyncButton_Clicked(object sender, EventArgs e)
    {
        ViewModel.SmartBal = "0.00";
        ViewModel.CardLedger.Clear(); // Clear the existing items
        // Sync reloads the card list through LoadEventsCommand, not only the ledger.
        ViewModel.LoadEventsCommand.Execute(false);
    }

    async void ButCardRecharge_Clicked(Object sender, System.EventArgs e)
    {

        // Zero and negative amounts are both rejected.
        if (ViewModel.RechargeAmount <= 0)
        {
            await DisplayAlert("Alert", "Please provide amount!", "OK");
            return;
        }
        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }
        string amt = ViewModel.RechargeAmount.ToString();
        var _clsCrypto = new CryptoClass();
        string CCd = ViewModel.SelectedCardCode;
        string MCd = UserInfo.GetMcode();

        // The same key and IV are used for all three values, which are then URL-escaped so the
        // encrypted text stays intact as query values.
        CCd = _clsCrypto.encrypt(CCd, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
        MCd = _clsCrypto.encrypt(MCd, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
        amt = _clsCrypto.encrypt(amt, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
        string url = GlobalSetting.HostId + $"/Mobile/SmartRecharge/IndexAmt?zx={Uri.EscapeDataString(CCd)}&zc={Uri.EscapeDataString(MCd)}&xa={Uri.EscapeDataString(amt)}";
        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Smart Card Recharge"), true);
    }

    public bool isConnection()
    {

        // Only full Internet access counts, so NetworkAccess values such as Local or
        // ConstrainedInternet also return false.
        if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {
            // Connection to internet is not available
            return false;
        }
        return true;
    }
    void OpenStartDate_Dialog(System.Object sender, System.EventArgs e)
    {
        startDatePicker.Focus();
    }

    void OpenEndDate_Dialog(System.Object sender, System.EventArgs e)
    {
        endDatePicker.Focus();

    }
    void PopupBillDetail_Closed(System.Object sender, System.EventArgs e)
    {

        ViewModel.PopupBillDetailCloseCommand.Execute(null);
    }

}
