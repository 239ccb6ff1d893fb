/*
 * Builds the consolidated report by POS operators. Operators are identified by PosOperatorID
 * converted to a string. The operator list comes from storage.GetPosOperators() on creation or
 * gi.GetPosOperators() on deserialization. It is cached in _operatorsDictionary and shared by the
 * picker and the spreadsheet header. A new report selects every operator. A deserialized one keeps
 * only saved ids that still match an operator. The selection is then sent to
 * gi.GetEventsByPosOperatorReportData with the period and filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Pos.Models.EventsByPosOperator
{
	/// <summary>
	/// Отчет "Отчет кассира". Сборный.
	/// </summary>
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, DisplayName = "report_by_operator", ResourceType = typeof(Resources))]
	public class ReportByPosOperator : PosConsolidatedReport
	{
		#region constants

		public const string REPORT_NAME = "Pos/report-by-operator";

		/// <summary>
		/// Ключ в ViewData для элемента управления выбора кассира.
		/// </summary>
		private const string OPERATORS_DICTIONARY_VIEWDATA_KEY = "PosOperatorsDictionary";

		/// <summary>
		/// Имя свойства выбранных Кассиров.
		/// </summary>
		private const string OPERATORS_PROPERTY_NAME = "PosOperators";

		#endregion

		#region constructors

		protected ReportByPosOperator(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// Unlike the cashier report, no operator is excluded here. Every listed operator
			// counts as valid.
			_operatorsDictionary = gi.GetPosOperators();
			IEnumerable<string> posOperators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => PosOperators), typeof(IEnumerable<string>));
			if (posOperators != null)
			{
				// The comparison is by string, so a saved "7" matches PosOperatorID 7. A saved
				// null leaves PosOperators null.
				PosOperators = posOperators.Intersect(_operatorsDictionary.Select(op => op.PosOperatorID.ToString())).ToArray();
			}
		}

		internal ReportByPosOperator(IPosStorage storage)
			: base(storage)
		{
			_operatorsDictionary = storage.GetPosOperators();

			// If storage returns null, PosOperators stays null.
			if (_operatorsDictionary != null)
			{
				PosOperators = _operatorsDictionary.Select(op => op.PosOperatorID.ToString()).ToArray();
			}
		}

		#endregion

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(si, context);

			// Only the ids are persisted. The operator list is rebuilt on load.
			si.AddValue(ReflectionUtility.GetMemberName(() => PosOperators), PosOperators);
		}

		/// <summary>
		/// Кассиры.
		/// </summary>
		[TreeView(OPERATORS_DICTIONARY_VIEWDATA_KEY)]
		[LocalizedDisplayName("PosOperatorList", ResourceType = typeof(Resources))]
		public IEnumerable<string> PosOperators { get; set; }

		protected override List<Tuple<string, string>> getXLSHeaderFields()
		{
			List<Tuple<string, string>> xlsHeaderFields = base.getXLSHeaderFields();
			// Names keep the order of _operatorsDictionary, not alphabetical order. Selected ids
			// that match no operator add no name.
			if (PosOperators != null && PosOperators.Any())
				xlsHeaderFields.Add(new Tuple<string, string>(Resources.PosOperatorList,
				                                              string.Join(", ",
				                                                          _operatorsDictionary.Where(o => PosOperators.Contains(o.PosOperatorID.ToString())).Select(o => o.Name))));
			return xlsHeaderFields;
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);

			// The picker is stored under the key named by the TreeView attribute on PosOperators
			// and marks the currently selected ids.
			data.Add(OPERATORS_DICTIONARY_VIEWDATA_KEY, new SelectPosOperatorList(OPERATORS_PROPERTY_NAME, _operatorsDictionary, PosOperators));
		}

		internal override DataSet GetReportData(DateTime generateDate)
		{
			// PosOperators may be null here if no list was available.
			return gi.GetEventsByPosOperatorReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), PosOperators, GetStatusFilterGuid(), GetFunctionFilterGuid());
		}

		internal override IEnumerable<string> GetTreeValues()
		{
			return PosOperators;
		}

		#region private Fields

		private IEnumerable<IPosOperator> _operatorsDictionary;

		#endregion
	}
}
