using CLUBAPP.Services;
using ClubApp.Application.Features.OtherItemOrder.Queries.Addresses;
using static ClubApp.Application.Features.OtherItemOrder.Queries.Addresses.GetDeliveryAddressListQuery;
using static ClubApp.Application.Features.OtherItemOrder.Queries.GetDeliveryCartOrdersByUserIdQuery;
using static ClubApp.Application.Features.OtherItemOrder.Queries.GetStoreAvailableDatesQuery;
using static ClubApp.Application.Features.OtherItemOrder.Queries.GetStoreTimesByDateQuery;
using static ClubApp.Application.Features.OtherItemOrder.Command.PlaceOtherItemOrderCommand;
using CLUBAPP.ViewModels.FoodOrder;
using static CLUBAPP.ViewModels.FoodOrder.DelAdrBottomSheetViewModel;
using System.ComponentModel.Design;
using View = Microsoft.Maui.Controls.View;
using Plugin.Firebase.CloudMessaging.EventArgs;
using Plugin.Firebase.CloudMessaging;
using CLUBAPP.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using ClubApp.Application.Features.OtherItemOrder.Messages;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.Buttons;
using CLUBAPP.Controls;

namespace CLUBAPP.Views.FoodOrder;

public partial class DeliveryAddressList : ContentPage
{
	public DeliveryAddressList()
	{
		InitializeComponent();
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior
		{
			IsVisible = false, // Hides the default back button
		});
    }

	/// <summary>
	/// Builds a title bar with a back button stacked above the page content; Spacing 0 keeps them
	/// flush.
	/// </summary>
	private ControlTemplate CreateTitleTemplate()
	{
		return new ControlTemplate(() =>
		{
			var titleLayout = new StackLayout
			{
				StyleId = "titleLayout",
				Spacing = 0
			};

			var titleView = new TitleView();
			titleView.SetValue(TitleView.TitleProperty, "Select Address");

			var backButton = new SfButton
			{
				StyleId = "backButton"
			};
			// The binding source is the page, so the command comes from the page's BindingContext
			// and follows it when that context changes.
			backButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: this));
			// The command receives the button itself as its parameter.
			backButton.CommandParameter = backButton;

			object iconButtonStyle = null;
			// Page resources win over application resources; if neither defines the style, the
			// button keeps its default look.
			if (Resources.TryGetValue("IconButtonStyle", out iconButtonStyle)
				|| Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue("IconButtonStyle", out iconButtonStyle) == true)
			{
				backButton.Style = iconButtonStyle as Style;
			}

			backButton.SetDynamicResource(SfButton.TextProperty, "Back");

			titleView.SetValue(TitleView.LeadingViewProperty, backButton);

			titleLayout.Children.Add(titleView);
			// The page's own content is placed here, below the title bar.
			titleLayout.Children.Add(new ContentPresenter());

			return titleLayout;
		});
	}
}
