/*
 * Builds the item template for the page's menu tiles. Each tile is a framed vertical stack holding
 * an icon, a title and a fixed red-line image. The icon and title bind to the item's MenuIcon,
 * MenuText and MenuId values. Taps on the stack go to the page's MenuItem_Clicked handler.
 */
using CLUBAPP.ViewModels.TabBookViewModels;
using CLUBAPP.ViewModels.TabHomeViweModels;
using Microsoft.Maui.Controls;
using CLUBAPP.iOSServices;
using Plugin.Firebase.CloudMessaging;

using CLUBAPP.Database;
using CLUBAPP.ViewModels.TabBookingViewModels;
using CLUBAPP.ViewModels.TabHomeViweModels.CustomerDetailsViewModel;
using CLUBAPP.ViewModels.TabHomeViweModels.CustomerDetails;
using System.Text.Json;
using System.Net.Http;
using CLUBAPP.Views.TabBookingViews;
using CLUBAPP.ViewModels.TabBookingViewModels.MenusViewModel;
using CLUBAPP.Views.Tournament;
using CLUBAPP.Views.TabMyBookingViews;
using CLUBAPP.ViewModels.TabMyBookingViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.TabHomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeMenuNew : ContentPage
    {
        private DataTemplate CreateMenuItemTemplate()
        {
            // The factory lambda runs once per displayed item, so every tile gets its own
            // controls, gesture recognizer and name scope.
            return new DataTemplate(() =>
            {
                var menuFrame = new Frame();
                // Each tile has its own scope, so every copy can register "MenuTitle". Registering
                // the same name twice in one shared scope would throw.
                var nameScope = new NameScope();
                NameScope.SetNameScope(menuFrame, nameScope);

                var menuLayout = new StackLayout();
                var tapGesture = new TapGestureRecognizer();
                var menuIcon = new Image();
                var menuTitle = new Label();
                var redLine = new Image();

                ((INameScope)nameScope).RegisterName("MenuTitle", menuTitle);
                if (menuTitle.StyleId == null)
                {
                    menuTitle.StyleId = "MenuTitle";
                }

                // A dynamic resource updates the tile if the "WhiteColor" entry is replaced at
                // runtime.
                menuFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
                menuFrame.WidthRequest = 160;
                // With 10 units of padding on each side, the 160-unit tile leaves 140 by 140 for
                // the stack.
                menuFrame.HeightRequest = 160;
                menuFrame.HasShadow = true;
                menuFrame.CornerRadius = 10;
                menuFrame.Padding = new Thickness(10);
                menuFrame.Margin = new Thickness(8);

                menuLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                menuLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                tapGesture.Tapped += MenuItem_Clicked;
                // The recognizer sits on the stack, so taps on the frame's padding ring do not
                // reach the handler.
                menuLayout.GestureRecognizers.Add(tapGesture);

                menuIcon.SetBinding(Image.SourceProperty, "MenuIcon");
                menuIcon.WidthRequest = 50;
                menuIcon.HeightRequest = 50;
                menuLayout.Children.Add(menuIcon);

                menuTitle.SetBinding(Label.TextProperty, "MenuText");
                menuTitle.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
                // The title's ClassId takes the item's MenuId, which puts the id on an element
                // inside the tapped tile.
                menuTitle.SetBinding(Element.ClassIdProperty, "MenuId");
                // This local font size takes precedence over any FontSize set by
                // BodyItemTextStyle.
                menuTitle.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                menuTitle.HeightRequest = 50;
                menuTitle.WidthRequest = 100;
                menuTitle.HorizontalTextAlignment = TextAlignment.Center;
                menuTitle.VerticalTextAlignment = TextAlignment.Center;
                menuLayout.Children.Add(menuTitle);

                // The red line is a fixed file image, the same on every tile, and is not bound to
                // the item.
                redLine.Source = ImageSource.FromFile("ic_menu_redline.png");
                redLine.WidthRequest = 30;
                redLine.HorizontalOptions = LayoutOptions.Center;
                menuLayout.Children.Add(redLine);

                menuFrame.Content = menuLayout;
                return menuFrame;
            });
        }
    }
}
