using SelraNo.Core.Enums.General;
using SelraNo.Core.Shared.Dbi.Controls.Cust;
using SelraNo.Core.Shared.Dbi.Controls.Golf;
using SelraNo.Core.Shared.Dbi.Controls.User;
using SelraNo.Core.Shared.Enums.General;
using SelraNo.Core.Shared.Extensions;
using SelraNo.Core.Views;
using SelraNo.Mapp.Folder;
using SelraNo.Mapp.Folder.Controls.Cust;
using SelraNo.Mapp.Folder.Controls.Golf;
using SelraNo.Mapp.Folder.Main;
using SelraNo.Mapp.Folder.VMods.Base.Main;
using CLUBAPP.AppInit;
using CLUBAPP.Utils;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Xaml;
using MvvmHelpers.Touch;
using Newtonsoft.Json.Linq;
using Syncfusion.Maui.Core.Carousel;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
}
