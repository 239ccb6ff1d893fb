/*
 * Holds the data for the by-cashier report page. The constructor reads three application settings
 * (code column visibility, new-cashier icon visibility, the new-cashier day window) and keeps a
 * URL-building delegate. UrlDetailTemplate calls that delegate with the current From, To and
 * StatusFilter. GetStatusFilterListItems turns StatusFilterCollection into drop-down items, with
 * an all-items entry first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;


namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByCashierViewModel
    {
        private readonly Func<object, string> _urlHelper;
        public string TablesJson { get; set; }
        public bool ShowIconNewCashier { get; set; }
		public bool ShowCodeColumn { get; set; }
        public string UrlFilter { get; set; }
		/// <summary>
		/// Starts at 30 and is overwritten when the CountDaysNewCashier setting exists; a value
		/// that is not a valid integer makes TryParse write 0 here.
		/// </summary>
		public Int32 CountDaysNewCashier = 30; //Для тестов сделал 30 дней для определения "Новый кассир".

		public string UrlDetailTemplate
		{
            // The cashier list and function number are passed as literal brace-wrapped text, so
            // they stay in the URL as placeholders. Dates use the sortable "s" format,
            // yyyy-MM-ddTHH:mm:ss.
            get { return _urlHelper(new {cashierNumList = "{cashierNumList}", functionNumber = "{functionNumber}", dateFrom = From.ToString("s"), dateTo = To.ToString("s"), status = StatusFilter }); }
		}

        public string ReportName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public string StatusFilter { get; set; }
        public Dictionary<string, string> StatusFilterCollection { get; set; }
        public string Cashiers { get; set; }

	    public ReportByCashierViewModel(Func<object, string> urlHelper)
	    {
			bool showCodeColumn = false;
			// A missing setting leaves the flag false, and so does an unparsable value, because
			// bool.TryParse writes false on failure.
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
        /// The all-items entry has an empty value and is selected when StatusFilter is null or
        /// empty. Each collection entry is selected when its key equals StatusFilter, ignoring
        /// case. StatusFilterCollection must be set before the call.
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
