namespace DRAREREX.Reporting.IncidentManager.Models
{
    /// <summary>
    /// The incident manager's REST request for incident rows (IncidentReportFullData): one incident server, the
    /// period as UTC text, one page of rows sorted by a column, the operators and column filters.
    /// </summary>
    public class ManagerIncidentRequest
    {
        public string incServerId { get; set; }
        public string dateFrom { get; set; }
        public string dateTo { get; set; }
        public int FirstIndex { get; set; }
        public int pageSize { get; set; }
        public string sortColumn { get; set; }
        public string sortOrder { get; set; }
        public string[] users { get; set; }
        public FilterData[] filterData { get; set; }
    }

    /// <summary>A filter of the request: the rows whose column holds one of the values.</summary>
    public class FilterData
    {
        public string filterColumn { get; set; }
        public string[] filterQuery { get; set; }
    }

    /// <summary>The incident manager's answer: the page of incident rows.</summary>
    public class ManagerIncidentResult
    {
        public ManagerIncident[] rows { get; set; }
    }

    /// <summary>
    /// One incident row, with the columns the request sorts and filters by (time, action, the user) and its
    /// resolution; server_id is set by the report to the server the row came from.
    /// </summary>
    public class ManagerIncident
    {
        public string server_id { get; set; }
        public string time { get; set; }
        public string action { get; set; }
        public string user { get; set; }
        public Resolution resolution { get; set; }
    }
}
