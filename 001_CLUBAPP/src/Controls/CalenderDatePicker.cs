/*
 * DatePicker subclass that adds a plain placeholder-text property.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Controls
{
	[Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]

	public class CalenderDatePicker : DatePicker
	{
		/// <summary>
		/// This is a plain CLR property, not a bindable one, so changes raise no notification.
		/// </summary>
		public string PlaceHolderText { get; set; }

		public CalenderDatePicker()
		{
		}
	}
}
