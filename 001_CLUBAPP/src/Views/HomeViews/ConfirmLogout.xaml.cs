/*
 * Code-behind for a XAML page whose constructor only builds the controls declared in its markup.
 */
namespace CLUBAPP.Views.HomeViews;

public partial class ConfirmLogout : ContentPage
{
	public ConfirmLogout()
	{
		InitializeComponent();
	}
}
