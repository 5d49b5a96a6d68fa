/*
 * Builds the view tree for one menu tile: a fixed-size shadowed card holding a vertical stack of a
 * bound icon, a bound title label and a static underline image. Each call returns fresh controls,
 * so every tile has its own name scope, gesture recognizer and bindings, whose paths resolve
 * against that tile's binding context.
 */
#pragma warning disable
namespace CLUBAPP.Views.TabHomeViews {
    using Syncfusion.Maui.ListView;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Internals;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Graphics;
    
    
    public partial class HomeMenuNew : global::Microsoft.Maui.Controls.ContentPage {
        /// <summary>
        /// Builds one menu tile: icon, title and underline inside a card.
        /// </summary>
        private object LoadDataTemplate() {
            var frame = new Frame();
            var nameScope = new NameScope();
            // Each frame gets its own name scope, so the name MenuTitle is registered once per
            // tile and never clashes between tiles.
            NameScope.SetNameScope(frame, nameScope);
            var stackLayout = new StackLayout();
            var tapGestureRecognizer = new TapGestureRecognizer();
            var menuIcon = new Image();
            var menuTitle = new Label();
            ((INameScope)nameScope).RegisterName("MenuTitle", menuTitle);
            // The StyleId falls back to the registered name only when nothing has set it yet.
            if (menuTitle.StyleId == null) {
                menuTitle.StyleId = "MenuTitle";
            }
            var redLine = new Image();

            // A dynamic resource follows later changes to WhiteColor rather than copying its value
            // once.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            frame.WidthRequest = 160.0;
            frame.HeightRequest = 160.0;
            frame.HasShadow = true;
            frame.CornerRadius = 10f;
            frame.Padding = new Thickness(10.0);
            frame.Margin = new Thickness(8.0);

            stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            // The tap recognizer sits on the stack layout, not the frame, so taps on the frame's
            // 10-unit padding are not handled by it.
            tapGestureRecognizer.Tapped += this.MenuItem_Clicked;
            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

            menuIcon.SetBinding(Image.SourceProperty, "MenuIcon");
            menuIcon.WidthRequest = 50.0;
            menuIcon.HeightRequest = 50.0;
            stackLayout.Children.Add(menuIcon);

            menuTitle.SetBinding(Label.TextProperty, "MenuText");
            menuTitle.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
            menuTitle.SetBinding(Element.ClassIdProperty, "MenuId");
            // This local font size takes precedence over any FontSize that the BodyItemTextStyle
            // style sets.
            menuTitle.FontSize = Device.GetNamedSize(NamedSize.Small, menuTitle.GetType());
            menuTitle.HeightRequest = 50.0;
            menuTitle.WidthRequest = 100.0;
            menuTitle.HorizontalTextAlignment = TextAlignment.Center;
            menuTitle.VerticalTextAlignment = TextAlignment.Center;
            stackLayout.Children.Add(menuTitle);

            redLine.Source = ImageSource.FromFile("ic_menu_redline.png");
            redLine.WidthRequest = 30.0;
            redLine.HorizontalOptions = LayoutOptions.Center;
            stackLayout.Children.Add(redLine);

            frame.Content = stackLayout;
            return frame;
        }
    }
}
