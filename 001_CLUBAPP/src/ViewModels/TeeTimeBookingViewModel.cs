/*
 * Holds the state for booking a tee time. It has collections for courses, booking dates and
 * starter points, the current date and a course configuration. It also has the same Internet check
 * as the food menu view models. The properties raise change notifications so a bound view can
 * follow them.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using MvvmHelpers;
using System;
using CLUBAPP.Helpers;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    public class TeeTimeBookingViewModel : BaseViewModel
    {
        public ObservableRangeCollection<TeeBookingCourseMaster> CourseList { get; } = new ObservableRangeCollection<TeeBookingCourseMaster>();
        public ObservableRangeCollection<TeeBookingDates> BookingDates { get; } = new ObservableRangeCollection<TeeBookingDates>();
        public ObservableRangeCollection<KeyDescDetails> StarterPoints { get; } = new ObservableRangeCollection<KeyDescDetails>();
        public TeeTimeBookingViewModel()
        {
            Title = "Book Tee-Time";
            // Unlike FoodMenuDate, this keeps the current time of day as well as the date.
            TodaysDate = System.DateTime.Now;
            // CourseDet starts as a new TeeBookingCourseConfig rather than null.
            CourseDet = new TeeBookingCourseConfig();
        }

        public ICommand LoadTeeBookingDetCommand { get; }

        DateTime _TodaysDate;
        public DateTime TodaysDate
        {
            get { return _TodaysDate; }
            set { SetProperty(ref _TodaysDate, value); }
        }
        TeeBookingCourseConfig coursedet;
        public TeeBookingCourseConfig CourseDet
        {
            get { return coursedet; }
            set
            {
                // Assigns and notifies on every set, even when the value is unchanged.
                coursedet = value;
                OnPropertyChanged();
            }
        }

        public bool isConnection()
        {
            // Returns true only for full Internet access.
            var current = Connectivity.NetworkAccess;
            if (current != NetworkAccess.Internet)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
