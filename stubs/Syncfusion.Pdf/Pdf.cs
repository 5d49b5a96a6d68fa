// Stands in for Syncfusion.Pdf (PdfDocument with its pages and page template, PdfGraphics with standard
// fonts, brushes, pens and string formats, and PdfGrid) and for Syncfusion.Drawing (PointF, SizeF,
// RectangleF): the members the app and the DataGrid exporter stand-in call. What is drawn is kept per page
// and per template element; Save writes the PDF with PdfSharpCore, each page with the template's top
// element at the head of its client area (and its bottom one at the foot) under the page's own drawing.
using PdfSharpCore.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Drawing
{
    public struct PointF
    {
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public struct SizeF
    {
        public SizeF(float width, float height) { Width = width; Height = height; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public struct RectangleF
    {
        public RectangleF(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}

namespace Syncfusion.Pdf
{
    public enum PdfPageOrientation { Portrait, Landscape }

    public static class PdfPageSize
    {
        public static readonly SizeF A4 = new SizeF(595, 842);
    }

    public class PdfPageSettings
    {
        /// <summary>The margin on every side of a page, in points, as Syncfusion's default.</summary>
        internal const float Margin = 40;
        public PdfPageOrientation Orientation { get; set; }
        public SizeF Size { get; set; } = PdfPageSize.A4;
    }

    public class PdfDocument
    {
        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();
        public PdfPageCollection Pages { get; }
        public PdfDocumentTemplate Template { get; } = new PdfDocumentTemplate();

        public PdfDocument() => Pages = new PdfPageCollection(this);

        public void Save(Stream stream)
        {
            var document = new PdfSharpCore.Pdf.PdfDocument();
            foreach (var page in Pages)
            {
                var target = document.AddPage();
                target.Width = XUnit.FromPoint(page.Size.Width);
                target.Height = XUnit.FromPoint(page.Size.Height);
                using var graphics = XGraphics.FromPdfPage(target);
                graphics.TranslateTransform(PdfPageSettings.Margin, PdfPageSettings.Margin);
                Template.Top?.DrawOn(graphics, 0);
                page.Graphics.DrawOn(graphics, 0, 0);
                Template.Bottom?.DrawOn(graphics, page.GetClientSize().Height - Template.Bottom.Bounds.Height);
            }
            document.Save(stream, false);
        }

        /// <summary>Lets go of the pages; the document can't be saved after.</summary>
        public void Close(bool completely) => Pages.Clear();
    }

    public class PdfPageCollection : List<PdfPage>
    {
        readonly PdfDocument document;

        internal PdfPageCollection(PdfDocument document) => this.document = document;

        /// <summary>A new page of the document's page settings (size, orientation) at the time it is added.</summary>
        public PdfPage Add()
        {
            var size = document.PageSettings.Size;
            var page = new PdfPage(document.PageSettings.Orientation == PdfPageOrientation.Landscape ? new SizeF(size.Height, size.Width) : size);
            Add(page);
            return page;
        }
    }

    public class PdfPage
    {
        internal PdfPage(SizeF size) => Size = size;

        public SizeF Size { get; }
        public PdfGraphics Graphics { get; } = new PdfGraphics();

        /// <summary>The page less its margins.</summary>
        public SizeF GetClientSize() => new SizeF(Size.Width - 2 * PdfPageSettings.Margin, Size.Height - 2 * PdfPageSettings.Margin);
    }

    public class PdfDocumentTemplate
    {
        public PdfPageTemplateElement Top { get; set; }
        public PdfPageTemplateElement Bottom { get; set; }
    }

    public class PdfPageTemplateElement
    {
        public PdfPageTemplateElement(RectangleF bounds) => Bounds = bounds;

        public PdfPageTemplateElement(float width, float height) : this(new RectangleF(0, 0, width, height)) { }

        public RectangleF Bounds { get; }
        public PdfGraphics Graphics { get; } = new PdfGraphics();

        internal void DrawOn(XGraphics graphics, float top) => Graphics.DrawOn(graphics, Bounds.X, top + Bounds.Y);
    }
}

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily { Helvetica, Courier, TimesRoman }

    public enum PdfFontStyle { Regular, Bold }

    public enum PdfTextDirection { None, LeftToRight, RightToLeft }

    public enum PdfTextAlignment { Left, Center, Right }

    public abstract class PdfFont
    {
        internal XFont Font { get; set; }
    }

    public class PdfStandardFont : PdfFont
    {
        /// <summary>The nearest font the machine has (PdfSharpCore's font resolver picks it by family name).</summary>
        public PdfStandardFont(PdfFontFamily family, float size, PdfFontStyle style = PdfFontStyle.Regular)
        {
            var name = family == PdfFontFamily.Courier ? "Courier New" : family == PdfFontFamily.TimesRoman ? "Times New Roman" : "Arial";
            Font = new XFont(name, size, style == PdfFontStyle.Bold ? XFontStyle.Bold : XFontStyle.Regular);
        }
    }

    public class PdfBrush
    {
        internal PdfBrush(XColor color) => Color = color;
        internal XColor Color { get; }
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfBrush(XColors.Black);
        public static PdfBrush White => new PdfBrush(XColors.White);
        public static PdfBrush WhiteSmoke => new PdfBrush(XColors.WhiteSmoke);
        public static PdfBrush Red => new PdfBrush(XColors.Red);
        public static PdfBrush Yellow => new PdfBrush(XColors.Yellow);
        public static PdfBrush Blue => new PdfBrush(XColors.Blue);
        public static PdfBrush Silver => new PdfBrush(XColors.Silver);
        public static PdfBrush Gold => new PdfBrush(XColors.Gold);
        public static PdfBrush DarkGreen => new PdfBrush(XColors.DarkGreen);
    }

    public class PdfPen
    {
        internal PdfPen(XColor color) => Color = color;
        internal XColor Color { get; }
    }

    public static class PdfPens
    {
        public static PdfPen Black => new PdfPen(XColors.Black);
    }

    public class PdfStringFormat
    {
        /// <summary>Kept; the text is drawn in its own order (PdfSharpCore lays out no right-to-left runs).</summary>
        public PdfTextDirection TextDirection { get; set; }
        public PdfTextAlignment Alignment { get; set; }
    }

    /// <summary>Keeps what is drawn, in order, and draws it on a PdfSharpCore page when the document is saved.</summary>
    public class PdfGraphics
    {
        readonly List<Action<XGraphics>> drawn = new List<Action<XGraphics>>();

        internal void Add(Action<XGraphics> draw) => drawn.Add(draw);

        /// <summary>Draws the text in the rectangle, aligned as the format says, from the rectangle's top.</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            var alignment = format?.Alignment == PdfTextAlignment.Center ? XStringAlignment.Center
                : format?.Alignment == PdfTextAlignment.Right ? XStringAlignment.Far : XStringAlignment.Near;
            var rectangle = new XRect(layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width, layoutRectangle.Height);
            drawn.Add(g => g.DrawString(s, font.Font, new XSolidBrush(brush.Color), rectangle, new XStringFormat { Alignment = alignment, LineAlignment = XLineAlignment.Near }));
        }

        /// <summary>Draws the text with its top left at (x, y), in the pen's colour.</summary>
        public void DrawString(string s, PdfFont font, PdfPen pen, float x, float y) =>
            drawn.Add(g => g.DrawString(s, font.Font, new XSolidBrush(pen.Color), new XPoint(x, y), XStringFormats.TopLeft));

        internal void DrawOn(XGraphics graphics, float x, float y)
        {
            var state = graphics.Save();
            graphics.TranslateTransform(x, y);
            foreach (var draw in drawn)
                draw(graphics);
            graphics.Restore(state);
        }
    }
}

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridColumnCollection
    {
        public int Count { get; private set; }

        public void Add(int count) => Count += count;
    }

    public class PdfGridRowCollection : List<PdfGridRow>
    {
        readonly PdfGrid grid;

        internal PdfGridRowCollection(PdfGrid grid) => this.grid = grid;

        /// <summary>A new row with one cell per column of the grid.</summary>
        public PdfGridRow Add()
        {
            var row = new PdfGridRow(grid.Columns.Count);
            Add(row);
            return row;
        }
    }

    public class PdfGridRow
    {
        internal PdfGridRow(int cells) => Cells = Enumerable.Range(0, cells).Select(_ => new PdfGridCell()).ToList();

        public List<PdfGridCell> Cells { get; }
        public PdfGridRowStyle Style { get; } = new PdfGridRowStyle();
    }

    public class PdfGridRowStyle
    {
        public PdfBrush BackgroundBrush { get; set; }
        public PdfBrush TextBrush { get; set; }
    }

    public class PdfGridCell
    {
        public object Value { get; set; }
        public PdfGridCellStyle Style { get; } = new PdfGridCellStyle();
    }

    public class PdfGridCellStyle
    {
        public PdfBrush BackgroundBrush { get; set; }
        public PdfBrush TextBrush { get; set; }
        public PdfBorders Borders { get; } = new PdfBorders();
    }

    public class PdfBorders
    {
        /// <summary>The pen of all four sides; none draws no lines.</summary>
        public PdfPen All { get; set; }
    }

    /// <summary>
    /// A table: header rows, then rows, in Helvetica 8. Drawn at a point of a page, each column is as wide as
    /// its widest text, all scaled to fill the page's client width right of that point; rows are one line
    /// high. A cell's own brushes come before its row's (text black, background none by default).
    /// </summary>
    public class PdfGrid
    {
        const double Padding = 2;

        public PdfGrid()
        {
            Headers = new PdfGridRowCollection(this);
            Rows = new PdfGridRowCollection(this);
        }

        public PdfGridColumnCollection Columns { get; } = new PdfGridColumnCollection();
        public PdfGridRowCollection Headers { get; }
        public PdfGridRowCollection Rows { get; }

        public void Draw(PdfPage page, PointF location)
        {
            var font = new PdfStandardFont(PdfFontFamily.Helvetica, 8).Font;
            var width = page.GetClientSize().Width - location.X;
            var rows = Headers.Concat(Rows).ToList();
            page.Graphics.Add(g =>
            {
                var widths = Enumerable.Range(0, Columns.Count)
                    .Select(i => rows.Max(r => g.MeasureString(r.Cells[i].Value?.ToString() ?? "", font).Width) + 2 * Padding).ToList();
                var scale = width / Math.Max(1, widths.Sum());
                var height = font.GetHeight() + 2 * Padding;
                var y = (double)location.Y;
                foreach (var row in rows)
                {
                    var x = (double)location.X;
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        var cell = row.Cells[i];
                        var box = new XRect(x, y, widths[i] * scale, height);
                        var background = cell.Style.BackgroundBrush ?? row.Style.BackgroundBrush;
                        if (background != null)
                            g.DrawRectangle(new XSolidBrush(background.Color), box);
                        if (cell.Style.Borders.All != null)
                            g.DrawRectangle(new XPen(cell.Style.Borders.All.Color, 0.5), box);
                        var text = cell.Style.TextBrush ?? row.Style.TextBrush ?? PdfBrushes.Black;
                        g.DrawString(cell.Value?.ToString() ?? "", font, new XSolidBrush(text.Color),
                            new XRect(box.X + Padding, box.Y + Padding, box.Width - 2 * Padding, box.Height - 2 * Padding), XStringFormats.TopLeft);
                        x += box.Width;
                    }
                    y += height;
                }
            });
        }
    }
}
