/*
 * Holds the data for the by-POS-terminal report page. The constructor reads the code-column
 * setting and keeps a URL-building delegate. UrlDetailTemplate calls that delegate with
 * placeholder terminal and function values plus the current period and status.
 * GetStatusFilterListItems builds the status drop-down from StatusFilterCollection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;


namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByPosViewModel
    {
		private readonly Func<object, string> _urlHelper;
        public string TablesJson { get; set; }
		public bool ShowCodeColumn { get; set; }
        public string UrlFilter { get; set; }

		public string UrlDetailTemplate
		{
            // posNumList and functionNumber stay as literal brace-wrapped placeholders in the
            // returned URL. Dates use the "s" format.
            get { return _urlHelper(new {posNumList = "{posNumList}", functionNumber = "{functionNumber}", dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter }); }
		}

        public string ReportName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public string StatusFilter { get; set; }
        public Dictionary<string, string> StatusFilterCollection { get; set; }

	    public string PosTerminals { get; set; }

	    public ReportByPosViewModel(Func<object, string> urlHelper)
	    {
			bool showCodeColumn = false;
			// The column stays hidden unless the setting parses as true.
			if (ConfigurationManager.AppSettings["PosShowCodeColumn"] != null)
			{
				bool.TryParse(ConfigurationManager.AppSettings["PosShowCodeColumn"], out showCodeColumn);
			}
			ShowCodeColumn = showCodeColumn;
		    _urlHelper = urlHelper;
	    }

        /// <summary>
        /// The empty-valued all-items entry comes first and is selected when StatusFilter is empty.
        /// Each collection entry is selected when its key equals StatusFilter, ignoring case.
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
