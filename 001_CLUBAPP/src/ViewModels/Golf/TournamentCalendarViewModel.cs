/*
 * Backs a tournament calendar page where three lazily created commands each take a
 * GolfTournamentDet and act on that one tournament. Register and cancel follow the same path: skip
 * if busy or loading, check the tournament and course ids, ask for confirmation, require internet
 * access, call App.ClubService, and on a "success" key reload that course and start date's
 * tournaments into DateTournaments. The fact-sheet command instead opens a web page for the
 * tournament. IsLoadingItems is the shared flag held around the server calls and cleared in each
 * command's finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CLUBAPP.Models;
using Microsoft.Maui.Controls;
using CLUBAPP.Services;
using Microsoft.Maui.Networking;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;


using Exception = System.Exception;

// All the code in this file is included in all platforms.
namespace CLUBAPP.ViewModels.Golf
{
    /// <summary>
    /// Implements INotifyPropertyChanged itself instead of deriving from a base class; every setter
    /// raises the event with an explicit property name.
    /// </summary>
    public class TournamentCalendarViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Read by every command as a guard before any work starts.
        /// </summary>
        private bool isBusy = false;
        private bool isLoadingItems = false;
        private string courseid;
        private string courseName;

        /// <summary>
        /// TodaysDate holds the construction time; SelectedDate starts at default(DateTime).
        /// </summary>
        private DateTime todaysDate;
        private DateTime selectedDate;
        private string membercode;

        private ObservableCollection<TeeBookingCourseMaster> courseList;
        private ObservableCollection<GolfTournamentDet> dateTournaments;
        private string cardcode;

        /// <summary>
        /// Backing fields for the lazily created commands; each stays null until its getter first
        /// runs.
        /// </summary>
        private Command registerTournamentCommand;
        private Command cancelRegistrationCommand;
        private Command viewFactSheetCommand;
        public TournamentCalendarViewModel()
        {
            TodaysDate = DateTime.Now;
            TodaysDate = DateTime.Now;

            // Member and card codes are read once at construction; MemberCode is the one passed to
            // the service calls.
            MemberCode = UserInfo.GetMcode();
            CardCode = UserInfo.GetCardCode();
            // CourseList starts empty rather than null, while DateTournaments stays null until a
            // register or cancel succeeds.
            CourseList = new ObservableCollection<TeeBookingCourseMaster>();

        }

        /// <summary>
        /// The setter keeps IsNotBusy as the inverse and raises PropertyChanged for both.
        /// </summary>
        public bool IsBusy
        {
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
            get { return isBusy; }
        }

        public bool IsNotBusy
        {
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
            get { return isNotBusy; }
        }
        /// <summary>
        /// Starts true to match isBusy's initial false; field initializers run before the
        /// constructor body even though this one is declared after the property.
        /// </summary>
        private bool isNotBusy = true;
        /// <summary>
        /// Same inverse pairing as IsBusy: setting true sets IsNotLoadingItems to false, and both
        /// raise PropertyChanged.
        /// </summary>
        public bool IsLoadingItems
        {
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");
            }
            get { return isLoadingItems; }
        }

        public bool IsNotLoadingItems
        {
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged("IsNotLoadingItems");
            }
            get { return isNotLoadingItems; }
        }
        private bool isNotLoadingItems = true;
        public DateTime TodaysDate
        {
            set
            {
                todaysDate = value;
                NotifyPropertyChanged("TodaysDate");
            }
            get { return todaysDate; }
        }

        public DateTime SelectedDate
        {
            set
            {
                selectedDate = value;
                NotifyPropertyChanged("SelectedDate");
            }
            get { return selectedDate; }
        }

        /// <summary>
        /// Equal values return early so reassigning the same id raises no notification; string ==
        /// compares ordinally.
        /// </summary>
        public string CourseId
        {
            set
            {
                if (courseid == value)
                {
                    return;
                }
                courseid = value;
                NotifyPropertyChanged("CourseId");
            }
            get { return courseid; }
        }
        public string CourseName
        {
            set
            {
                if (courseName == value)
                    return;
                courseName = value;
                NotifyPropertyChanged("CourseName");
            }
            get { return courseName; }
        }

        public string MemberCode
        {
            set
            {
                membercode = value;
                NotifyPropertyChanged("MemberCode");
            }
            get { return membercode; }
        }

        public string CardCode
        {
            set
            {
                cardcode = value;
                NotifyPropertyChanged("CardCode");
            }
            get { return cardcode; }
        }

        /// <summary>
        /// Compares references, so assigning the same instance is ignored; adds and removes inside
        /// the collection are reported by the ObservableCollection itself, not by this setter.
        /// </summary>
        public ObservableCollection<TeeBookingCourseMaster> CourseList
        {
            set
            {
                if (courseList == value)
                    return;

                courseList = value;

                NotifyPropertyChanged("CourseList");
            }
            get
            {
                return courseList;
            }
        }

        /// <summary>
        /// The commands always assign a new collection, so this setter raises DateTournaments and
        /// bindings switch to the new list.
        /// </summary>
        public ObservableCollection<GolfTournamentDet> DateTournaments
        {
            set
            {
                if (dateTournaments == value)
                    return;

                dateTournaments = value;

                NotifyPropertyChanged("DateTournaments");
            }
            get
            {
                return dateTournaments;
            }
        }

        public Command RegisterTournamentCommand
        {

            // The ??-assignment creates the command on first access and returns that same instance
            // afterwards.
            get { return registerTournamentCommand = registerTournamentCommand ?? new Command(RegigsterTournamentAsync); }
        }

        public Command CancelRegistrationCommand
        {

            get { return cancelRegistrationCommand = cancelRegistrationCommand ?? new Command(CancelRegistrationAsync); }
        }

        public Command ViewFactSheetCommand
        {
            get { return viewFactSheetCommand = viewFactSheetCommand ?? new Command(ViewFactScheetAsync); }
        }

        // this method is used to register the tournament
        private async void RegigsterTournamentAsync(object obj)
        {
            // Both guards return silently; IsLoadingItems stops a second tap from starting another
            // registration while one is in flight.
            if (IsBusy)
            {
                return;
            }

            if (IsLoadingItems)
            {
                return;
            }

            try
            {
                // A parameter that is not a GolfTournamentDet falls through and does nothing
                // except reset IsLoadingItems in finally.
                if (obj is GolfTournamentDet tournamentobj)
                {
                    var tournamentid = tournamentobj.TournamentId;
                    var courseid = tournamentobj.CourseId;
                    // The session type is always sent as an empty string.
                    var sessiontype = "";
                    // Kept so the list can be reloaded for the same date after the change.
                    var StartDate = tournamentobj.StartDateTime;
                    // Both ids must be non-empty; otherwise the user gets an invalid-id alert and
                    // no server call is made.
                    if (!string.IsNullOrEmpty(tournamentid) && !String.IsNullOrEmpty(courseid))
                    {
                        // Confirmation comes before the connectivity check, so declining never
                        // touches the network.
                        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to register for tournament?", "Yes", "No");
                        if (answer == false)
                        {
                            return;
                        }
                        // Connectivity access
                        NetworkAccess accessType = Connectivity.NetworkAccess;
                        // Only NetworkAccess.Internet passes; any other state alerts and returns
                        // before IsLoadingItems is set.
                        if (accessType != NetworkAccess.Internet)
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                            return;
                        }

                        // Set only after confirmation and connectivity pass, so those early
                        // returns leave the flag unchanged; finally clears it either way.
                        IsLoadingItems = true;

                        KeyDescDetails responseinfo = await App.ClubService.TeeTournamentRegistraion(tournamentid, MemberCode, courseid, sessiontype);
                        // A null reply or an empty DataKey is treated as a communication issue.
                        if (responseinfo != null && !string.IsNullOrEmpty(responseinfo.DataKey))
                        {
                            // Exact, case-sensitive comparison: "Success" or " success" takes the
                            // else branch and is shown as a failure.
                            if (responseinfo.DataKey == "success")
                            {
                                await Shell.Current.DisplayAlert(responseinfo.DataKey, responseinfo.DataDet, "OK");

                                // Refetches the tournaments for this course and start date so the
                                // list matches the server, then replaces DateTournaments with a
                                // new collection built from the result.
                                var response = await App.ClubService.GetTournamentByDate(courseid, StartDate, MemberCode);
                                DateTournaments = new ObservableCollection<GolfTournamentDet>(response);

                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(responseinfo.DataKey, responseinfo.DataDet, "OK");
                            }
                            // Each branch returns explicitly, but the finally block still runs and
                            // clears IsLoadingItems.
                            return;
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Communication Issue", "There was some issue while communicating with server!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Invalid Id", "Tournament id is not valid!", "OK");
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from an alert or the reload, produces the same
                // generic connection alert without the exception's details.
                await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns for a declined
                // confirmation or no connection.
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Mirrors RegigsterTournamentAsync step for step; only the confirmation text and the
        /// service call differ.
        /// </summary>
        private async void CancelRegistrationAsync(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            if (IsLoadingItems)
            {
                return;
            }

            try
            {
                if (obj is GolfTournamentDet tournamentobj)
                {
                    string tournamentid = tournamentobj.TournamentId;
                    var courseid = tournamentobj.CourseId;
                    var sessiontype = "";
                    var StartDate = tournamentobj.StartDateTime;
                    if (!string.IsNullOrEmpty(tournamentid) && !String.IsNullOrEmpty(courseid))
                    {
                        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to cancel registration?", "Yes", "No");
                        if (answer == false)
                        {
                            return;
                        }
                        // Connectivity access
                        NetworkAccess accessType = Connectivity.NetworkAccess;
                        if (accessType != NetworkAccess.Internet)
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                            return;
                        }
                        IsLoadingItems = true;

                        // Sends the same tournament, member, course and empty session arguments as
                        // registration.
                        KeyDescDetails responseinfo = await App.ClubService.TeeCancelTournamentRegistraion(tournamentid, MemberCode, courseid, sessiontype);
                        if (responseinfo != null && !string.IsNullOrEmpty(responseinfo.DataKey))
                        {
                            // Same case-sensitive "success" test as registration.
                            if (responseinfo.DataKey == "success")
                            {
                                
                                await Shell.Current.DisplayAlert(responseinfo.DataKey, responseinfo.DataDet, "OK");

                                // Reloads the date's tournaments so the list matches the server
                                // after cancelling.
                                var response = await App.ClubService.GetTournamentByDate(courseid, StartDate, MemberCode);
                                DateTournaments = new ObservableCollection<GolfTournamentDet>(response);

                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(responseinfo.DataKey, responseinfo.DataDet, "OK");
                            }
                            return;
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Communication Issue", "There was some issue while communicating with server!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Invalid Id", "Tournament id is not valid!", "OK");
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Same generic alert for every exception as in registration.
                await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Opens the tournament's details page in the app; unlike the other two commands it asks no
        /// confirmation and makes no service call.
        /// </summary>
        private async void ViewFactScheetAsync(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            if (IsLoadingItems)
            {
                return;
            }

            try
            {
                if (obj is GolfTournamentDet tournamentobj)
                {
                    var tournamentid = tournamentobj.TournamentId;
                    var courseid = tournamentobj.CourseId;
                    var StartDate = tournamentobj.StartDateTime;

                    // Both ids must be non-empty, though only the tournament id is used in the
                    // page address.
                    if (!string.IsNullOrEmpty(tournamentid) && !String.IsNullOrEmpty(courseid))
                    {
                        // Connectivity access
                        NetworkAccess accessType = Connectivity.NetworkAccess;
                        if (accessType != NetworkAccess.Internet)
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                            return;
                        }

                        // Built by concatenation. Example: HostId "H" and tournament id "T12" give
                        // "H/TournamentDetails/details?tid=T12".
                        string pageaccesslink = GlobalSetting.HostId + "/TournamentDetails/details?tid=" + tournamentid;
                        // Pushed onto MainPage's navigation stack rather than shown modally, so it
                        // can be popped back to the calendar.
                        await Application.Current.MainPage.Navigation.PushAsync(new NewWebVeiwPage(pageaccesslink, "Draws & Fact Sheet"));
                        return;

                       
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Invalid Id", "Tournament id is not valid!", "OK");
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while pushing the page gets the generic connection alert.
                await Shell.Current.DisplayAlert("Connection Error!", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Same test the commands do inline: true only for NetworkAccess.Internet.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess accessType = Connectivity.NetworkAccess;
            if (accessType == NetworkAccess.Internet)
                return true;
            else
                return false;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Has no CallerMemberName default, so every caller must pass the property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
