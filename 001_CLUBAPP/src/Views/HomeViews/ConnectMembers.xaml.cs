/*
 * Code-behind for a XAML page; the constructor only loads its markup-defined layout.
 */
namespace CLUBAPP.Views.HomeViews;

public partial class ConnectMembers : ContentPage
{
	public ConnectMembers()
	{
		InitializeComponent();
	}
}
