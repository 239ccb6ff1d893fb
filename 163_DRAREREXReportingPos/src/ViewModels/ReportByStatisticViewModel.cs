/*
 * Holds the values for a statistic report page: the JSON tables, the title, the period, and
 * display switches. The constructor fills the switches from three app settings and keeps the
 * defaults when a setting is missing.
 */
using System;
using System.Configuration;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ReportByStatisticViewModel
    {
        public string TablesJson { get; set; }

        /// <summary>
        /// показывать ли номера кассиров в таблице с группировкой по чекам
        /// </summary>
        public bool ShowCodeColumn { get; set; }

        /// <summary>
        /// Отображать иконку новый кассир
        /// </summary>
        public bool ShowIconNewCashier { get; set; }

        /// <summary>
        /// отображать иконку "новый кассир" в течение определенного времени
        /// </summary>
        public int CountDaysNewCashier = 30;

        public string ReportName { get; set; }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public ReportByStatisticViewModel()
        {
            bool showCode = false;
            // A missing key keeps the value false. An unparsable value also gives false, because
            // TryParse writes false when it fails.
            if (ConfigurationManager.AppSettings["PosShowCodeColumn"] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings["PosShowCodeColumn"], out showCode);
            }
            ShowCodeColumn = showCode;

            bool showIconNewCashier = false;
            if (ConfigurationManager.AppSettings["ShowIconNewCashier"] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings["ShowIconNewCashier"], out showIconNewCashier);
            }
            ShowIconNewCashier = showIconNewCashier;
            // The default of 30 days stays when the key is absent. When the key is present,
            // TryParse overwrites the field: "14" gives 14, and a non-integer such as "abc" gives
            // 0.
            if (ConfigurationManager.AppSettings["CountDaysNewCashier"] != null)
            {
                int.TryParse(ConfigurationManager.AppSettings["CountDaysNewCashier"], out CountDaysNewCashier);
            }
        }
    }
}
