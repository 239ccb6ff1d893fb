/*
 * Builds the consolidated report by POS terminals. The terminal list is read once per instance
 * into _posDictionary: from storage.GetPosTerminals(null) when the report is created, or from
 * gi.GetPosTerminals(null) when it is deserialized. That cached list feeds the tree picker and the
 * spreadsheet header. A new report preselects every terminal. A deserialized one keeps only the
 * saved ids still present in the list. The selected ids then go to gi.GetEventsByPosReportData
 * with the period and filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Pos.Models.EventsByPos
{
	/// <summary>
	/// Отчет "Отчет по кассе". Сборный.
	/// </summary>
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, DisplayName = "report_by_pos", ResourceType = typeof(Resources))]
	public class ReportByPos : PosConsolidatedReport
	{
		#region constants

		public const string REPORT_NAME = "Pos/report_by_pos";

		/// <summary>
		/// Ключ в ViewData для элемента управления выбора кассы.
		/// </summary>
		private const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";

		/// <summary>
		/// Имя свойства выбранных Pos.
		/// </summary>
		private const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";

		#endregion

		#region constructors

		internal ReportByPos(IPosStorage storage)
			: base(storage)
		{
			_posDictionary = storage.GetPosTerminals(null);

			// If storage returns null, PosTerminals stays null and nothing is preselected.
			if (_posDictionary != null)
			{
				PosTerminals = _posDictionary.Select(pos => pos.Id).ToArray();
			}
		}

		protected ReportByPos(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			_posDictionary = gi.GetPosTerminals(null);
			IEnumerable<string> posTerminals = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => PosTerminals), typeof (IEnumerable<string>));
			// A saved null leaves PosTerminals null. Otherwise the intersection drops ids of
			// terminals that are gone, for example saved {"1","2"} with current {"2","3"} becomes
			// {"2"}.
			if (posTerminals != null)
			{
				PosTerminals = posTerminals.Intersect(_posDictionary.Select(p => p.Id)).ToArray();
			}
		}

		#endregion

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(si, context);

			// Only the selected ids are written. _posDictionary is rebuilt by the constructor, not
			// restored.
			si.AddValue(ReflectionUtility.GetMemberName(() => PosTerminals), PosTerminals);
		}

		/// <summary>
		/// Точки продаж.
		/// </summary>
		[TreeView(POS_DICTIONARY_VIEWDATA_KEY, HowReturnData = HowReturnDataEnum.FindButExcludeRoot)]
		[LocalizedDisplayName("PosList", ResourceType = typeof(Resources))]
		public IEnumerable<string> PosTerminals { get; set; }

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);

			// The control is stored under the same key that the TreeView attribute on PosTerminals
			// names, and it posts back to the PosTerminals property.
			data.Add(POS_DICTIONARY_VIEWDATA_KEY, new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));
		}

		protected override List<Tuple<string, string>> getXLSHeaderFields()
		{
			List<Tuple<string, string>> xlsHeaderFields = base.getXLSHeaderFields();

			// Names are sorted alphabetically before joining. Selected ids with no matching
			// terminal in _posDictionary add no name.
			if (PosTerminals != null && PosTerminals.Any())
				xlsHeaderFields.Add(new Tuple<string, string>(Resources.PosList,
				                                              string.Join(", ",
				                                              			_posDictionary.Where(p => PosTerminals.Contains(p.Id)).Select(p => p.Name).OrderBy(s => s))));
			return xlsHeaderFields;
		}

		internal override DataSet GetReportData(DateTime generateDate)
		{
			return gi.GetEventsByPosReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), PosTerminals, GetStatusFilterGuid(), GetFunctionFilterGuid());
		}

		internal override IEnumerable<string> GetTreeValues()
		{
			return PosTerminals;
		}

		#region private Fields

		/// <summary>
		/// Loaded in each constructor and reused by the picker and the header, so both show the
		/// same terminal set.
		/// </summary>
		private IEnumerable<IPosTerminal> _posDictionary;

		#endregion
	}
}
