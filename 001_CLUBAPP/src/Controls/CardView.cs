/*
 * Frame with zero padding; on iOS it also drops its shadow and makes its border and background
 * transparent.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Controls
{
    public class CardView : Frame
    {
        public CardView()
        {
            this.Padding = 0;
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                this.HasShadow = false;
                this.BorderColor = Colors.Transparent;
                this.BackgroundColor = Colors.Transparent;
            }

        }
    }
}
