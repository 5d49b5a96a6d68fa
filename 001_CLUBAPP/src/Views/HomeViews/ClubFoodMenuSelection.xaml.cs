/*
 * Code-behind for a page where the user picks a food order session and a date, with all loading
 * handed to its view model. The constructor installs a new view model as binding context, makes a
 * valid picker selection force a refresh unless one is running, and adds a Refresh toolbar item;
 * that item, the sync button and a first appearance with no sessions all run the load command.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using System;

using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubFoodMenuSelection 
    {
        ClubFoodMenuSelectionViewModel vm;

        /// <summary>
        /// Caches the first cast of BindingContext; it is null if the context is not this view
        /// model type.
        /// </summary>
        ClubFoodMenuSelectionViewModel ViewModel =>
                vm ?? (vm = BindingContext as ClubFoodMenuSelectionViewModel);


        public ClubFoodMenuSelection()
        {
            
            InitializeComponent();

            // Must be set before any handler reads ViewModel, since the first read is cached.
            BindingContext = new ClubFoodMenuSelectionViewModel();


            PickerFoodSessions.SelectedIndexChanged += (sender, e) =>
            {
                // An index of -1 means nothing is selected, so no refresh is made.
                if (PickerFoodSessions.SelectedIndex != -1)
                {
                    var foodMenuSession = PickerFoodSessions.SelectedItem as FoodOrderSession;

                    if (foodMenuSession == null)
                    {
                        return;
                    }

                    // Skipped while busy, so a second refresh cannot overlap a running load.
                    if (!ViewModel.IsBusy)
                    {
                        ViewModel.ForceRefreshCommand.Execute(null);
                    }
                    

                }

            };


            var addConfItem = new ToolbarItem
            {
                Text = "Refresh",
                IconImageSource = ImageSource.FromFile("ic_reset.png"),
                Order = ToolbarItemOrder.Primary,
                Priority = 0
            };

            ToolbarItems.Add(addConfItem);
            addConfItem.Clicked += OnToolBarItemClicked;
        }
        

        void OnToolBarItemClicked(object sender, EventArgs e)
        {
            var item = sender as ToolbarItem;

            // The item is matched by its text, so changing "Refresh" above stops this branch from
            // running.
            if (item.Text == "Refresh")
            {
                ViewModel.LoadEventsCommand.Execute(false);
            }
        }
        
        protected override void OnAppearing()
        {
            
            base.OnAppearing();

            // Loads only when no sessions exist yet, so returning to the page keeps the loaded
            // list.
            if (ViewModel.SessionList.Count == 0)
            {
                ViewModel.LoadEventsCommand.Execute(false);
            }
            
            
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        

        void OnDateSelected(object sender, DateChangedEventArgs args)
        {
            // A date change refreshes only once sessions have been loaded.
            if (ViewModel.SessionList.Count > 0)
            {
                ViewModel.ForceRefreshCommand.Execute(false);
            }
        }



        void SyncButton_Clicked(object sender, EventArgs e)
        {
            this.ViewModel.LoadEventsCommand.Execute(false);
        }
        

    }

    
}
