/*
 * Builds the report of cancelled products whose sum exceeds a threshold, for the chosen cashiers
 * over a period. Both constructors resolve the cancel function number and display name from the
 * storage's function-replacement list. _getReportData then queries storage with the distinct
 * selected cashiers, that function, Count and the period bounds, and groups the rows per cashier.
 * GetReportData turns the result into a page view model with JSON tables and comma-joined ids,
 * while Generate writes the same data to an Xlsx sheet through generateXLS. Cashiers and Count are
 * the only values this class adds to serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Utility;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Code;
using Newtonsoft.Json;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Reporting.Pos.Models.ReportsByCancelProductSum;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// класс отчета "Регистрация отмен по товарам с суммой превышающей заданную"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportsByCancelProductSum : BasePosReport
    {
        public const string REPORT_NAME = "Pos/reports-by-cancelledProductsBySumm";
        private const string CASHIERS_PROPERTY_NAME = "CashierList";
        private string FunctionCancelDisplayName = "";
        public int FunctionCancel;

        public ReportsByCancelProductSum()
        {
            var func = posStorage.GetFunctionsReplace();
            // Finds the replacement entry whose OriginalFunctionNumber is 2006 and uses its
            // replacement number as the function queried for cancellations. The display name comes
            // from the same entry on the next line.
            FunctionCancel = func.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).ReplacementFunctionNumber;
            FunctionCancelDisplayName = func.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).FunctionName;
        }


        /// <summary>
        /// The TreeView key matches the view-data entry added in InitializeAdditionalViewData,
        /// which supplies the selectable cashiers.
        /// </summary>
        [LocalizedDisplayName("Pos", CASHIERS_PROPERTY_NAME)]
        [TreeView(CASHIERS_PROPERTY_NAME, StaticSearch = true, IsRequired = true)]
        public IEnumerable<string> Cashiers { get; set; }

        /// <summary>
        /// The threshold is passed to storage with each query and printed in the export. Its editor
        /// reads its value from the CountCancel view-data key.
        /// </summary>
        [LocalizedDisplayName("CountCancel")]
        [PropertyEditor(ViewDataKey = "CountCancel", TemplateName = "StringParameter")]
        public int Count { get; set; }

        /// <summary>
        /// Deserialization rebuilds the cancel function from storage instead of reading it from the
        /// stream, so it reflects the current replacement list. Cashiers and Count are read under
        /// the same member-name keys that GetObjectData writes.
        /// </summary>
        protected ReportsByCancelProductSum(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FunctionCancelDisplayName = "";
            var func = posStorage.GetFunctionsReplace();
            FunctionCancel = func.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).ReplacementFunctionNumber;
            FunctionCancelDisplayName = func.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).FunctionName;
            Cashiers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers), typeof(IEnumerable<string>));
            Count = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Count), typeof(int));
        }


        /// <summary>
        /// Writes the two report parameters after the base data. The keys come from the property
        /// names, so renaming either property changes the key that earlier stored data was written
        /// under.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);
            si.AddValue(ReflectionUtility.GetMemberName(() => Count), Count);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("CountCancel", Count);
            // Only cashiers with no Fired value are offered, and the current selection is passed
            // along with them.
            data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, posStorage.GetCashiers().Where(a => a.Fired == null), Cashiers));
        }

        private ReportsByCancelProductSumModel _getReportData(DateTime generateDate)
        {
            var fromDate = Period.GetFrom(generateDate);
            var toDate = Period.GetTo(generateDate);
            // Distinct removes repeated cashier numbers before the query. Each returned row
            // carries a cashier number, name, sum and check id.
            var result = posStorage.GetCancelProductBySumm(Cashiers.Distinct().ToArray(), FunctionCancel, Count, fromDate, toDate);
            // Groups the rows by cashier number. For example, rows (cashier 5, sum 100, check 1)
            // and (cashier 5, sum 50, check 2) yield one CashierData with Summ 150,
            // CountOperations 2 and ChecksIds [1, 2]. The name is taken from the first row of the
            // group.
            var kk = result.GroupBy(d => d.CashierNumber)
                .Select(g => new CashierData
                {
                    CashierName = g.First().CashierName,
                    CashierNumber = g.Key,
                    Summ = g.Sum(s => s.Summ),
                    CountOperations = g.Count(),
                    ChecksIds = g.Select(ss => ss.CheckId).ToList()
                }).ToList();

            var t2 = new List<string>();
            var checkids = new List<int>();
            // Data mixes fixed keys (function name, function number, total row count, total sum
            // over all rows) with one entry per found cashier keyed by cashier number. generateXLS
            // later reads these entries back by the same keys.
            var data = new Dictionary<string, Object>();
            data.Add("FunctionName", FunctionCancelDisplayName);
            data.Add("FunctionNumber", FunctionCancel);
            data.Add("TotalCountChecks", result.Count());
            data.Add("TotalSumm", result.Sum(s => s.Summ));
            // Walks the selection in its own order with duplicates removed, so each cashier number
            // is added to Data at most once. SingleOrDefault finds at most one match because
            // grouping makes the numbers in kk unique. Selected cashiers without rows are skipped,
            // so CashiersNumbers and ChecksIds cover only cashiers that had cancellations.
            foreach (var cashierNum in Cashiers.Distinct())
            {
                var u = kk.SingleOrDefault(q => q.CashierNumber == cashierNum);
                if (u != null)
                {
                    data.Add(u.CashierNumber, u);
                    t2.Add(cashierNum);
                    checkids.AddRange(u.ChecksIds);

                }
            }
            return new ReportsByCancelProductSumModel
            {
                Data = data,
                TableCashier = kk,
                CashiersNumbers = t2,
                ChecksIds = checkids
            };

        }

        /// <summary>
        /// Builds the page model. The period bounds are recomputed for display, and the URL factory
        /// points detail links at the ReportByCancelProductDetail action on Home.
        /// </summary>
        public ReportByCancelProductBySummViewModel GetReportData(DateTime generateDate, UrlHelper url)
        {
            var fromDate = Period.GetFrom(generateDate);
            var toDate = Period.GetTo(generateDate);
            var reportData = _getReportData(generateDate);

            var viewModel = new ReportByCancelProductBySummViewModel(route => url.Action("ReportByCancelProductDetail", "Home", route))
            {
                TablesJson = JsonConvert.SerializeObject(new { TableCashier = reportData.TableCashier, Data = reportData.Data }, Formatting.Indented),
                From = fromDate,
                To = toDate,
                ReportName = DisplayName,
                FunctionNumber = FunctionCancel,
                ChecksIds = string.Join(",", reportData.ChecksIds),
                CashiersNumbers = string.Join(",", reportData.CashiersNumbers)
            };

            return viewModel;
        }

        #region EXPORT

        /// <summary>
        /// Limits the period choices to shift, specific day and user-defined period, combined as
        /// flags.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Shift | DatePeriodType.SpecificDay | DatePeriodType.UserDefinedPeriod;
        }

        protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
        {
            var fromDate = Period.GetFrom(generateDate);
            var toDate = Period.GetTo(generateDate);
            var reportData = _getReportData(generateDate);
            // Two fixed columns hold the event name and the total, followed by one 45-wide column
            // per cashier in TableCashier. For 3 cashiers the widths are 30, 40, 45, 45, 45.
            List<int> columWidths = new List<int>() { 30, 40 };
            int count = reportData.TableCashier.Count;
            for (int i = 0; i < count; i++)
            {
                columWidths.Add(45);
            }
            using (OpenXmlCreator cl = new OpenXmlCreator(stream, reportName, columWidths))
            {

                // The sheet is laid out as title, period, blank row, description, threshold line,
                // blank row, header row, and then a single data row.
                cl.OpenRow();
                cl.AddHeaderCell(reportName, 12, 3);
                cl.CloseRow();
                cl.OpenRow();
                cl.AddCell(string.Format(Resources.DateIntervalFromTo, fromDate.ToString(DateTimeFormat.DateAndTime), toDate.ToString(DateTimeFormat.DateAndTime)), 13, 2);
                cl.CloseRow();
                cl.OpenRow();
                cl.CloseRow();
                cl.OpenRow();
                cl.AddCell(T("Pos", "ReportCancelProductSumm_Description"), 13, 3);
                cl.CloseRow();
                cl.OpenRow();
                cl.AddCell(string.Format(T("Messages", "CountCancelInCheck"), Count), 13, 3);
                cl.CloseRow();
                cl.OpenRow();
                cl.CloseRow();
                cl.OpenRow();
                cl.AddHeaderCell(T("Shared", "Events"), 9, 1);
                cl.AddHeaderCell(T("GridColumn", "Total"), 9, 1);
                foreach (var cashier in reportData.TableCashier)
                {
                    cl.AddHeaderCell(cashier.CashierName, 9, 1);
                }
                cl.CloseRow();

                int d = 11;
                cl.OpenRow();
                cl.AddCell(reportData.Data["FunctionName"].ToString(), d, 1);
                // The total cell holds the row count and the formatted total sum on two lines,
                // separated by a newline.
                cl.AddCell(((int)reportData.Data["TotalCountChecks"]).ToString() + '\n' + string.Format(DRAREREX.Utility.Settings.SettingsConfig.CurrencyFormat, reportData.Data["TotalSumm"]), d, 1);
                foreach (var cashier in reportData.TableCashier)
                {
                    // Cells are written in TableCashier order. Only cashiers present as keys in
                    // Data, meaning those found among the selection, get a value cell.
                    if (reportData.Data.ContainsKey(cashier.CashierNumber))
                    {
                        var cashierObj = (CashierData)reportData.Data[cashier.CashierNumber];
                        cl.AddCell(cashierObj.CountOperations + "\n" + string.Format(DRAREREX.Utility.Settings.SettingsConfig.CurrencyFormat, cashierObj.Summ), d, 1);
                    }
                }
                cl.CloseRow();
            }
        }

        /// <summary>
        /// Only Xlsx is produced; any other format goes to Guard.ThrowValueNotSupported.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");

            var reportName = DisplayName;
            // Slashes in the display name become dashes before the name is passed to generateXLS;
            // for example, "A/B" becomes "A-B".
            if (reportName.Contains("/"))
                reportName = DisplayName.Replace('/', '-');

            generateXLS(stream, reportName, generateDate);

        }

        #endregion

    }
}
