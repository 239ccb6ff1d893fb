/*
 * Holds the data for the by-operator report page. The constructor reads only the code-column
 * setting and keeps a URL-building delegate. UrlDetailTemplate calls that delegate with
 * placeholder operator and function values plus the current period and status.
 * GetStatusFilterListItems builds the status drop-down from StatusFilterCollection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;


namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByOperatorViewModel
    {
        private readonly Func<object, string> _urlHelper;
        public string TablesJson { get; set; }
        public bool ShowCodeColumn { get; set; }
        public string UrlFilter { get; set; }

		public string UrlDetailTemplate
		{
            // operatorNumList and functionNumber are passed as literal brace-wrapped text and stay
            // in the URL as placeholders. From and To are written in the "s" format,
            // yyyy-MM-ddTHH:mm:ss.
            get { return _urlHelper(new {operatorNumList = "{operatorNumList}", functionNumber = "{functionNumber}", dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter }); }
		}

        public string ReportName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public string StatusFilter { get; set; }
        public Dictionary<string, string> StatusFilterCollection { get; set; }
        public string Operators { get; set; }

	    public ReportByOperatorViewModel(Func<object, string> urlHelper)
	    {
            bool showCodeColumn = false;
            // A missing or unparsable setting leaves the column hidden, because the flag stays
            // false.
            if (ConfigurationManager.AppSettings["PosShowCodeColumn"] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings["PosShowCodeColumn"], out showCodeColumn);
            }
            ShowCodeColumn = showCodeColumn;
		    _urlHelper = urlHelper;
	    }

        /// <summary>
        /// The all-items entry carries an empty value and is selected when StatusFilter is empty.
        /// Each dictionary entry becomes an item whose text is the value and whose value is the
        /// key, selected on a case-insensitive key match.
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
    }
}
