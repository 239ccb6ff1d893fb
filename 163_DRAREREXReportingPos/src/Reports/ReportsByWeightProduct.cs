/*
 * Reports products sold by weight within a weight range over a period, for the selected terminals.
 * The weight range and terminal parameters persist through ISerializable; on restore, the saved
 * terminal selection is narrowed to terminals still present in storage. GetReportData gives the
 * view only the parameters and the URLs of the detail and export actions, and it leaves JsonTable
 * unset. Export writes rows the caller supplies or queries them when given null, while Generate
 * always queries the period of the generation date. Both paths end in generateXLS.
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
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.Models.ReportByWeight;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Each instance holds its own weight range, its terminal selection and a terminal list loaded
    /// from storage.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportsByWeightProduct : BasePosReport
    {
        public const string REPORT_NAME = "Pos/ReportsByWeightProduct";
        const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";

        /// <summary>
        /// View data key shared by the RangeWeight editor attribute and
        /// InitializeAdditionalViewData; the two must match.
        /// </summary>
        const string RANGE = "RangeWeights";
        const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";
        /// <summary>
        /// Terminal list from storage. It supplies the default selection, the filter applied on
        /// restore, and the terminal tree.
        /// </summary>
        IEnumerable<IPosTerminal> _posDictionary;

        /// <summary>
        /// New instances default to a weight range of 1 to 10 and select every terminal returned by
        /// storage. If storage returns null, PosTerminals stays null.
        /// </summary>
        public ReportsByWeightProduct()
            : base()
        {
            RangeWeight = new DoubleRange
            {
                StartValue = 1,
                EndValue = 10
            };
            _posDictionary = posStorage.GetPosTerminals(null);
            if (_posDictionary != null)
            {
                PosTerminals =
                _posDictionary.Select(pos => pos.Id).ToArray();
            }
        }

        [TreeViewAttribute("PosDictionary", HowReturnData = HowReturnDataEnum.OnlyId, StaticSearch = true, IsRequired = true), LocalizedDisplayNameAttribute("Pos", "PosList")]
        public IEnumerable<string> PosTerminals { get; set; }

        [LocalizedDisplayName("GridColumn", "Weight"), PropertyRangeAttribute(RangeType.Double, ViewDataKey = RANGE)]
        public DoubleRange RangeWeight { get; set; }


        /// <summary>
        /// Reads the saved parameters back by member name and sets posStorage itself before loading
        /// terminals. It keeps only saved terminals that still exist, and Intersect also drops
        /// repeated ids: saved [A, C, A] with storage [A, B] gives [A]. If either the saved list or
        /// the storage list is null, PosTerminals stays null.
        /// </summary>
        protected ReportsByWeightProduct(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            posStorage = DRAREREX.Intellect.Pos.PosStorage.GetInstance();
            _posDictionary = posStorage.GetPosTerminals(null);
            RangeWeight = (DoubleRange)info.GetValue(ReflectionUtility.GetMemberName(() => RangeWeight), typeof(DoubleRange));
            var posTerminals = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => PosTerminals), typeof(IEnumerable<string>));
            if (posTerminals != null && _posDictionary != null)
                PosTerminals = posTerminals.Intersect(_posDictionary.Select(p => p.Id)).ToArray();
        }

        /// <summary>
        /// Writes the same two names that the deserialization constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => RangeWeight), RangeWeight);
            si.AddValue(ReflectionUtility.GetMemberName(() => PosTerminals), PosTerminals);
        }

        /// <summary>
        /// Exposes the current range under RANGE for the range editor. It also builds the terminal
        /// tree, bound to the PosTerminals property, with the current selection marked.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(RANGE, RangeWeight);
            data.Add(POS_DICTIONARY_VIEWDATA_KEY, new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));
        }

        /// <summary>
        /// Queries storage with the current weight range and terminal selection for the given
        /// bounds. PosTerminals must be non-null, because ToArray throws on a null source.
        /// </summary>
        public List<ReportByWeightData> GetData(DateTime from, DateTime to)
        {
            return posStorage.GetDataByWeightProduct(RangeWeight, PosTerminals.ToArray(), from, to);
        }

        /// <summary>
        /// Runs no data query. It resolves the period from the generation date and passes the
        /// period, range, terminals and name, together with the detail and export action URLs.
        /// </summary>
        public ReportsByWeightProductViewModel GetReportData(DateTime generateDate, UrlHelper url)
        {
            var start = Period.GetFrom(generateDate);
            var end = Period.GetTo(generateDate);
            return new ReportsByWeightProductViewModel(url.Action("ReportByWeightProductDetail", "Home"), url.Action("ReportByWeightProductExport", "Home"))
            {
                PosTerminals = PosTerminals.ToArray(),
                RangeWieght = RangeWeight,
                Start = start,
                End = end,
                ReportName = DisplayName
            };
        }

        /// <summary>
        /// Writes a sheet with these rows: the title, the period, a blank row, the weight-range
        /// message, another blank row, six column headers, and one row per record. Weight and price
        /// are written as text followed by a localized unit, and the date shows only day and month.
        /// </summary>
        protected virtual void generateXLS(Stream stream, string reportName, List<ReportByWeightData> data, DateTime startDate, DateTime endDate)
        {
            var colsWidths = new List<int> { 50, 30, 35, 40, 45, 30, 35 };

            using (OpenXmlCreator oxl = new OpenXmlCreator(stream, reportName, colsWidths))
            {
                oxl.OpenRow();
                oxl.AddHeaderCell(reportName, 12, 3);
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.AddCell(
                    String.Format(Resources.DateIntervalFromTo, startDate.ToString(DateTimeFormat.DateAndTime), endDate.ToString(DateTimeFormat.DateAndTime)),
                    13, 2);
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.CloseRow();

                oxl.OpenRow();
                // The localized message gets the range start and end as its two format arguments,
                // for example 1 and 10 for the default range.
                oxl.AddCell(String.Format(T("Messages", "RangeWieght"),RangeWeight.StartValue, RangeWeight.EndValue), 13, 3);
                oxl.CloseRow();
                
                oxl.OpenRow();
                oxl.CloseRow();

                oxl.OpenRow();
                oxl.AddHeaderCell(T("GridColumn", "Product"),9,1);
                oxl.AddHeaderCell(T("GridColumn", "Weight"),9,1);
                oxl.AddHeaderCell(T("Shared", "PayByReceipt"),9,1);
                oxl.AddHeaderCell(T("GridColumn", "PosNumber"), 9, 1);
                oxl.AddHeaderCell(T("GridColumn", "CheckNumber"), 9, 1);
                oxl.AddHeaderCell(T("GridColumn", "Date"), 9, 1);
                oxl.CloseRow();

                var rowInd = 11;
                foreach (var element in data)
                {
                    oxl.OpenRow();
                    oxl.AddCell(element.ProductName, rowInd, 1);
                    // A total weight of 2.5 becomes "2.5" followed by the localized kilogram word.
                    // String.Format without a provider formats the number in the current culture.
                    oxl.AddCell(String.Format("{0} {1}", element.TotalWieght, T("Shared", "Kilogram")), rowInd, 1);
                    oxl.AddCell(String.Format("{0} {1}", element.TotalPrice, T("Shared", "Currency")), rowInd, 1);
                    oxl.AddCell(element.PosTerminal, rowInd,1);
                    oxl.AddCell(element.CheckIds, rowInd, 1);
                    oxl.AddCell(element.DateTime.ToString(DateTimeFormat.DayAndMonth), rowInd, 1);
                    oxl.CloseRow();
                }
                rowInd = rowInd == 11 ? 10 : 11;
            }
        }
        /// <summary>
        /// Checks the format and cleans the name the same way Generate does, then writes the
        /// caller's rows.
        /// </summary>
        public void Export(Stream stream, IReportFormat reportFormat, List<ReportByWeightData> data, DateTime startDate, DateTime endDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");

            string reportName = DisplayName;
            if (reportName.Contains("/"))
                reportName = DisplayName.Replace('/', '-');
            
            // A null data argument makes Export query storage for the given dates. A non-null list
            // is written as it is, even if it is empty.
            generateXLS(stream, reportName, data ?? GetData(startDate, endDate), startDate, endDate);
        }

        /// <summary>
        /// Resolves the period from the generation date and queries fresh rows before writing. Only
        /// XLSX is supported.
        /// </summary>
        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");

            string reportName = DisplayName;
            if (reportName.Contains("/"))
                reportName = DisplayName.Replace('/', '-');
            var start = Period.GetFrom(generateDate);
            var end = Period.GetTo(generateDate);
            var data = GetData(start, end);
            generateXLS(stream, reportName, data, start, end);
        }

        /// <summary>
        /// Allows any day-based period to be chosen for this report.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.AnyDays;
        }
    }
}
