/*
 * Builds an incident report from a REST service: for each incident server id, GetIncidentData
 * posts one JSON request for the date range and the chosen operators. It deserializes the returned
 * rows, tags each row with the server id it came from, and merges all rows into one array for the
 * base report class. The other members only name a template path or pass through to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.IncidentManager.Models;
using Newtonsoft.Json;
using RestSharp;

namespace DRAREREX.Reporting.IncidentManager.Reports
{
    [Serializable]
    [AllowRole(Name = "IncidentManagerOperator")]
    [ReportMetadata(Name = "IncidentManager/IncidentManagerReport", Guid = "F05772DB-A5AD-4936-BF97-16F3B447D889")]
    class IncidentManagerReport : BaseIncidentManagerReport
    {
        private const string REPORT_NAME = "IncidentManager/IncidentManagerReport";

        #region Constructors

        public IncidentManagerReport(IStorage storage)
            : base(storage)
        {
            
        }

        /// <summary>
        /// Deserialization constructor that pairs with GetObjectData, so the report can be rebuilt
        /// from serialized state.
        /// </summary>
        protected IncidentManagerReport(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        #endregion

        #region Properties
        protected override string TEMPLATE_FILE_PATH
        {
            get
            {
                return "Templates.managerIncidentReport.rst";
            }
        }
        #endregion




        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
        }
        protected override ManagerIncident[] GetIncidentData(DateTime dateFrom, DateTime dateTo)
        {
            var client = new RestClient(ConfigurationManager.AppSettings["ManagerIncidentUrl"]);
            // When Operators is null, users is sent as null rather than as an empty array.
            var operators = Operators != null ? Operators.ToArray() : null;
            var incidentServerIds = getIncidentServerIds();
            List<ManagerIncident> result = new List<ManagerIncident>();
            foreach (var incidentServerId in incidentServerIds)
            {
                // Dates are converted to UTC and written with a literal ".0Z" suffix; for example,
                // a local 10:30 at UTC+3 becomes "…T07:30:00.0Z". Only one page is requested,
                // starting at index 0 with a page size of 1000, so at most 1000 rows per server
                // are asked for.
                var managerIncidentRequest = new ManagerIncidentRequest()
                {
                    incServerId = incidentServerId,
                    dateFrom = dateFrom.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.0Z"),
                    dateTo = dateTo.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.0Z"),
                    FirstIndex = 0,
                    pageSize = 1000,
                    sortColumn = "time",
                    sortOrder = "ASC",
                    users = operators,
                    filterData = new FilterData[] { }
                };
               
                var request = new RestRequest("IncidentReportFullData", Method.POST);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Content-type", "application/json");
                request.RequestFormat = DataFormat.Json;
                request.AddJsonBody(managerIncidentRequest);
                ManagerIncidentResult response = null;
                // Any exception from the call, or from deserializing the content, is logged and
                // leaves response null. That server then adds nothing, and the loop goes on to the
                // next one.
                try
                {
                    Log.Info("GetIncidentData request json: {0}", JsonConvert.SerializeObject(managerIncidentRequest));
                    var task = client.Execute(request);
                    Log.Info("Incident Manager Report get responce!\n Response status {0}!\n response status description {1}!\n Response content {2}", task.StatusCode, task.StatusDescription, task.Content);
                    response = JsonConvert.DeserializeObject<ManagerIncidentResult>(task.Content);
                    Log.Info("Deserialize success");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Incident manager report error!");
                }
                if (response != null)
                {
                    foreach (var incident in response.rows)
                    {
                        // Tagging each row here keeps its source server id, which the merged list
                        // would otherwise lose.
                        incident.server_id = incidentServerId;
                    }
                    result.AddRange(response.rows);
                }


            }
            // With no server ids, or no successful responses, this returns an empty array.
            return result.ToArray();
        }
    }
}
