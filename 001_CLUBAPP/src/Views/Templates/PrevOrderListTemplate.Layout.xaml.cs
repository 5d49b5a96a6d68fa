/*
 * Builds one previous-order row in code, with header, order details, status, Cancel and Details
 * buttons, remarks, and feedback. Bound flags choose between editable and read-only feedback.
 * Buttons get commands from ParentBindingContext and pass the row's order.
 */
using CLUBAPP.Controls;
using CLUBAPP.Converters;
using CLUBAPP.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;

namespace CLUBAPP.Views.Templates {
    public partial class PrevOrderListTemplate : Microsoft.Maui.Controls.Grid {
        
        /// <summary>
        /// Sets Resources before any FindStyle call, so each style key is looked up in the local
        /// dictionary first and then in the application's resources.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("prevOrderListTemplate")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("rating")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("TxtFeedBack")]
        private void InitializeComponent() {
            var converters = new StringToColorConverter();
            var resourceLoader = new ResourceDictionary();
            resourceLoader.MergedDictionaries.Add(new Styles());
            resourceLoader.Add("StringToColorConverter", converters);

            prevOrderListTemplate = this;
            rating = new SfRating();
            TxtFeedBack = new BorderlessEditor();

            INameScope __nameScope = NameScope.GetNameScope(this);
            if (__nameScope == null)
            {
                __nameScope = new NameScope();
            }
            NameScope.SetNameScope(this, __nameScope);
            __nameScope.RegisterName("prevOrderListTemplate", this);
            if (StyleId == null)
            {
                StyleId = "prevOrderListTemplate";
            }
            __nameScope.RegisterName("rating", rating);
            if (rating.StyleId == null)
            {
                rating.StyleId = "rating";
            }
            __nameScope.RegisterName("TxtFeedBack", TxtFeedBack);
            if (TxtFeedBack.StyleId == null)
            {
                TxtFeedBack.StyleId = "TxtFeedBack";
            }

            Resources = resourceLoader;

            Style FindStyle(string key)
            {
                if (Resources.TryGetValue(key, out var value)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
                {
                    return value as Style;
                }
                return null;
            }

            bool isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

            var mainGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            mainGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 0 : 1) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Header: order type, outlet and reference number
            var OrderTypeGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            OrderTypeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            OrderTypeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            OrderTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            OrderTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var lblCommonOrderType = new Label {
                Margin = new Thickness(16, 8, 16, 0), FontFamily = "Montserrat-SemiBold", FontSize = 16, HorizontalOptions = LayoutOptions.CenterAndExpand, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 1,
                Style = FindStyle("CommonLabelStyle")
            };
            lblCommonOrderType.SetBinding(Label.TextProperty, new Binding("OrderType"));
            lblCommonOrderType.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            OrderTypeGrid.Add(lblCommonOrderType, 0, 0);
            Grid.SetColumnSpan(lblCommonOrderType, 2);

            var lblPosDeptName = new Label {
                Margin = new Thickness(16, 8, 0, 4), FontFamily = "Montserrat-SemiBold", FontSize = 14, HorizontalOptions = LayoutOptions.StartAndExpand, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 1,
                Style = FindStyle("CommonLabelStyle")
            };
            lblPosDeptName.SetBinding(Label.TextProperty, new Binding("PosDesc"));
            lblPosDeptName.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            OrderTypeGrid.Add(lblPosDeptName, 0, 1);

            var lblOrderNo = new Label {
                Margin = new Thickness(16, 8, 16, 4), FontFamily = "Montserrat-SemiBold", FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 1,
                Style = FindStyle("CommonLabelStyle")
            };
            lblOrderNo.SetBinding(Label.TextProperty, new Binding("OrderNo", stringFormat: "Ref No. {0}"));
            lblOrderNo.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            OrderTypeGrid.Add(lblOrderNo, 1, 1);

            mainGrid.Add(OrderTypeGrid, 0, 0);
            Grid.SetColumnSpan(OrderTypeGrid, 2);

            var lblOrderDate = new Label {
                Margin = new Thickness(16, 0, 0, 4), FontFamily = "Montserrat-Medium", FontSize = 12, HorizontalOptions = LayoutOptions.Start, LineBreakMode = LineBreakMode.TailTruncation, LineHeight = 1.25, MaxLines = 1,
                Style = FindStyle("CommonLabelStyle")
            };
            lblOrderDate.SetBinding(Label.TextProperty, new Binding("OrderDate"));
            mainGrid.Add(lblOrderDate, 0, 1);

            var lblTableNo = new Label {
                Margin = new Thickness(16, 0, 16, 4), FontFamily = "Montserrat-Medium", FontSize = 12, HorizontalOptions = LayoutOptions.End, LineBreakMode = LineBreakMode.TailTruncation, LineHeight = 1.25, MaxLines = 1,
                Style = FindStyle("CommonLabelStyle")
            };
            lblTableNo.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewTableNo"));
            lblTableNo.SetBinding(Label.TextProperty, new Binding("TableNo", stringFormat: "Table No-{0}"));
            mainGrid.Add(lblTableNo, 1, 1);

            var lblTotalItems = new Label {
                Margin = new Thickness(16, 0, 0, 4), FontFamily = "Montserrat-SemiBold", FontSize = 14, HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("CommonLabelStyle")
            };
            lblTotalItems.SetBinding(Label.TextProperty, new Binding("TotalItems", stringFormat: "Total Items {0}"));
            lblTotalItems.SetDynamicResource(Label.TextColorProperty, "Orange");
            mainGrid.Add(lblTotalItems, 0, 2);

            var stExpectedTime = new StackLayout {
                Spacing = 0, Margin = new Thickness(0), Padding = new Thickness(0), HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stExpectedTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewExpectedTime"));

            var lblExpectedTime = new Label {
                Margin = new Thickness(16, 0, 16, 4), FontFamily = "Montserrat-Medium", FontSize = 12, HorizontalOptions = LayoutOptions.End, VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyle("CommonLabelStyle")
            };
            lblExpectedTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewDeliveryTime"));
            lblExpectedTime.SetBinding(Label.TextProperty, new Binding("ExpectedTime", stringFormat: " {0} min to deliver"));
            lblExpectedTime.SetDynamicResource(Label.TextColorProperty, "Green");
            stExpectedTime.Children.Add(lblExpectedTime);

            var lblPickupTime = new Label {
                Margin = new Thickness(16, 0, 16, 4), FontFamily = "Montserrat-Medium", FontSize = 12, HorizontalOptions = LayoutOptions.End, VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyle("CommonLabelStyle")
            };
            lblPickupTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewPickupTime"));
            lblPickupTime.SetBinding(Label.TextProperty, new Binding("PickupTime", stringFormat: " Pickup time {0}"));
            lblPickupTime.SetDynamicResource(Label.TextColorProperty, "Green");
            stExpectedTime.Children.Add(lblPickupTime);

            mainGrid.Add(stExpectedTime, 1, 2);

            var lblItemDesc = new Label {
                Margin = new Thickness(16, 0, 16, 8), FontFamily = "Montserrat-Medium", FontSize = 11, LineBreakMode = LineBreakMode.TailTruncation, LineHeight = 1.25, MaxLines = 3,
                Style = FindStyle("CommonLabelStyle")
            };
            lblItemDesc.SetBinding(Label.TextProperty, new Binding("ItemDesc"));
            mainGrid.Add(lblItemDesc, 0, 3);
            Grid.SetColumnSpan(lblItemDesc, 2);

            // Status with cancel and details actions
            var gridOrderStatus = new Grid {
                ColumnSpacing = 0, RowSpacing = 0, Margin = new Thickness(16, 0, 16, 0), Padding = new Thickness(0)
            };
            gridOrderStatus.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            gridOrderStatus.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var stackOrderStatus = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal, Spacing = 0, VerticalOptions = LayoutOptions.Start
            };

            var lblStatus = new Label {
                FontFamily = "Montserrat-Medium", FontSize = 14, HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("CommonLabelStyle"),
                Text = "Status",
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center
            };
            stackOrderStatus.Children.Add(lblStatus);

            var stackOrderStatusDBorder = new Border {
                Margin = new Thickness(8, 0), Padding = new Thickness(0), Stroke = Brush.Transparent, HeightRequest = 20, HorizontalOptions = LayoutOptions.Start
            };
            var gridOrderStatusD = new Grid();
            var statusBackground = new BoxView { Opacity = 0.07 };
            statusBackground.SetBinding(VisualElement.BackgroundColorProperty, new Binding("OrderStatus", converter: converters, converterParameter: "0"));
            gridOrderStatusD.Children.Add(statusBackground);

            var lblOrderStatus = new Label {
                Padding = new Thickness(5, 0, 5, 0), FontFamily = "Montserrat-Medium", FontSize = 12, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center
            };
            lblOrderStatus.SetBinding(Label.TextProperty, new Binding("OrderStatus"));
            lblOrderStatus.SetBinding(Label.TextColorProperty, new Binding("OrderStatus", converter: converters, converterParameter: "0"));
            gridOrderStatusD.Children.Add(lblOrderStatus);
            stackOrderStatusDBorder.Content = gridOrderStatusD;
            stackOrderStatus.Children.Add(stackOrderStatusDBorder);
            gridOrderStatus.Add(stackOrderStatus, 0, 0);

            var stackOrderCancel = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal, Spacing = 0, VerticalOptions = LayoutOptions.Start
            };

