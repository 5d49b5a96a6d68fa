/*
 * Builds the tee-color popup's two parts: a bold centered header and a list of rows from the
 * TeeColors binding, with each tap handed to Set_TeeColor.
 */
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels.Golf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
		private View CreateColorPopupHeader()
		{
			Label header = new Label
			{
				Text = "TEE COLORS",
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Dynamic resources let the header re-color when these resource keys change at
			// runtime.
			header.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
			header.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
			return header;
		}

		private View CreateColorPopupContent()
		{
			var colorListView = new Syncfusion.Maui.ListView.SfListView
			{
				StyleId = "ColorListView",
				SelectionMode = Syncfusion.Maui.ListView.SelectionMode.None,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				ItemSize = 70,
				ItemSpacing = new Thickness(2),
				ItemTemplate = CreateGolferAvatarTemplate()
			};
			// Selection is off, so taps arrive only through ItemTapped and leave no row
			// highlighted.
			colorListView.ItemTapped += Set_TeeColor;
			colorListView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-300");
			// The path resolves against the list's inherited BindingContext.
			colorListView.SetBinding(Syncfusion.Maui.ListView.SfListView.ItemsSourceProperty, "TeeColors");
			return colorListView;
		}
	}
}
