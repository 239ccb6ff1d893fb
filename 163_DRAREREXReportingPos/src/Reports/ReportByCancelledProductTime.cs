/*
 * Reports product cancellations by cashiers over a period, using an interval value, for the
 * selected cashiers and terminals. The cashier, terminal and interval parameters persist through
 * ISerializable: GetObjectData writes them by member name, and the protected constructor reads
 * them back under the same names and then reloads the terminal list. InitializeAdditionalViewData
 * gives the parameter editor the interval, the cashiers that have no fired date, and the terminal
 * tree. GetReportData returns the query result to the on-screen view as JSON. Generate runs the
 * same query into an XLSX stream through generateXLS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Utility;
using Newtonsoft.Json;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Отмены товара кассирами за интервал времени
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportByCancelledProductTime : BasePosReport
    {
        #region Fields

        /// <summary>
        /// Used as the Name in the ReportMetadata attribute on the class, so it has to stay a
        /// compile-time constant.
        /// </summary>
        public const string REPORT_NAME = "Pos/reports-by-cancelledProductsTime";

        /// <summary>
        /// Serves as both the view data key and the localization key for the cashier selector, so
        /// the property attribute and InitializeAdditionalViewData must use the same value.
        /// </summary>
        const string CASHIERS_PROPERTY_NAME = "CashierList";
        const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";
        const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";
        const string ACTION = "ActionList";

        /// <summary>
        /// Terminal list loaded from storage by initPos. It supplies both the default terminal
        /// selection and the terminal tree in the view data.
        /// </summary>
        IEnumerable<IPosTerminal> _posDictionary;

        #endregion

        #region Ctor

        /// <summary>
        /// Because PosTerminals is still null when initPos runs, a new report starts with every
        /// terminal returned by storage selected.
        /// </summary>
        public ReportByCancelledProductTime()
            : base()
        {
            initPos();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Кассиры
        /// </summary>
        [TreeViewAttribute(CASHIERS_PROPERTY_NAME, StaticSearch = true, IsRequired = true), LocalizedDisplayNameAttribute("Pos", CASHIERS_PROPERTY_NAME)]
        public IEnumerable<string> Cashiers { get; set; }

        /// <summary>
        /// Точка магазина
        /// </summary>
        [TreeViewAttribute(POS_DICTIONARY_VIEWDATA_KEY, HowReturnData = HowReturnDataEnum.OnlyId, StaticSearch = true, IsRequired = true), LocalizedDisplayNameAttribute("Pos", "PosList")]
        public IEnumerable<string> PosTerminals { get; set; }

        /// <summary>
        /// Интервал по времени
        /// </summary>
        [PropertyEditorAttribute(TemplateName = "Int32Parameter", ViewDataKey = "Intervals"), LocalizedDisplayName("DRAREREX.Reporting.Pos", "IntervalCancelProduct")]
        public int Interval { get; set; }
        #endregion

        #region Methods

        #region Description implementation

        /// <summary>
        /// Values are read by name, so the order of reads does not matter. initPos runs last, so a
        /// saved terminal selection is kept and only a null one is replaced with all terminals.
        /// </summary>
        protected ReportByCancelledProductTime(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Cashiers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers), typeof(IEnumerable<string>));
            PosTerminals = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => PosTerminals), typeof(IEnumerable<string>));
            Interval = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Interval), typeof(int));
            initPos();
        }

        /// <summary>
        /// Saves the three parameters under their property names, which must match the keys the
        /// deserialization constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);
            si.AddValue(ReflectionUtility.GetMemberName(() => PosTerminals), PosTerminals);
            si.AddValue(ReflectionUtility.GetMemberName(() => Interval), Interval);
        }

        /// <summary>
        /// Reloads the terminal list from storage and selects all terminals only when none are
        /// selected yet. For example, with terminals A and B in storage and PosTerminals null,
        /// PosTerminals becomes [A, B].
        /// </summary>
        private void initPos()
        {
            _posDictionary = posStorage.GetPosTerminals(null);
            if (_posDictionary != null && PosTerminals == null)
            {
                PosTerminals =
                _posDictionary.Select(pos => pos.Id).ToArray();
            }
        }

        /// <summary>
        /// Adds the editor data after the base entries. It stores the interval under "Intervals",
        /// the key named by the Interval property's editor attribute. It also adds the cashier
        /// picker, limited to cashiers whose Fired has no value and marked with the current
        /// selection, and the terminal tree bound to the PosTerminals property.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("Intervals", Interval);
            data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, posStorage.GetCashiers().Where(a => !a.Fired.HasValue), Cashiers));
            data.Add(POS_DICTIONARY_VIEWDATA_KEY, new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));
        }

        /// <summary>
        /// Resolves the period bounds from the generation date and queries cancellations. It packs
        /// the rows as indented JSON wrapped in a Data property, together with the detail-page URL,
        /// the period, the name, the interval and the terminals.
        /// </summary>
        public ReportByCancelledProductTimeViewModel GetReportData(DateTime generateDate, UrlHelper url)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            // Distinct drops repeated cashier ids before the query. Cashiers and PosTerminals must
            // be non-null here, because Distinct and ToArray throw on a null source.
            var data = posStorage.GetCancelProductTime(Cashiers.Distinct().ToArray(), PosTerminals.ToArray(), Interval, from, to);

            return new ReportByCancelledProductTimeViewModel(url.Action("ReportByCancelProductByTimeDetail", "Home"))
            {
                TablesJson = JsonConvert.SerializeObject(new { Data = data }, Formatting.Indented),
                From = from,
                To = to,
                ReportName = DisplayName,
                Minutes = Interval,
                PosTerminals = PosTerminals.ToArray()
            };
        }

        #endregion

        #region GenerateXLS

        /// <summary>
        /// Repeats the query from GetReportData and writes a two-column sheet. The rows are: the
        /// title, the period, a blank row, the interval message, another blank row, a header, and
        /// then one row per record with the cashier name and count.
        /// </summary>
        protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = posStorage.GetCancelProductTime(Cashiers.Distinct().ToArray(), PosTerminals.ToArray(), Interval, from, to);

            // One width for each data column: the cashier name, then the count.
            var colsWidths = new List<int> { 40, 25 };

            using (OpenXmlCreator oxl = new OpenXmlCreator(stream, reportName, colsWidths))
            {
                oxl.OpenRow();
                oxl.AddHeaderCell(reportName, 12, 3);
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.AddCell(
                    String.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.DateAndTime), to.ToString(DateTimeFormat.DateAndTime)),
                    13, 2);
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.AddCell(String.Format(T("Messages", "ReportByCancelTimeInterval"), Interval), 13, 3);
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.AddHeaderCell(T("GridColumn", "CashierName"), 9, 1);
                oxl.AddHeaderCell(T("GridColumn", "Count"), 9, 1);
                oxl.CloseRow();

                var rowInd = 11;
                foreach (var element in data)
                {
                    oxl.OpenRow();
                    oxl.AddCell(element.CashierName, rowInd, 1);
                    oxl.AddCell(element.Count, rowInd, 1);
                    oxl.CloseRow();
                }
                rowInd = rowInd == 11 ? 10 : 11;
            }

        }
        /// <summary>
        /// Accepts only XLSX; any other format goes to Guard.ThrowValueNotSupported. Slashes in the
        /// display name become hyphens before the name reaches OpenXmlCreator and the title cell,
        /// so "Cancels/Time" becomes "Cancels-Time".
        /// </summary>
        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");

            string reportName = DisplayName;
            if (reportName.Contains("/"))
                reportName = DisplayName.Replace('/', '-');           

            generateXLS(stream, reportName, generateDate);
        }    
        #endregion

        /// <summary>
        /// Allows any day-based period to be chosen for this report.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.AnyDays;
        }
        #endregion
    }
}
