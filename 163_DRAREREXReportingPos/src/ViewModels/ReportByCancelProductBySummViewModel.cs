/*
 * View model for a cancellations-by-sum report page: it carries the JSON tables, the period, and
 * the cashier and check lists as comma-separated text, and builds a drill-down link template from
 * an injected URL function.
 */
using System;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByCancelProductBySummViewModel
    {
        private readonly Func<object, string> _urlHelper;

        /// <summary>
        /// Json историй по каждому сотруднику.
        /// </summary>
        public string TablesJson { get; set; }

        #region ссылка на проваливание в детали (Url)

        /// <summary>
        /// Шаблон для проваливания в детали.
        /// </summary>
        public string UrlDetailTemplate
        {
            get
            {
                // Passes four route values; the cashier list and function number are literal brace
                // tokens for later substitution, and From and To use the sortable "s" date-time
                // format.
                return _urlHelper.Invoke(new
                {
                    cashierNumList = "{cashierNumList}",
                    functionNumber = "{functionNumber}",
                    from = From.ToString("s"),
                    to = To.ToString("s")
                });                
            }
        }

        /// <summary>
        /// имя отчета.
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Дата начала
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// Дата окончания.
        /// </summary>
        public DateTime To { get; set; }
        #endregion

        public string CashiersNumbers { get; set; }
        public string ChecksIds { get; set; }
        public int FunctionNumber { get; set; }

        /// <summary>
        /// The URL function is stored and invoked on every read of UrlDetailTemplate, so it must
        /// not be null.
        /// </summary>
        public ReportByCancelProductBySummViewModel(Func<object, string> urlHelper)
        {
            _urlHelper = urlHelper;
        }
    }
}
