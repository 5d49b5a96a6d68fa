using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf;

/// <summary>
/// Lists the minutes of meeting (MinOfMeetingViewModel); tapping one opens MinuteOfMeetingView.
/// </summary>
public partial class MinuteOfMeetingList : ContentPage
{
    readonly MinOfMeetingViewModel viewModel;

    public MinuteOfMeetingList()
    {
        InitializeComponent();
        BindingContext = viewModel = new MinOfMeetingViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (viewModel.MMList.Count == 0)
            viewModel.LoadListCommand.Execute(false);
    }
}
