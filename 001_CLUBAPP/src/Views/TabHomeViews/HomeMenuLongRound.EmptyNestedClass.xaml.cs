/*
 * Adds an empty private nested type to the partial page class.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuLongRound : ContentPage
{
	private sealed partial class ha
	{
		/// <summary>
		/// Takes no arguments and sets no state.
		/// </summary>
		public ha()
		{
		}
	}
}
