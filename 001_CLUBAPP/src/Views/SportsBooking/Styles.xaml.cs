namespace CLUBAPP.Views.SportsBooking;

public partial class Styles : ResourceDictionary
{
	/// <summary>
	/// Code-behind for the sports booking style dictionary defined in Styles.xaml.
	/// </summary>
	public Styles()
	{
		InitializeComponent();
	}
}
