using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.Serialization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;

namespace Reporting.Web.Tests
{
    // A plug-in of the tests, put into the site's bin/: one report whose document is a line of text.
    [ReportMetadata(Name = "Visits")]
    [Serializable]
    public class VisitsReport : IReport, ISerializable
    {
        public VisitsReport()
        {
            Format = ReportFormat.Pdf;
        }

        protected VisitsReport(SerializationInfo info, StreamingContext context) : this()
        {
            Days = info.GetInt32("Days");
        }

        public int Days { get; set; }

        [ScaffoldColumn(false)]
        public string Name
        {
            get { return "Visits"; }
        }

        [ScaffoldColumn(false)]
        public IReportFormat Format { get; set; }

        [ScaffoldColumn(false)]
        public object AdditionalViewData
        {
            get { return new object(); }
        }

        [ScaffoldColumn(false)]
        public bool IsMultiFilesReport
        {
            get { return false; }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Days", Days);
        }

        public void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var writer = new StreamWriter(stream);
            writer.Write("Visits of " + Days + " days");
            writer.Flush();
        }

        public IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, DateTime generateDate, string filePathPrefix)
        {
            throw new NotSupportedException();
        }
    }

    // A report of the tests that reads its counts from the access-control database (IntellectDB in web.config), as the
    // plug-ins' reports do; with no database there its generation fails.
    [ReportMetadata(Name = "Counts")]
    [Serializable]
    public class CountsReport : VisitsReport, IReport
    {
        public CountsReport()
        {
        }

        protected CountsReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        string IReport.Name
        {
            get { return "Counts"; }
        }

        void IReport.Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["IntellectDB"].ConnectionString))
            using (var command = new SqlCommand("SELECT COUNT(*) FROM OBJ_PERSON", connection))
            {
                connection.Open();
                var writer = new StreamWriter(stream);
                writer.Write("Persons: " + command.ExecuteScalar());
                writer.Flush();
            }
        }
    }

    public class VisitsPlugin : PluginBase
    {
        public override IPageDescriptor RootPage
        {
            get { return new Page("Visits", "Menu", "Visits", "~/Visits/Report/Index"); }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get { return new[] { new ReportDescriptor(typeof(VisitsReport)), new ReportDescriptor(typeof(CountsReport)) }; }
        }

        public override bool ContainsReport(Type type)
        {
            return type == typeof(VisitsReport) || type == typeof(CountsReport);
        }

        public override IReport CreateReport(Type type)
        {
            return type == typeof(CountsReport) ? new CountsReport() : new VisitsReport();
        }
    }

    public class VisitsRegistration : PluginRegistration
    {
        public override string AreaName
        {
            get { return "Visits"; }
        }

        protected override Type PluginType
        {
            get { return typeof(VisitsPlugin); }
        }
    }
}
