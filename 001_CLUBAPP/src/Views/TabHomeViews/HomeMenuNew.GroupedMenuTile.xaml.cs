/*
 * Builds in code the visual tile for one home menu entry: a padded gray outer stack holds a
 * shadowed, rounded frame, and inside it a tappable stack shows a bound icon, a bound title and a
 * fixed red-line image. Its bindings read MenuText, MenuId and MenuIcon from the tile's binding
 * context, and a tap calls MenuItem_Clicked. Each call builds a new set of views with its own tap
 * recognizer.
 */
using ClubApp.ApiService;
using CSCommon;
using CLUBAPP.Resources.Languages;
using CLUBAPP.Views.Setting;
using CLUBAPP.Views.ServiceModule;
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.ApplicationModel;

using CLUBAPP.Models;
using System.Timers;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Graphics;
using ContentView = Microsoft.Maui.Controls.ContentView;
using Grid = Microsoft.Maui.Controls.Grid;
using Image = Microsoft.Maui.Controls.Image;

using CLUBAPP.Helper;
using System.Text.Json;
using System.Text.Json.Nodes;
using Syncfusion.Maui.Primitives;
using NodaTime.Calendars;
using CLUBAPP.Views.Service;
using Microsoft.Maui.Controls;
using static Microsoft.Maui.ApplicationModel.Permissions;
using CLUBAPP.Models.Pickers;
using CLUBAPP.Models.Bookings;
using CLUBAPP.Models.Payload;
using CLUBAPP.Configuration;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuNew : ContentPage
{
    #region Methods

    private View LoadDataTemplate()
    {
        #region [UI]
        #region [Grouped Layout]
        StackLayout groupLayout = new StackLayout
        {
            Padding = 8,
            Spacing = 0,
            Margin = new Thickness(0),
            WidthRequest = 120,
            HeightRequest = 120,
        };
        // A dynamic resource keeps following the "Gray-100" key, so the background changes if that
        // resource is replaced.
        groupLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
        #endregion

        #region [Menu Frame]
        Frame outFrame = new Frame
        {
            WidthRequest = 110,
            HeightRequest = 110,
            HasShadow = true,
            CornerRadius = 10,
            Padding = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        outFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
        // The recognizer is attached to the inner stack rather than the frame, so taps on the
        // frame's 10-unit padding fall outside it and raise nothing.
        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.Tapped += MenuItem_Clicked;

        #endregion

        StackLayout sLayout = new StackLayout
        {
            GestureRecognizers = { tapGestureRecognizer }
        };

        #region Binding Title
        Label lblTitle = new Label
        {
            StyleId = "MenuTitle",
            HeightRequest = 50,
            WidthRequest = 100,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
        };
        // The title shows MenuText and carries MenuId in its ClassId, so the bound item's
        // identifier travels with the tile's label.
        lblTitle.SetBinding(Label.TextProperty, "MenuText");
        // Locally set values such as FontSize above take precedence over setters in this style.
        lblTitle.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
        lblTitle.SetBinding(ClassIdProperty, "MenuId");
        #endregion

        #region Binding Icon
        Image imgIcon = new Image
        {
            WidthRequest = 50,
            HeightRequest = 50
        };
        imgIcon.SetBinding(Image.SourceProperty, "MenuIcon");
        #endregion

        // Adding order sets the vertical order: icon on top, then the title, then the decorative
        // red line.
        sLayout.Children.Add(imgIcon);
        sLayout.Children.Add(lblTitle);
        sLayout.Children.Add(new Image { Source = new FileImageSource { File = "ic_menu_redline.png" }, WidthRequest = 30, HorizontalOptions = LayoutOptions.Center });

        // Nesting is outer stack, then frame, then tappable stack; only the outer stack is
        // returned.
        outFrame.Content = sLayout;
        groupLayout.Children.Add(outFrame);
        return groupLayout;
        #endregion
    }
    #endregion
}
