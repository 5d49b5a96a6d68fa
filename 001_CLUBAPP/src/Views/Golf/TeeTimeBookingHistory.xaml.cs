using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeBookingHistory : ContentPage
{
    private TeeTimeBookingHistoryViewModel _viewModel;

    public string FilterText { get; set; }

    public TeeTimeBookingHistory()
    {
        InitializeComponent();
        BindingContext = new TeeTimeBookingHistoryViewModel();
    }

    protected override void OnAppearing()
	{
		base.OnAppearing();
        // BindingContext is the TeeTimeBookingHistoryViewModel set by the constructor; the history
        // is (re)loaded each time the page appears.
        _viewModel = (TeeTimeBookingHistoryViewModel)BindingContext;
        _viewModel.LoadPreviousBookingsCommand.Execute(false);
    }
}
