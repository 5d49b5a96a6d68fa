/*
 * Builds the tee-time players page and binds it to the view model passed in.
 */
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimePlayers : ContentPage
{
	public TeeTimePlayers(TeeTimePlayersViewModel viewModel)
	{
		InitializeComponent();
		// XAML bindings on this page resolve against this view model.
		BindingContext = viewModel;
	}
}
