/*
 * Picker subclass that adds nothing beyond an empty constructor.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;




namespace CLUBAPP.Controls
{
	public class BorderlessPicker : Picker
	{
		public BorderlessPicker()
		{
		}
	}
}
