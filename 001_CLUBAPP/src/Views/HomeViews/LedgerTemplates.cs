namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// Views shared by the ledger pages that build their UI in code (smart-card ledger, member
/// ledger, all transactions, current usage). The bill popup binds through the page's view model
/// (VoucherNo, TotBillAmount, BillDetails); each page's list runs the view model's
/// ViewBillDetailCommand with the tapped row (ItemTapped), which opens that popup.
/// </summary>
static class LedgerTemplates
{
    public static View BillDetailHeader(Page root)
    {
        var stack = new VerticalStackLayout { Padding = new Thickness(10), Spacing = 4 };
        var voucher = new Label { FontAttributes = FontAttributes.Bold };
        voucher.SetBinding(Label.TextProperty, new Binding("BindingContext.VoucherNo", stringFormat: "Bill No: {0}", source: root));
        stack.Children.Add(voucher);
        var total = new Label();
        total.SetBinding(Label.TextProperty, new Binding("BindingContext.TotBillAmount", stringFormat: "Total: {0}", source: root));
        stack.Children.Add(total);
        return stack;
    }

    public static View BillDetailContent(Page root)
    {
        var list = new VerticalStackLayout { Padding = new Thickness(10), Spacing = 4 };
        list.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("BindingContext.BillDetails", source: root));
        BindableLayout.SetItemTemplate(list, new DataTemplate(() =>
        {
            var row = new Grid
            {
                ColumnSpacing = 8,
                ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) }
            };
            var desc = new Label();
            desc.SetBinding(Label.TextProperty, "DESC");
            var qty = new Label();
            qty.SetBinding(Label.TextProperty, "QTY");
            var amount = new Label();
            amount.SetBinding(Label.TextProperty, "DispAmountString");
            Grid.SetColumn(qty, 1);
            Grid.SetColumn(amount, 2);
            row.Children.Add(desc);
            row.Children.Add(qty);
            row.Children.Add(amount);
            return row;
        }));
        return new ScrollView { Content = list };
    }

    /// <summary>
    /// One ledger line: the row's TransImage, its text and date on the left, its amount on the
    /// right. The paths name the row model's properties.
    /// </summary>
    public static ViewCell LedgerRow(Page root, string textPath, string datePath, string amountPath)
    {
        var grid = new Grid
        {
            Padding = new Thickness(8),
            ColumnSpacing = 8,
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }
        };
        var image = new Image { HeightRequest = 20, WidthRequest = 20, VerticalOptions = LayoutOptions.Center };
        image.SetBinding(Image.SourceProperty, "TransImage");
        grid.Children.Add(image);

        var details = new VerticalStackLayout();
        var text = new Label { FontSize = 13 };
        text.SetBinding(Label.TextProperty, textPath);
        details.Children.Add(text);
        var date = new Label { FontSize = 12 };
        date.SetBinding(Label.TextProperty, datePath);
        details.Children.Add(date);
        Grid.SetColumn(details, 1);
        grid.Children.Add(details);

        var amount = new Label { FontSize = 13, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
        amount.SetBinding(Label.TextProperty, amountPath);
        Grid.SetColumn(amount, 2);
        grid.Children.Add(amount);

        return new ViewCell { View = grid };
    }
}
