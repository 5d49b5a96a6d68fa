using System.Xml.Serialization;
using CLUBAPP.Converters;
using CLUBAPP.Dependencies;
using CLUBAPP.DTO.Golf;
using CLUBAPP.DTO.Golf.Dashboard;
using CLUBAPP.DTO.Golf.Fields;
using CLUBAPP.DTO.Golf.Fixtures;
using CLUBAPP.DTO.Golf.Handicaps;
using CLUBAPP.DTO.Golf.Institutions;
using CLUBAPP.DTO.Golf.Notifications;
using CLUBAPP.DTO.Golf.ResultsCard;
using CLUBAPP.DTO.Golf.Rounds;
using CLUBAPP.DTO.Golf.Tournaments;
using CLUBAPP.DTO.Golf.TournamentsPlayers;
using CLUBAPP.Models.Golf;
using CLUBAPP.Services.Golf;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Views.Base;
using CLUBAPP.Views.Tournaments;
using FFImageLoading.Forms;
using FormsToolkit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using System;
using TinyIoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNumericUpDown.XForms;

namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimeScoreUpload : ContentPage
    {
        int TeeType;
        int StartReading;
        int EndReading;
        int? TournamentId;
        int? InstitutionId;
        int BenchMarkStrokes;
        int TournamentPlayers;
        int TournyPlayerScorecardID;
        DateTime CurrentDate;
        bool isFreePlay;
        bool isNTP;
        bool blockkeyboardevents = false;
        bool isLongestDrive;
        int phase;
        string SenderName;
        string AlertMessage;
        bool computeHandlicape;
        int _roundId;
        int _roundTypeId;
        string _onlineGameId;
        int currentIndex;
        int scorecardId;
        int _roundperiodid;
        int _officialRoundId;

        public TeeTimeScoreUpload(int teeType, Tee selectedtee, int roundId, int startreading, int endreading, int? tournid, DateTime currentdate, int instId, int benchmarkstrokes, int playerscount, int tournyplayerscorecardid, bool freeplay, bool CT, bool ntp, bool longestdrive, int pahse, string sendername, string AM, bool computehandlicap, int roundTypeId, string onlineGameId, int roundperiodid, int officialRoundId, int scorecard_id)
        {
            InitializeComponent();

            _onlineGameId = onlineGameId;
            _roundTypeId = roundTypeId;
            scorecardId = scorecard_id;
            _roundId = roundId ;
            _officialRoundId = officialRoundId;
            _roundperiodid = roundperiodid;
            computeHandlicape = computehandlicap;
            TeeType = teeType;
            StartReading = startreading;
            EndReading = endreading;
            TournamentId = tournid;
            InstitutionId = instId;
            CurrentDate = currentdate;
            BenchMarkStrokes = benchmarkstrokes;
            TournamentPlayers = playerscount;
            TournyPlayerScorecardID = tournyplayerscorecardid;
            isFreePlay = freeplay;
            isNTP = ntp;
            isLongestDrive = longestdrive;
            phase = pahse;
            SenderName = sendername;
            AlertMessage = AM;
            BindingContext = new UploadTeeTimeScoreViewModel(selectedtee, _roundId, startreading, endreading, CurrentDate, BenchMarkStrokes,TournamentPlayers, isFreePlay,roundTypeId,scorecard_id);
           
            //register messages
            MessagingCenter.Subscribe<object>(this, MessageKeys.BtnSecondaryPressed, (sender) =>
            {
                DestroyPage();
            });

            MessagingCenter.Subscribe<object>(this, MessageKeys.BtnPrimaryPressed, (sender) =>
            {
                completeTourny();
            });

        }
        public TeeTimeScoreUpload(int teeType, Tee selectedtee, int roundId, int startreading, int endreading, int? tournid, DateTime currentdate, int instId, int benchmarkstrokes, int playerscount, int tournyplayerscorecardid, bool freeplay, bool CT, bool ntp, bool longestdrive, int pahse, string sendername, string AM, bool computehandlicap, int roundTypeId, string onlineGameId, int roundperiodid, int officialRoundId)
        {
            InitializeComponent();

            _onlineGameId = onlineGameId;
            _roundTypeId = roundTypeId;
            _roundId = roundId;
            _officialRoundId = officialRoundId;
            _roundperiodid = roundperiodid;
            computeHandlicape = computehandlicap;
            TeeType = teeType;
            StartReading = startreading;
            EndReading = endreading;
            TournamentId = tournid;
            InstitutionId = instId;
            CurrentDate = currentdate;
            BenchMarkStrokes = benchmarkstrokes;
            TournamentPlayers = playerscount;
            TournyPlayerScorecardID = tournyplayerscorecardid;
            isFreePlay = freeplay;
            isNTP = ntp;
            isLongestDrive = longestdrive;
            phase = pahse;
            SenderName = sendername;
            AlertMessage = AM;
            BindingContext = new UploadTeeTimeScoreViewModel(selectedtee, _roundId, startreading, endreading, CurrentDate, BenchMarkStrokes, TournamentPlayers, isFreePlay, roundTypeId, scorecardId);

            //register messages
            MessagingCenter.Subscribe<object>(this, MessageKeys.BtnSecondaryPressed, (sender) =>
            {
                DestroyPage();
            });

            MessagingCenter.Subscribe<object>(this, MessageKeys.BtnPrimaryPressed, (sender) =>
            {
                completeTourny();
            });

        }

        private DataTemplate CreateParThreeHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var parLabel = new Label
                {
                    Text = "3",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                parLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var parValueLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parValueLabel.SetBinding(Label.TextProperty, "Pars.PAR3");
                parValueLabel.BindingContext = this.FindByName<object>("viewModel");
                parValueLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parValueLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

                return new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { parLabel, parValueLabel }
                };
            });
        }

        private void dataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            ResultsCardDto scoreSelected = (ResultsCardDto)dataGrid.SelectedItem;



            if (scoreSelected != null)
            {
                currentIndex = scorecards.IndexOf(scoreSelected);
#if true
                blockkeyboardevents = true;
                txtScoreEntry.Text = "";
                blockkeyboardevents = false;
                entryScore2.Text = scoreSelected.strokes.Value.ToString();
                entryPinCode.Text = scoreSelected.pinCode;
                Device.BeginInvokeOnMainThread(() =>
                {

                    if (_onlineGameId == null)
                        entryPlayer.Text = scoreSelected.FirstName;
                    else
                    {
                        // get the player name(s)
                        if (current_players == null)
                            current_players = assetService.GetRoundOnlinePlayers(_officialRoundId, CurrentDate);

                        String playerName = "player name";
                        var player = current_players.Find(x => x.idPerson == scoreSelected.PlayerID);

                        if (player != null)
                            playerName = player.firstName;
                        else
                        {
                            // try dependant
                            var dependent = current_dependents.Find(x => x.idPersonDependent == scoreSelected.PlayerID);
                            if (dependent != null)
                                playerName = dependent.firstName;
                        }

                        entryPlayer.Text = playerName;
                        entryPlayer.IsClickable = false;
                    }

                    entryPrizes.Text = "";
                    btnPinCodes.IsVisible = false;
                    btnPrizes.IsVisible = false;

                });



                lblHole.Text = "Hole " + scoreSelected.HoleNumber;
                if (scoreSelected.strokes.Value == 1)
                {
                    lblStrokes.Text = "stroke";
                }
                else
                {
                    lblStrokes.Text = "strokes";
                }

                if (scoreSelected.StateID == 1)
                {
                    State = "";
                }
                else
                {
                    State = scoreSelected.State;
                }

                if (!string.IsNullOrEmpty(scoreSelected.Par))
                    lblPar.Text = "PAR (" + scoreSelected.Par + "" + State + ")";
                else
                    lblPar.Text = "PAR";

                var benchMarkCalculatedEarlier = dataHub.BenchMark;
                BenchmarkMethod benchMarkForGlobalConversion = (BenchmarkMethod)benchMarkCalculatedEarlier;

                GlobalScoreConverter scoreConverter = new GlobalScoreConverter(benchMarkForGlobalConversion, isFreePlay, TeeType);
                Xamarin.Forms.Application.Current.Resources["GlobalScoreConverter"] = scoreConverter;

                switch (benchMarkForGlobalConversion)
                {
                    case BenchmarkMethod.Stableford:
                        Xamarin.Forms.Application.Current.Resources["ScoreLabelVisibility"] = true;
                        break;
                    case BenchmarkMethod.StablefordCustom:
                        if (TeeType == 3)
                        {
                            Xamarin.Forms.Application.Current.Resources["ScoreLabelVisibility"] = true;
                        }
                        else
                            Xamarin.Forms.Application.Current.Resources["ScoreLabelVisibility"] = false;
                        break;
                    case BenchmarkMethod.Pars:
                        if (TeeType == 4)
                        {
                            Xamarin.Forms.Application.Current.Resources["ScoreLabelVisibility"] = true;
                        }
                        else
                            Xamarin.Forms.Application.Current.Resources["ScoreLabelVisibility"] = false;
                        break;
                    default:
                        Xamarin.Forms.Application.Current.Resources["ScoreLabelVisibility"] = false;
                        break;
                }
#endif
                scoreSelected.score = scoreSelected.strokes;

            }
            if (NTPBtnCount > 0 && NTPBtnCountHole != HoleNumber)
            {
                NTPBtn.BackgroundColor = Color.DarkOrange;
            }
            else
            {
                NTPBtn.BackgroundColor = Color.Linen;
            }

            if (LDBtnCount > 0 && LDBtnCountHole != LDHole)
            {
                LDBtn.BackgroundColor = Color.DarkOrange;
            }
            else
            {
                LDBtn.BackgroundColor = Color.Linen;
            }

            if (scoreSelected == null)
                return;

            HoleNumber = scoreSelected.HoleNumber.Value;
            if (isNTP == true)
            {
                var ntpDetails = scoreSelected.PinHoleID;
                NTPModel ntp = JsonConvert.DeserializeObject<NTPModel>(ntpDetails);

                if (ntp != null)
                {
                    var withPin = ntp.withPin;
                    bool result = bool.Parse(withPin);
                    if (result == true)
                    {
                        entryPinCode.Text = scoreSelected.pinCode;
                        btnPinCodes.IsVisible = true;
                    }
                    else
                    {
                        entryPinCode.Text = "";
                        btnPinCodes.IsVisible = false;
                    }
                }
                else
                {
                    entryPinCode.Text = "";
                    btnPinCodes.IsVisible = false;
                }
            }
            else if (isLongestDrive == true)
            {
                var longestDriveDetails = scoreSelected.PinHoleID;
                LongestDriveHoleModel longestDrive = JsonConvert.DeserializeObject<LongestDriveHoleModel>(longestDriveDetails);

                if (longestDrive != null)
                {
                    var withPrizes = longestDrive.withPrizes;
                    bool result = bool.Parse(withPrizes);
                    if (result == true)
                    {
                        entryPrizes.Text = scoreSelected.PrizeItems;
                        btnPrizes.IsVisible = true;
                    }
                    else
                    {
                        entryPrizes.Text = "";
                        btnPrizes.IsVisible = false;
                    }
                }
                else
                {
                    entryPrizes.Text = "";
                    btnPrizes.IsVisible = false;
                }
            }
        }
        private void dataGrid_GridDoubleTapped(object sender, GridDoubleTappedEventArgs e)
        {
        }

        public void InitializeColumns()
        {
            //Adding SfDataGrid columns.

            foreach (Column column in dataGrid.Columns)
            {
                ColumnViewModel columnViewModel = new ColumnViewModel();
                columnViewModel.MappingName = column.MappingName;
                columnViewModel.HeaderText = column.HeaderText;
                Columns.Add(columnViewModel);
            }


        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width == -1 || height == -1)
            {
                return;
            }

            InitializeColumns();
        }

        private class ColumnViewModel
        {
            public string MappingName { get; set; }
            public string HeaderText { get; set; }
            public bool IsHidden { get; set; }
        }
    }
}
