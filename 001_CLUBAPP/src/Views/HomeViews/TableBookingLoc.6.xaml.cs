using CLUBAPP.APIModels;
using CLUBAPP.CustomUi;
using CLUBAPP.CustomUi.CustomPopup;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc : ContentPage
{
	/// <summary>
	/// Page for choosing a location when booking a table.
	/// </summary>
	public TableBookingLoc()
	{
		// Builds the controls from markup; named elements stay null before this call.
		InitializeComponent();
	}
}
