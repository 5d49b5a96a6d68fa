// Stands in for Syncfusion.Maui.Core.SfAvatarView (a round picture of a member or a group).
// A MAUI Border (Stroke, StrokeThickness, Background) that shows ImageSource in an Image.
namespace Syncfusion.Maui.Core
{
    public enum ContentType
    {
        Default,
        Image,
        AvatarCharacter,
        Custom,
        Group
    }

    public class SfAvatarView : Border
    {
        /// <summary>
        /// ContentType is only stored: this stub always shows ImageSource, while Syncfusion's
        /// avatar changes what it draws by it, such as initials for AvatarCharacter.
        /// </summary>
        public static readonly BindableProperty ContentTypeProperty =
            BindableProperty.Create(nameof(ContentType), typeof(ContentType), typeof(SfAvatarView), ContentType.Default);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView), null,
                propertyChanged: (b, o, n) => ((SfAvatarView)b).image.Source = (ImageSource)n);

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(SfAvatarView), Aspect.AspectFill,
                propertyChanged: (b, o, n) => ((SfAvatarView)b).image.Aspect = (Aspect)n);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SfAvatarView), default(CornerRadius),
                propertyChanged: (b, o, n) => ((SfAvatarView)b).StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = (CornerRadius)n });

        readonly Image image = new Image { Aspect = Aspect.AspectFill };

        public SfAvatarView()
        {
            Content = image;
        }

        public ContentType ContentType
        {
            get => (ContentType)GetValue(ContentTypeProperty);
            set => SetValue(ContentTypeProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
