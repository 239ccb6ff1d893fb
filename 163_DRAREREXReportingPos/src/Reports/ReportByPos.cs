/*
 * Builds the events-by-POS-terminal spreadsheet, with events down the rows and one column per
 * selected terminal. The selected terminals, function filter and status filter are saved with the
 * report and offered in the settings form. The terminal tree is built from a terminal dictionary
 * that each constructor loads. Generate fetches a DataSet from storage for the resolved period and
 * writes a title, a period line, a header row and rows of counts with alternating background
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportByPos : BasePosReport
    {
        #region Constants
        public const string REPORT_NAME = "Pos/report_by_pos";
        private const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";
        /// <summary>
        /// Passed to the tree model together with the PosTerminals values, and kept equal to that
        /// property's name.
        /// </summary>
        private const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";
        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";
        #endregion

        #region Private members
        /// <summary>
        /// Not saved with the report; each constructor reloads it, and it limits which saved
        /// terminal ids survive deserialization.
        /// </summary>
        private IEnumerable<IPosTerminal> _posDictionary;
        #endregion

        #region Public methods
        /// <summary>
        /// The tree returns only terminal ids, which GetReportData passes on after removing
        /// duplicates.
        /// </summary>
        [LocalizedDisplayName("Pos", "PosList")]
        [TreeView(
            POS_DICTIONARY_VIEWDATA_KEY,
            StaticSearch = true,
            IsRequired = true,
            HowReturnData = HowReturnDataEnum.OnlyId
            )]
        public IEnumerable<string> PosTerminals { get; set; }

        [DropDownListView(ViewDataKey = FUNCTIONFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "FunctionFilterSettings")]
        public string FunctionFilter { get; set; }

        [DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "StatusFilter")]
        public string StatusFilter { get; set; }

        internal ReportByPos()
        {
            // A new report starts with every known terminal selected; a null dictionary leaves
            // PosTerminals null.
            _posDictionary = posStorage.GetPosTerminals(null);
			if (_posDictionary != null)
			{
				PosTerminals = _posDictionary.Select(pos => pos.Id).ToArray();
			}
        }

        protected ReportByPos(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Loaded before the saved ids are read, because those ids are filtered against it.
            _posDictionary = posStorage.GetPosTerminals(null);

            var savedPostTerminals = (IEnumerable<string>)info.GetValue(
                ReflectionUtility.GetMemberName(() => PosTerminals),
                typeof(IEnumerable<string>));

            // Saved terminal ids are intersected with the current dictionary, so ids of terminals
            // that no longer exist are dropped. As in the parameterless constructor, PosTerminals
            // is left unset when the dictionary or the saved value is null.
            if (savedPostTerminals != null && _posDictionary != null)
            {
                PosTerminals = savedPostTerminals.Intersect(_posDictionary.Select(p => p.Id)).ToArray();
            }
            // Entries are scanned instead of calling GetValue, so data saved without
            // FunctionFilter or StatusFilter loads without an exception and leaves them null. A
            // value that is not a string also becomes null through "as".
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == ReflectionUtility.GetMemberName(() => FunctionFilter))
                    FunctionFilter = entry.Value as string;
                else if (entry.Name == ReflectionUtility.GetMemberName(() => StatusFilter))
                    StatusFilter = entry.Value as string;
            }
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            // PosTerminals, FunctionFilter and StatusFilter are written here. The deserializing
            // constructor reads them back under the same member names, so the two must stay in step.
            si.AddValue(ReflectionUtility.GetMemberName(() => PosTerminals), PosTerminals);
            si.AddValue(ReflectionUtility.GetMemberName(() => FunctionFilter), FunctionFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => StatusFilter), StatusFilter);
        }
        #endregion

        #region ReportBase overrides

        /// <summary>
        /// After the base entries, adds the terminal tree with the current selection, then both
        /// filter lists.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(POS_DICTIONARY_VIEWDATA_KEY, new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));

            data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());

            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
        }

        /// <summary>
        /// The "-1" item means all functions and is selected while FunctionFilter is empty. A
        /// stored filter is selected only when FunctionFilter equals its lower-case Guid text.
        /// </summary>
        private IEnumerable<SelectListItem> getFunctionFilters()
        {
            // Add no filters options
            var result = new SelectListItem[] { new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = String.IsNullOrEmpty(FunctionFilter) } };

            // Get filters
            return result.Union(posStorage.GetFunctionFilterList().Select(f => new SelectListItem
            {
                Text = f.Name,
                Value = f.Id.ToString(),
                Selected = String.Equals(f.Id.ToString(), FunctionFilter)
            })).ToArray();
        }

        /// <summary>
        /// Same layout as the function filter list, but the items show localized status filter
        /// names.
        /// </summary>
        private IEnumerable<SelectListItem> getStatusFilters()
        {
            // Add no filters options
            var result = new SelectListItem[]
            {
                new SelectListItem
                    {
                        Value = "-1",
                        Text = Resources.AllListItems,
                        Selected = String.IsNullOrEmpty(StatusFilter)
                    }
            };

            // Get filters
            return result.Union(posStorage.GetEventStatusFilterList().Select(f => new SelectListItem
            {
                Text = f.GetLocalizedName(),
                Value = f.StatusFilterID.ToString(),
                Selected = String.Equals(f.StatusFilterID.ToString(), StatusFilter)
            })).ToArray();
        }

        /// <summary>
        /// Duplicate terminal ids are removed before the query, and both filter strings are turned
        /// into GUIDs by the inherited helpers.
        /// </summary>
        public DataSet GetReportData(DateTime generateDate)
        {
            return posStorage.GetEventsByPosReportData(
                Period.GetFrom(generateDate),
                Period.GetTo(generateDate),
                PosTerminals.Distinct(),
                GetStatusFilterGuid(StatusFilter),
                GetFunctionFilterGuid(FunctionFilter));
        }

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
            {
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
            }
            var reportName = DisplayName;
            // A "/" in the display name becomes "-"; for example, "A/B" gives "A-B" before it is
            // used as the report name.
            if (reportName.Contains("/"))
            {
                reportName = DisplayName.Replace('/', '-');
            }

            generateXLS(stream, reportName, generateDate);
        }

        protected virtual void generateXLS(System.IO.Stream stream, string reportName, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            DataSet ds = GetReportData(generateDate);

            // One width for the first column, plus one per terminal row in ListPosTerminals; for
            // example, three terminals give [40, 45, 45, 45].
            var columnWidths = new List<int> { 40 };
            for (int i = 0, count = ds.Tables["ListPosTerminals"].Rows.Count; i < count; i++)
            {
                columnWidths.Add(45);
            }
            using (var pageOpenXmlCreator = new OpenXmlCreator(stream, reportName, columnWidths))
            {
                pageOpenXmlCreator.OpenRow();
                pageOpenXmlCreator.AddHeaderCell(reportName, 12, 3);
                pageOpenXmlCreator.CloseRow();

                pageOpenXmlCreator.OpenRow();
                pageOpenXmlCreator.AddCell(String.Format(Resources.DateIntervalFromTo, from.ToString(Plugin.Code.DateTimeFormat.DateAndTime), to.ToString(Plugin.Code.DateTimeFormat.DateAndTime)), 13, 2);
                pageOpenXmlCreator.CloseRow();
                // This row is opened and closed with no cells, so it forms an empty spacer row.
                pageOpenXmlCreator.OpenRow();

                pageOpenXmlCreator.CloseRow();

                pageOpenXmlCreator.OpenRow();
                // Header row: events, total, then one "store/POS" caption per terminal, in
                // ListPosTerminals order.
                pageOpenXmlCreator.AddHeaderCell(T("Shared", "Events"), 9, 1);
                pageOpenXmlCreator.AddHeaderCell(T("GridColumn", "Total"), 9, 1);

                foreach (DataRow dr in ds.Tables["ListPosTerminals"].Rows)
                {
                    pageOpenXmlCreator.AddHeaderCell(dr["StoreName"].ToString() + "/" + dr["PosName"].ToString(), 9, 1);
                }
                pageOpenXmlCreator.CloseRow();
                // Starts at 11 and flips between 11 and 10 after each event row.
                int backGroundColor = 11;
                foreach (DataRow dr in ds.Tables["PosTerminalTable"].Rows)
                {
                    pageOpenXmlCreator.OpenRow();

                    pageOpenXmlCreator.AddCell(dr["FunctionName"].ToString(), backGroundColor, 1);
                    pageOpenXmlCreator.AddCell(dr["Total"].ToString(), backGroundColor, 1);

                    foreach (DataRow item in ds.Tables["ListPosTerminals"].Rows)
                    {
                        // Each PosTerminalTable row has one column per terminal, named by the
                        // terminal's PosGUID text. A terminal without such a column makes the
                        // DataRow indexer throw ArgumentException. Cells follow the same terminal
                        // order as the header.
                        pageOpenXmlCreator.AddCell((dr[item["PosGUID"].ToString()]).ToString(), backGroundColor, 1);
                    }
                    pageOpenXmlCreator.CloseRow();

                    backGroundColor = (backGroundColor == 11) ? 10 : 11;
                }
            }
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Only a user-defined period with time is offered for this report.
            return DatePeriodType.UserDefinedPeriodWithTime;
        }
        #endregion
    }
}
