// Stands in for Syncfusion.Maui.Popup.SfPopup and PopupStyle (a dialog shown over the page).
// A ContentView placed where the app puts it in the page; it is visible only while IsOpen (Show() and
// Dismiss() set it). While open it shows, top to bottom: the HeaderTemplate's view and a "Close"
// button (if ShowCloseButton), the ContentTemplate's view, and, if ShowFooter, the footer button
// AcceptButtonText (runs AcceptCommand, then closes). Closing raises Closed.
using System.Windows.Input;

namespace Syncfusion.Maui.Popup
{
    public enum PopupButtonAppearanceMode { OneButton }

    public enum PopupAnimationMode { Zoom, Fade, SlideOnLeft, SlideOnRight, SlideOnTop, SlideOnBottom, None }

    public class SfPopup : ContentView
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopup), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPopup)b).OnIsOpenChanged((bool)n));

        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfPopup), null);

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(SfPopup), null);

        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(SfPopup), string.Empty);

        public static readonly BindableProperty ShowFooterProperty =
            BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPopup), true);

        public static readonly BindableProperty ShowCloseButtonProperty =
            BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(SfPopup), true);

        public static readonly BindableProperty HeaderHeightProperty =
            BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(SfPopup), 60d);

        /// <summary>
        /// This stub's enum has only OneButton, so no decline button can be asked for, unlike
        /// Syncfusion's popup, which also offers TwoButton.
        /// </summary>
        public static readonly BindableProperty AppearanceModeProperty =
            BindableProperty.Create(nameof(AppearanceMode), typeof(PopupButtonAppearanceMode), typeof(SfPopup), PopupButtonAppearanceMode.OneButton);

        /// <summary>
        /// AnimationMode is only stored: the dialog appears and disappears at once, with no zoom,
        /// fade or slide.
        /// </summary>
        public static readonly BindableProperty AnimationModeProperty =
            BindableProperty.Create(nameof(AnimationMode), typeof(PopupAnimationMode), typeof(SfPopup), PopupAnimationMode.Zoom);

        public static readonly BindableProperty AcceptButtonTextProperty =
            BindableProperty.Create(nameof(AcceptButtonText), typeof(string), typeof(SfPopup), "ACCEPT");

        public static readonly BindableProperty AcceptCommandProperty =
            BindableProperty.Create(nameof(AcceptCommand), typeof(ICommand), typeof(SfPopup), null);

        /// <summary>
        /// StaysOpen is only stored: nothing here closes the popup on a tap outside it, so it
        /// behaves as if StaysOpen were always true.
        /// </summary>
        public static readonly BindableProperty StaysOpenProperty =
            BindableProperty.Create(nameof(StaysOpen), typeof(bool), typeof(SfPopup), false);

        /// <summary>
        /// IsFullScreen, HeaderHeight and PopupStyle are only stored: the dialog keeps the size of
        /// its children, and the footer and accept button keep default colors.
        /// </summary>
        public static readonly BindableProperty IsFullScreenProperty =
            BindableProperty.Create(nameof(IsFullScreen), typeof(bool), typeof(SfPopup), false);

        public static readonly BindableProperty PopupStyleProperty =
            BindableProperty.Create(nameof(PopupStyle), typeof(PopupStyle), typeof(SfPopup), null);

        public SfPopup()
        {
            IsVisible = false;
        }

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public string HeaderTitle { get => (string)GetValue(HeaderTitleProperty); set => SetValue(HeaderTitleProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public bool ShowCloseButton { get => (bool)GetValue(ShowCloseButtonProperty); set => SetValue(ShowCloseButtonProperty, value); }
        public double HeaderHeight { get => (double)GetValue(HeaderHeightProperty); set => SetValue(HeaderHeightProperty, value); }
        public PopupButtonAppearanceMode AppearanceMode { get => (PopupButtonAppearanceMode)GetValue(AppearanceModeProperty); set => SetValue(AppearanceModeProperty, value); }
        public PopupAnimationMode AnimationMode { get => (PopupAnimationMode)GetValue(AnimationModeProperty); set => SetValue(AnimationModeProperty, value); }
        public string AcceptButtonText { get => (string)GetValue(AcceptButtonTextProperty); set => SetValue(AcceptButtonTextProperty, value); }
        public ICommand AcceptCommand { get => (ICommand)GetValue(AcceptCommandProperty); set => SetValue(AcceptCommandProperty, value); }
        public bool StaysOpen { get => (bool)GetValue(StaysOpenProperty); set => SetValue(StaysOpenProperty, value); }
        public bool IsFullScreen { get => (bool)GetValue(IsFullScreenProperty); set => SetValue(IsFullScreenProperty, value); }
        public PopupStyle PopupStyle { get => (PopupStyle)GetValue(PopupStyleProperty); set => SetValue(PopupStyleProperty, value); }

        public event EventHandler Closed;

        public void Show() => IsOpen = true;

        public void Dismiss() => IsOpen = false;

        void OnIsOpenChanged(bool open)
        {
            if (open)
            {
                Content = BuildDialog();
                IsVisible = true;
            }
            else
            {
                IsVisible = false;
                Content = null;
                Closed?.Invoke(this, EventArgs.Empty);
            }
        }

        View BuildDialog()
        {
            var dialog = new VerticalStackLayout();
            var header = CreateView(HeaderTemplate)
                ?? (string.IsNullOrEmpty(HeaderTitle) ? null : new Label { Text = HeaderTitle });
            if (header != null)
                dialog.Children.Add(header);
            if (ShowCloseButton)
                dialog.Children.Add(new Button { Text = "Close", Command = new Command(Dismiss) });
            var content = CreateView(ContentTemplate);
            if (content != null)
                dialog.Children.Add(content);
            if (ShowFooter)
                dialog.Children.Add(new Button { Text = AcceptButtonText, Command = new Command(Accept) });
            return dialog;
        }

        static View CreateView(DataTemplate template)
        {
            var content = template?.CreateContent();
            return content is ViewCell cell ? cell.View : content as View;
        }

        void Accept()
        {
            if (AcceptCommand != null)
            {
                if (!AcceptCommand.CanExecute(null))
                    return;
                AcceptCommand.Execute(null);
            }
            Dismiss();
        }
    }

    public class PopupStyle : Element
    {
        public static readonly BindableProperty FooterBackgroundProperty =
            BindableProperty.Create(nameof(FooterBackground), typeof(Brush), typeof(PopupStyle), null);

        public static readonly BindableProperty AcceptButtonBackgroundProperty =
            BindableProperty.Create(nameof(AcceptButtonBackground), typeof(Brush), typeof(PopupStyle), null);

        public static readonly BindableProperty AcceptButtonTextColorProperty =
            BindableProperty.Create(nameof(AcceptButtonTextColor), typeof(Color), typeof(PopupStyle), null);

        public Brush FooterBackground { get => (Brush)GetValue(FooterBackgroundProperty); set => SetValue(FooterBackgroundProperty, value); }
        public Brush AcceptButtonBackground { get => (Brush)GetValue(AcceptButtonBackgroundProperty); set => SetValue(AcceptButtonBackgroundProperty, value); }
        public Color AcceptButtonTextColor { get => (Color)GetValue(AcceptButtonTextColorProperty); set => SetValue(AcceptButtonTextColorProperty, value); }
    }
}
