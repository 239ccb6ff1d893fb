/*
 * Serves as the common base for the consolidated POS reports and adds a function filter on top of
 * PosConsolidatedReportBase. The filter is held as a string, serialized alongside the base data,
 * shown as a drop-down with an "all" entry, and turned into a nullable Guid for data queries. Each
 * subclass override calls the base first and then appends its own selection, so header rows and
 * view data accumulate in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Pos.Models
{
	[Serializable]
	public abstract class PosConsolidatedReport : PosConsolidatedReportBase
	{
		private const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)38285;

		private const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
		private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";

		protected PosConsolidatedReport(IPosStorage storage)
			: base(storage)
		{
			// Only new reports get the 31-day cap here. The deserializing constructor does not set
			// it.
			Period.MaxCountDays = 31;
		}

		protected PosConsolidatedReport(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// Saved data without a FunctionFilter entry makes GetValue throw
			// SerializationException. It is caught and the filter is reset to null, which means
			// all functions.
			try
			{
				FunctionFilter = (string)info.GetValue(ReflectionUtility.GetMemberName(() => FunctionFilter), typeof (string));
			}
			catch (System.Runtime.Serialization.SerializationException ex)
			{
				Log.Info(ex, "Can not get saved FunctionFilter value, set it too null.");
				FunctionFilter = null;
			}
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(si, context);

			si.AddValue(ReflectionUtility.GetMemberName(() => FunctionFilter), FunctionFilter);
		}

		[LocalizedDisplayName("FunctionFilter", ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = FUNCTIONFILTER_VIEWDATA_KEY)]
		public string FunctionFilter { get; set; }

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);

			data.Add("AvailablePeriodTypes", AVAILABLE_PERIOD_TYPES);
			data.Add(FUNCTIONFILTER_VIEWDATA_KEY, getFunctionFilters());
		}

		public Guid? GetFunctionFilterGuid()
		{
			// An empty string or a non-GUID value yields null, so no function filtering is
			// applied: "" gives null, "abc" gives null.
			return !String.IsNullOrEmpty(FunctionFilter) && FunctionFilter.IsValidGuid() ? Guid.Parse(FunctionFilter) : (Guid?)null;
		}

		#region helpers

		private IEnumerable<SelectListItem> getFunctionFilters()
		{
			// The leading "all" item has an empty value and is selected when FunctionFilter is
			// null or empty. Each filter item's value is its Id string and it is selected when it
			// equals FunctionFilter.
			return
				new[] { new SelectListItem { Value = String.Empty, Text = Resources.AllListItems, Selected = String.IsNullOrEmpty(FunctionFilter) } }
					.Union(gi.GetFunctionFilterList().Select(f => new SelectListItem { Text = f.Name, Value = f.Id.ToString(), Selected = String.Equals(f.Id.ToString(), FunctionFilter) }))
					.ToArray();
		}

		#endregion

		protected override List<Tuple<string, string>> getXLSHeaderFields()
		{
			List<Tuple<string, string>> xlsHeaderFields = base.getXLSHeaderFields();
			Guid guid;
			// A header row is added only when the string parses as a GUID and a filter with that
			// Id exists. A stale Id adds nothing.
			if (!String.IsNullOrEmpty(FunctionFilter) && Guid.TryParse(FunctionFilter, out guid))
			{
				IPosFuncFilter functionFilter = gi.GetFunctionFilterList().FirstOrDefault(f => f.Id == guid);
				if (functionFilter != null)
					xlsHeaderFields.Add(new Tuple<string, string>(Resources.FunctionFilter, functionFilter.Name));
			}

			return xlsHeaderFields;
		}
	}
}
