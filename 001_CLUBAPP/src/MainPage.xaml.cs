/*
 * Page code-behind whose constructor only builds the controls declared in its XAML.
 */
namespace CLUBAPP
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
