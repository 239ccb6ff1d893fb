/*
 * Builds the data for a report of cancelled sales above a given sum for the selected cashiers. The
 * constructor looks up the cancel function number once. GetReportData passes that number, the
 * Cashiers list, the Summ threshold and the period bounds to storage, totals the returned cancel
 * records per cashier and puts the result on a view model as JSON. InitializeAdditionalViewData
 * fills the cashier tree on the parameter form, offering only cashiers with no Fired value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models.EventsByCashier;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Utility;
using MoreLinq;
using Newtonsoft.Json;

namespace DRAREREX.Reporting.Pos.Models.EventsByCashier
{
    /// <summary>
    /// Класс для формирования отчета "Отмененных продаж со стоимостью выше указанной"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, NoSheduler = true)]
    public class ReportsByCancelProductSum : BasePosReport
    {
        public const string REPORT_NAME = "Pos/reports-by-cancelledProductsBySumm";
        private const string CASHIERS_PROPERTY_NAME = "CashierList";

        /// <summary>
        /// Set once in the constructor; passed to storage as the function filter and written into
        /// the JSON as FunctionNumber.
        /// </summary>
        public int FunctionCancel; // Код функции Отмены

        public ReportsByCancelProductSum(IPosStorage storage)
            : base(storage)
        {

            // Получает код функции 'Отмена' 
            var functionsReplace = posStorage.GetFunctionsReplace();
            // Takes the first replacement entry whose original function number is 2006 and keeps
            // its replacement number.
            FunctionCancel = functionsReplace.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).ReplacementFunctionNumber;
            
        }

        [TreeView(CASHIERS_PROPERTY_NAME)]
        [LocalizedDisplayName(CASHIERS_PROPERTY_NAME)]
        public IEnumerable<string> Cashiers { get; set; }

        /// <summary>
        /// Threshold passed unchanged to the storage query; it is edited through the string
        /// parameter template.
        /// </summary>
        [PropertyEditor(TemplateName = "StringParameter")]
        [LocalizedDisplayName("MoreSumm")]
        public Double Summ { get; set; }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)

        {
            base.InitializeAdditionalViewData(data);

            // The current Cashiers selection is passed so the tree can show it as checked.
            data.Add(CASHIERS_PROPERTY_NAME,
                     new SelectCashierList(
                         CASHIERS_PROPERTY_NAME,
                         posStorage.GetCashiers().Where(c => !c.Fired.HasValue),
                         Cashiers));
        }

        public ReportByCancelProductBySummViewModel GetReportData(DateTime generateDate, UrlHelper url)
        {
            // Both bounds come from the same generateDate, so the storage query and the From/To on
            // the view model cover the same period.
            var periodStart = Period.GetFrom(generateDate);
            var periodEnd = Period.GetTo(generateDate);

            // Получает отмененные продукты
            List<CancelProductBySumm> cancels = posStorage.GetCancelProductBySumm(Cashiers.ToArray(),FunctionCancel, Summ, periodStart, periodEnd);

            // Выбор уникальных кассиров
            var rows =
                cancels.DistinctBy(d => d.CashierNumber).Select(s => new { s.CashierName, s.CashierNumber }).ToList();

            // Collects, in Cashiers order, only the cashiers that have at least one cancel; these
            // are joined with commas into CashiersNumbers.
            List<string> cashierNumberList = new List<string>();
            // Формирование данных
            var data = new Dictionary<string, object>();
            // Besides these three fixed keys, data gets one key per cashier number that has
            // cancels.
            data.Add("FunctionName", SharpShooterMultiLanguage.GetInstance().GetString("Shared", "CancelFunctionPosName"));
            data.Add("FunctionNumber", FunctionCancel);
            // Grand total over every returned cancel of all selected cashiers.
            data.Add("TotalSumm", cancels.Sum(s => s.Summ));

            foreach (string cashierNum in Cashiers)
            {
                // Takes the first cancel record for each selected cashier to check that the
                // cashier has cancels; the cashier's entry in data holds the total of all that
                // cashier's cancels.
                var cash = cancels.FirstOrDefault(q => q.CashierNumber == cashierNum);
                if (cash != null)
                {
                    // Example: cancels of 100 and 250 for cashier "7" give data["7"] = 350 and add
                    // "7" to the list; a selected cashier with no cancels gets no key and is left
                    // out of CashiersNumbers.
                    data.Add(cash.CashierNumber, cancels.Where(q => q.CashierNumber == cashierNum).Sum(q => q.Summ));
                    cashierNumberList.Add(cashierNum);
                }
            }

            

            // The link builder turns route values into URLs for the ReportByCashiersDetail action
            // of the Home controller. TablesJson is an indented JSON object holding the rows array
            // (one name and number per distinct cashier, first record wins) and the data
            // dictionary.
            var viewModel =
                new ReportByCancelProductBySummViewModel(route => url.Action("ReportByCashiersDetail", "Home", route))
                    {
                        TablesJson =
                            JsonConvert.SerializeObject(
                                new
                                    {
                                        rows,
                                        data
                                    }, Formatting.Indented),
                        From = periodStart,
                        To = periodEnd,
                        ReportName = DisplayName,
                        CashiersNumbers = String.Join(",", cashierNumberList)
                    };

            return viewModel;
        }

        /// <summary>
        /// The period types offered are those used for employee event reports.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return AvailablePeriodTypes.EventsByEmployeeReport;
        }
    }
}
