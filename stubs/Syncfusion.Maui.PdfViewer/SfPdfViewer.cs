// Stands in for Syncfusion.Maui.PdfViewer.SfPdfViewer (a PDF document viewer).
// There is no PDF renderer here: the viewer shows a line telling that a PDF document of so many bytes
// is loaded (DocumentSource: a Stream or the document's bytes). There is no printer either, so
// PrintDocument only reports that printing was asked for.
namespace Syncfusion.Maui.PdfViewer
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty DocumentSourceProperty =
            BindableProperty.Create(nameof(DocumentSource), typeof(object), typeof(SfPdfViewer), null,
                propertyChanged: (b, o, n) => ((SfPdfViewer)b).ShowDocument(n));

        public static readonly BindableProperty ShowToolbarsProperty =
            BindableProperty.Create(nameof(ShowToolbars), typeof(bool), typeof(SfPdfViewer), true);

        readonly Label description = new Label();

        public SfPdfViewer()
        {
            Content = description;
        }

        public object DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
        public bool ShowToolbars { get => (bool)GetValue(ShowToolbarsProperty); set => SetValue(ShowToolbarsProperty, value); }

        public void PrintDocument()
        {
            Console.Error.WriteLine("PDF viewer: printing was asked for; there is no printer here.");
        }

        void ShowDocument(object source)
        {
            long? size = source switch
            {
                Stream stream when stream.CanSeek => stream.Length,
                byte[] bytes => bytes.Length,
                _ => null
            };
            description.Text = source == null ? string.Empty
                : size.HasValue ? $"PDF document ({size} bytes)" : "PDF document";
        }
    }
}
