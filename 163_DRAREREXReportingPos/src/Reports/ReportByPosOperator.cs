/*
 * A serializable report that counts POS events per operator and function over the report period
 * and writes them as an Xlsx sheet. Both constructors load the operator list from storage. A new
 * report uses it to select every operator, and a restored report uses it to drop stored ids that
 * storage no longer returns. GetReportData passes the selection and the filters to storage and
 * gets back a DataSet. generateXLS reads two tables from it: "ListOperators" for the column
 * headers and "OperatorTable" for one row per function.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using F = System.Func<System.Type, System.ComponentModel.DataAnnotations.ValidationAttribute>;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.Pos.Reports
{
    [Serializable]
    [ReportMetadataAttribute(Name = REPORT_NAME)]
	public class ReportByPosOperator : BasePosReport
	{
		public const string REPORT_NAME = "Pos/report-by-operator";
        /// <summary>
        /// The operator list loaded from storage at construction. It is not serialized, and it
        /// feeds both the tree view data and the filtering of a restored selection.
        /// </summary>
        private IEnumerable<IPosOperator> _operatorsDictionary;
        private const string OPERATORS_DICTIONARY_VIEWDATA_KEY = "PosOperatorsDictionary";

        /// <summary>
        /// The selected operator ids, each stored as PosOperatorID.ToString().
        /// </summary>
        [LocalizedDisplayName(REPORT_NAME, "PosOperatorList")]
        [TreeView(OPERATORS_DICTIONARY_VIEWDATA_KEY)]
        public IEnumerable<string> PosOperators { get; set; }

        private const string OPERATORS_PROPERTY_NAME = "PosOperators";

        [LocalizedDisplayName("Pos", "FunctionFilterSettings")]
        [DropDownListView(ViewDataKey = FUNCTIONFILTER_VIEWDATA_KEY)]
        public string FunctionFilter { get; set; }

        [DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "StatusFilter")]
        public string StatusFilter { get; set; }

        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";

        /// <summary>
        /// The operator list is loaded before the selection is read, because the stored ids are
        /// intersected with the current ids. Intersect also removes duplicates. For example, a
        /// stored {"1","2","5"} with operators 1, 2 and 3 in storage gives {"1","2"}.
        /// </summary>
        protected ReportByPosOperator(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _operatorsDictionary = posStorage.GetPosOperators();
            var selectedpp = info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => PosOperators), typeof(IEnumerable<string>)) as IEnumerable<string>;
            // A null stored value stays null.
            PosOperators = selectedpp == null ? null : selectedpp.Intersect(_operatorsDictionary.Select(op => op.PosOperatorID.ToString())).ToArray();
            // The filters are read by scanning the entries rather than calling GetValue. A missing
            // entry leaves the property null instead of throwing.
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == ReflectionUtility.GetMemberName<string>(() => FunctionFilter))
                    FunctionFilter = entry.Value as string;
                else if (entry.Name == ReflectionUtility.GetMemberName<string>(() => StatusFilter))
                    StatusFilter = entry.Value as string;
            }
        }

        /// <summary>
        /// A new report starts with every operator selected. If storage returns null, PosOperators
        /// stays null.
        /// </summary>
        internal ReportByPosOperator()
        {
            _operatorsDictionary = posStorage.GetPosOperators();
            if (_operatorsDictionary != null)
            {
                PosOperators = _operatorsDictionary.Select(op => op.PosOperatorID.ToString()).ToArray();
            }
        } 

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // Operators, FunctionFilter and StatusFilter are saved here.
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => PosOperators), PosOperators);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => FunctionFilter), FunctionFilter);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => StatusFilter), StatusFilter);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The tree gets the full operator list, the property name "PosOperators" and the
            // current selection.
            data.Add(OPERATORS_DICTIONARY_VIEWDATA_KEY, new SelectPosOperatorList(OPERATORS_PROPERTY_NAME, _operatorsDictionary, PosOperators));

            data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());
            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
        }

        /// <summary>
        /// Builds the function drop-down. The "-1"/All item is selected when FunctionFilter is null
        /// or empty, and each storage item is selected when its Id text equals FunctionFilter.
        /// </summary>
        private IEnumerable<System.Web.Mvc.SelectListItem> getFunctionFilters()
        {
            return new System.Web.Mvc.SelectListItem[]
                   {new System.Web.Mvc.SelectListItem
                    {
                        Value = "-1",
                        Text = Resources.AllListItems,
                        Selected = string.IsNullOrEmpty(FunctionFilter)
                    }}.Union(posStorage.GetFunctionFilterList().Select(f =>
                                                   new System.Web.Mvc.SelectListItem
                                                   {
                                                       Text = f.Name,
                                                       Value = f.Id.ToString(),
                                                       Selected = string.Equals(f.Id.ToString(), FunctionFilter)
                                                   })).ToArray();
        }

        /// <summary>
        /// Builds the status drop-down the same way, using localized names and StatusFilterID
        /// values.
        /// </summary>
        private IEnumerable<System.Web.Mvc.SelectListItem> getStatusFilters()
        {
            return new System.Web.Mvc.SelectListItem[]
                   {new System.Web.Mvc.SelectListItem
                    {
                        Value = "-1",
                        Text = Resources.AllListItems,
                        Selected = string.IsNullOrEmpty(StatusFilter)
                    }}.Union(posStorage.GetEventStatusFilterList().Select(f =>
                                                   new System.Web.Mvc.SelectListItem
                                                   {
                                                       Text = f.GetLocalizedName(),
                                                       Value = f.StatusFilterID.ToString(),
                                                       Selected = string.Equals(f.StatusFilterID.ToString(), StatusFilter)
                                                   })).ToArray();

        }

		/// <summary>
		/// Sends the selected operator ids to storage as they are, without batching.
		/// </summary>
		public DataSet GetReportData(DateTime generateDate)
		{
            return posStorage.GetEventsByPosOperatorReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), PosOperators, GetStatusFilterGuid(StatusFilter), GetFunctionFilterGuid(FunctionFilter));
		}

		/// <summary>
		/// Only Xlsx output is written. Slashes in DisplayName are replaced with dashes before the
		/// name is passed to generateXLS.
		/// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			if (reportFormat == ReportFormat.Xlsx)
				generateXLS(stream, DisplayName.Contains("/") ? DisplayName.Replace('/', '-') : DisplayName, generateDate);
		}

		protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
		{
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            DataSet data = GetReportData(generateDate);

            var columnWidths = new List<int> {30, 40};
            // The number of width entries follows PosOperators, while the header cells below come
            // from the ListOperators rows. A null PosOperators makes Count throw
            // ArgumentNullException.
            columnWidths.AddRange(Enumerable.Repeat(45, PosOperators.Count()).ToList());

            using (var helper = new OpenXmlCreator(stream, reportName, columnWidths))
            {
                helper.OpenRow();
                helper.AddHeaderCell(reportName, 12, 3);
                helper.CloseRow();
                helper.OpenRow();
                helper.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.DateAndTime), to.ToString(DateTimeFormat.DateAndTime)), 13, 2);
                helper.CloseRow();
                helper.OpenRow();
                helper.CloseRow();
                helper.OpenRow();
                helper.AddHeaderCell(T("Shared", "Events"), 9, 1);
				helper.AddHeaderCell(T("GridColumn", "Total"), 9, 1);
                // The data loop walks the same ListOperators rows, so each cell stays under its
                // operator's header.
                foreach (DataRow row in data.Tables["ListOperators"].Rows)
                    helper.AddHeaderCell(row["PosOperatorName"].ToString(), 9, 1);
                helper.CloseRow();

                // Alternates on every data row: 11, then 10, then 11, and so on.
                int index = 11;
                foreach (DataRow row in data.Tables["OperatorTable"].Rows)
                {
                    helper.OpenRow();
                    helper.AddCell(row["FunctionName"].ToString(), index, 1);
                    // The Total column must hold a boxed int for this cast to succeed.
                    helper.AddCell((int)row["Total"], index, 1);
                    foreach (DataRow rowOpereator in data.Tables["ListOperators"].Rows)
                        helper.AddCell(row[rowOpereator["PosOperatorID"].ToString()].ToString(), index, 1);
                    helper.CloseRow();
                    index = index == 11 ? 10 : 11;
                }
            }


		}

        /// <summary>
        /// The report accepts any date period type.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Any;
        }
    }
}
