namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodItemsList : ContentPage
    {
        public FoodItemsList()
        {
            // Named XAML controls stay null until this loads the compiled markup.
            InitializeComponent();
        }
    }
}
