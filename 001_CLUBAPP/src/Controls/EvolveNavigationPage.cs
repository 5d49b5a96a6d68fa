/*
 * Navigation page that sets its bar colours when it is built. On iOS it uses a fixed colour. On
 * other platforms it takes the colours from the app resources "Primary" and "NavigationText".
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Controls
{
    public class EvolveNavigationPage : NavigationPage
    {
        public EvolveNavigationPage(Page root) : base(root)
        {
            Init();

            // Copying the root's title and icon lets a tab or flyout that hosts this page show the
            // root's label.
            this.Title = root.Title;
            this.IconImageSource = root.IconImageSource;
        }

        public EvolveNavigationPage()
        {
            Init();

        }

        /// <summary>
        /// Both constructors call this, so every instance gets the platform colours.
        /// </summary>
        void Init()
        {
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                this.BarBackgroundColor = Color.FromArgb("#fffafafa");
            }
            else
            {
                this.BarBackgroundColor = (Color)Application.Current.Resources["Primary"];
                this.BarTextColor = (Color)Application.Current.Resources["NavigationText"];

            }
        }
    }
}
