// Stands in for FFImageLoading.Maui (CachedImage and its helpers; assembly FFImageLoading.Compat.Maui),
// an image view that caches what it downloads. Here CachedImage is a MAUI Image: Source, Aspect and
// sizes are the Image's own; the downsampling and transformation settings are kept but change nothing.
namespace FFImageLoading.Maui
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        public IList<object> DataTransformations { get; } = new List<object>();
    }

    /// <summary>Turns "file.png" or "https://..." into an ImageSource, as MAUI's converter does.</summary>
    public class ImageSourceConverter : System.ComponentModel.TypeConverter
    {
        readonly Microsoft.Maui.Controls.ImageSourceConverter maui = new Microsoft.Maui.Controls.ImageSourceConverter();

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
            => maui.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            => maui.ConvertFrom(context, culture, value);
    }

    /// <summary>Crops an image to a circle (kept as a setting; images are not drawn here).</summary>
    public class CircleTransformation
    {
    }

    public static class MauiAppBuilderExtensions
    {
        public static MauiAppBuilder UseFFImageLoading(this MauiAppBuilder builder) => builder;
    }
}

// Namespace that the app's C# only names in `using` lines; one internal marker so that it compiles.
namespace FFImageLoading { internal static class NamespaceMarker { } }
