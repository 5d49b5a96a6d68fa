/*
 * Lists the club's waiting-list documents and opens a tapped one in PdfDocumentViewer, passing its
 * type and link. The view model is created in the constructor and loads the list on first
 * appearance, and again on later appearances only while the list is still empty.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;

namespace CLUBAPP.Pages;

/// <summary>
/// The club's waiting-list documents; a tap opens the document.
/// </summary>
public partial class SCWaitingListDocs : ContentPage
{
    SCWaitingListDocsViewModel vm;
    SCWaitingListDocsViewModel ViewModel => vm ??= BindingContext as SCWaitingListDocsViewModel;

    public SCWaitingListDocs()
    {
        InitializeComponent();
        BindingContext = new SCWaitingListDocsViewModel();

        ListViewDocumentList.ItemTapped += async (sender, e) =>
        {
            // Clearing the selection first lets the same row be tapped again.
            ListViewDocumentList.SelectedItem = null;
            if (e.Item is not ClubDocs doc) return;
            if (string.IsNullOrEmpty(doc.DocumentLink))
            {
                await DisplayAlert("Alert", "Invalid document!", "Ok");
                return;
            }
            await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink));
        };
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (ViewModel.DocList.Count == 0)
            ViewModel.LoadDocumentsCommand.Execute(null);
    }
}
