using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class MemberLedgerNew : ContentPage
{
    public MemberLedgerNew()
    {
        InitializeComponent();

        // The view model gets this page's Navigation so it can navigate; bindings resolve against
        // it.
        var viewModel = new MemberLedgerNewModel(Navigation);
        BindingContext = viewModel;
    }
}
