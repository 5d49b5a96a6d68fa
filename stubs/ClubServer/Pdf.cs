// Stand-in for the club's back-end server: writes the PDF documents it serves (club documents, month bills) as plain text pages.
using System.Text;

namespace ClubServer;

/// <summary>A minimal PDF writer: a title and lines of text in Helvetica on A4 pages.</summary>
public static class Pdf
{
    const int LinesPerPage = 50;

    public static byte[] Write(string title, IEnumerable<string> lines)
    {
        var all = lines.ToList();
        var pages = new List<List<string>>();
        for (int i = 0; i == 0 || i < all.Count; i += LinesPerPage)
            pages.Add(all.Skip(i).Take(LinesPerPage).ToList());

        // Objects 1 catalog, 2 page tree, 3 and 4 fonts, then a page and its content stream per page.
        var objects = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            $"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((_, p) => $"{5 + 2 * p} 0 R"))}] /Count {pages.Count} >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>",
        };
        for (int p = 0; p < pages.Count; p++)
        {
            var text = new StringBuilder($"BT /F2 14 Tf 50 800 Td ({Escape(title)}) Tj /F1 10 Tf 0 -10 Td 14 TL");
            foreach (var line in pages[p])
                text.Append($" ({Escape(line)}) '");
            text.Append(" ET");
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {6 + 2 * p} 0 R >>");
            objects.Add($"<< /Length {text.Length} >>\nstream\n{text}\nendstream");
        }

        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets)
            pdf.Append($"{o:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        // One byte a character (Latin-1), so the lengths and offsets above are byte counts.
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }

    static string Escape(string s) => (s ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
}
