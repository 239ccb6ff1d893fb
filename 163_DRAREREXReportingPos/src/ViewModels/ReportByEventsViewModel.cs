/*
 * Holds the data for the by-event report page. The constructor reads the code-column, new-cashier
 * icon and new-cashier day window settings and keeps a URL-building delegate. UrlDetailTemplate
 * calls that delegate with the current From, To and StatusFilter. GetStatusFilterListItems builds
 * the status drop-down from StatusFilterCollection, with an all-items entry first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;


namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByEventsViewModel
    {
        private readonly Func<object, string> _urlHelper;
        public string TablesJson { get; set; }
        public bool ShowIconNewCashier { get; set; }
		public bool ShowCodeColumn { get; set; }
        public string UrlFilter { get; set; }
		/// <summary>
		/// Starts at 30 and is replaced by the CountDaysNewCashier setting when present; an
		/// unparsable setting leaves 0 here, because TryParse writes 0 on failure.
		/// </summary>
		public Int32 CountDaysNewCashier = 30; //Для тестов сделал 30 дней для определения "Новый кассир".

		public string UrlDetailTemplate
		{
            // The route key is cashierNumber, but its placeholder text is "{CashierNumber}" with a
            // capital C, so any code that replaces the placeholder must match that exact text.
            // Dates use the sortable "s" format.
            get { return _urlHelper(new { functionNumber = "{functionNumber}", cashierNumber = "{CashierNumber}", dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter}); }
		}

        public string ReportName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public string StatusFilter { get; set; }
        public Dictionary<string, string> StatusFilterCollection { get; set; }
        public string SelectedFunctions { get; set; }

	    public ReportByEventsViewModel(Func<object, string> urlHelper)
	    {
			bool showCodeColumn = false;
			// When the setting is missing or is not "true"/"false", the column flag stays false.
			if (ConfigurationManager.AppSettings["PosShowCodeColumn"] != null)
			{
				bool.TryParse(ConfigurationManager.AppSettings["PosShowCodeColumn"], out showCodeColumn);
			}
			ShowCodeColumn = showCodeColumn;

	        bool showIcon = false;
			if (ConfigurationManager.AppSettings["ShowIconNewCashier"] != null)
			{
				bool.TryParse(ConfigurationManager.AppSettings["ShowIconNewCashier"], out showIcon);
			}
			ShowIconNewCashier = showIcon;
            
            if (ConfigurationManager.AppSettings["CountDaysNewCashier"] != null)
            {
                Int32.TryParse(ConfigurationManager.AppSettings["CountDaysNewCashier"], out CountDaysNewCashier);
            }

		    _urlHelper = urlHelper;
	    }

        /// <summary>
        /// The empty-valued all-items entry is selected when StatusFilter is null or empty. Every
        /// other entry is selected on a case-insensitive key match. A null StatusFilterCollection
        /// makes the query throw.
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
