// Stands in for Syncfusion.Maui.DataGrid.SfDataGrid and DataGridTextColumn (a table of items).
// Shows a header row with each column's HeaderText, then one row per item of ItemsSource with, in
// each column, the item's member named by MappingName. Rows follow the collection's changes.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.DataGrid
{
    public enum ColumnWidthMode { None, Auto, Fill }

    public enum AutoGenerateColumnsMode { None, Reset, ResetAll, RetainOld }

    public enum DataGridSelectionMode { None, Single, SingleDeselect, Multiple }

    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfDataGrid), null,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(double), typeof(SfDataGrid), 48d);

        public static readonly BindableProperty ColumnWidthModeProperty =
            BindableProperty.Create(nameof(ColumnWidthMode), typeof(ColumnWidthMode), typeof(SfDataGrid), ColumnWidthMode.None);

        public static readonly BindableProperty AutoGenerateColumnsModeProperty =
            BindableProperty.Create(nameof(AutoGenerateColumnsMode), typeof(AutoGenerateColumnsMode), typeof(SfDataGrid), AutoGenerateColumnsMode.Reset);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(DataGridSelectionMode), typeof(SfDataGrid), DataGridSelectionMode.None);

        readonly VerticalStackLayout table = new VerticalStackLayout();

        public SfDataGrid()
        {
            Columns.CollectionChanged += (s, e) => BuildTable();
            Content = table;
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ObservableCollection<DataGridColumn> Columns { get; } = new ObservableCollection<DataGridColumn>();
        public double RowHeight { get => (double)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public ColumnWidthMode ColumnWidthMode { get => (ColumnWidthMode)GetValue(ColumnWidthModeProperty); set => SetValue(ColumnWidthModeProperty, value); }
        public AutoGenerateColumnsMode AutoGenerateColumnsMode { get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsModeProperty); set => SetValue(AutoGenerateColumnsModeProperty, value); }
        public DataGridSelectionMode SelectionMode { get => (DataGridSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

        /// <summary>Commits the cell being edited; the cells here are not editable, so none is pending.</summary>
        public void EndEdit() { }

        void OnItemsSourceChanged(object oldItems, object newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotify)
                oldNotify.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newNotify)
                newNotify.CollectionChanged += OnCollectionChanged;
            BuildTable();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildTable();

        void BuildTable()
        {
            table.Children.Clear();
            table.Children.Add(CreateRow(column => new Label { Text = column.HeaderText, FontAttributes = FontAttributes.Bold }));
            if (ItemsSource is IEnumerable items)
            {
                foreach (var item in items)
                {
                    var row = CreateRow(column =>
                    {
                        var cell = new Label();
                        if (!string.IsNullOrEmpty(column.MappingName))
                            cell.SetBinding(Label.TextProperty, new Binding(column.MappingName));
                        return cell;
                    });
                    row.BindingContext = item;
                    table.Children.Add(row);
                }
            }
        }

        Grid CreateRow(Func<DataGridColumn, Label> createCell)
        {
            var row = new Grid();
            for (int i = 0; i < Columns.Count; i++)
            {
                row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                var cell = createCell(Columns[i]);
                cell.HorizontalTextAlignment = Columns[i].CellTextAlignment;
                cell.Padding = Columns[i].CellPadding;
                Grid.SetColumn(cell, i);
                row.Children.Add(cell);
            }
            return row;
        }
    }

    public class DataGridColumn : BindableObject
    {
        public string HeaderText { get; set; }
        public string MappingName { get; set; }
        public Thickness CellPadding { get; set; }
        public TextAlignment CellTextAlignment { get; set; } = TextAlignment.Start;
    }

    public class DataGridTextColumn : DataGridColumn
    {
    }
}
