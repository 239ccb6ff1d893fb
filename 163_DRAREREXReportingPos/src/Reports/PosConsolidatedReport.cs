/*
 * Adds a function filter to the consolidated POS reports. The filter is saved with the report,
 * offered in the settings form as a drop-down, turned into a GUID on request and printed in the
 * spreadsheet header. It also publishes the allowed period types for the base class's Period
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Класс объединяющий в себе отчеты начинающиеся с Consolidated
    /// </summary>
    [Serializable]
    public abstract class PosConsolidatedReport : PosConsolidatedReportBase
    {
        /// <summary>
        /// Flags combined with "|", so the Period editor may offer a specific day, a user-defined
        /// period with time, or a week.
        /// </summary>
        private const DatePeriodType   AVAILABLE_PERIOD_TYPES =   DatePeriodType.SpecificDay | DatePeriodType.UserDefinedPeriodWithTime | DatePeriodType.Week;
        #region Constants
        private const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";
        #endregion

        /// <summary>
        ///  Конструктор базового класса позовых отчетов
        /// </summary>
        protected PosConsolidatedReport()
        {
            // The base constructor has already created Period, so it is non-null here; the 31-day
            // limit is set again.
            Period.MaxCountDays = 31;
        }

        protected PosConsolidatedReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            try
            {
                // Data saved without this member makes GetValue throw SerializationException,
                // which is caught below and leaves the filter null.
                FunctionFilter = (string)info.GetValue(
                ReflectionUtility.GetMemberName(() => FunctionFilter),
                typeof(string));
            }
            catch (SerializationException e)
            {
                Log.Info(e, "Can not get saved FunctionFilter value, set it too null.");
                FunctionFilter = null;
            }
        }
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            // Stored under the member name that the deserializing constructor looks up.
            si.AddValue(ReflectionUtility.GetMemberName(() => FunctionFilter), FunctionFilter);
        }

        #region ReportBase overrides

        [DropDownListView(ViewDataKey = FUNCTIONFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "FunctionFilterSettings")]
        public string FunctionFilter { get; set; }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // Uses the "AvailablePeriodTypes" key that the base class binds to the Period editor;
            // the base method does not fill that key.
            data.Add("AvailablePeriodTypes", AVAILABLE_PERIOD_TYPES);
            data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());
        }

        /// <summary>
        /// Возвращает идентификатор выбранного фильтра событий
        /// </summary>
        public Guid? GetFunctionFilterGuid()
        {
            // Empty text, or anything that is not a valid GUID, gives null instead of letting the
            // Guid constructor throw.
            if (String.IsNullOrEmpty(FunctionFilter) || !FunctionFilter.IsValidGuid())
            {
                return null;
            }
            return new Guid(FunctionFilter);
        }

        /// <summary>
        /// The "-1" entry stands for all items and is selected while FunctionFilter is empty. Union
        /// compares SelectListItem objects by reference, so every stored filter is kept. A stored
        /// filter is selected only when FunctionFilter matches its Guid.ToString() text exactly,
        /// which is lower-case with hyphens.
        /// </summary>
        private IEnumerable<SelectListItem> getFunctionFilters()
        {
            // Add no filters options
            var result = new SelectListItem[] { new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = String.IsNullOrEmpty(FunctionFilter) } };

            // Get filters
            return result.Union(_storage.GetFunctionFilterList().Select(f => new SelectListItem
            {
                Text = f.Name,
                Value = f.Id.ToString(),
                Selected = String.Equals(f.Id.ToString(), FunctionFilter)
            })).ToArray();
        }

        /// <summary>
        /// Adds a function filter row after the base header rows only when FunctionFilter parses as
        /// a GUID that still exists in storage; "-1" fails to parse, and a deleted filter is
        /// skipped.
        /// </summary>
        protected override List<Tuple<string, string>> getXLSHeaderFields()
        {
            var result = base.getXLSHeaderFields();
            Guid filterGuid;
            if (!string.IsNullOrEmpty(FunctionFilter) && Guid.TryParse(FunctionFilter, out filterGuid))
            {
                IPosFuncFilter filter = _storage.GetFunctionFilterList().FirstOrDefault(f => f.Id == filterGuid);
                if (filter != null)
                {
                    result.Add(new Tuple<string, string>(Resources.FunctionFilter, filter.Name));
                }
            }
            return result;
        }


        #endregion
    }
}
