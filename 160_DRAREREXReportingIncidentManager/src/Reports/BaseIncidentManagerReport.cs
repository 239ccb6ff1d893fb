using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.IncidentManager.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.IncidentManager.Reports
{
    /// <summary>
    /// An incident manager report: the incidents the chosen operators handled in the period, as each incident
    /// server (an Intellect object of type INCIDENT_MANAGER) answers them, laid into the report's template.
    /// </summary>
    [Serializable]
    internal abstract class BaseIncidentManagerReport : ReportBase
    {
        internal const string INCIDENT_SERVER_TYPE = "INCIDENT_MANAGER";
        private const string OPERATORS_VIEWDATA_KEY = "OperatorsList";
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        protected readonly IStorage _storage;

        protected BaseIncidentManagerReport(IStorage storage)
        {
            _storage = storage;
            Period = new DateTimePeriod();
        }

        protected BaseIncidentManagerReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IStorage)context.Context;
            Operators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Operators), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Operators), Operators);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        /// <summary>Embedded template of the report, under the assembly's name.</summary>
        protected abstract string TEMPLATE_FILE_PATH { get; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY), LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        /// <summary>Logins of the operators (Intellect users); none chosen means all.</summary>
        [TreeView(OPERATORS_VIEWDATA_KEY, StaticSearch = true, HowReturnData = HowReturnDataEnum.OnlyId)]
        [LocalizedDisplayName("Operators")]
        public IEnumerable<string> Operators { get; set; }

        protected abstract ManagerIncident[] GetIncidentData(DateTime dateFrom, DateTime dateTo);

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(OPERATORS_VIEWDATA_KEY, _storage.GetIntellectUsers().Select(s => new SelectTreeItem2
            {
                id = s.Id,
                text = s.FullName,
                state = new Dictionary<string, bool> { { "selected", Operators != null && Operators.Contains(s.Id) } }
            }).ToList());
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Any);
        }

        /// <summary>Ids of the incident servers the Intellect configuration holds.</summary>
        protected List<string> getIncidentServerIds()
        {
            return _storage.GetObjectsByType(INCIDENT_SERVER_TYPE).Select(o => o.Id).ToList();
        }

        internal IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var parameters = new Dictionary<string, object>
            {
                { "Parameters", new { StartDate = from, EndDate = to, Title = DisplayName } },
                { "Data", GetIncidentData(from, to) }
            };
            using (var renderer = new ReportDocumentRenderer())
            {
                var source = renderer.RenderDocument(getTemplateContent(TEMPLATE_FILE_PATH), parameters);
                source.Document.Name = DisplayName.Replace('/', '-');
                return source;
            }
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            new ReportExporter().Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
        }

        private static string getTemplateContent(string templateKey)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var name = "DRAREREX.Reporting.IncidentManager." + templateKey;
            if (assembly.GetManifestResourceInfo(name) == null)
                throw new InvalidOperationException(string.Format("Report template {0} not found.", templateKey));
            return ResourcesHelper.GetFromResources(assembly, name);
        }
    }
}
