using System.Collections.Generic;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Pos.ViewModels;

namespace DRAREREX.Reporting.Pos.Models
{
	/// <summary>
	/// Вью модель для отчета по о PV.
	/// </summary>
	public class ReportByPVDetailViewModel : BaseReportViewModel
	{
		/// <summary>
		/// Raw events and the grid prepared from them are both carried, so the report template can
		/// bind to either.
		/// </summary>
		public IEnumerable<PosEvent> PosEvents { get; set; }
		public PosEventsGrid Grid { get; set; }
		public int FunctionNumber { get; set; }
		public string CashiersOrTerminals { get; set; }
		public string StatusFilter { get; set; }
		public string GroupBy { get; set; }
		public string ScenarioFilter { get; set; }
		public string Title { get; set; }

		/// <summary>
		/// Установка параметров.
		/// </summary>
		/// <param name="cashiers">Список кассиров.</param>
		/// <param name="pos">Список POS.</param>
		public ReportByPVDetailViewModel(
			IEnumerable<string> cashiers,
			IEnumerable<string> pos) : base(null, cashiers, pos)
		{
		}
	}
}
