// Stands in for Syncfusion.Maui.DataGrid.SfDataGrid and DataGridTextColumn (a table of items).
// Shows a header row with each column's HeaderTemplate (else its HeaderText), then one row per item of
// ItemsSource with, in each column, the item's member named by MappingName. Rows follow the collection's
// changes. With AllowEditing, the cells of columns that allow editing are entries bound two-way to the
// member (AutomationId = MappingName); the first change or focus of a cell begins its edit. A tap on another
// cell raises CellTapped and, unless SelectionMode is None, selects its row. Each row is styled by
// QueryRowStyle (the Xamarin grid's event, kept for its callers), a selected one by SelectionController.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.DataGrid
{
    public enum ColumnWidthMode { None, Auto, Fill }

    public enum AutoGenerateColumnsMode { None, Reset, ResetAll, RetainOld }

    public enum DataGridSelectionMode { None, Single, SingleDeselect, Multiple }

    public enum GridLineType { None, Horizontal, Vertical, Both }

    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfDataGrid), null,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).OnItemsSourceChanged(o, n));

        /// <summary>
        /// RowHeight and ColumnWidthMode are ignored in this stub. Rows take their cells' height,
        /// and every column gets an equal star width (see CreateRow).
        /// </summary>
        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(double), typeof(SfDataGrid), 48d);

        public static readonly BindableProperty ColumnWidthModeProperty =
            BindableProperty.Create(nameof(ColumnWidthMode), typeof(ColumnWidthMode), typeof(SfDataGrid), ColumnWidthMode.None);

        /// <summary>
        /// AutoGenerateColumnsMode is stored here but never read, so only Columns added by hand are
        /// shown. Syncfusion's SfDataGrid, in the default Reset mode, makes columns from the items'
        /// properties.
        /// </summary>
        public static readonly BindableProperty AutoGenerateColumnsModeProperty =
            BindableProperty.Create(nameof(AutoGenerateColumnsMode), typeof(AutoGenerateColumnsMode), typeof(SfDataGrid), AutoGenerateColumnsMode.Reset);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(DataGridSelectionMode), typeof(SfDataGrid), DataGridSelectionMode.None,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).BuildTable());

        public static readonly BindableProperty AllowEditingProperty =
            BindableProperty.Create(nameof(AllowEditing), typeof(bool), typeof(SfDataGrid), false,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).BuildTable());

        readonly VerticalStackLayout table = new VerticalStackLayout();
        readonly RowGenerator rowGenerator = new RowGenerator();
        readonly HashSet<object> selected = new HashSet<object>();
        EventHandler<DataGridCellTappedEventArgs> cellTapped;
        Entry editing;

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
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public DataGridSelectionController SelectionController { get; set; }

        /// <summary>The records shown, in order.</summary>
        public IEnumerable View => ItemsSource as IEnumerable ?? Array.Empty<object>();

        /// <summary>A tap on a record's cell. The cells take taps once someone listens (or rows can be selected).</summary>
        public event EventHandler<DataGridCellTappedEventArgs> CellTapped
        {
            add { cellTapped += value; BuildTable(); }
            remove { cellTapped -= value; BuildTable(); }
        }

        public event EventHandler<DataGridCurrentCellBeginEditEventArgs> CurrentCellBeginEdit;
        public event EventHandler<QueryRowStyleEventArgs> QueryRowStyle;

        /// <summary>The record rows shown, each able to restyle itself.</summary>
        public RowGenerator GetRowGenerator() => rowGenerator;

        /// <summary>Ends the edit of the current cell; its value is already in the record (two-way binding).</summary>
        public void EndEdit() => editing = null;

        void OnItemsSourceChanged(object oldItems, object newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotify)
                oldNotify.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newNotify)
                newNotify.CollectionChanged += OnCollectionChanged;
            selected.Clear();
            BuildTable();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildTable();

        void BuildTable()
        {
            editing = null;
            table.Children.Clear();
            rowGenerator.Items.Clear();
            table.Children.Add(CreateRow(column => CreateHeader(column)));
            if (ItemsSource is IEnumerable items)
            {
                foreach (var item in items)
                {
                    var index = rowGenerator.Items.Count + 1;       // the header is row 0
                    var row = CreateRow(column => CreateCell(column, index, item));
                    row.BindingContext = item;
                    table.Children.Add(row);
                    var dataRow = new DataRowBase(this, row, index, item);
                    rowGenerator.Items.Add(dataRow);
                    dataRow.UpdateRow();
                }
            }
        }

        static View CreateHeader(DataGridColumn column)
        {
            var content = column.HeaderTemplate?.CreateContent();
            return (content as ViewCell)?.View ?? content as View
                ?? new Label { Text = column.HeaderText, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = column.CellTextAlignment, Padding = column.CellPadding };
        }

        View CreateCell(DataGridColumn column, int rowIndex, object item)
        {
            var index = new RowColumnIndex(rowIndex, Columns.IndexOf(column));
            // Editable cells here are entries that are always shown, whereas Syncfusion's grid
            // shows an editor only once a cell is tapped for editing. These entries get no tap
            // recognizer, so tapping one neither raises CellTapped nor selects its row, unlike in
            // Syncfusion's grid.
            if (AllowEditing && column.AllowEditing && !string.IsNullOrEmpty(column.MappingName))
            {
                var entry = new Entry { AutomationId = column.MappingName, HorizontalTextAlignment = column.CellTextAlignment, BindingContext = item };
                entry.SetBinding(Entry.TextProperty, new Binding(column.MappingName, BindingMode.TwoWay));
                entry.Focused += (s, e) => BeginEdit(entry, index, column);
                entry.TextChanged += (s, e) => BeginEdit(entry, index, column);
                return entry;
            }
            var cell = new Label { HorizontalTextAlignment = column.CellTextAlignment, Padding = column.CellPadding };
            if (!string.IsNullOrEmpty(column.MappingName))
                cell.SetBinding(Label.TextProperty, new Binding(column.MappingName));
            if (cellTapped != null || SelectionMode != DataGridSelectionMode.None)
                cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Tap(index, item)) });
            return cell;
        }

        void BeginEdit(Entry entry, RowColumnIndex index, DataGridColumn column)
        {
            if (editing == entry)
                return;
            editing = entry;
            CurrentCellBeginEdit?.Invoke(this, new DataGridCurrentCellBeginEditEventArgs(index, column));
        }

        void Tap(RowColumnIndex index, object item)
        {
            if (SelectionMode != DataGridSelectionMode.None)
            {
                // A second tap on a selected row deselects it in every mode, Single included. In
                // Syncfusion's grid, Single mode keeps the row selected, and only SingleDeselect
                // and Multiple let a tap clear it.
                if (!selected.Remove(item))
                {
                    if (SelectionMode != DataGridSelectionMode.Multiple)
                        selected.Clear();
                    selected.Add(item);
                }
                foreach (var row in rowGenerator.Items)
                    row.UpdateRow();
            }
            cellTapped?.Invoke(this, new DataGridCellTappedEventArgs(index, item));
        }

        /// <summary>Colours a row: the selection colour if selected, else QueryRowStyle's style if handled.</summary>
        internal void StyleRow(DataRowBase row)
        {
            var args = new QueryRowStyleEventArgs(row.RowIndex, row.RowData);
            QueryRowStyle?.Invoke(this, args);
            var background = args.Handled ? args.Style.BackgroundColor : null;
            var foreground = args.Handled ? args.Style.ForegroundColor : null;
            if (selected.Contains(row.RowData) && SelectionController != null)
                background = SelectionController.GetSelectionColor(row.RowIndex, row.RowData);
            row.View.BackgroundColor = background;
            foreach (var cell in row.View.Children)
            {
                if (cell is Label label) label.TextColor = foreground;
                else if (cell is InputView input) input.TextColor = foreground;
            }
        }

        Grid CreateRow(Func<DataGridColumn, View> createCell)
        {
            var row = new Grid();
            for (int i = 0; i < Columns.Count; i++)
            {
                row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                var cell = createCell(Columns[i]);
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
        public DataTemplate HeaderTemplate { get; set; }

        /// <summary>Whether the column's cells can be edited when the grid allows editing.</summary>
        public bool AllowEditing { get; set; } = true;
    }

    public class DataGridTextColumn : DataGridColumn
    {
    }

    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex) { RowIndex = rowIndex; ColumnIndex = columnIndex; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    public class DataGridCellTappedEventArgs : EventArgs
    {
        public DataGridCellTappedEventArgs(RowColumnIndex rowColumnIndex, object rowData) { RowColumnIndex = rowColumnIndex; RowData = rowData; }
        public RowColumnIndex RowColumnIndex { get; }
        public object RowData { get; }
    }

    public class DataGridCurrentCellBeginEditEventArgs : EventArgs
    {
        public DataGridCurrentCellBeginEditEventArgs(RowColumnIndex rowColumnIndex, DataGridColumn column) { RowColumnIndex = rowColumnIndex; Column = column; }
        public RowColumnIndex RowColumnIndex { get; }
        public DataGridColumn Column { get; }
    }

    /// <summary>Asks for a record row's colours; set Handled for the grid to use them.</summary>
    public class QueryRowStyleEventArgs : EventArgs
    {
        public QueryRowStyleEventArgs(int rowIndex, object rowData) { RowIndex = rowIndex; RowData = rowData; }
        public int RowIndex { get; }
        public object RowData { get; }
        public DataGridStyle Style { get; } = new DataGridStyle();
        public bool Handled { get; set; }
    }

    public class DataGridStyle
    {
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }
    }

    /// <summary>Row selection; GetSelectionColor gives a selected row's background.</summary>
    public class DataGridRowSelectionController : DataGridSelectionController
    {
        public DataGridRowSelectionController(SfDataGrid dataGrid) : base(dataGrid) { }
    }

    public abstract class DataGridSelectionController
    {
        protected DataGridSelectionController(SfDataGrid dataGrid) => DataGrid = dataGrid;

        public SfDataGrid DataGrid { get; }

        public virtual Color GetSelectionColor(int rowIndex, object rowData) => Colors.LightGray;
    }

    public class RowGenerator
    {
        public List<DataRowBase> Items { get; } = new List<DataRowBase>();
    }

    /// <summary>One record row on screen.</summary>
    public class DataRowBase
    {
        readonly SfDataGrid dataGrid;

        internal DataRowBase(SfDataGrid dataGrid, Grid view, int rowIndex, object rowData)
        {
            this.dataGrid = dataGrid;
            View = view;
            RowIndex = rowIndex;
            RowData = rowData;
        }

        internal Grid View { get; }
        public int RowIndex { get; }
        public object RowData { get; }

        /// <summary>Styles the row again (after its record changed).</summary>
        public void UpdateRow() => dataGrid.StyleRow(this);
    }
}
