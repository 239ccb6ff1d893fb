using System;
using System.IO;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Reporting.Export.Csv;
using PerpetuumSoft.Reporting.Export.OpenXml;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Xls;

namespace DRAREREX.Reporting.Utility
{
    /// <summary>
    /// Writes a rendered document to a stream in the format named as the report formats name it ("Pdf", "Csv",
    /// "Excel", "XLSX"; any case).
    /// </summary>
    public class ReportExporter
    {
        public void Export(Document document, Stream stream, string formatName)
        {
            getFilter(formatName).Export(document, stream);
        }

        private static ExportFilter getFilter(string formatName)
        {
            switch ((formatName ?? string.Empty).ToUpperInvariant())
            {
                case "PDF":
                    return new PdfExportFilter();
                case "CSV":
                    return new CsvExportFilter();
                case "EXCEL":
                    return new ExcelExportFilter();
                case "XLSX":
                    return new XlsxExportFilter();
                default:
                    throw new NotSupportedException("Export format is not supported: " + formatName);
            }
        }
    }
}
