/*
 * A content view with a bindable menu list that clears list selection after each tap and turns a
 * tapped image half a turn.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Cells
{
    public partial class TabPageMenu : ContentView
    {
        public TabPageMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered under the name "MenuList", one-way, with a null default; the MenuList wrapper
        /// below reads and writes through it.
        /// </summary>
        public static readonly BindableProperty TabPageProperty =
            BindableProperty.Create("MenuList", typeof(ListMenuViewModel), typeof(TabPageMenu),
                null, BindingMode.OneWay, null, null, null, null, null);

        public ListMenuViewModel MenuList
        {
            get { return (ListMenuViewModel)GetValue(TabPageProperty); }
            set { SetValue(TabPageProperty, value); }
        }

        /// <summary>
        /// Resetting SelectedItem removes the selection after each tap.
        /// </summary>
        void Handle_ItemTapped(object sender, Microsoft.Maui.Controls.ItemTappedEventArgs e)
        {
            (sender as Microsoft.Maui.Controls.ListView)!.SelectedItem = null;
        }

        private async void Handle_Tapped(object sender, EventArgs e)
        {
            Microsoft.Maui.Controls.Image image = sender as Microsoft.Maui.Controls.Image;
            // RotateTo sets an absolute 180 degrees over 250 ms, so tapping an already turned
            // image leaves it unchanged.
            await image.RotateTo(180, 250);
            StackLayout childControl = (image.Parent as Grid).Children[0] as StackLayout;
        }
    }
}
