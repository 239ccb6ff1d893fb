using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Web.Mvc;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.ModelBinders;
using NUnit.Framework;

namespace Reporting.Data.Tests
{
    /// <summary>
    /// The reporting plug-in contract (162): saved report settings, binding a posted report to the
    /// plug-in that owns its type, the period binder, and the conversion of old-format rules (043).
    /// </summary>
    public class ReportingPluginTests
    {
        [Serializable]
        public class ZoneReport : IReport, ISerializable
        {
            public ZoneReport()
            {
            }

            protected ZoneReport(SerializationInfo info, StreamingContext context)
            {
                Zone = info.GetString("Zone");
                Storage = context.Context as string;
            }

            public string Zone { get; set; }
            public bool Compressed { get; set; }
            public DateTimePeriod Period { get; set; } = new DateTimePeriod();
            public string Storage { get; private set; }

            public string Name { get { return "ZoneReport"; } }
            public IReportFormat Format { get { return ReportFormat.Pdf; } }
            public object AdditionalViewData { get { return null; } }
            public bool IsMultiFilesReport { get { return false; } }
            public void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate) { }
            public IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, DateTime generateDate, string filePathPrefix) { return new string[0]; }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Zone", Zone);
            }
        }

        private class ZonePlugin : PluginBase
        {
            public override IEnumerable<IReportDescriptor> ReportDescriptors { get { return new IReportDescriptor[0]; } }
            public override bool ContainsReport(Type type) { return type == typeof(ZoneReport); }
            public override IReport CreateReport(Type type) { return new ZoneReport { Zone = "created" }; }
            protected override object GetSerializationContext() { return "zone storage"; }
        }

        [Test]
        public void SavedReportStateComesBackWithThePluginsStorage()
        {
            var plugin = new ZonePlugin();
            string state;
            ReportSerializer.Serialize(plugin, new ZoneReport { Zone = "North" }, out state);

            var report = (ZoneReport)ReportSerializer.Deserialize(plugin, state);
            Assert.That(report.Zone, Is.EqualTo("North"));
            Assert.That(report.Storage, Is.EqualTo("zone storage"));

            Assert.Throws<ArgumentException>(() => ReportSerializer.Deserialize(plugin, ""));
        }

        [Test]
        public void PostedReportIsCreatedByThePluginOwningItsTypeAndFilledFromTheForm()
        {
            var provider = new ReportModelBinderProvider();
            provider.AddReportBinder(new PluginReportModelBinder(new ZonePlugin()));
            var form = new NameValueCollection
            {
                { ReportModelBinderProvider.REPORT_TYPE, typeof(ZoneReport).AssemblyQualifiedName },
                { "Zone", "South" }
            };

            var report = (ZoneReport)provider.BindModel(new ControllerContext(), bindingContext(typeof(IReport), form));
            Assert.That(report.Zone, Is.EqualTo("South"));

            // A report type that no plug-in claims binds to nothing.
            form[ReportModelBinderProvider.REPORT_TYPE] = typeof(OtherReport).AssemblyQualifiedName;
            Assert.That(provider.BindModel(new ControllerContext(), bindingContext(typeof(IReport), form)), Is.Null);
        }

        public class OtherReport : ZoneReport
        {
        }

        [Test]
        public void PeriodIsBoundFromTheFieldsOfItsPeriodType()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var binder = new DateTimePeriodBinder();

                // A month picked without a day covers the whole month.
                var month = (DateTimePeriod)binder.BindModel(null, bindingContext(typeof(DateTimePeriod), new NameValueCollection
                {
                    { "CurrentPeriodType", "SpecificMonth" }, { "From_SpecificMonth", "02/2020" }
                }));
                Assert.That(month.GetFrom(DateTime.Now), Is.EqualTo(new DateTime(2020, 2, 1)));
                Assert.That(month.GetTo(DateTime.Now).Date, Is.EqualTo(new DateTime(2020, 2, 29)));

                // Two times only: from yesterday at the first to today at the second.
                var night = (DateTimePeriod)binder.BindModel(null, bindingContext(typeof(DateTimePeriod), new NameValueCollection
                {
                    { "CurrentPeriodType", "UserDefinedPeriod3" }, { "From_Time_UserDefinedPeriod3", "22:00" }, { "To_Time_UserDefinedPeriod3", "06:00" }
                }));
                Assert.That(night.GetFrom(DateTime.Now), Is.EqualTo(DateTime.Today.AddDays(-1).AddHours(22)));
                Assert.That(night.GetTo(DateTime.Now), Is.EqualTo(DateTime.Today.AddHours(6)));

                Assert.Throws<ArgumentException>(() => binder.BindModel(null, bindingContext(typeof(DateTimePeriod), new NameValueCollection
                {
                    { "CurrentPeriodType", "UserDefinedPeriod" }, { "From_UserDefinedPeriod", "02/01/2020" }
                })));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Test]
        public void OldRuleValuesAreConvertedIntoTheReportsProperties()
        {
            var report = new ZoneReport { Compressed = true };
            var values = new[]
            {
                new TemplateProperyValue { Name = "compressed_report", Value = "yes" },
                new TemplateProperyValue { Name = "date_periodType", Value = "NDaysAgo" },
                new TemplateProperyValue { Name = "days_ago", Value = "3" }
            };

            ReportTemplateToReportConverter.Convert(report, values);

            // A value that is not a boolean turns the option off.
            Assert.That(report.Compressed, Is.False);
            Assert.That(report.Period.CurrentPeriodType, Is.EqualTo(DatePeriodType.NDaysAgo));
            Assert.That(report.Period.NDaysAgo, Is.EqualTo(3));
        }

        // The page filter of the report pages puts the Host header in place of the server's own address in the
        // whole page, however the page reaches it in pieces (here a byte at a time), and keeps its other text.
        [Test]
        public void ReportPageFilterReplacesTheAddressInAPageWrittenInPieces()
        {
            var response = new PageResponse();
            var context = new PageContext(response);
            new PerpetuumActionFilterAttribute().OnActionExecuting(new ActionExecutingContext { HttpContext = context });

            var page = System.Text.Encoding.UTF8.GetBytes("<a href=\"http://127.0.0.1:8085/r\">\u041e\u0442\u0447\u0451\u0442</a>");
            foreach (var b in page)
                response.Filter.Write(new[] { b }, 0, 1);
            response.Filter.Close();

            Assert.That(System.Text.Encoding.UTF8.GetString(response.Sink.ToArray()),
                Is.EqualTo("<a href=\"http://reports.local:8085/r\">\u041e\u0442\u0447\u0451\u0442</a>"));
        }

        private class PageContext : System.Web.HttpContextBase
        {
            private readonly System.Web.HttpResponseBase _response;
            private readonly PageRequest _request = new PageRequest();
            public PageContext(System.Web.HttpResponseBase response) { _response = response; }
            public override System.Web.HttpRequestBase Request { get { return _request; } }
            public override System.Web.HttpResponseBase Response { get { return _response; } }
        }

        private class PageRequest : System.Web.HttpRequestBase
        {
            public override string[] AcceptTypes { get { return new[] { "text/html" }; } }
            public override NameValueCollection QueryString { get { return new NameValueCollection(); } }
            public override NameValueCollection Headers { get { return new NameValueCollection { { "Host", "reports.local:8085" } }; } }
            public override Uri Url { get { return new Uri("http://127.0.0.1:8085/r"); } }
            public override System.Text.Encoding ContentEncoding { get { return System.Text.Encoding.UTF8; } set { } }
        }

        private class PageResponse : System.Web.HttpResponseBase
        {
            public readonly MemoryStream Sink = new MemoryStream();
            private Stream _filter;
            public override Stream Filter { get { return _filter ?? Sink; } set { _filter = value; } }
            public override System.Text.Encoding ContentEncoding { get { return System.Text.Encoding.UTF8; } set { } }
        }

        private static ModelBindingContext bindingContext(Type modelType, NameValueCollection form)
        {
            return new ModelBindingContext
            {
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, modelType),
                ModelName = "",
                FallbackToEmptyPrefix = true,
                ValueProvider = new NameValueCollectionValueProvider(form, CultureInfo.InvariantCulture)
            };
        }
    }
}
