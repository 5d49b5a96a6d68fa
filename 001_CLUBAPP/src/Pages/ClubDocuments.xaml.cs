/*
 * Shows a list of club documents and opens the one the user picks. The constructor creates the
 * view model. OnAppearing runs its load command only while the document list is empty. Selecting a
 * row pushes a PDF viewer page. Tapping an element hands the link to the system launcher instead.
 * Both paths first require internet access. If opening throws, both fall back to an embedded
 * Google Docs viewer URL shown in a web page.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;

namespace CLUBAPP.Pages;

public partial class ClubDocuments : ContentPage
{
    CLUBAPP.ViewModels.ClubDocumentViewModel vm;
    /// <summary>
    /// Caches the BindingContext cast on first use; it yields null if BindingContext is not a
    /// ClubDocumentViewModel.
    /// </summary>
    private CLUBAPP.ViewModels.ClubDocumentViewModel ViewModel => vm ?? (vm = BindingContext as CLUBAPP.ViewModels.ClubDocumentViewModel);

    public ClubDocuments()
    {
        InitializeComponent();
        BindingContext = new CLUBAPP.ViewModels.ClubDocumentViewModel();

        ListViewDocumentList.ItemTapped += (object sender, ItemTappedEventArgs e) =>
        {
            // Clearing the selection lets the same row trigger ItemSelected again later; the null
            // selection this causes is ignored by the type check below.
            ListViewDocumentList.SelectedItem = null;
        };
        ListViewDocumentList.ItemSelected += async (object sender, SelectedItemChangedEventArgs e) =>
        {
            if (ListViewDocumentList.SelectedItem is not CLUBAPP.Models.ClubDocs doc) return;
            if (!isConnection())
            {
                await DisplayAlert("Alert", "Please check Internet connection!", "Ok");
                return;
            }
            try
            {
                if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
                {
                    await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink));
                }
                else
                {
                    await DisplayAlert("Alert", "Invalid document!", "Ok");
                }
            }
            catch (Exception ex)
            {
                // If pushing the PDF viewer throws, the raw link is wrapped in a Google Docs
                // viewer URL and shown in a web page instead.
                string url = $"https://docs.google.com/gview?url={doc.DocumentLink}&embedded=true";
                await Navigation.PushAsync(new NewWebVeiwPage(url, doc.DocumentType));
            }
        };
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true suppresses the default back handling, so only the explicit PopAsync above
        // runs.
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loading only when the list is empty means returning to this page keeps documents already
        // fetched.
        if (ViewModel.DocList.Count == 0)
            ViewModel.LoadDocumentsCommand.Execute(null);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    async private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        var button = sender as View;
        if (button == null) return;
        var doc = button.BindingContext as CLUBAPP.Models.ClubDocs;
        if (doc == null) return;
        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check Internet connection!", "Ok");
            return;
        }
        try
        {
            if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
            {
                // A malformed link makes the Uri constructor throw, which sends this path to the
                // web-viewer fallback too.
                await Launcher.OpenAsync(new Uri(doc.DocumentLink));
            }
            else
            {
                await DisplayAlert("Alert", "Invalid document!", "Ok");
            }
        }
        catch (Exception ex)
        {
            string url = $"https://docs.google.com/gview?url={doc.DocumentLink}&embedded=true";
            await Navigation.PushAsync(new NewWebVeiwPage(url, doc.DocumentType));
        }
    }

    public bool isConnection()
    {
        // Only full internet access counts; constrained or local-only access reports no
        // connection.
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
