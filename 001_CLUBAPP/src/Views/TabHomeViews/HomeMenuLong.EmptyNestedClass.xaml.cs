/*
 * Declares, inside the partial HomeMenuLong page, a private sealed nested partial class named fx;
 * because it is private, only code within HomeMenuLong can name or create it, and being partial,
 * its members may be spread over several declarations.
 */
using CLUBAPP.Services;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.TabGymViews;
using CLUBAPP.Views.TabNotificacionesViews;
using CLUBAPP.Views.TabProfileViews;
using Newtonsoft.Json.Linq;
using Syncfusion.Licensing;
using CLUBAPP.BDModels;
using Plugin.Firebase.CloudMessaging;
using CLUBAPP.Resources.Localizations;
using CLUBAPP.SocketService;
using CLUBAPP.ChatService.Models;
using System.Text.Json;
using System.Linq.Expressions;
using CLUBAPP.ChatService;
using CLUBAPP.Controls;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using MvvmHelpers.Commands;
using CLUBAPP.ChatService.ViewModels;
using CLUBAPP.ChatService.AppSocketClient;
using Newtonsoft.Json;
using CLUBAPP.MensajesAYM;
using CLUBAPP.Controls.Maths.Engine.Core;
using CLUBAPP.Views.TabSOSViews;
using CLUBAPP.Views.TabGymViews.Monitores;
using CLUBAPP.Extensiones;
using CLUBAPP.Views.Flotantes;
using CLUBAPP.Views.Flotantes.ModalBottomSheets;
using Syncfusion.Maui.TabView;
using CLUBAPP.Views.TabHomeViews.SocialViewsPost;
namespace CLUBAPP.Views.TabHomeViews;
public partial class HomeMenuLong : ContentPage
{
    private sealed partial class fx
    {
        /// <summary>
        /// This constructor runs no code, so a new fx holds only field defaults; marking it public
        /// does not widen access past the private nested class.
        /// </summary>
        public fx()
        {
        }
    }
}
