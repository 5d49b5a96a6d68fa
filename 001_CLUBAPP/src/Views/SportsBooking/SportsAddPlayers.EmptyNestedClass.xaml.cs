/*
 * Declares an empty private sealed class nested inside the page.
 */
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsAddPlayers : ContentPage
{
	private sealed partial class ig
	{
		/// <summary>
		/// Constructor takes no arguments and runs no code.
		/// </summary>
		public ig() { }
	}
}
