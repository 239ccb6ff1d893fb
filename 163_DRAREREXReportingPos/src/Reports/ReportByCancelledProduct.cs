/*
 * Builds a point-of-sale report of cancelled products for the selected cashiers, one replacement
 * function and one product name, optionally narrowed by a count and a money range. The filter
 * properties are shown in the editing form through view-data lists, and they survive serialization
 * because the protected constructor and GetObjectData read and write the same member names.
 * _getReportData queries storage for cancellation rows in the report period, groups them by
 * cashier and adds totals. The web view model (GetReportData) and the XLSX export (Generate, then
 * generateXLS) are both built from that one model, and Generate accepts only the XLSX format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.Models.ReportsByCalcelledProducts;
using DRAREREX.Reporting.Pos.Models.ReportsByCancelProductSum;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Utility;
using DRAREREX.Utility.Settings;
using Newtonsoft.Json;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Отчет по отмененным блюдам.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportByCancelledProduct : BasePosReport
    {
        public const string REPORT_NAME = @"Pos/reports-by-cancelledProducts";
        /// <summary>
        /// These are view-data keys: the attributes on the properties below name them, and
        /// InitializeAdditionalViewData fills the cashier, product and function lists under the
        /// first three.
        /// </summary>
        private const string CASHIERS_PROPERTY_NAME = "CashierList";
        private const string PRODUCTS= "ProductsList";
        private const string FUNCTION= "FunctionList";
        private const string RANGE = "RangeMoneys";

        /// <summary>
        /// Replacement functions loaded at construction; they feed the Action dropdown, and
        /// _getReportData looks up the display name whose number equals Function, where First
        /// throws if none matches.
        /// </summary>
        private List<FunctionReplacement> _functions;

        public ReportByCancelledProduct()
        {
            _functions = posStorage.GetFunctionsReplace().ToList();
            // The range starts at 0..0, and StartValue 0 means no money filter, since every use
            // checks StartValue > 0.
            RangeMoney = new Int32Range();
            RangeMoney.StartValue = 0;
            RangeMoney.EndValue = 0;
        }

        /// <summary>
        /// Cashier numbers chosen in the tree view; _getReportData walks them in this order to
        /// build TableData, CashiersNumbers and ChecksIds.
        /// </summary>
        [LocalizedDisplayName("Pos", "CashierList")]
        [TreeView(CASHIERS_PROPERTY_NAME, IsRequired = true, StaticSearch = true)]
        public IEnumerable<string> Cashiers{get; set;}

        [LocalizedDisplayName("Action")]
        [DropDownListView(ViewDataKey = FUNCTION)]
        public int Function{get; set;}

        [LocalizedDisplayName("Products")]
        [DropDownListView(ViewDataKey = PRODUCTS, IsSearchable = true, IsRequired = true, AjaxMethod = "Pos/Home:GetProducts")]
        public string Product { get; set; }

        /// <summary>
        /// A value of 0 is still passed to storage, but the view (IsCount) and the XLSX filter row
        /// treat only values above zero as an active count filter.
        /// </summary>
        [LocalizedDisplayName("CountProduct")]
        [Filtering(ViewDataKey = "CountProduct")]
        [PropertyEditor(ViewDataKey = "CountProduct", TemplateName = "Int32Parameter")]
        public int Count { get; set; }

        [LocalizedDisplayName("RangeMoney")]
        [Filtering(ViewDataKey = RANGE)]
        [PropertyRange(RangeType.Moneys, ViewDataKey = RANGE, DependOn = "Range")]
        public Int32Range RangeMoney { get; set; }

        /// <summary>
        /// Deserialization constructor: each value is read under its property name from
        /// ReflectionUtility.GetMemberName, so the keys must stay in step with GetObjectData.
        /// </summary>
        protected ReportByCancelledProduct(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _functions = posStorage.GetFunctionsReplace().ToList();
            posStorage = PosStorage.GetInstance();
            Cashiers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers), typeof(IEnumerable<string>));
            Count = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Count), typeof(int));
            Function = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Function), typeof(int));
            Product = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Product), typeof(string));
            RangeMoney = (Int32Range)info.GetValue(ReflectionUtility.GetMemberName(() => RangeMoney), typeof(Int32Range));
        }
        
        /// <summary>
        /// Writes the five filter values under their property names after the base data; a new
        /// filter property has to be added here and in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);
            si.AddValue(ReflectionUtility.GetMemberName(() => Count), Count);
            si.AddValue(ReflectionUtility.GetMemberName(() => Function), Function);
            si.AddValue(ReflectionUtility.GetMemberName(() => Product), Product);
            si.AddValue(ReflectionUtility.GetMemberName(() => RangeMoney), RangeMoney);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Offers only cashiers whose Fired has no value, and passes the current Cashiers so
            // the tree can show them as selected.
            data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, posStorage.GetCashiers().Where(a => !a.Fired.HasValue), Cashiers));
            data.Add(PRODUCTS, getProductsList());
            data.Add(FUNCTION, getFunctionList());
        }

        private IEnumerable<SelectListItem> getFunctionList()
        {
            // Each item's value is the replacement function number as text, and the item whose
            // number equals Function is preselected.
            return _functions.Select(s => new SelectListItem { Value = s.ReplacementFunctionNumber.ToString(), Text = s.FunctionName, Selected = Equals(Function, s.ReplacementFunctionNumber) }).ToArray();
        }       

        /// <summary>
        /// Products are fetched by Ajax (Pos/Home:GetProducts), so only the current selection is
        /// preloaded to let the dropdown show it; with no product the list is empty.
        /// </summary>
        private IEnumerable<SelectListItem> getProductsList()
        {
            if (!string.IsNullOrEmpty(Product))
            {
                return new List<SelectListItem>()
                           {
                               new SelectListItem {Value = Product, Text = Product, Selected = true}
                           };
            }
            return new List<SelectListItem>();
            
        }
        
        #region generate report to XLSX
        /// <summary>
        /// Returns the model shared by the web view and the XLSX export: per-cashier rows, totals
        /// and a key-value TableData for the JSON view.
        /// </summary>
        private ReportByCalncelProductModel _getReportData(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            // Single quotes in Product are doubled before the call, so "Chef's" becomes "Chef''s";
            // the range is passed only when StartValue is above zero, otherwise null.
            var cancelChecks = posStorage.GetCancelProductByCheck(
                    Cashiers.ToArray(),
                    Product.Replace("'", "''"),
                    Function,
                    Count,
                    from,
                    to,
                    RangeMoney.StartValue > 0 ? RangeMoney : null);
            // One CashierData per cashier number, named after the group's first row; for example,
            // rows for cashier "5" with Summ 100 and 50 and CountCancel 1 and 2 give Summ 150,
            // CountOperations 3 and both check ids.
            var cahiersData = (
                                     from d in cancelChecks
                                     group d by d.CashierNumber
                                         into g
                                     select new CashierData
                                                {
                                                    CashierName = g.First().CashierName, CashierNumber = g.Key,
                                                    Summ = g.Sum(s => s.Summ),
                                                    CountOperations = g.Sum(s => s.CountCancel),
                                                    ChecksIds = g.Select(ss => ss.CheckId).ToList()
                                                }).ToList();
            var cashierNumbers = new List<string>();
            var checksIds = new List<int>();
            // TableData mixes four scalar entries with one entry per cashier keyed by cashier
            // number; the view reads both kinds from the same JSON object.
            var tableData = new Dictionary<string, object>();
            tableData.Add("FunctionName", _functions.First(s => s.ReplacementFunctionNumber == Function).FunctionName);
            tableData.Add("FunctionNumber", Function);
            tableData.Add("TotalCountChecks", cancelChecks.Sum(s => s.CountCancel));
            tableData.Add("TotalSumm", cancelChecks.Sum(s => s.Summ));
            // Cashiers with no cancellation rows are left out of TableData, CashiersNumbers and
            // ChecksIds; SingleOrDefault finds at most one match because the grouping keys are
            // unique.
            foreach (var cashierNum in Cashiers)
            {
                var cashierData = cahiersData.SingleOrDefault(q => q.CashierNumber == cashierNum);
                if (cashierData != null)
                {
                    tableData.Add(cashierData.CashierNumber, cashierData);
                    cashierNumbers.Add(cashierNum);
                    checksIds.AddRange(cashierData.ChecksIds);
                }
            }


            // The totals and function name are computed again here with the same expressions used
            // for TableData, so both forms carry the same values.
            return new ReportByCalncelProductModel()
                       {
                           TableCashier = cahiersData, FunctionName = _functions.First(s => s.ReplacementFunctionNumber == Function).FunctionName,
                           FunctionNumber = Function,
                           TotalCountChecks = cancelChecks.Sum(s => s.CountCancel), TotalSumm = cancelChecks.Sum(s => s.Summ),
                           ChecksIds = checksIds, CashiersNumbers = cashierNumbers,
                           TableData = tableData
                       };
        }

        /// <param name="generateDate">Отображаема дата в отчете.</param>
        public ReportByCancelledProductViewModel GetReportData(DateTime generateDate, UrlHelper url)
        {
            // The period bounds are computed from the same generateDate that _getReportData uses,
            // so From and To match the queried range.
            var @from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var reportData = _getReportData(generateDate);
            // The detail URL comes from the Home controller's ReportByCancelProductDetail action;
            // TablesJson is indented JSON of the cashier rows and TableData; the lists are joined
            // with commas, for example "3,7" and "101,102,105".
            return new ReportByCancelledProductViewModel(url.Action("ReportByCancelProductDetail", "Home"))
                            {
                                TablesJson =
                                    JsonConvert.SerializeObject(new
                                                                 {
                                                                     Tables = reportData.TableCashier,
                                                                     TableData = reportData.TableData
                                                                 }, Formatting.Indented),
                                From = @from,
                                To = to,
                                ReportName = DisplayName,
                                CashiersNumbers = string.Join(",", reportData.CashiersNumbers),
                                ChecksIds = string.Join(",", reportData.ChecksIds),
                                FunctionNumber = Function,
                                ProductName=Product,
                                IsCount=Count>0,
                                IsRange = RangeMoney.StartValue > 0,
                                Count = Count,
                                RangeMoney = RangeMoney                    
                            };
        }

        protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = _getReportData(generateDate);
            // Column widths: 30 for the Events column, 40 for Total, and one more 45 for each
            // cashier column, so two cashiers give 30, 40, 45, 45.
            var reportParameters = new List<int>() { 30, 40 };
            var count = data.TableCashier.Count;
            for (var i = 0; i < count; i++)
            {
                reportParameters.Add(45);
            }
            // The sheet is written row by row: title, period, a blank spacer, the product, the
            // optional count and range rows, another spacer, the header row and one data row.
            using (var xlsCreator = new OpenXmlCreator(stream, reportName, reportParameters))
            {
                xlsCreator.OpenRow();
                xlsCreator.AddHeaderCell(reportName, 12, 3);
                xlsCreator.CloseRow();
                xlsCreator.OpenRow();
                xlsCreator.AddCell(string.Format(Resources.DateIntervalFromTo,
                                                 from.ToString(DateTimeFormat.DateAndTime),
                                                 to.ToString(DateTimeFormat.DateAndTime)), 13, 2);
                xlsCreator.CloseRow();
                xlsCreator.OpenRow();
                xlsCreator.CloseRow();
                xlsCreator.OpenRow();
                xlsCreator.AddCell(string.Format(T("Shared", "Products") + ": {0}", Product), 13, 3);
                xlsCreator.CloseRow();                
                // The count and range rows appear only when those filters are active, matching
                // IsCount and IsRange in the web view.
                if (Count > 0)
                {
                    xlsCreator.OpenRow();
                    xlsCreator.AddCell(string.Format(T("Messages", "CountFunctInCheck"), Count), 13, 3);
                    xlsCreator.CloseRow();
                }
                if (RangeMoney.StartValue > 0)
                {
                    xlsCreator.OpenRow();
                    xlsCreator.AddCell(string.Format(T("Messages", "RangeMoney"), RangeMoney.StartValue, RangeMoney.EndValue), 13, 3);
                    xlsCreator.CloseRow();
                }
                xlsCreator.OpenRow();
                xlsCreator.CloseRow();
                // The header lists Events and Total, then one column per cashier in TableCashier
                // order, matching the widths set above.
                xlsCreator.OpenRow();
                xlsCreator.AddHeaderCell(T("Shared", "Events"), 9, 1);
                xlsCreator.AddHeaderCell(T("GridColumn", "Total"), 9, 1);
                foreach (var item in data.TableCashier)
                {
                    xlsCreator.AddHeaderCell(item.CashierName, 9, 1);
                }
                xlsCreator.CloseRow();
                var styleNum = 11;
                
                xlsCreator.OpenRow();
                xlsCreator.AddCell(data.FunctionName, styleNum, 1);
                // The Total cell holds the cancellation count and, on a new line, the total sum in
                // the configured currency format.
                xlsCreator.AddCell(data.TotalCountChecks+"\n" + string.Format(SettingsConfig.CurrencyFormat, data.TotalSumm), 
                    styleNum, 1);
                foreach (var chData in data.TableCashier)
                {
                    // A cashier cell is written only for cashiers that _getReportData added to
                    // TableData, that is, those both selected and present in the results.
                    if (data.TableData.ContainsKey(chData.CashierNumber))
                    {
                        var summ = (CashierData)data.TableData[chData.CashierNumber];
                        xlsCreator.AddCell(string.Format(T("Messages", "ItemTableCountProduct"), summ.CountOperations, string.Format(SettingsConfig.CurrencyFormat, summ.Summ)), styleNum, 1);
                    }                    
                }

                xlsCreator.CloseRow();
                //Это для того чтобы мы все время получали разные
                styleNum = styleNum == 11 ? 10 : 11;
            }
        }

        #endregion
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // ReferenceEquals requires the exact ReportFormat.Xlsx instance; any other format is
            // rejected through Guard.
            if (!ReferenceEquals(reportFormat, ReportFormat.Xlsx))
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
            var reportName = DisplayName;
            // Slashes in the display name become hyphens before the name reaches the workbook, so
            // "Pos/Cancelled" becomes "Pos-Cancelled".
            if (reportName.Contains("/"))
                reportName = DisplayName.Replace('/', '-');
            generateXLS(stream, reportName, generateDate);
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // The report accepts any period type.
            return DatePeriodType.Any;
        }
    }
}
