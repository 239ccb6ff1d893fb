using System.Collections.Generic;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// The model a report hands out for its saved settings view: the report's name, its parameter values by name,
    /// the same model as JSON (sent back to recreate the report), and the rendered report. The base report fills
    /// nothing in.
    /// </summary>
    public class BaseReportViewModel
    {
        public string ReportName { get; set; }

        public Dictionary<string, object> Values { get; set; }

        public string Json { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public IReportSource Report { get; set; }
    }
}
