using System.Net.Http;
using CLUBAPP.BusinessLogic;
using CLUBAPP.Common;
using CLUBAPP.Common.Constants;
using CLUBAPP.Controls;
using CLUBAPP.CustomMessages;
using CLUBAPP.Extensions;
using CLUBAPP.Interfaces.Controls;
using CLUBAPP.Messages;
using CLUBAPP.Models;
using CLUBAPP.Platforms.Utils;
using CLUBAPP.ViewModels;
using CLUBAPPAPI;
using CLUBAPPAPI.DataModel.Calendar;
using CLUBAPPAPI.DataModel.Golf;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Views;
using MvvmHelpers;
using Newtonsoft.Json;
using NLog;
using NodaTime;
using Syncfusion.Maui.Expander;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using SD.Widgets;
using Font = Microsoft.Maui.Font;
using FormsApi = CLUBAPP.Api;
using CLUBAPP.Views.Golf;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
}
