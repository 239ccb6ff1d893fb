// Stand-in for the web viewer of the PerpetuumSoft reporting engine (not served by any registry): a WebForms control.
// Placed on a page with a rendered report (Source), it keeps the report's document for a while under a new key and
// shows it (the document's rows as a table) with links to its export files; hosted in a page for one of those links
// (?action=export&guid=<key>&format=<pdf|csv|excel|xlsx|html>), it answers with that file.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Reporting.Export.Csv;
using PerpetuumSoft.Reporting.Export.OpenXml;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Xls;

namespace PerpetuumSoft.Reporting.Web
{
    public class SharpShooterWebViewer : WebControl
    {
        private const string CachePrefix = "SharpShooterWebViewer:";
        private static readonly string[] Formats = { "pdf", "csv", "excel", "xlsx" };

        /// <summary>
        /// The rendered report the viewer shows.
        /// </summary>
        public IReportSource Source { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Source == null)
            {
                serve(Context.Request.QueryString["guid"], Context.Request.QueryString["format"]);
                return;
            }
            var key = Guid.NewGuid().ToString("N");
            Context.Cache.Insert(CachePrefix + key, Source.Document, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(20));
            writer.Write(html(Source.Document, Context.Request.Path, key));
        }

        private void serve(string key, string format)
        {
            var response = Context.Response;
            var document = key == null ? null : Context.Cache[CachePrefix + key] as Document;
            if (document == null)
            {
                response.StatusCode = 404;
                response.Write("The report is no longer kept; build it again.");
                return;
            }
            response.Clear();
            if (format == "html" || format == "image")
            {
                response.ContentType = "text/html";
                response.Write(html(document, null, null));
                return;
            }
            ExportFilter filter;
            string extension;
            switch (format)
            {
                case "pdf": filter = new PdfExportFilter(); extension = ".pdf"; response.ContentType = "application/pdf"; break;
                case "csv": filter = new CsvExportFilter(); extension = ".csv"; response.ContentType = "text/csv"; break;
                case "excel": filter = new ExcelExportFilter(); extension = ".xls"; response.ContentType = "application/vnd.ms-excel"; break;
                case "xlsx": filter = new XlsxExportFilter(); extension = ".xlsx"; response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"; break;
                default:
                    response.StatusCode = 400;
                    response.Write("Unknown export format: " + format);
                    return;
            }
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + (string.IsNullOrEmpty(document.Name) ? "report" : document.Name) + extension + "\"");
            var buffer = new MemoryStream();
            filter.Export(document, buffer);
            response.BinaryWrite(buffer.ToArray());
            // The file is the whole answer: what the hosting page writes after it is dropped.
            response.Flush();
            response.SuppressContent = true;
        }

        private static string html(Document document, string path, string key)
        {
            var text = new StringBuilder("<div class=\"report-viewer\">");
            if (key != null)
            {
                text.Append("<p class=\"report-export\">");
                foreach (var format in Formats)
                    text.AppendFormat("<a href=\"{0}?action=export&amp;guid={1}&amp;format={2}\">{2}</a> ", HttpUtility.HtmlAttributeEncode(path), key, format);
                text.Append("</p>");
            }
            text.Append("<table class=\"report\">");
            foreach (var row in document.GetRows())
                text.Append("<tr>").Append(string.Concat(row.Select(c => "<td>" + HttpUtility.HtmlEncode(c) + "</td>"))).Append("</tr>");
            return text.Append("</table></div>").ToString();
        }
    }
}
