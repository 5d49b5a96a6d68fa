/*
 * Declares an empty menu view model with no state or members.
 */
namespace CLUBAPP.ViewModels;

public class MenuViewModel
{
	public MenuViewModel()
	{
	}
}
