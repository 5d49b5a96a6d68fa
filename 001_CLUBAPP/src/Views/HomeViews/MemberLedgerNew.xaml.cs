using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class MemberLedgerNew : ContentPage
{
    public MemberLedgerNew()
    {
        InitializeComponent();

        var viewModel = new MemberLedgerNewViewModel();
        BindingContext = viewModel;
    }
}
