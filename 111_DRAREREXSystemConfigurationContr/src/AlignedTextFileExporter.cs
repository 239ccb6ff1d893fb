/*
 * Collects rows as lists of strings and writes them to a text file as a table whose columns are
 * padded to a common width. Each AddRow call passes the row to the base collection and widens the
 * running per-column maximum lengths. Export then reads the base Rows and left-aligns every cell
 * but the last to its column's maximum. ClearRowCollection resets both the rows and the widths, so
 * they stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers
{
    /// <summary>
    /// Data aligned into table text file exporter.
    /// It writes data aligned to length of the widest cell data in column.
    /// </summary>
    public class AlignedTextFileExporter : TextFileExporter
    {
        /// <summary>
        /// Index i holds the longest Length seen in column i across all rows added since the last
        /// clear, and it grows when a row has more cells than any before it.
        /// </summary>
        private readonly IList<int> _maxCalculatedColumnWidths = new List<int>();
        
        public AlignedTextFileExporter(string pathToExportedFile, string columnSeparator, Encoding fileEncoding)
        : base(pathToExportedFile, columnSeparator, fileEncoding)
        { }

        public override void AddRow(IEnumerable<string> row)
        {
            base.AddRow(row);

            // Store maximum column cell width value.
            int i = 0;
            foreach (var cellData in row)
            {
                // A null cell throws here, so cells must be non-null strings.
                int cellWidth = cellData.Length;
                // The first row to reach column i sets that column's initial width.
                if (i >= _maxCalculatedColumnWidths.Count)
                {
                    _maxCalculatedColumnWidths.Add(cellWidth);
                }
                else
                {
                    if (_maxCalculatedColumnWidths[i] < cellWidth)
                    {
                        _maxCalculatedColumnWidths[i] = cellWidth;
                    }
                }
                
                i++;
            }
        }

        public override void ClearRowCollection()
        {
            base.ClearRowCollection();
            // Clearing the widths too keeps an old batch's long cells from padding the next batch.
            _maxCalculatedColumnWidths.Clear();
        }

        public override void Export(bool append = false)
        {
            try
            {
                // Passing append as true adds to the end of an existing file instead of
                // overwriting it.
                using (TextWriter writer = new StreamWriter(PathToExportedFile, append, FileEncoding))
                {
                    foreach (IEnumerable<string> rowItems in Rows)
                    {
                        IList<string> row = new List<string>(rowItems);
                        // Write row's cells with calculated widths plus one space symbol for all cells exept last one.
                        for (int i = 0; i < row.Count; i++)
                        {
                            // The last cell is written as is, so lines carry no trailing padding.
                            if (i < row.Count - 1)
                            {
                                // Doubled braces are literal, so a width of 5 gives "{0,-5}",
                                // which writes "ab" as "ab" followed by three spaces.
                                string cellAlignment = string.Format("{{0,-{0}}}", _maxCalculatedColumnWidths[i]);
                                writer.Write(cellAlignment, row[i]);
                                writer.Write(ColumnSeparator);
                            }
                            else
                            {
                                writer.Write(row[i]);
                            }
                        }

                        writer.Write(RowSeparator);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any write failure is logged and not rethrown, so the caller is not told that the
                // export failed.
                Log.Error(ex, "Cannot save data to file: " + PathToExportedFile);
            }
        }
    }
}
