/*
 * Flyout footer whose club-name label is set in code after the XAML loads.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Controls
{
	[Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]

	public partial class FlyoutFooter : ContentView
	{
		public FlyoutFooter()
		{
			InitializeComponent();


			// The label exists only after InitializeComponent runs, so this assignment must come
			// after that call.
			lblClubname.Text = "Harbor Members Association";
		}
	}

}
