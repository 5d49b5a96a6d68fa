using CLUBAPP.Models.Golf;
using CLUBAPP.ViewModels.Golf;
using Syncfusion.ListView.XForms;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimeScoreUpload : ContentPage
    {
        public TeeTimeScoreUpload()
        {
            // InitializeComponent builds the page from its XAML and assigns dataGrid, so it must
            // run before dataGrid is used.
            InitializeComponent();
        }                
    }
}
