using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Utility class for building csv file
    /// </summary>
    public static class CsvExportHelper
    {
        /// <summary>
        /// separator dependence from the regional settings
        /// </summary>
        public static string ColumnSeparator { get { return CultureInfo.CurrentCulture.TextInfo.ListSeparator; } }

        /// <summary>
        /// Format one row with the csv records
        /// </summary>
        public static string FormatRow(IEnumerable<string> values)
        {
            // A value holding the separator, a quote or a line break is quoted, with inner quotes doubled.
            return string.Join(ColumnSeparator, values.Select(v => EscapeValue(v, ColumnSeparator)));
        }

        public static string EscapeValue(string value, string separator)
        {
            if (string.IsNullOrEmpty(value)) return value;
            if (value.Contains(separator) || value.Contains("\"") || value.Contains("\r") || value.Contains("\n"))
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        /// <summary>
        /// Write a csv row to an output stream
        /// </summary>
        public static void WriteRow(TextWriter writer, IEnumerable<string> values)
        {
            writer.WriteLine(FormatRow(values));
        }

        /// <summary>
        /// Exports data to a file
        /// </summary>
        public static void Export(string filePath, IEnumerable<string> headers, IEnumerable<IEnumerable<string>> rows, bool append = false)
        {
            // Encoding.Default is the system ANSI code page, which matches the regional separator
            // that spreadsheet tools expect; characters outside it are lost.
            using (var stream = new StreamWriter(filePath, append, System.Text.Encoding.Default))
            {
                // Headers are written again even when appending, so appending to an existing file
                // repeats the header row.
                WriteRow(stream, headers);
                foreach (var row in rows)
                {
                    WriteRow(stream, row);
                }
            }
        }
    }
}
