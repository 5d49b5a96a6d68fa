/*
 * Entry subclass with no extra members; the attribute keeps all members from being linked out.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Controls
{
	[Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]

	public class BorderlessEntry : Entry
	{
	}

}
