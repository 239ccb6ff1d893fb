// Stand-in for the export filters of the PerpetuumSoft reporting engine (not served by any registry): each writes
// a rendered document's rows (Document.GetRows) as a plain file of its format, with no layout of the template.
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PerpetuumSoft.Reporting.DOM;

namespace PerpetuumSoft.Reporting.Export
{
    public abstract class ExportFilter
    {
        public abstract void Export(Document document, Stream stream);
    }
}

namespace PerpetuumSoft.Reporting.Export.Pdf
{
    /// <summary>
    /// A PDF of A4 pages, 60 lines a page in Helvetica, each row's cells joined by " | ". Text outside Latin-1 is
    /// written as "?" (the stand-in embeds no font).
    /// </summary>
    public class PdfExportFilter : PerpetuumSoft.Reporting.Export.ExportFilter
    {
        private const int LinesPerPage = 60;

        public override void Export(Document document, Stream stream)
        {
            var lines = document.GetRows().Select(r => string.Join(" | ", r)).ToList();
            var pages = Enumerable.Range(0, System.Math.Max(1, (lines.Count + LinesPerPage - 1) / LinesPerPage))
                .Select(p => lines.Skip(p * LinesPerPage).Take(LinesPerPage).ToList()).ToList();

            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content stream for each page.
            var objects = new System.Collections.Generic.List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (int i = 0; i < pages.Count; i++)
            {
                var content = new StringBuilder("BT /F1 10 Tf 40 800 Td 13 TL\n");
                foreach (var line in pages[i])
                {
                    content.Append('(').Append(escape(line)).Append(") '\n");
                }
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }

            var encoding = Encoding.GetEncoding(1252);
            var output = new MemoryStream();
            var offsets = new System.Collections.Generic.List<long>();
            write(output, encoding, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Length);
                write(output, encoding, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = output.Length;
            var trailer = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                trailer.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            trailer.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            write(output, encoding, trailer.ToString());
            output.WriteTo(stream);
        }

        private static string escape(string text)
        {
            var builder = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\\' || c == '(' || c == ')') builder.Append('\\').Append(c);
                else if (c < ' ') builder.Append(' ');
                else builder.Append(c > '\u00ff' ? '?' : c);
            }
            return builder.ToString();
        }

        private static void write(Stream stream, Encoding encoding, string text)
        {
            var bytes = encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace PerpetuumSoft.Reporting.Export.Csv
{
    /// <summary>
    /// UTF-8 text, one line a row, cells separated by ";" and quoted where they hold a separator or quote.
    /// </summary>
    public class CsvExportFilter : PerpetuumSoft.Reporting.Export.ExportFilter
    {
        public override void Export(Document document, Stream stream)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(true));
            foreach (var row in document.GetRows())
            {
                writer.WriteLine(string.Join(";", row.Select(c => c.IndexOfAny(new[] { ';', '"', '\n' }) >= 0 ? "\"" + c.Replace("\"", "\"\"") + "\"" : c)));
            }
            writer.Flush();
        }
    }
}

namespace PerpetuumSoft.Reporting.Export.Xls
{
    /// <summary>
    /// An Excel 2003 XML spreadsheet (which Excel opens as .xls): one worksheet, one string cell a document cell.
    /// </summary>
    public class ExcelExportFilter : PerpetuumSoft.Reporting.Export.ExportFilter
    {
        public override void Export(Document document, Stream stream)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false));
            writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            writer.WriteLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            writer.WriteLine("<Worksheet ss:Name=\"Report\"><Table>");
            foreach (var row in document.GetRows())
            {
                writer.WriteLine("<Row>" + string.Concat(row.Select(c => "<Cell><Data ss:Type=\"String\">" + SecurityElement.Escape(c) + "</Data></Cell>")) + "</Row>");
            }
            writer.WriteLine("</Table></Worksheet></Workbook>");
            writer.Flush();
        }
    }
}

namespace PerpetuumSoft.Reporting.Export.OpenXml
{
    /// <summary>
    /// An XLSX workbook with one sheet named after the document, one inline-string cell a document cell.
    /// </summary>
    public class XlsxExportFilter : PerpetuumSoft.Reporting.Export.ExportFilter
    {
        public override void Export(Document document, Stream stream)
        {
            var buffer = new MemoryStream();
            using (var package = SpreadsheetDocument.Create(buffer, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = package.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                var sheetPart = workbookPart.AddNewPart<WorksheetPart>();
                var sheetData = new SheetData();
                foreach (var row in document.GetRows())
                {
                    sheetData.Append(new Row(row.Select(c => (OpenXmlElement)new Cell
                    {
                        DataType = CellValues.InlineString,
                        InlineString = new InlineString(new Text(c))
                    })));
                }
                sheetPart.Worksheet = new Worksheet(sheetData);
                var name = string.IsNullOrEmpty(document.Name) ? "Report" : document.Name;
                workbookPart.Workbook.AppendChild(new Sheets(new Sheet
                {
                    Id = workbookPart.GetIdOfPart(sheetPart),
                    SheetId = 1,
                    Name = name.Length > 31 ? name.Substring(0, 31) : name
                }));
            }
            buffer.WriteTo(stream);
        }
    }
}
