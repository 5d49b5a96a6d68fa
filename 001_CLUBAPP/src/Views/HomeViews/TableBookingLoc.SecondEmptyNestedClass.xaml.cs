/*
 * Adds to the TableBookingLoc page a private sealed nested class holding only an empty
 * constructor.
 */
using CLUBAPP.ApiService;
using CLUBAPP.Popups;
using CLUBAPP.ViewModels.HomeViewModel;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc : ContentPage
{
	private sealed partial class nt
	{
		public nt()
		{
		}
	}
}
