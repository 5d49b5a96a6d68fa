// Stands in for Syncfusion.Maui.DataGridExport's PDF export (namespace Syncfusion.Maui.DataGrid.Exporting):
// DataGridPdfExportingController.ExportToPdfGrid turns the grid's columns (less the excluded ones) and
// records into a PdfGrid of the Syncfusion.Pdf stand-in: a header row of the columns' HeaderText, then a row
// per record of its members' values; CellExporting lets the caller style each cell as it is made. With a
// GridLineType other than None the cells are drawn with black lines.
using System.Collections;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;

namespace Syncfusion.Maui.DataGrid.Exporting
{
    public enum DataGridExportRowType { HeaderRow, RecordRow }

    public enum DataGridExportCellType { HeaderCell, RecordCell }

    public class DataGridPdfExportingOption
    {
        /// <summary>Kept; the stand-in's rows are always one line of text high.</summary>
        public bool AutoFitRowHeight { get; set; }
        /// <summary>Kept; the stand-in sizes each column to its widest text.</summary>
        public bool ExportColumnWidth { get; set; }
        public GridLineType GridLineType { get; set; } = GridLineType.Both;
        public List<string> ExcludedColumns { get; set; } = new List<string>();
    }

    /// <summary>A record of the grid.</summary>
    public class RecordEntry
    {
        public RecordEntry(object data) => Data = data;
        public object Data { get; }
    }

    public class DataGridPdfExportingController
    {
        public event EventHandler<DataGridCellPdfExportingEventArgs> CellExporting;

        /// <summary>The grid as a PdfGrid, to be drawn on a page of <paramref name="pdfDocument"/>.</summary>
        public PdfGrid ExportToPdfGrid(SfDataGrid dataGrid, IEnumerable view, DataGridPdfExportingOption option, PdfDocument pdfDocument)
        {
            var columns = dataGrid.Columns.Where(c => option.ExcludedColumns == null || !option.ExcludedColumns.Contains(c.MappingName)).ToList();
            var grid = new PdfGrid();
            grid.Columns.Add(columns.Count);
            AddRow(grid.Headers.Add(), columns, option, DataGridExportCellType.HeaderCell, null);
            foreach (var record in view)
                AddRow(grid.Rows.Add(), columns, option, DataGridExportCellType.RecordCell, new RecordEntry(record));
            return grid;
        }

        void AddRow(PdfGridRow row, List<DataGridColumn> columns, DataGridPdfExportingOption option, DataGridExportCellType type, RecordEntry record)
        {
            for (int i = 0; i < columns.Count; i++)
            {
                var cell = row.Cells[i];
                cell.Value = record == null ? columns[i].HeaderText
                    : record.Data?.GetType().GetProperty(columns[i].MappingName ?? "")?.GetValue(record.Data);
                if (option.GridLineType != GridLineType.None)
                    cell.Style.Borders.All = PdfPens.Black;
                CellExporting?.Invoke(this, new DataGridCellPdfExportingEventArgs(type, columns[i].MappingName, cell, record));
            }
        }
    }

    public class DataGridCellPdfExportingEventArgs : EventArgs
    {
        public DataGridCellPdfExportingEventArgs(DataGridExportCellType cellType, string columnName, PdfGridCell pdfGridCell, RecordEntry record)
        {
            CellType = cellType;
            ColumnName = columnName;
            PdfGridCell = pdfGridCell;
            Record = record;
        }

        public DataGridExportCellType CellType { get; }
        public string ColumnName { get; }
        public PdfGridCell PdfGridCell { get; }
        public RecordEntry Record { get; }
    }

    public class DataGridRowPdfExportingEventArgs : EventArgs
    {
        public DataGridRowPdfExportingEventArgs(DataGridExportRowType rowType, PdfGridRow pdfRow, RecordEntry record)
        {
            RowType = rowType;
            PdfRow = pdfRow;
            Record = record;
        }

        public DataGridExportRowType RowType { get; }
        public PdfGridRow PdfRow { get; }
        public RecordEntry Record { get; }
    }

    public sealed class DataGridPdfHeaderFooterEventArgs : EventArgs
    {
        public readonly PdfPage PdfPage;

        public DataGridPdfHeaderFooterEventArgs(SfDataGrid dataGrid, PdfPage pdfPage, PdfDocumentTemplate pdfDocumentTemplate)
        {
            PdfPage = pdfPage;
            PdfDocumentTemplate = pdfDocumentTemplate;
        }

        public PdfDocumentTemplate PdfDocumentTemplate { get; }
    }
}