            var cancelButton = new SfButton {
                Margin = isPhone ? new Thickness(24, 0, 0, 0) : new Thickness(16, 0, 16, 0),
                CornerRadius = new CornerRadius(4),
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindStyle("SfButtonStyle"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "Montserrat-SemiBold",
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Cancel"
            };
            cancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Cancelable"));
            cancelButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
            cancelButton.SetBinding(SfButton.CommandProperty, new Binding("ParentBindingContext.CancelOrderCommand", source: this));
            cancelButton.SetDynamicResource(SfButton.TextColorProperty, "Red");
            stackOrderCancel.Children.Add(cancelButton);

            var detailsButton = new SfButton {
                CornerRadius = new CornerRadius(4),
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindStyle("SfButtonStyle"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 92,
                FontFamily = "Montserrat-SemiBold",
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Details"
            };
            detailsButton.SetValue(RTLHelper.MarginProperty, isPhone ? new Thickness(24, 0, 0, 0) : new Thickness(16, 0, 16, 0));
            detailsButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
            detailsButton.SetBinding(SfButton.CommandProperty, new Binding("ParentBindingContext.DetailsCommand", source: this));
            detailsButton.SetDynamicResource(SfButton.TextColorProperty, "HyperLink");
            stackOrderCancel.Children.Add(detailsButton);

            gridOrderStatus.Add(stackOrderCancel, 1, 0);
            mainGrid.Add(gridOrderStatus, 0, 4);
            Grid.SetColumnSpan(gridOrderStatus, 2);

            var lblCancelReason = new Label {
                Margin = new Thickness(16, 0, 16, 16), FontFamily = "Montserrat-Medium", FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation, LineHeight = 1.5, MaxLines = 2,
                Style = FindStyle("CommonLabelStyle")
            };
            lblCancelReason.SetBinding(Label.TextProperty, new Binding("Reason", stringFormat: "Remarks: {0}"));
            mainGrid.Add(lblCancelReason, 0, 5);
            Grid.SetColumnSpan(lblCancelReason, 2);

            // Feedback section
            var stackFeedBack = new StackLayout { Spacing = 0 };
            stackFeedBack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewFeedback"));

            // Feedback entry, shown until feedback has been sent
            var gridFeedBack = new Grid {
                RowSpacing = 0, ColumnSpacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center
            };
            gridFeedBack.SetBinding(VisualElement.IsVisibleProperty, new Binding("SendFeedback"));
            gridFeedBack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            gridFeedBack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            gridFeedBack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFeedBack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFeedBack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var feedBackHeader = new StackLayout {
                Padding = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var lblFeedBackHeader = new Label { Text = "Feedback" };
            lblFeedBackHeader.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            lblFeedBackHeader.SetDynamicResource(VisualElement.StyleProperty, "FeedbackItemStyle");
            feedBackHeader.Children.Add(lblFeedBackHeader);
            gridFeedBack.Add(feedBackHeader, 0, 0);

            var stFeedBackRating = new StackLayout {
                Padding = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand
            };
            var ratingEntry = new SfRating {
                ItemCount = 5, Precision = Precision.Standard, ItemSize = 25, ItemSpacing = 3, HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            ratingEntry.SetBinding(SfRating.ValueProperty, new Binding("FEEDBACKRATING"));
            var ratingEntrySettings = new RatingSettings {
                RatedFill = Brush.Gold, RatedStrokeThickness = 2, UnratedStrokeThickness = 1
            };
            ratingEntrySettings.SetDynamicResource(RatingSettings.UnratedFillProperty, "Gray-White");
            ratingEntry.RatingSettings = ratingEntrySettings;
            stFeedBackRating.Children.Add(ratingEntry);
            gridFeedBack.Add(stFeedBackRating, 1, 0);

            var gridFeedBackText = new StackLayout {
                Padding = new Thickness(16, 8), HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var feedbackBorder = new Border {
                Stroke = Brush.Black, StrokeThickness = 2, StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
            };
            var feedbackEditor = new BorderlessEditor {
                HeightRequest = 80, Placeholder = "Text here...", MaxLength = 200
            };
            feedbackEditor.SetBinding(Editor.TextProperty, new Binding("FEEDBACKTEXT"));
            feedbackEditor.SetDynamicResource(VisualElement.StyleProperty, "BorderLessEditorStyle");
            feedbackEditor.SetDynamicResource(Editor.PlaceholderColorProperty, "PrimaryGrey");
            feedbackEditor.SetDynamicResource(Editor.TextColorProperty, "Gray-700");
            feedbackBorder.Content = feedbackEditor;
            gridFeedBackText.Children.Add(feedbackBorder);
            gridFeedBack.Add(gridFeedBackText, 0, 1);
            Grid.SetColumnSpan(gridFeedBackText, 2);

            var sendFeedbackButton = new SfButton {
                CornerRadius = new CornerRadius(4),
                HeightRequest = 32,
                Margin = new Thickness(0, 0, 16, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindStyle("SfButtonStyle"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150,
                FontFamily = "Montserrat-SemiBold",
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Send Feedback"
            };
            sendFeedbackButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
            sendFeedbackButton.SetBinding(SfButton.CommandProperty, new Binding("ParentBindingContext.SendFeedbackCommand", source: this));
            sendFeedbackButton.SetDynamicResource(SfButton.TextColorProperty, "HyperLink");
            gridFeedBack.Add(sendFeedbackButton, 0, 2);
            Grid.SetColumnSpan(sendFeedbackButton, 2);

            stackFeedBack.Children.Add(gridFeedBack);

            // Feedback already sent, read only
            var gridFeedBackSent = new Grid {
                RowSpacing = 0, ColumnSpacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center
            };
            gridFeedBackSent.SetBinding(VisualElement.IsVisibleProperty, new Binding("FeedbackSent"));
            gridFeedBackSent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            gridFeedBackSent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            gridFeedBackSent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFeedBackSent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var feedBackTextHeader = new StackLayout {
                Padding = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var lblFeedBackTextHeader = new Label { Text = "Feedback" };
            lblFeedBackTextHeader.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            lblFeedBackTextHeader.SetDynamicResource(VisualElement.StyleProperty, "FeedbackItemStyle");
            feedBackTextHeader.Children.Add(lblFeedBackTextHeader);
            gridFeedBackSent.Add(feedBackTextHeader, 0, 0);

            var stFeedBackTextRating = new StackLayout {
                Padding = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand
            };
            rating.ItemCount = 5;
            rating.SetBinding(SfRating.ValueProperty, new Binding("FEEDBACKRATING", BindingMode.TwoWay));
            rating.Precision = Precision.Standard;
            rating.ItemSize = 25;
            rating.ItemSpacing = 3;
            rating.IsEnabled = false;
            rating.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var ratingSettings = new RatingSettings {
                RatedFill = Brush.Gold, RatedStrokeThickness = 2, UnratedStrokeThickness = 1
            };
            ratingSettings.SetDynamicResource(RatingSettings.UnratedFillProperty, "Gray-White");
            rating.RatingSettings = ratingSettings;
            stFeedBackTextRating.Children.Add(rating);
            gridFeedBackSent.Add(stFeedBackTextRating, 1, 0);

            var gridFeedbackDescription = new StackLayout {
                Padding = new Thickness(16, 8), HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var feedbackDescriptionBorder = new Border {
                Stroke = Brush.Black, StrokeThickness = 2, StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
            };
            TxtFeedBack.SetBinding(Editor.TextProperty, new Binding("FEEDBACKTEXT", BindingMode.TwoWay));
            TxtFeedBack.HeightRequest = 80;
            TxtFeedBack.Placeholder = "Text here...";
            TxtFeedBack.SetDynamicResource(VisualElement.StyleProperty, "BorderLessEditorStyle");
            TxtFeedBack.SetDynamicResource(Editor.PlaceholderColorProperty, "PrimaryGrey");
            TxtFeedBack.MaxLength = 200;
            TxtFeedBack.SetDynamicResource(Editor.TextColorProperty, "Gray-700");
            TxtFeedBack.IsEnabled = false;
            feedbackDescriptionBorder.Content = TxtFeedBack;
            gridFeedbackDescription.Children.Add(feedbackDescriptionBorder);
            gridFeedBackSent.Add(gridFeedbackDescription, 0, 1);
            Grid.SetColumnSpan(gridFeedbackDescription, 2);

            stackFeedBack.Children.Add(gridFeedBackSent);

            mainGrid.Add(stackFeedBack, 0, 6);
            Grid.SetColumnSpan(stackFeedBack, 2);

            Children.Add(mainGrid);
        }
    }
}
