/*
 * Holds the data for a report page whose rows come from ICashierScenarioEventCount items. The
 * grouping mode passed to the constructor is kept and sent, with the period and status filter,
 * into every detail URL that UrlDetailTemplate builds. Unlike the other report view models, it
 * reads no application settings. IsEmpty checks whether Model has any items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Web.Mvc;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByPVViewModel
    {
        private readonly Func<object, string> _urlHelper;
        private readonly string _groupBy;

        public IEnumerable<ICashierScenarioEventCount> Model { get; set; }

        public string UrlDetailTemplate
        {
            // itemNumList and ScenarioId are literal placeholders. groupBy is the constructor
            // argument, so every detail link keeps the grouping the page was built with.
            get { return _urlHelper(new { itemNumList = "{itemNumList}", ScenarioId = "{ScenarioId}", dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter, groupBy = _groupBy }); }
        }

        public string ReportName { get; set; }
        public string UrlFilter { get; set; }
        public string TablesJson { get; set; }

        public bool ShowElapsedSeconds { get; set; }

        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public string CashiersOrTerminals { get; set; }
        public string StatusFilter { get; set; }
        public Dictionary<string, string> StatusFilterCollection { get; set; }
        
        public ReportByPVViewModel(Func<object, string> urlHelper, string groupBy)
        {
            _urlHelper = urlHelper;
            _groupBy = groupBy;
        }

        /// <summary>
        /// The first item has an empty value and represents all statuses; it is selected when
        /// StatusFilter is null or empty. The rest mirror StatusFilterCollection and are selected
        /// on a case-insensitive key match.
        /// </summary>
        public IEnumerable<SelectListItem> GetStatusFilterListItems()
        {
            return new[] { new SelectListItem 
                    {
                        Value = String.Empty,
                        Text = Resources.AllListItems,
                        Selected = String.IsNullOrEmpty(StatusFilter),
                    }
                }
                    .Union(
                           from i in StatusFilterCollection
                           select new SelectListItem
                           {
                               Text = i.Value,
                               Value = i.Key,
                               Selected = String.Equals(i.Key.ToString(), StatusFilter, StringComparison.OrdinalIgnoreCase)
                           }).ToArray();
        }

        public bool IsEmpty
        {
            // Count() runs through the whole sequence. Model must be set before this is read, or
            // the call throws.
            get { return Model.Count() == 0; }
        }

        public string DataJson { get; set; }
    }
}
