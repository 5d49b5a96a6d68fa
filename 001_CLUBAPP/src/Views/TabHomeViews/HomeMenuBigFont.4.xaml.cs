using CLUBAPP.Helpers;
using CLUBAPP.Interface;
using CLUBAPP.Models;
using CLUBAPP.ModelViews;
using CLUBAPP.Views.AccountApprovalViews;
using CLUBAPP.Views.ClassFolder;
using CLUBAPP.Views.EditPersonBirthDateViews;
using CLUBAPP.Views.EditPersonCellNumberViews;
using CLUBAPP.Views.EditPersonEmailAddressViews;
using CLUBAPP.Views.EditPersonNameViews;
using CLUBAPP.Views.EditPhotoViews;
using CLUBAPP.Views.EditRelationshipViews;
using CLUBAPP.Views.PersonFolderViews;
using CLUBAPP.Views.ScannerFolder;
using CLUBAPP.Views.SettingsFolder;
using CLUBAPP.Views.ToBeDone;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Popup;


#region ControlsNamespaces>
#endregion

namespace CLUBAPP.Views.TabHomeViews
{
   public partial class HomeMenuBigFont : ContentPage
   {
   }
}
