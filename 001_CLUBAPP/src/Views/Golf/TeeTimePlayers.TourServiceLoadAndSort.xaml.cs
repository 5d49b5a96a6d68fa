/*
 * Loads the players for a golf tour's tee times when the page appears, then compares each player's
 * tee time, starting hole and group with that player's tour member record. Players on the alert
 * list get their update flag set when their assignment differs or their alert is already flagged.
 * On first appearance with an empty list, the tour service populates tee times in mode "P", and
 * the common service returns the player list. For each player, the tour member is fetched and its
 * tee-time data is read back through the common service. Header taps sort the grid through a
 * helper that is created only when the grid loads.
 */
using System;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.DataGrid;
using CLUBAPP.Constants;
using CLUBAPP.Models.Golf;
using CLUBAPP.Services.Golf;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Utilities;
using CommunityToolkit.Maui.Alerts;
using GridLengthType = Syncfusion.Maui.DataGrid.GridLengthType;
using SortDirection = Syncfusion.Maui.DataGrid.SortDirection;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
[QueryProperty(nameof(MemberGID), nameof(MemberGID))]
[QueryProperty(nameof(TourGID), nameof(TourGID))]
[QueryProperty(nameof(AlertNo), nameof(AlertNo))]
public partial class TeeTimePlayers : ContentPage
{
    TeeTimePlayersViewModel ViewModel { get; }
    CommonService commonService;
    GolfTourService golfTourService;
    public GridSortHelper sortHelper;

    public TeeTimePlayers(TeeTimePlayersViewModel viewModel,
        GolfTourService golfTourService,
        CommonService commonService)
    {
        InitializeComponent();
        ViewModel = viewModel;
        this.BindingContext = ViewModel;
        this.commonService = commonService;
        this.golfTourService = golfTourService;
    }

    public string MemberGID { get; set; }
    public string TourGID { get; set; }
    public string AlertNo { get; set; }

    /// <summary>
    /// Being async void, any exception ends here, so the whole load is wrapped in try/catch and the
    /// progress indicator is hidden in finally.
    /// </summary>
    protected override async void OnAppearing()
    {
        try
        {
            AppMessaging.HideProgess();

            // Population runs only while the list is null or empty, so coming back to the page
            // with players already loaded makes no service calls.
            if (ViewModel.TeeTimesPlayerList is null || ViewModel.TeeTimesPlayerList.Count == 0)
            {
                DisplayProgress(true);

                // The global tour and member take priority, and the navigation query values are
                // used only when no global is set.
                var pTourGID = Globals.GolfTour?.GID ?? TourGID;
                var pMemberGID = Globals.Member?.GID ?? MemberGID;
                var pAlertNo = AlertNo;

                var parameters = new GolfTeeTimesPopulateParams
                {
                    TourGID = pTourGID,
                    MemberGID = pMemberGID,
                    AlertNo = pAlertNo,
                    Mode = "P"
                };

                var result = await golfTourService.TeeTimesPopulateFromService(parameters);
                if (result.Code == StatusCodes.Success)
                {
                    ViewModel.TeeTimesPlayerList = await commonService.GetTeeTimesPlayerDataList();
                    GolfTourvMemberTeeTimesData tourMemberData = new GolfTourvMemberTeeTimesData();

                    // Unlike pTourGID, this reads only the global tour and becomes an empty string
                    // when none is set.
                    string tourGID = Globals.GolfTour?.GID ?? "", changeGroups = "", teeTimeGroup = "";
                    bool isForDisplayTeeTimesInDateSequence = Globals.IsForDisplayTeeTimesInDateSequence;
                    bool isPlayerContainsInTeeTimesPlayerList = false;

                    // Each player's member fetch and flag update is awaited in turn, so the loop's
                    // time grows with the number of players.
                    foreach (var tm in ViewModel.TeeTimesPlayerList)
                    {
                        isPlayerContainsInTeeTimesPlayerList = false;
                        changeGroups = "";
                        teeTimeGroup = tm.TeeTime;

                        var paramsTourMbr = new GolfGetTourMembersParams
                        {
                            tourGID = tourGID,
                            memberGID = tm.MemberGID,
                            invitedByGID = "",
                            isCheckMbrAssociationWithTourflight = isForDisplayTeeTimesInDateSequence ? true : false,
                            groupNo = "1"
                        };

                        var resultTourMbr = await golfTourService.FetchGolfTourMember(paramsTourMbr);

                        if (resultTourMbr.Code == StatusCodes.Success)
                        {
                            // Read only after a successful fetch for this player; a failed fetch
                            // skips both the comparison and the alert check.
                            tourMemberData = await commonService.GetTourMemberTeeTimesData();

                            // Nulls count as empty strings. For example, a stored "08:00" against
                            // a list value of "08:10" appends "08:00 to 08:10; ".
                            if ((tourMemberData.TeeTime ?? "") != (teeTimeGroup ?? ""))
                                changeGroups += (tourMemberData.TeeTime ?? "") + " to " + teeTimeGroup + "; ";
                            if ((tourMemberData.StartingHole ?? "") != (tm.StartHoleNo ?? ""))
                                changeGroups += (tourMemberData.StartingHole ?? "") + " to " + tm.StartHoleNo + "; ";
                            if ((tourMemberData.TeeTimeGroup ?? "") != (tm.TeeTimeGroup ?? ""))
                                changeGroups += (tourMemberData.TeeTimeGroup ?? "") + " to " + tm.TeeTimeGroup + "; ";

                            // Only the first alert entry with a matching member GID is examined,
                            // and players missing from the alert list are never flagged.
                            foreach (var a in ViewModel.AlertTeeTimesPlayerList)
                            {
                                if (a.MemberGID == tm.MemberGID)
                                {
                                    isPlayerContainsInTeeTimesPlayerList = true;
                                    // The flag is set either when the alert already carries
                                    // UpdFlag '1' or when any of the three fields differ.
                                    if ((a.UpdFlag == '1') || (changeGroups.Length > 0))
                                    {
                                        await commonService.UpdateTeeTimesPlayerUpdFlag(tm.MemberGID);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                    // Reached only when population succeeds.
                    DisplayProgress(false);
                }
            }

        }
        catch (Exception ex)
        {
            await AppMessaging.ShowError("Error :" + ex.Message);
        }
        finally
        {
            AppMessaging.HideProgess();
        }
    }

    /// <summary>
    /// Until the grid raises Loaded, sortHelper stays null, so the header handlers use ?. and do
    /// nothing.
    /// </summary>
    private void MainGrid_Loaded(object sender, EventArgs e)
    {
        if (sender is SfDataGrid grid)
        {
            sortHelper = new GridSortHelper(grid);
        }
    }

    private void OnTimeHeaderClicked(object sender, EventArgs e)
    {
        // Sorts by the TeeTime column, passing a descending direction and column index 0.
        sortHelper?.SortByColumnIndicator("TeeTime",SortDirection.Descending,0);
    }

    private void OnGroupHeaderClicked(object sender, EventArgs e)
    {
        // Same as the time header, but for the TeeTimeGroup column at index 1.
        sortHelper?.SortByColumnIndicator("TeeTimeGroup",SortDirection.Descending,1);
    }
}
