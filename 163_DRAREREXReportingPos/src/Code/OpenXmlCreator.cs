/*
 * Writes a single-sheet Excel workbook into a caller-supplied stream, one row at a time. The
 * constructor creates the package, the fixed stylesheet and the sheet with optional column widths,
 * then saves the workbook once. Callers then call AddNewRow followed by AddCell or AddHeaderCell
 * calls, which append cells from left to right. _rowNumber and _columnNumber act as a shared
 * cursor: AddNewRow increments the row and resets the column to zero, and every added cell
 * advances the column. Cells that span several columns also record a merge range.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRAREREX.Reporting.Pos.Code
{
    public class OpenXmlCreator : IDisposable
    {
        private Worksheet _worksheet;
        /// <summary>
        /// _rowNumber starts at 0 and is pre-incremented by AddNewRow, so rows are one-based;
        /// _columnNumber is zero-based and holds the column the next cell will take.
        /// </summary>
        private uint _rowNumber = 0;
        private int _columnNumber = 0;
        private SpreadsheetDocument _document;

        #region Def Data
        /// <summary>
        /// Gives the package its workbook part; AddStyles and AddSheet both read WorkbookPart, so
        /// this must run first.
        /// </summary>
        private static void InitWorkbookPart(SpreadsheetDocument spreadsheetDoc)
        {
            WorkbookPart workbookPart = spreadsheetDoc.AddWorkbookPart();

            workbookPart.Workbook = new Workbook();
        }

        /// <summary>
        /// Builds a fixed stylesheet whose cell formats are referred to by position as StyleIndex:
        /// 0 is the default, 1 is bold white text on the solid blue fill, wrapped and centred (used
        /// for headers), 2 is centred, 3 is centred on the light fill, and 4 is the light fill
        /// only.
        /// </summary>
        private static void AddStyles(SpreadsheetDocument doc)
        {
            var stylesPart = doc.WorkbookPart.AddNewPart<WorkbookStylesPart>("rIdStyles");

            Stylesheet stylesheet1 = new Stylesheet();

            // Font 0 is the default font; font 1 is the bold white one used by cell format 1.
            Fonts fonts1 = new Fonts();
            fonts1.AppendChild(new Font());

            Font font2 = new Font();

            DocumentFormat.OpenXml.Spreadsheet.Color color1 = new DocumentFormat.OpenXml.Spreadsheet.Color();
            color1.Rgb = new HexBinaryValue("FFFFFFFF");


            font2.Color = color1;
            font2.Bold = new Bold();
            fonts1.AppendChild(font2);

            stylesheet1.Fonts = fonts1;

            // The first two fills are the None and Gray125 patterns Excel reserves, so the custom
            // solid fills land at indices 2 and 3, which the cell formats refer to.
            Fills fills1 = new Fills();

            Fill fill1 = new Fill();
            PatternFill patternFill1 = new PatternFill() { PatternType = PatternValues.None };
            fill1.AppendChild(patternFill1);
            fills1.AppendChild(fill1);

            Fill fill2 = new Fill();
            PatternFill patternFill2 = new PatternFill() { PatternType = PatternValues.Gray125 };
            fill2.AppendChild(patternFill2);
            fills1.AppendChild(fill2);

            Fill fill3 = new Fill();
            PatternFill patternFill3 = new PatternFill() { PatternType = PatternValues.Solid };
            ForegroundColor foregroundColor1 = new ForegroundColor() { Rgb = new HexBinaryValue("FF2B85C8") };
            patternFill3.AppendChild(foregroundColor1);
            fill3.AppendChild(patternFill3);
            fills1.AppendChild(fill3);

            Fill fill4 = new Fill();
            PatternFill patternFill4 = new PatternFill() { PatternType = PatternValues.Solid };
            ForegroundColor foregroundColor2 = new ForegroundColor() { Rgb = new HexBinaryValue("E2ECF5") };
            patternFill4.AppendChild(foregroundColor2);
            fill4.AppendChild(patternFill4);
            fills1.AppendChild(fill4);

            stylesheet1.Fills = fills1;

            Borders borders1 = new Borders();

            Border border1 = new Border();
            LeftBorder leftBorder1 = new LeftBorder();
            RightBorder rightBorder1 = new RightBorder();
            TopBorder topBorder1 = new TopBorder();
            BottomBorder bottomBorder1 = new BottomBorder();
            DiagonalBorder diagonalBorder1 = new DiagonalBorder();

            border1.Append(leftBorder1);
            border1.Append(rightBorder1);
            border1.Append(topBorder1);
            border1.Append(bottomBorder1);
            border1.Append(diagonalBorder1);

            borders1.Append(border1);

            stylesheet1.Borders = borders1;

            // The order of the Append calls below fixes each format's index, so reordering them
            // changes the look of every cell styled by number.
            CellFormats cellFormats1 = new CellFormats();

            CellFormat cellFormat0 = new CellFormat();

            CellFormat cellFormat1 = new CellFormat() { FontId = (UInt32Value)1U, BorderId = (UInt32Value)0U, FillId = (UInt32Value)2U, ApplyFill = true, ApplyFont = true };
            Alignment alignment1 = new Alignment() { WrapText = true, Vertical = VerticalAlignmentValues.Center, Horizontal = HorizontalAlignmentValues.Center };
            cellFormat1.Alignment = alignment1;

            CellFormat cellFormat2 = new CellFormat();
            Alignment alignment2 = new Alignment() { Vertical = VerticalAlignmentValues.Center, Horizontal = HorizontalAlignmentValues.Center };
            cellFormat2.Alignment = alignment2;

            CellFormat cellFormat3 = new CellFormat();
            Alignment alignment3 = new Alignment() { Vertical = VerticalAlignmentValues.Center, Horizontal = HorizontalAlignmentValues.Center };
            cellFormat3.Alignment = alignment3;
            cellFormat3.FillId = (UInt32Value)3U;

            CellFormat cellFormat4 = new CellFormat() { FillId = (UInt32Value)3U };

            cellFormats1.Append(cellFormat0);
            cellFormats1.Append(cellFormat1);
            cellFormats1.Append(cellFormat2);
            cellFormats1.Append(cellFormat3);
            cellFormats1.Append(cellFormat4);
            stylesheet1.CellFormats = cellFormats1;

            stylesPart.Stylesheet = stylesheet1;

        }

        /// <summary>
        /// Adds the single sheet, with SheetId 1 and the given name, plus optional Column entries
        /// where the k-th width sets the k-th column (one-based Min/Max); for example, [10, 20]
        /// makes column A 10 wide and column B 20 wide.
        /// </summary>
        private static Worksheet AddSheet(SpreadsheetDocument spreadsheetDoc, string reportName, List<int> widthColumns = null)
        {
            var workbookpart = spreadsheetDoc.WorkbookPart;
            var worksheetPart = workbookpart.AddNewPart<WorksheetPart>();

            worksheetPart.Worksheet = new Worksheet(new SheetData());

            var sheets = spreadsheetDoc.WorkbookPart.Workbook.AppendChild(new Sheets());
            var sheet = new Sheet()
            {
                Id = spreadsheetDoc.WorkbookPart.GetIdOfPart(worksheetPart),
                SheetId = 1,
                Name = reportName
            };
            sheets.Append(sheet);
            var worksheet = worksheetPart.Worksheet;
            worksheet.GetFirstChild<SheetData>();

            if (widthColumns != null)
            {
                var columns = new Columns();
                var n = (uint)0;
                foreach (var width in widthColumns)
                {
                    n++;
                    columns.Append(new Column() { Min = n, Max = n, Width = width, CustomWidth = true });
                }
                // Columns is inserted at position 0, ahead of SheetData, because the worksheet
                // schema requires cols to precede sheetData.
                worksheetPart.Worksheet.InsertAt(columns, 0);
            }

            return worksheet;
        }

        /// <summary>
        /// Joins the letters for the zero-based column with the row number; for example, row 3 and
        /// column 1 give "B3".
        /// </summary>
        private static string GetCellReference(uint rowNumber, int columnNumber)
        {
            return GetExcelColumnName(columnNumber) + rowNumber;
        }

        /// <summary>
        /// Converts a zero-based column index into letters: 0 to 25 give A to Z, 26 to 701 give two
        /// letters (26 is AA, 701 is ZZ), and 702 upward give three letters (702 is AAA).
        /// </summary>
        private static string GetExcelColumnName(int columnIndex)
        {
            if (columnIndex < 26)
                return ((char)('A' + columnIndex)).ToString(); ;

            if (columnIndex < (26 * 26 + 26))
            {
                var firstChar = (char)('A' + (columnIndex / 26 - 1));
                var secondChar = (char)('A' + (columnIndex % 26));
                return string.Format("{0}{1}", firstChar, secondChar);
            }
            else // columnIndex >= (26 * 26 + 26)
            {
                // For three letters, multiplier and remainer are the first two digits in a base-26
                // scheme that has no zero, so when remainer comes out as 0 it borrows one from
                // multiplier; for example, 1352 gives multiplier 2 and remainer 0, corrected to 1
                // and 26, with underhang 0, producing "AZA".
                var multiplier = (columnIndex / 26) / 26;
                var remainer = (columnIndex - multiplier * 26 * 26) / 26;
                if (remainer == 0)
                {
                    remainer = 26;
                    multiplier--;
                }
                var remainerUnderhang = columnIndex - multiplier * 26 * 26 - remainer * 26;

                var firstChar = (char)('A' + multiplier - 1);
                var secondChar = (char)('A' + remainer - 1);
                var thirdChar = (char)('A' + remainerUnderhang);
                return string.Format("{0}{1}{2}", firstChar, secondChar, thirdChar);
            }

        }

        /// <summary>
        /// The reference is computed from the row and column passed in, so each cell must be
        /// created with the cursor already at its final position.
        /// </summary>
        private static Cell CreateCell(string cellValue, uint rowNumber, int columnNumber, CellValues dataType, uint styleId)
        {
            return new Cell
            {
                CellValue = new CellValue(cellValue),
                DataType = dataType,
                CellReference = GetCellReference(rowNumber, columnNumber),
                StyleIndex = styleId
            };
        }
        #endregion

        /// <summary>
        /// Creates the package on the stream, then adds the workbook part, the styles and the sheet
        /// in that order, since each step needs the one before.
        /// </summary>
        public OpenXmlCreator(Stream stream, string reportName, List<int> widthColumns = null)
        {
            _document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            InitWorkbookPart(_document);
            AddStyles(_document);

            // Excel limits sheet names to 31 characters, so a longer name keeps its first 28
            // characters plus "..."; a 40-character name therefore becomes exactly 31.
            if (reportName.Length > 31)
            {
                reportName = reportName.Remove(28);
                reportName += "...";
            }
            _worksheet = AddSheet(_document, reportName, widthColumns);
            Save();
        }

        public void Save()
        {
            _document?.WorkbookPart.Workbook.Save();
        }

        public void Dispose()
        {
            _document?.Dispose();
        }

        /// <summary>
        /// Appends a row with the next one-based index and resets the column cursor to 0; it must
        /// be called before the first cell of every row, including the very first one.
        /// </summary>
        internal void AddNewRow()
        {
            SheetData data = _worksheet.GetFirstChild<SheetData>();
            data
                .AppendChild(
                new Row { RowIndex = ++_rowNumber }
                );
            _columnNumber = 0;
        }

        /// <summary>
        /// Finds the current row by its index (First throws if AddNewRow has not created it),
        /// records a merge when colspan exceeds 1, then appends colspan cells with the same type
        /// and style, only the first holding the value. For example, starting at column 2 with
        /// colspan 3 fills C, D and E and leaves the cursor at 5; a colspan of 0 or less adds no
        /// cell.
        /// </summary>
        private void addCell(string cellValue, int colspan, CellValues dataType, uint styleId)
        {
            SheetData data = _worksheet.GetFirstChild<SheetData>();
            var row = data.Elements<Row>().Where(r => r.RowIndex == _rowNumber).First();
            // The merge is recorded before the loop because addMergeCellElement reads the column
            // cursor, which the loop then advances.
            if (colspan > 1)
                addMergeCellElement(_rowNumber, _columnNumber, colspan);
            for (var i = 0; i < colspan; i++)
            {
                row.AppendChild(CreateCell(i == 0 ? cellValue : string.Empty, _rowNumber, _columnNumber++, dataType, styleId));
            }
        }

        /// <summary>
        /// Header cells use style 1, the bold white on blue format.
        /// </summary>
        internal void AddHeaderCell(string cellValue, int colspan = 1)
        {
            addCell(cellValue, colspan, CellValues.String, 1);
        }

        internal void AddCell(string cellValue, int colspan = 1, CellValues dataType = CellValues.String, uint styleId = 0)
        {
            addCell(cellValue, colspan, dataType, styleId);
        }

        /// <summary>
        /// The integer is written through ToString and flagged as Number, so the spreadsheet treats
        /// it as numeric.
        /// </summary>
        internal void AddCell(int cellValue)
        {
            AddCell(cellValue.ToString(), 1, CellValues.Number);
        }

        internal void AddCell(string cellValue, CellValues dataType)
        {
            AddCell(cellValue, 1, dataType);
        }

        /// <summary>
        /// Reuses the worksheet's MergeCells element or creates one, then appends a range from the
        /// current cursor across colspan columns; for example, row 4, column 2 and colspan 3 give
        /// "C4:E4". The rowNumber and columnNumber arguments are not read.
        /// </summary>
        private void addMergeCellElement(uint rowNumber, int columnNumber, int colspan)
        {
            MergeCells mergeCells;
            if (_worksheet.Elements<MergeCells>().Count() > 0)
                mergeCells = _worksheet.Elements<MergeCells>().First();
            else
            {
                mergeCells = new MergeCells();
                // MergeCells is placed right after SheetData, where the worksheet schema expects
                // it.
                _worksheet.InsertAfter(mergeCells, _worksheet.Elements<SheetData>().First());
            }

            var mergeCell = new MergeCell()
            {
                Reference = GetCellReference(_rowNumber, _columnNumber) + ":" + GetCellReference(_rowNumber, _columnNumber + colspan - 1)
            };
            mergeCells.Append(mergeCell);
        }
    }
}
