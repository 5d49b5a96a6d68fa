namespace CLUBAPP.Views.HomeViews;
public partial class EventView : ContentPage
{
    }
