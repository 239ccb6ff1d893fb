/*
 * Report that lets the user pick object types and actions of those types, then fetches matching
 * incident rows from a REST service for the chosen period. The two selections survive
 * serialization through the protected constructor and GetObjectData, which read and write them
 * under the same member names. getObjectsList and getActionssList build the dropdown options from
 * CommonObjects and mark the options already chosen. InitializeAdditionalViewData places them in
 * view data under the keys named in the dropdown attributes. GetIncidentData posts one request per
 * incident server id, stamps each returned row with that server id and merges the results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.IncidentManager.Models;
using DRAREREX.Reporting.IncidentManager.Properties;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using Newtonsoft.Json;
using RestSharp;

namespace DRAREREX.Reporting.IncidentManager.Reports
{
    /// <summary>
    /// Отчет по действиям над объектом.
    /// </summary>
    [Serializable]
    [AllowRole(Name = "IncidentManagerOperator")]
    [ReportMetadata(Name = REPORT_NAME,
                    Guid = "5F3E2784-C0C0-41B5-85DB-C303037449AA")]
    internal class IncidentManagerReportByAction : BaseIncidentManagerReport
    {
        private const String REPORT_NAME    = "IncidentManager/IncidentManagerReportByAction";
        /// <summary>
        /// These keys must match both the ViewDataKey in the dropdown attributes and the keys used
        /// in InitializeAdditionalViewData, or the dropdowns find no data.
        /// </summary>
        private const String OBJECT_VIEWDATA_KEY  = "ObjectList";
        private const String ACTION_VIEWDATA_KEY  = "ActionList";

        protected override string TEMPLATE_FILE_PATH { get { return "Templates.managerIncidentReport2_2.rst"; } }

        [DropDownListView(ViewDataKey = OBJECT_VIEWDATA_KEY,
                          IsRequired = true, IsSearchable = true,
                          MethodGetDataForSheduler = "getObjectsList")]
        [LocalizedDisplayName("Objects")]
        public IEnumerable<String> Objects { get; set; }

        /// <summary>
        /// Because of DependOn, the actions list is built from the chosen object type, which is
        /// passed to getActionssList.
        /// </summary>
        [DropDownListView(ViewDataKey = ACTION_VIEWDATA_KEY,
                          IsRequired = true, DependOn = "Objects",
                          IsSearchable = true, IsMultiSelect = true,
                          MethodGetDataForSheduler = "getActionssList")]
        [LocalizedDisplayName("Action")]
        public IEnumerable<String> Actions { get; set; }

        public IncidentManagerReportByAction(IStorage storage)
            : base(storage)
        {

        }

        protected IncidentManagerReportByAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Values are read back under the same names GetObjectData writes, so renaming a
            // property changes the stored key.
            Objects = (IEnumerable<String>)info.GetValue(ReflectionUtility.GetMemberName(() => Objects), typeof(IEnumerable<String>));
            Actions = (IEnumerable<String>)info.GetValue(ReflectionUtility.GetMemberName(() => Actions), typeof(IEnumerable<String>));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Base state is written first, so the base report's own fields are stored along with
            // the two selections.
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Objects), Objects);
            si.AddValue(ReflectionUtility.GetMemberName(() => Actions), Actions);
        }

        public IEnumerable<SelectListItem> getObjectsList()
        {
            // An option is preselected only if its Objtype is already in Objects; when Objects is
            // null nothing is preselected.
            return CommonObjects.GetInstance().ObjectTypes
                       .Select(s => new SelectListItem
                    {
                        Value = s.Objtype,
                        Text = s.Name,
                        Selected = Objects != null ? Objects.Contains(s.Objtype) : false

                    }).ToList();
        }
        
        public IEnumerable<SelectListItem> getActionssList(String objtype)
        {
            // Only events whose ObjectType equals objtype are offered, so a type with no events
            // yields an empty list.
            return CommonObjects.GetInstance().Events.Where(s=>s.ObjectType==objtype)
                       .Select(s => new SelectListItem
                    {
                        Value = s.Action,
                        Text = s.Name,
                        Selected = Actions != null ? Actions.Contains(s.Action) : false

                    }).ToList();
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(OBJECT_VIEWDATA_KEY, getObjectsList());
            // The actions entry is a delegate, not a list, because its options depend on the
            // object type chosen at view time.
            data.Add(ACTION_VIEWDATA_KEY, new Func<string, IEnumerable<SelectListItem>>(getActionssList));
        }


        protected override ManagerIncident[] GetIncidentData(DateTime dateFrom, DateTime dateTo)
        {
            var client = new RestClient(ConfigurationManager.AppSettings["ManagerIncidentUrl"]);

            // Build the filter by the selected actions
            var filters = new List<FilterData>();
            // All selected action codes go as one filter on the "action" column.
            filters.Add(new FilterData { filterColumn = "action", filterQuery = Actions.ToArray() });

            // When Operators is null, users is sent as null.
            string[] users = Operators != null ? Operators.ToArray() : null;

            //Send the request for all server ids
            List<string> serverids = getIncidentServerIds();
            List<ManagerIncident> managerIncidents = new List<ManagerIncident>();
            // An empty server id list gives an empty result without any request being made.
            foreach (string serverid in serverids)
            {
                var request = new ManagerIncidentRequest()
                {
                    incServerId = serverid,
                    dateFrom = dateFrom.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.0Z"),
                    dateTo = dateTo.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.0Z"),
                    FirstIndex = 0,
                    pageSize = 10000,
                    sortColumn = "time",
                    sortOrder = "ASC",
                    users = users,
                    filterData = filters.ToArray()
                };

                var incidentManager = new RestRequest("IncidentReportFullData", Method.POST);
                incidentManager.AddHeader("Accept", "application/json");
                incidentManager.AddHeader("Content-type", "application/json");

                incidentManager.RequestFormat = RestSharp.DataFormat.Json;
                incidentManager.AddJsonBody(request);

                // If the call or deserialization throws, incidents stays null, that server is
                // skipped after logging, and the loop goes on to the next server.
                ManagerIncidentResult incidents = null;
                try
                {
                    Log.Info("GetIncidentData request json: {0}", JsonConvert.SerializeObject(request));
                    var response = client.Execute(incidentManager);
                    Log.Info("Incident Manager Report by Action get responce!\n Response status {0}!\n response status description {1}!\n Response content {2}",
                        response.StatusCode,
                        response.StatusDescription,
                        response.Content);
                    incidents = JsonConvert.DeserializeObject<ManagerIncidentResult>(response.Content);
                    Log.Info("Deserialize success");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Incident manager report by action error!");
                }
                if (incidents != null)
                {
                    foreach (var incident in incidents.rows)
                    {
                        // Each row gets the id of the server it was requested from, so rows from
                        // different servers stay distinguishable once merged.
                        incident.server_id = serverid;
                    }
                    managerIncidents.AddRange(incidents.rows);
                }
            }

            // Rows are grouped by server in the order of the id list, so time order holds only
            // within each server's block.
            return managerIncidents.ToArray();
        }
    }
}
