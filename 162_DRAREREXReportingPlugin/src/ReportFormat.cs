/*
 * Defines the fixed set of export formats, each with a lookup name, display text and file
 * extension, and resolves a format from its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public class ReportFormat : IReportFormat
    {
        public static readonly ReportFormat Csv = new ReportFormat("Csv", "Csv", "csv");
        public static readonly ReportFormat Excel97 = new ReportFormat("Excel", "Excel 97-2003", "xls");
        public static readonly ReportFormat Xlsx = new ReportFormat("XLSX", "Excel 2007", "xlsx");
        public static readonly ReportFormat Pdf = new ReportFormat("Pdf", "Pdf", "pdf");
        public static readonly ReportFormat Html = new ReportFormat("HTML", "Html", "html");

        internal static readonly IEnumerable<IReportFormat> Formats = new[] { Pdf, Excel97, Xlsx, Csv, Html };

        protected ReportFormat(string name, string displayName, string extension)
        {
            Name = name;
            DisplayName = displayName;
            Extension = extension;
        }

        public static IReportFormat GetFormat(string name)
        {
            // Matching is by Name, ignoring case, with Pdf as the fallback: "xlsx" gives Xlsx, but
            // "xls" gives Pdf because Excel97's Name is "Excel", and null also gives Pdf.
            return Formats.FirstOrDefault(d => String.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)) ?? Pdf;
        }

        public string Extension { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}
