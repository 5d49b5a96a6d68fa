/*
 * Ties a tournament calendar page to its view model. On attach it loads the course list, picks the
 * first course, marks each of that course's scheduled tournaments as a red inline event on the
 * page's calendar, and fills the view model's tournament list for today. Each later date selection
 * fetches that course's tournaments for the chosen date. Attaching needs the page's binding
 * context to be a TournamentCalendarViewModel and the page to contain a calendar named "calendar".
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CLUBAPP.Models;
using CLUBAPP.ViewModels.Golf;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Essentials;
using FormsToolkit;

namespace CLUBAPP.Behaviours
{
    public class TournamentCalendarBehavior : Behavior<ContentPage>
    {
        /// <summary>
        /// Holds the tournament schedule fetched for the selected course; it is read only while
        /// building the inline events.
        /// </summary>
        ObservableCollection<GolfTournamentSchedule> calendarModels;
        TournamentCalendarViewModel viewModel;
        SfCalendar calendar;
        /// <summary>
        /// FillCalendarEvents adds to this collection without clearing it, and then sets it as the
        /// calendar's data source.
        /// </summary>
        public CalendarEventCollection CalendarInlineEvents { get; set; } = new CalendarEventCollection();

        protected override void OnAttachedTo(ContentPage bindable)
        {
            base.OnAttachedTo(bindable);
            viewModel = bindable.BindingContext as TournamentCalendarViewModel;
            // The lookup uses the calendar's x:Name, so renaming it in the page makes the next
            // line throw.
            calendar = bindable.FindByName<SfCalendar>("calendar");
            calendar.SelectionChanged += Calendar_SelectionChangedAsync;
            // The returned task is not awaited, so attaching finishes while courses and dates are
            // still loading.
            FillCalendarEvents();
        }

        private async void Calendar_SelectionChangedAsync(object sender, SelectionChangedEventArgs e)
        {
            if (!isConnection())
            {
                MessagingService.Current.SendMessage<MessagingServiceAlert>("message", new MessagingServiceAlert
                {
                    Title = "Alert",
                    Message = "Please check Internet connection!",
                    Cancel = "OK"
                });
                // Replacing the list with an empty one stops the previous date's tournaments from
                // showing while offline.
                viewModel.DateTournaments = new ObservableCollection<GolfTournamentDet>();
                return;
            }
            // Uses the course id chosen in FillCalendarEvents and sends the selected date in its
            // default string form.
            viewModel.DateTournaments = new ObservableCollection<GolfTournamentDet>(await App.ClubService.GetTournamentByDate(viewModel.CourseId, calendar.SelectedDate.ToString(), viewModel.MemberCode));
        }

        public async Task FillCalendarEvents()
        {
            if (!isConnection())
            {
                MessagingService.Current.SendMessage<MessagingServiceAlert>("message", new MessagingServiceAlert
                {
                    Title = "Alert",
                    Message = "Please check Internet connection!",
                    Cancel = "OK"
                });
            }
            viewModel.CourseList = new ObservableCollection<TeeBookingCourseMaster>(await App.ClubService.GetCourseList());
            if (viewModel.CourseList != null && viewModel.CourseList.Count > 0)
            {
                // The first returned course becomes the course for all date queries.
                viewModel.CourseId = viewModel.CourseList[0].CourseId;
                viewModel.CourseName = viewModel.CourseList[0].CourseName;
                calendarModels = new ObservableCollection<GolfTournamentSchedule>(await App.ClubService.GetTournamentDates(viewModel.CourseId));
                foreach (var item in calendarModels)
                {
                    CalendarInlineEvent calendarInlineEvent = new CalendarInlineEvent();
                    // Convert.ToDateTime throws FormatException for text it cannot parse with the
                    // current culture.
                    calendarInlineEvent.StartTime = Convert.ToDateTime(item.StartDateTime);
                    calendarInlineEvent.EndTime = Convert.ToDateTime(item.EndDateTime);
                    calendarInlineEvent.Subject = item.TournamentDesc;
                    calendarInlineEvent.Color = Color.Red;
                    CalendarInlineEvents.Add(calendarInlineEvent);
                }
                // Shows today's tournaments first, before the user selects any date.
                viewModel.DateTournaments = new ObservableCollection<GolfTournamentDet>(await App.ClubService.GetTournamentByDate(viewModel.CourseId, viewModel.TodaysDate.ToString(), viewModel.MemberCode));
            }
            else
            {
                MessagingService.Current.SendMessage<MessagingServiceAlert>("message", new MessagingServiceAlert
                {
                    Title = "Alert",
                    Message = "Server is not reachable this time, Please try later!",
                    Cancel = "OK"
                });
            }
            // Every branch reaches this assignment, so the calendar is bound even when no course
            // was returned.
            calendar.DataSource = CalendarInlineEvents;
        }

        public bool isConnection()
        {
            var current = Connectivity.NetworkAccess;
            // Only full internet access counts as connected; local or constrained access is
            // treated as offline.
            if (current != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
    }
}
