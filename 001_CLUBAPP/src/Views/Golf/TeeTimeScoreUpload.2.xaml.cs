using CLUBAPP.Helpers;
using CLUBAPP.ViewModels.Golf;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimeScoreUpload : ContentPage
    {
		public TeeTimeScoreUpload ()
		{
            InitializeComponent();

			ColorPopup.PopupView.HeaderTemplate = new DataTemplate(CreateColorPopupHeader);
			ColorPopup.PopupView.ContentTemplate = new DataTemplate(CreateColorPopupContent);

            dataGrid.Refreshed += DataGrid_Refreshed;

            // The value is read under the "Scores Upload" key.
            AppSettings.AllowDontShow = AppSettings.ContentPageStatus("Scores Upload");
		}

		private View CreateColorPopupHeader()
		{
			Label header = new Label
			{
				Text = "TEE COLORS",
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			header.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
			header.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
			return header;
		}

		private View CreateColorPopupContent()
		{
			var colorListView = new Syncfusion.ListView.XForms.SfListView
			{
				StyleId = "ColorListView",
				SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				ItemSize = 70,
				ItemSpacing = new Thickness(2),
				LayoutManager = new Syncfusion.ListView.XForms.GridLayout
				{
					SpanCount = new OnPlatform<int>
					{
						Android = new OnIdiom<int> { Phone = 4, Tablet = 6 },
						iOS = new OnIdiom<int> { Phone = 4, Tablet = 6 }
					}
				},
				ItemTemplate = new DataTemplate(CreateTeeColorItem)
			};
			colorListView.ItemTapped += Set_TeeColor;
			colorListView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-300");
			colorListView.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "TeeColors");
			return colorListView;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			ContentPageModel c = AppSettings.contentPageModel;
			if (c != null)
			{
				// The Id is read from the first entry whose topmenu matches the current page
				// model. The writes below go to that same entry, and the Add further down reuses
				// this Id.
				int i = AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault().Id;
				AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault().Name = c.topmenu;
				AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault().topmenuEN = c.topmenu;
				AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault().Details = c.what;
				AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault().topmenuEN = c.how;
				AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault().Image = c.topmenu;
				// An entry is added only when no matching topmenu exists. The lookups above it
				// dereference FirstOrDefault directly, so they rely on a match being present.
				if (AppSettings.contentPageModelList.Where(x => x.topmenu == c.topmenu).FirstOrDefault() == null)
				{
					AppSettings.contentPageModelList.Add(new ContentPageModel { Id = i, Name = c.topmenu, topmenuEN = c.topmenu, leftmenu = c.leftmenu, leftmenuEN = c.leftmenu, Details = c.what, detailsEN = c.what, Image = c.topmenu });
				}
			}
			viewModel = (TeeTimeScoreUploadViewModel)BindingContext;
			// Once the view model's timeout counter has reached its limit, the page closes itself
			// instead of loading data. The return keeps InitializeData from running against a page
			// that is being popped.
			if (viewModel.TimeOutCount >= viewModel.TimeOutLimit)
			{
				this.Navigation.PopModalAsync();
				return;
			}
			InitializeData();
			viewModel.CheckDeviceConnectivity();
			
		}

		/// <summary>
		/// async void, so exceptions here are not observed by OnAppearing. It does nothing while
		/// the no-connection layout is shown. The round list loads before the courses, and the grid
		/// columns are rebuilt before the scores, in that order.
		/// </summary>
		private async void InitializeData()
		{
			if (viewModel.ShowNoConnectionLayout)
				return;

			viewModel.SelectedRound = null;
			dataGrid.SortColumns.Clear();
			// The selected row is captured before the scores are reloaded, so that after
			// GetContestScores the same group can be selected again by SerialNumber. Reading it
			// after the reload would lose it.
			ContestScores fromModifiedValueRule = dataGrid.SelectedItem as ContestScores;
			await viewModel.GetContestOfficeTeeTimes();
			// SelectedRound is set to the first round only when at least one round exists.
			// Otherwise it stays null from the reset above.
			if(viewModel.GolfAppContesRoundSetupDetails.Count > 0)
				viewModel.SelectedRound = viewModel.GolfAppContesRoundSetupDetails.FirstOrDefault();
			await viewModel.GetContestCourses();

			dataGrid.Columns.Clear();
			// The grid is rebuilt with just the StartHole column. UWP gets the longer header text.
			dataGrid.Columns.Add(new GridColumn() { MappingName = nameof(ContestScores.StartHole), Width = 50, HeaderText = Device.RuntimePlatform == Device.UWP ? "Start - Hole #" : "Start" , TextAlignment = Xamarin.Forms.TextAlignment.Center });
			foreach (var item in dataGrid.Columns)
				item.HeaderTextAlignment = Xamarin.Forms.TextAlignment.Center;

			await viewModel.GetContestScores();

			if (fromModifiedValueRule != null)
				dataGrid.SelectedItem = viewModel.Scores.Where(x => x.SerialNumber == fromModifiedValueRule.SerialNumber).FirstOrDefault();
		}

		/// <summary>
		/// SelectedItem is cleared on every tap so the same colour can be tapped again. The colour
		/// is copied onto the selected grid row's course only if a row is selected, and the popup
		/// closes either way.
		/// </summary>
		private void Set_TeeColor(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			(sender as Syncfusion.ListView.XForms.SfListView).SelectedItem = null;
			TeeTime selected = (TeeTime)e.ItemData;
			ContestScores selectedRow = (ContestScores)dataGrid.SelectedItem;
			if (selectedRow != null)
				((TeeTime)selectedRow.MyCourse).TeeColor = selected.TeeColor;
			ColorPopup.Dismiss();
		}

		private void DataGrid_Refreshed(object sender, EventArgs e)
		{
			// Runs on every grid refresh to put the selection back on the row whose SerialNumber
			// matches SwapFromRow, since a refresh can replace the row objects. If no row matches,
			// the selection is cleared to null.
			dataGrid.SelectedItem = viewModel.Scores.Where(x => x.SerialNumber == ((ContestScores)viewModel.SwapFromRow).SerialNumber).FirstOrDefault();
		}

		private async void CoursesTable_Tapped(object sender, EventArgs e)
		{
			// Without contest courses there are no tee colours to pick from, so an alert is shown
			// instead of the popup.
			if(viewModel.ContestCourses.Count == 0)
			{
				await DisplayAlert(viewModel.Control_TranslatesInPageRsx["ClubApp_Alert_Title"], viewModel.Control_TranslatesInPageRsx["ContestResultSubmit_Msg.TeeTime"], viewModel.Control_TranslatesInPageRsx["ClubApp_Alert_Button_Cancel"]);
				return;
			}
			// The popup is placed from the actual widths of the "Courses" and "StartHole" columns.
			// For example, a StartHole width of 50 and a Courses width of 300 give X = 100 and
			// width = 200. Both columns must exist, because FirstOrDefault is dereferenced
			// directly.
			double rightMargin = dataGrid.Columns.Where(x => x.MappingName == "Courses").FirstOrDefault().ActualWidth;
			double leftStart = dataGrid.Columns.Where(x => x.MappingName == "StartHole").FirstOrDefault().ActualWidth;
			ColorPopup.AbsoluteX = leftStart + 50;
			ColorPopup.AbsoluteY = 90;
			ColorPopup.WidthRequest = rightMargin - 100;
			// Passing false when the popup is already open and true when it is closed.
			ColorPopup.Show(ColorPopup.IsOpen is true ? false : true);
		}

		/// <summary>
		/// Every group produces one header line plus exactly three player lines. If a group has
		/// fewer than three players, placeholder text fills the missing slots. For example, 2
		/// groups give 8 lines.
		/// </summary>
		private async void Export_Tapped(object sender, EventArgs e)
		{
			if (viewModel.Scores.Count() == 0)
			{
				await DisplayAlert(viewModel.Control_TranslatesInPageRsx["ClubApp_Alert_Title"], viewModel.Control_TranslatesInPageRsx["ContestResultSubmit_Msg.NoScores"], viewModel.Control_TranslatesInPageRsx["ClubApp_Alert_Button_Cancel"]);
				return;
			}
			List<ExportList> exportLists = new List<ExportList>();
			// count is never incremented, so on UWP every player line is tagged "(BLUE TEE)".
			int count = 0;
			foreach (var item in viewModel.Scores)
			{
				exportLists.Add(new ExportList()
				{
					Group = item.Group,
					Course = "COURSE: " + item.RoundCourse,
					StartHole = (Device.RuntimePlatform == Device.UWP ? "Start: " : "#") + item.StartHole,
					TeeTime = (Device.RuntimePlatform == Device.UWP ? "Time: " : string.Empty) + item.TeeTime,
					PlayerName = viewModel.Control_TranslatesInPageRsx["Scores_Upload_Name"],
					Hcp = viewModel.Control_TranslatesInPageRsx["Scores_Upload_Hcp"],
					Score = viewModel.Control_TranslatesInPageRsx["Scores_Upload_Score"],
					DnA = viewModel.Control_TranslatesInPageRsx["Scores_Upload_DNA"]
				});
				if (item.Players.Count > 0)
				{
					exportLists.Add(new ExportList()
					{
						Group = item.Group,
						Course = item.Players[0].FirstName + " " + (string.IsNullOrWhiteSpace(item.Players[0].Surname) ? item.Players[0].Surname : item.Players[0].Surname.Substring(0, 1) + "."),
						StartHole = (Device.RuntimePlatform == Device.UWP ? "Tel: " : string.Empty) + item.Players[0].Phone,
						TeeTime = (Device.RuntimePlatform == Device.UWP ? count == 0 ? "(BLUE TEE) " : "(RED TEE) " : string.Empty) + item.TeeTime,
						PlayerName = item.Players[0].PlayerName,
						Hcp = item.Players[0].Handicap,
						Score = item.Players[0].TotalScore,
						DnA = item.Players[0].IsDnA
					});
				}
				else
				{
					exportLists.Add(new ExportList()
					{
						Group = item.Group,
						Course = viewModel.Control_TranslatesInPageRsx["ClubApp_Scores_Upload_Player1"],
						StartHole = item.StartHole,
						TeeTime = item.TeeTime,
						PlayerName = string.Empty,
						Hcp = string.Empty,
						Score = string.Empty,
						DnA = string.Empty
					});
				}
				if (item.Players.Count > 1)
				{
					exportLists.Add(new ExportList()
					{
						Group = item.Group,
						Course = item.Players[1].FirstName + " " + (string.IsNullOrWhiteSpace(item.Players[1].Surname) ? item.Players[1].Surname : item.Players[1].Surname.Substring(0, 1) + "."),
						StartHole = (Device.RuntimePlatform == Device.UWP ? "Tel: " : string.Empty) + item.Players[1].Phone,
						TeeTime = (Device.RuntimePlatform == Device.UWP ? count == 0 ? "(BLUE TEE) " : "(RED TEE) " : string.Empty) + item.TeeTime,
						PlayerName = item.Players[1].PlayerName,
						Hcp = item.Players[1].Handicap,
						Score = item.Players[1].TotalScore,
						DnA = item.Players[1].IsDnA
					});
				}
				else
				{
					exportLists.Add(new ExportList()
					{
						Group = item.Group,
						Course = viewModel.Control_TranslatesInPageRsx["ClubApp_Scores_Upload_Player2"],
						StartHole = item.StartHole,
						TeeTime = item.TeeTime,
						PlayerName = string.Empty,
						Hcp = string.Empty,
						Score = string.Empty,
						DnA = string.Empty
					});
				}
				if (item.Players.Count > 2)
				{
					exportLists.Add(new ExportList()
					{
						Group = item.Group,
						Course = item.Players[2].FirstName + " " + (string.IsNullOrWhiteSpace(item.Players[2].Surname) ? item.Players[2].Surname : item.Players[2].Surname.Substring(0, 1) + "."),
						StartHole = (Device.RuntimePlatform == Device.UWP ? "Tel: " : string.Empty) + item.Players[2].Phone,
						TeeTime = (Device.RuntimePlatform == Device.UWP ? count == 0 ? "(BLUE TEE) " : "(RED TEE) " : string.Empty) + item.TeeTime,
						PlayerName = item.Players[2].PlayerName,
						Hcp = item.Players[2].Handicap,
						Score = item.Players[2].TotalScore,
						DnA = item.Players[2].IsDnA
					});
				}
				else
				{
					exportLists.Add(new ExportList()
					{
						Group = item.Group,
						Course = viewModel.Control_TranslatesInPageRsx["ClubApp_Scores_Upload_Player3"],
						StartHole = item.StartHole,
						TeeTime = item.TeeTime,
						PlayerName = string.Empty,
						Hcp = string.Empty,
						Score = string.Empty,
						DnA = string.Empty
					});
				}
			}
			try
			{
				// Looks up the round whose DefaultRoundNo equals the "Group" preference, which
				// defaults to 1. It throws if no round matches.
				var roundSelected = viewModel.GolfAppContesRoundSetupDetails.Where(x => x.DefaultRoundNo == Preferences.Get("Group", 1)).FirstOrDefault().GolfAppTournaments.DescTextLine1.Replace(":", "").Trim();
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// One row of the export. A group header row holds localized column titles in PlayerName,
		/// Hcp, Score and DnA. A player row reuses Course for the name and StartHole for the phone
		/// number.
		/// </summary>
		public class ExportList
		{
			public string Group { get; set; }
			public string Course { get; set; }
			public string StartHole { get; set; }
			public string TeeTime { get; set; }
			public string PlayerName { get; set; }
			public string Hcp { get; set; }
			public string Score { get; set; }
			public string DnA { get; set; }
		}
	}
}
