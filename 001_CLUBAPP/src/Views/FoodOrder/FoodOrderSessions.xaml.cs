/*
 * A page that sets its own view model and, on each appearance, has it load sessions only while its
 * list is still empty.
 */
using CLUBAPP.ViewModels.FoodOrder;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.FoodOrder;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FoodOrderSessions : ContentPage
{
	public FoodOrderSessions()
	{
		InitializeComponent();
		BindingContext = new FoodOrderSessionViewModel();
	}

	private FoodOrderSessionViewModel vm;
    /// <summary>
    /// Casts and caches the binding context; a failed cast isn't cached, so it is retried next
    /// access.
    /// </summary>
    private FoodOrderSessionViewModel ViewModel => vm ?? (vm = BindingContext as FoodOrderSessionViewModel);

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Keeps loaded sessions when the page reappears instead of reloading them.
		if (ViewModel.SessionList.Count == 0)
		{
			ViewModel.LoadEventsCommand.Execute(false);
		}
	}

	protected override void OnDisappearing()
    {
        base.OnDisappearing();

    }
}
