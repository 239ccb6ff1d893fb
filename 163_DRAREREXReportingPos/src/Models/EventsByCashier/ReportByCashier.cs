/*
 * Builds a consolidated POS report filtered by a set of cashier ids. The report offers a picker of
 * cashiers whose Fired value is null, saves the chosen ids through custom serialization and passes
 * them with the inherited period and filters to gi.GetEventsByCashierReportData. On
 * deserialization, saved ids that no longer match an unfired cashier are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Pos.Models.EventsByCashier
{
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, DisplayName = "reports_by_cashier", ResourceType = typeof (Resources))]
	public class ReportByCashier : PosConsolidatedReport
	{
		public const string REPORT_NAME = "Pos/reports-by-cashier";
		private const string CASHIERS_PROPERTY_NAME = "CashierList";

		#region constructors

		protected ReportByCashier(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// ToList runs gi.GetCashiers once, so the Intersect below does not query it again.
			IEnumerable<ICashier> allCashiers = gi.GetCashiers().Where(c => c.Fired == null).ToList();
			Cashiers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers), typeof(IEnumerable<string>));
			// A saved null stays null. Otherwise Intersect keeps saved ids in their saved order,
			// without duplicates: saved {"a","b","b"} with active {"b","c"} becomes {"b"}.
			if (Cashiers != null)
				Cashiers = Cashiers.Intersect(allCashiers.Select(cashier => cashier.Id)).ToArray();
		}

		/// <summary>
		/// A new report starts with Cashiers null, meaning no cashier is selected.
		/// </summary>
		internal ReportByCashier(IPosStorage storage)
			: base(storage)
		{
		}

		#endregion

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(si, context);

			// The key is the property's name, the same key the deserializing constructor reads
			// back.
			si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);
		}

		[TreeView(CASHIERS_PROPERTY_NAME)]
		[LocalizedDisplayName(CASHIERS_PROPERTY_NAME, ResourceType = typeof (Resources))]
		public IEnumerable<string> Cashiers { get; set; }

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			// The picker lists only unfired cashiers and marks the ids already in Cashiers.
			data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, gi.GetCashiers().Where(c => c.Fired == null), Cashiers));
		}

		protected override List<Tuple<string, string>> getXLSHeaderFields()
		{
			List<Tuple<string, string>> xlsHeaderFields = base.getXLSHeaderFields();

			// The header row appears only when at least one id is selected. Names come from every
			// cashier gi.GetCashiers returns, fired or not, joined with ", " in returned order.
			if (Cashiers != null && Cashiers.Any())
				xlsHeaderFields.Add(new Tuple<string, string>(Resources.CashierList, string.Join(", ", gi.GetCashiers().Where(d => Cashiers.Contains(d.Id)).Select(c => c.Name))));
			return xlsHeaderFields;
		}

		internal override DataSet GetReportData(DateTime generateDate)
		{
			// Cashiers is passed as is, so it may be null.
			return gi.GetEventsByCashierReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), Cashiers, GetStatusFilterGuid(), GetFunctionFilterGuid());
		}

		internal override IEnumerable<string> GetTreeValues()
		{
			return Cashiers;
		}
	}
}
