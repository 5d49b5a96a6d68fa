/*
 * Lets this page be created without arguments, loading its XAML-defined layout.
 */
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        public TeeTimeScoreUpload()
        {
            InitializeComponent();
        }                
    }
}
