using System;
using System.Collections.Generic;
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

    public class VisitsPlugin : PluginBase
    {
        public override IPageDescriptor RootPage
        {
            get { return new Page("Visits", "Menu", "Visits", "~/Visits/Report/Index"); }
        }

        public override IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get { return new[] { new ReportDescriptor(typeof(VisitsReport)) }; }
        }

        public override bool ContainsReport(Type type)
        {
            return type == typeof(VisitsReport);
        }

        public override IReport CreateReport(Type type)
        {
            return new VisitsReport();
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
