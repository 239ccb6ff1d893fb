using System;
using System.Collections.Generic;
using DRAREREX.Reporting.Plugin.Attributes;
using System.ComponentModel.DataAnnotations;


namespace DRAREREX.Reporting.Pos.Models.ReportsByCashier
{
    /// <summary>
    /// модель фомрирования данных по отчету "Деятельность кассира"
    /// </summary>
    public class CashierEventsModel
    {
        /// <summary>
        /// Данные для визуализации в секции "statistic"
        /// </summary>
        public List<Dictionary<string, Object>> Data { get; set; }

        /// <summary>
        /// список кассиров
        /// </summary>
        public List<CashierInfo> Cashiers { get; set; }

    }

    /// <summary>
    /// Name, number and hire date of one cashier for the "Деятельность кассира" report.
    /// </summary>
    public class CashierInfo
    {
        /// <summary> 
        /// имя кассира
        /// </summary>
        public string CashierName { get; set; }

        public string CashierNumber { get; set; }

        /// <summary>
        /// Null when no hire date is known.
        /// </summary>
        public Nullable<DateTime> Hired { get; set; }

    }

}
