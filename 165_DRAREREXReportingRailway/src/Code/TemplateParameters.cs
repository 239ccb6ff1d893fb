using System;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.RailWay.Code
{
    /// <summary>
    /// Values the Railway report templates show beside the data: the region, the dates of the report and the
    /// message printed when there is no data.
    /// </summary>
    public class TemplateParameters : ATemplateParameters
    {
        public string RegionName { get; set; }

        public DateTime CurrentDate { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string MessageIfEmpty { get; set; }
    }
}
