/*
 * Holds one shared SportsBookingViewModel, created once and exposed through a static read-only
 * property.
 */
namespace CLUBAPP.ViewModels.SportsBooking
{
    public static class SportsBookingBaseModel
    {
        public static SportsBookingViewModel SportsBookinMainViewModel { get; } = new SportsBookingViewModel();
    }
}
