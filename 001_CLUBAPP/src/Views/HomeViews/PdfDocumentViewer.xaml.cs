using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// Shows the PDF found at a URL under the given title. The document is downloaded by
/// MonthBillPdfViewModel, which loads any PDF URL into a stream.
/// </summary>
public partial class PdfDocumentViewer : ContentPage
{
    public PdfDocumentViewer(string title, string url)
    {
        InitializeComponent();
        Title = title;
        BindingContext = new MonthBillPdfViewModel(url);
    }
}
