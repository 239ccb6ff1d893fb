using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Writes a report as one XLSX worksheet to the caller's stream, row by row: OpenRow, the row's cells (value,
    /// style index, number of columns spanned), CloseRow; addMergeCellElement merges a span. The workbook is written
    /// out on Dispose.
    /// </summary>
    public class OpenXmlCreator : IDisposable
    {
        /// <summary>
        /// Named cell styles; their values are style indexes like the plain numbers callers pass.
        /// </summary>
        public enum Style
        {
            Text_Black_InBorder_Wrap_10pt = 11,
            TimeFromToValue_8pt_Center_NoBold_Border = 13
        }

        public const uint DefaultCellStyleIndex = 7;
        public const uint HightlightedCellStyleIndex = 8;

        // Each style index as (font, fill, bordered, horizontal alignment, wrapped). Fonts: 0 normal, 1 bold white,
        // 2 bold, 3 8pt, 4 10pt. Fills: 0 none, 1 gray125 (reserved), 2 blue, 3 light blue, 4 light yellow.
        private static readonly int[][] _styles =
        {
            new[] { 0, 0, 0, 0, 0 }, new[] { 1, 2, 1, 2, 1 }, new[] { 0, 0, 0, 2, 0 }, new[] { 0, 3, 0, 2, 0 },
            new[] { 0, 3, 0, 0, 0 }, new[] { 2, 0, 0, 0, 0 }, new[] { 2, 0, 0, 2, 1 }, new[] { 0, 0, 1, 0, 1 },
            new[] { 0, 4, 1, 0, 1 }, new[] { 1, 2, 1, 2, 1 }, new[] { 2, 3, 1, 2, 1 }, new[] { 4, 0, 1, 0, 1 },
            new[] { 2, 3, 1, 0, 1 }, new[] { 3, 0, 1, 2, 0 }, new[] { 0, 3, 1, 0, 1 }, new[] { 0, 0, 1, 2, 1 },
            new[] { 0, 3, 1, 2, 1 }, new[] { 2, 0, 1, 2, 1 }, new[] { 0, 4, 1, 2, 1 }, new[] { 3, 3, 1, 2, 0 },
            new[] { 2, 4, 1, 2, 1 }
        };

        private readonly SpreadsheetDocument _document;
        private readonly Worksheet _worksheet;
        private Row _row;
        private uint _rowNumber;
        private int _columnNumber;

        public OpenXmlCreator(Stream stream, string reportName, List<int> widthColumns = null)
        {
            _document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            var workbookPart = _document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook();
            workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = createStylesheet();

            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            _worksheet = new Worksheet();
            if (widthColumns != null && widthColumns.Count > 0)
            {
                _worksheet.Append(new Columns(widthColumns.Select((w, i) => new Column { Min = (uint)i + 1, Max = (uint)i + 1, Width = w, CustomWidth = true })));
            }
            _worksheet.Append(new SheetData());
            worksheetPart.Worksheet = _worksheet;

            // A sheet name has at most 31 characters and no []:*?/\ in it.
            var name = new string((reportName ?? string.Empty).Select(c => "[]:*?/\\".IndexOf(c) >= 0 ? '_' : c).ToArray());
            workbookPart.Workbook.AppendChild(new Sheets(new Sheet
            {
                Id = workbookPart.GetIdOfPart(worksheetPart),
                SheetId = 1,
                Name = name.Length > 31 ? name.Substring(0, 28) + "..." : (name.Length == 0 ? "Report" : name)
            }));
        }

        public void OpenRow()
        {
            _row = new Row { RowIndex = ++_rowNumber };
            _worksheet.GetFirstChild<SheetData>().Append(_row);
            _columnNumber = 0;
        }

        public void CloseRow()
        {
            _row = null;
        }

        public void AddHeaderCell(object value, long styleIndex = 1, long colspan = 1)
        {
            addCell(value, styleIndex, colspan, false);
        }

        public void AddCell(object value, long styleIndex = 0, long colspan = 1)
        {
            addCell(value, styleIndex, colspan, false);
        }

        public void AddInlineCell(object value, long styleIndex = 0, long colspan = 1)
        {
            addCell(value, styleIndex, colspan, true);
        }

        public void AddHeaderInlineCell(object value, long styleIndex = 1, long colspan = 1)
        {
            addCell(value, styleIndex, colspan, true);
        }

        /// <summary>
        /// Merges colspan columns of a row (1-based) from a column (0-based).
        /// </summary>
        public void addMergeCellElement(uint rowNumber, int columnNumber, int colspan)
        {
            var mergeCells = _worksheet.Elements<MergeCells>().FirstOrDefault();
            if (mergeCells == null)
            {
                mergeCells = new MergeCells();
                _worksheet.InsertAfter(mergeCells, _worksheet.GetFirstChild<SheetData>());
            }
            mergeCells.Append(new MergeCell { Reference = getCellReference(rowNumber, columnNumber) + ":" + getCellReference(rowNumber, columnNumber + colspan - 1) });
        }

        public void Save()
        {
            _document.WorkbookPart.Workbook.Save();
        }

        public void Dispose()
        {
            Save();
            _document.Dispose();
        }

        /// <summary>
        /// Numbers are written as numbers, anything else as its text; a cell spanning several columns fills them
        /// all with its style (merging them is the caller's addMergeCellElement), the value in the first.
        /// </summary>
        private void addCell(object value, long styleIndex, long colspan, bool inline)
        {
            for (var i = 0; i < Math.Max(1, colspan); i++)
            {
                var cell = new Cell { CellReference = getCellReference(_rowNumber, _columnNumber++), StyleIndex = (uint)styleIndex };
                var number = i == 0 ? value as IConvertible : null;
                if (number != null && !(value is string) && !(value is bool) && !(value is DateTime) && !(value is char) && number.GetTypeCode() != TypeCode.DBNull)
                {
                    cell.DataType = CellValues.Number;
                    cell.CellValue = new CellValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                else
                {
                    var text = i == 0 && value != null && value != DBNull.Value ? value.ToString() : string.Empty;
                    if (inline)
                    {
                        cell.DataType = CellValues.InlineString;
                        cell.InlineString = new InlineString(new Text(text));
                    }
                    else
                    {
                        cell.DataType = CellValues.String;
                        cell.CellValue = new CellValue(text);
                    }
                }
                _row.Append(cell);
            }
        }

        private static string getCellReference(uint rowNumber, int columnNumber)
        {
            var name = string.Empty;
            for (var n = columnNumber + 1; n > 0; n = (n - 1) / 26)
            {
                name = (char)('A' + (n - 1) % 26) + name;
            }
            return name + rowNumber;
        }

        private static Stylesheet createStylesheet()
        {
            Func<bool, bool, double, Font> font = (bold, white, size) =>
            {
                var f = new Font();
                if (bold) f.Append(new Bold());
                f.Append(new FontSize { Val = size });
                if (white) f.Append(new Color { Rgb = "FFFFFFFF" });
                return f;
            };
            Func<string, Fill> fill = rgb => new Fill(rgb == null
                ? new PatternFill { PatternType = PatternValues.None }
                : new PatternFill(new ForegroundColor { Rgb = rgb }) { PatternType = PatternValues.Solid });
            return new Stylesheet(
                new Fonts(font(false, false, 11), font(true, true, 11), font(true, false, 11), font(false, false, 8), font(false, false, 10)),
                new Fills(fill(null), new Fill(new PatternFill { PatternType = PatternValues.Gray125 }), fill("FF2B85C8"), fill("FFE2ECF5"), fill("FFFFF2CC")),
                new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder()),
                    new Border(new LeftBorder { Style = BorderStyleValues.Thin }, new RightBorder { Style = BorderStyleValues.Thin },
                        new TopBorder { Style = BorderStyleValues.Thin }, new BottomBorder { Style = BorderStyleValues.Thin }, new DiagonalBorder())),
                new CellFormats(_styles.Select(s => new CellFormat(new Alignment
                {
                    Horizontal = s[3] == 2 ? HorizontalAlignmentValues.Center : HorizontalAlignmentValues.General,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = s[4] == 1
                })
                {
                    FontId = (uint)s[0], FillId = (uint)s[1], BorderId = (uint)s[2],
                    ApplyFont = true, ApplyFill = true, ApplyBorder = true, ApplyAlignment = true
                })));
        }
    }
}
