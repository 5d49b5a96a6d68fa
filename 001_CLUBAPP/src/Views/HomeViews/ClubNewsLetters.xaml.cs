/*
 * Shows the club newsletter list and opens a tapped document. The page creates its own view model
 * and loads the list when the page appears with the list still empty. Both tap handlers check the
 * network first, then push a PDF viewer for the item's link. If that push throws, they push a web
 * page on a hosted viewer URL instead.
 */
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.HomeViews;

public partial class ClubNewsLetters : ContentPage
{
    ClubNewsletterViewModel vm;
    /// <summary>
    /// Casts BindingContext once and caches it. If the cast gives null, nothing is cached and the
    /// next access tries again.
    /// </summary>
    ClubNewsletterViewModel ViewModel => vm ?? (vm = BindingContext as ClubNewsletterViewModel);
    public ClubNewsLetters()
    {
        InitializeComponent();
        BindingContext = new ClubNewsletterViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        // The pop is not awaited. Returning true stops the default back handling, so the page is
        // not popped twice.
        Shell.Current.Navigation.PopAsync();
        return true;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Check if we need to load the events initially
        if (ViewModel.NewsLetters.Count == 0)
        {
            // Loading only when the list is empty means coming back from a document viewer keeps
            // the list that is already loaded.
            ViewModel.LoadEventsCommand.Execute(false);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {

        var view = sender as View;
        if (view != null)
        {
            var bindingContext = view.BindingContext;
            var doc = bindingContext as ClubNewsLetterApp;

            if(doc != null)
            {
                if (!isConnection())
            {
                await DisplayAlert("Alert", "Please check Internet connection!", "Ok");
                return;
            }

            try
            {

                // IsNullOrEmpty also covers null, so the first test adds nothing.
                if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
                {
                    // Navigate 
                    await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink));

                }
                else
                {
                    await DisplayAlert("Alert", "Invalid document!", "Ok");
                }
            }
            catch (Exception ex)
            {
               // If the PDF viewer throws, the raw link goes unencoded into the viewer URL and
               // opens in a web page titled "Newsletter".
               string? documentLink = "https://docs.google.com/gview?url=" + doc.DocumentLink + "&embedded=true";
                await Navigation.PushAsync(new NewWebVeiwPage(documentLink, "Newsletter"));
            }
            }
            
        }
    }

    private async void NoticeBoardListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        if (e.DataItem is not ClubDocs doc)
        {
            return;
        }

        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check Internet connection!", "Ok");
            return;
        }

        try
        {

            if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
            {
                // Navigate 
                await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink));
            }
            else
            {
                await DisplayAlert("Alert", "Invalid document!", "Ok");
            }
        }
        catch (Exception ex)
        {
            string documentLink = "https://docs.google.com/gview?url=" + doc.DocumentLink + "&embedded=true";
            // This fallback uses the document type as the page title rather than a fixed title.
            await Navigation.PushAsync(new NewWebVeiwPage(documentLink, doc.DocumentType));
        }
    }

    public bool isConnection()
    {
        // Only NetworkAccess.Internet counts as connected. Constrained, Local, None and Unknown
        // all return false.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

}
