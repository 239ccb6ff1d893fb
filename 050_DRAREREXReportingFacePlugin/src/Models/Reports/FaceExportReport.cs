/*
 * Serializable report model that holds the export parameters and face rows and renders them into a
 * stream. Generate looks up the template path by resource key and loads the embedded template
 * through LocalizationHelper. It renders the template with the rows as MainData, the parameters as
 * Parameters and the product version as VersionData, then exports the document in the requested
 * format.
 */
using System;
using System.Drawing;
using System.IO;
using DRAREREX.Reporting.FacePlugin.Models.Helpers;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Utility;
using System.Collections.Generic;

namespace DRAREREX.Reporting.FacePlugin.Models.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, ResourceType = typeof(Resources))]
    public class FaceExportReport : ReportBase
    {
        /// <summary>
        /// Name under which the ReportMetadata attribute registers this report.
        /// </summary>
        public const string REPORT_NAME = "FacePlugin/FaceExport";
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "face_export";

        public Parameters Params { get; set; }

        public Item[] Items { get; set; }

        /// <summary>
        /// Returns the display name by default; an override changes the exported document's name
        /// or, if it returns blank, leaves the name unset.
        /// </summary>
        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // The keys name the data sets handed to the template renderer.
            var pageStreams = new Dictionary<string, object>
                                    {
                                        {"MainData", Items},
                                        {"VersionData", new {ProductVersion = GetProductVersion()}},
                                        {"Parameters", Params},
                                    };

            var templateResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;
            var templatePath = Resources.ResourceManager.GetString(templateResourceName);
            var reportContent = LocalizationHelper.GetTemplateContent(templatePath);

            using (var renderer = new ReportDocumentRenderer())
            {
                var doc = renderer.RenderDocument(reportContent, pageStreams);
                var reportExporter = new ReportExporter();
                // A title that is not blank names the document as the title, an underscore and the
                // generate date, with spaces and slashes replaced by underscores. A title "Face
                // export" therefore starts "Face_export_".
                if(!string.IsNullOrWhiteSpace(GetDocumentTitle()))
                    doc.Document.Name = string.Format("{0}_{1}", GetDocumentTitle(), generateDate).Replace(" ", "_").Replace("/","_");
                reportExporter.Export(doc.Document, stream, reportFormat.Name);
            }
        }

        /// <summary>
        /// One exported face row; ExportFacesHelper fills it with local time, a camera name and
        /// comma-joined category text.
        /// </summary>
        public class Item
        {
            public long Index { get; set; }

            public Guid Uid { get; set; }

            public DateTime Time { get; set; }

            public string Camera { get; set; }

            public string Server { get; set; }

            public string Categories { get; set; }

            public double Similarity { get; set; }

            public Image Photo { get; set; }
        }

        /// <summary>
        /// Search and view settings shown in the report header. Screenshot is the search photo and
        /// VideoScreenshot is the video frame, and either is null when its load failed.
        /// </summary>
        public class Parameters
        {
            public string Interval { get; set; }

            public string Similarity { get; set; }

            public string Cameras { get; set; }

            public string Servers { get; set; }

            public Guid SearchId { get; set; }

            public string ExportDescription { get; set; }

            public int PageSize { get; set; }

            public string DateSortOrder { get; set; }
            
            public string SortOrder { get; set; }

            public string SortCriteria { get; set; }

            public string FilterCriteria { get; set; }

            public string FilterValue { get; set; }

            public string FilterSimilarity { get; set; }

            public string Host { get; set; }

            public string Camera { get; set; }

            public DateTime Timestamp { get; set; }

            public string ErrorMessage { get; set; }

            public Image Screenshot { get; set; }

            public Image VideoScreenshot { get; set; }


        }
    }
}
