using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CLUBAPP.Api.DbService.GolfDb;
using CLUBAPP.Models.Golf;
using CLUBAPP.ViewModels;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Views.Tabs;
using CLUBAPP.Views.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimeScoreUpload : ContentPage
    {
        public ObservableCollection<User> Members;
        public Dictionary<string, ObservableCollection<ScoreRecord>> scoreRecords = new Dictionary<string, ObservableCollection<ScoreRecord>>();
        readonly TeeTimeScoreUploadModel viewModel;
        public Models.Golf.TeeTimes _teeTime { get; set; }
        public TeeTimeScoreUpload(Models.Golf.TeeTimes teeTime)
        {
            InitializeComponent();
            // The tee time is kept so the page can refer to the round it was opened for.
            _teeTime = teeTime;
        }

        DataTemplate CreateHoleTenParTemplate()
        {
            return new DataTemplate(() =>
            {
                var holeLabel = new Label
                {
                    Text = "10",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                // Dynamic resources are used so the label follows theme changes made after the
                // template is created.
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR10");
                // The binding context is set to the view model explicitly. Without it, the label
                // would bind against whatever item the template is applied to.
                parLabel.BindingContext = viewModel;
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

                return new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { holeLabel, parLabel }
                };
            });
        }

        void RowTabulation()
        {
            var parColumns = new List<ContentView>
            {
                parColumn1, parColumn2, parColumn3, parColumn4, parColumn5, parColumn6, parColumn7, parColumn8, parColumn9, 
                parColumn10, parColumn11, parColumn12, parColumn13, parColumn14, parColumn15, parColumn16, parColumn17, parColumn18
            };
            var parOutColumn = new List<ContentView> { parOutColumn_1 };
            var parInColumn = new List<ContentView> { parInColumn_1 };


            var handicapColumns = new List<ContentView>
            {
                handicapColumn1, handicapColumn2, handicapColumn3, handicapColumn4, handicapColumn5, handicapColumn6, handicapColumn7, handicapColumn8, handicapColumn9,
                handicapColumn10, handicapColumn11, handicapColumn12, handicapColumn13, handicapColumn14, handicapColumn15, handicapColumn16, handicapColumn17, handicapColumn18
            };

            var yardColumns = new List<ContentView>
            {
                yardColumn1, yardColumn2, yardColumn3, yardColumn4, yardColumn5, yardColumn6, yardColumn7, yardColumn8, yardColumn9,
                yardColumn10, yardColumn11, yardColumn12, yardColumn13, yardColumn14, yardColumn15, yardColumn16, yardColumn17, yardColumn18
            };

            var yardOutColumn = new List<ContentView> { yardOutColumn_1 };
            var yardInColumn = new List<ContentView> { yardInColumn_1 };

            var dictForList = new Dictionary<int, List<ContentView>>
            {
                { 1, parColumns },
                { 2, parOutColumn },
                { 3, parInColumn },
                { 4, handicapColumns },
                { 5, yardColumns },
                { 6, yardOutColumn },
                { 7, yardInColumn },
            };

            double maximumYardageHeight = 0;
            double maximumParHeight = 0;
            // Heights are read here, so this method must run after layout has happened. Before the
            // first layout pass, Xamarin.Forms reports a Height of -1.
            var parHeight = parOutColumn.First().Height;
            var yardHeight = yardOutColumn.First().Height;
            // The loop body runs at most once because of the break at its end. With an empty
            // scoreRecords nothing is laid out and IsBusy is left unchanged.
            foreach (var courseElem in scoreRecords)
            {
                // Every entry's Content must be a Frame, or the cast throws InvalidCastException.
                // When a frame is taller than the column's first entry, the tallest frame gets
                // HeightRequest set to the running maximum and the first entry is hidden.
                if (yardHeight < yardOutColumn.Max(e => ((Frame)e.Content).Height))
                {
                    ((Frame)yardOutColumn.Find(e => ((Frame)e.Content).Height == yardOutColumn.Max(c => ((Frame)c.Content).Height)).Content).HeightRequest = maximumYardageHeight;
                    yardOutColumn.First().IsVisible = false;
                }

                if (yardHeight < yardInColumn.Max(e => ((Frame)e.Content).Height))
                {
                    ((Frame)yardInColumn.Find(e => ((Frame)e.Content).Height == yardInColumn.Max(c => ((Frame)c.Content).Height)).Content).HeightRequest = maximumYardageHeight;
                    yardInColumn.First().IsVisible = false;
                }

                if (parHeight < parOutColumn.Max(e => ((Frame)e.Content).Height))
                {
                    ((Frame)parOutColumn.Find(e => ((Frame)e.Content).Height == parOutColumn.Max(c => ((Frame)c.Content).Height)).Content).HeightRequest = maximumParHeight;
                    parOutColumn.First().IsVisible = false;
                }

                if (parHeight < parInColumn.Max(e => ((Frame)e.Content).Height))
                {
                    ((Frame)parInColumn.Find(e => ((Frame)e.Content).Height == parInColumn.Max(c => ((Frame)c.Content).Height)).Content).HeightRequest = maximumParHeight;
                    parInColumn.First().IsVisible = false;
                }

                // Keys 1 to 8 are probed, but key 8 is not in dictForList. TryGetValue then leaves
                // columns null, and that pass is skipped.
                for (int index = 0; index < 8; index++)
                {
                    List<ContentView> columns;
                    dictForList.TryGetValue(index + 1, out columns);
                    // Only lists with 2 to 17 entries get an extra column. The single-entry OUT
                    // and IN lists and the 18-entry hole lists are always skipped here.
                    if (columns == null || columns.Count <= 1 || columns.Count >= 18)
                    {
                        continue;
                    }

                    // The label text is compared exactly, so a case or spacing change to "IN" or
                    // "OUT" stops this match.
                    if (((Label)((Frame)columns.Last().Content).Content).Text == "IN" ||
                        ((Label)((Frame)columns.Last().Content).Content).Text == "OUT")
                    {
                        if (((Label)((Frame)columns[columns.Count - 2].Content).Content).TextColor == Color.Transparent)
                        {
                            continue;
                        }
                    }

                    // A second-to-last label with a transparent text colour marks a placeholder
                    // cell. Nothing is added next to it.
                    if (((Label)((Frame)columns[columns.Count - 2].Content).Content).TextColor == Color.Transparent)
                    {
                        continue;
                    }

                    // The frame copies the last entry's measured Height, so its row lines up with
                    // the existing cells.
                    var frameES = new Frame
                    {
                        Content = new Label(),
                        HeightRequest = ((Frame)columns.Last().Content).Height,
                        IsVisible = true,
                        BackgroundColor = Color.Transparent
                    };

                    // The padding is the neighbour's width plus its left and right margins,
                    // truncated to int. For example, a width of 30.6 with margins of 2 and 2 gives
                    // 34.
                    var targetColumnRightPadding =
                        (int)(((Frame)columns[columns.Count - 2].Content).Width +
                              ((Frame)columns[columns.Count - 2].Content).Margin.Left +
                              ((Frame)columns[columns.Count - 2].Content).Margin.Right);
                    var targetColumnLeftPadding =
                        (int)(((Frame)columns[columns.Count - 2].Content).Width +
                              ((Frame)columns[columns.Count - 2].Content).Margin.Left +
                              ((Frame)columns[columns.Count - 2].Content).Margin.Right);

                    var label = new Label
                    {
                        Text = "ES",
                        TextColor = Color.Accent,
                        Padding = new Thickness(targetColumnLeftPadding, 0, targetColumnRightPadding, 0),
                        BackgroundColor = ((Frame)columns[columns.Count - 2].Content).BackgroundColor
                    };

                    // This reapplies the same left and right padding and keeps the label's current
                    // top and bottom values.
                    label.Padding = new Thickness(targetColumnLeftPadding, label.Padding.Top, targetColumnRightPadding, label.Padding.Bottom);

                    frameES.Content = label;
                    // Here the last entry's content takes the width request of the entry before
                    // it. WidthRequest is -1 when it was never set.
                    columns.Last().Content.WidthRequest = columns[columns.Count - 2].Content.WidthRequest;

                    // A neighbour laid out with CenterAndExpand and centre alignment gives its
                    // content width. Otherwise, under CenterAndExpand, it gives double that width.
                    // Any other layout option gives the neighbour frame's width.
                    label.HeightRequest =
                        columns[columns.Count - 2].Content.HorizontalOptions.Equals(LayoutOptions.CenterAndExpand)
                            ? columns[columns.Count - 2].Content.HorizontalOptions.Alignment == LayoutAlignment.Center
                           ? ((ContentView)columns[columns.Count - 2]).Content.Width
                            : ((ContentView)columns[columns.Count - 2]).Content.Width * 2
                            : ((Frame)columns[columns.Count - 2].Content).Width;

                    // The new column copies the neighbour's horizontal options and width request,
                    // so it sizes like the cell it extends.
                    var lastColumn = new ContentView
                    {
                        HorizontalOptions = columns[columns.Count - 2].Content.HorizontalOptions,
                        Content = frameES,
                        BackgroundColor = Color.Transparent,
                        IsVisible = true,
                        WidthRequest = columns[columns.Count - 2].WidthRequest
                    };

                    
                    // The stack goes into the grid column just right of the last entry. Its
                    // remaining position arguments are taken from the last entry's row span and
                    // row.
                    scoreGrid.Children.Add(new StackLayout { Orientation = StackOrientation.Vertical,
                        Children = { lastColumn },
                        WidthRequest = 50,
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    }, Grid.GetColumn(columns.Last())+1, Grid.GetRowSpan(columns.Last()), Grid.GetRow(columns.Last()), Grid.GetRowSpan(columns.Last()));
                }

                // Clearing IsBusy here only happens when scoreRecords has at least one entry.
                viewModel.IsBusy = false;
                break;
            }
        }
    }
}
