/*
 * Pivots scenario event counts so that rows are scenarios and columns are cashiers. Model is a
 * flat list of per-cashier, per-scenario records, and the scenario list supplies each scenario's
 * number, description and comment by Id. NameIds fixes the column order, and Names maps it to
 * headers in the same order, so headers and cells line up. Rows recomputes everything on each get,
 * querying Model again for every cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Pos.Contracts;
using System.Web.Mvc;
using System.Diagnostics;


namespace DRAREREX.Reporting.Pos.ViewModels
{
	public class PosEventsPivotScenarioDataViewModel
	{
		private readonly Func<object, string> _urlHelper;
		private readonly IEnumerable<IPosEventProcessingScenario> _scenarioList;

		public PosEventsPivotScenarioDataViewModel(Func<object, string> urlHelper, IEnumerable<IPosEventProcessingScenario> scenarioList)
		{
			this._urlHelper = urlHelper;
			_scenarioList = scenarioList;
		}

		[DebuggerDisplay("Item:xDimensionKeyId={xDimensionKeyId},FunctionNumber={FunctionNumber},Count={Count}")]
		public class Item
		{
			public string xDimensionKeyId { get; set; }
			public string FunctionNumber { get; set; }
			public string Count { get; set; }
			public string ElapsedSeconds { get; set; }
			public String Url { get; set; }
		}

		public class Row
		{
			public string Id { get; set; }
			public string Name { get; set; }
			public string NameDescription { get; set; }
			public string NameComment { get; set; }
			public string Total { get; set; }
			public string ElapsedSeconds { get; set; }
			public IEnumerable<Item> Items { get; set; }
			/// <summary>
			/// Joins the column keys in order, so cells for cashiers "3" and "7" give "3,7"; Items
			/// must be set before this is read, or Select throws on null.
			/// </summary>
			public string ItemsNumList { get { return String.Join(",", Items.Select(i => i.xDimensionKeyId).ToArray()); } }
			public string FunctionNumber { get { return Id; } }
			public string Url { get; set; }
		}

		public IEnumerable<ICashierScenarioEventCount> Model { get; set; }

		public string ReportName { get; set; }
		public string ResultUrl { get; set; }

		public bool ShowElapsedSeconds { get; set; }

		public DateTime From { get; set; }
		public DateTime To { get; set; }

		public string TreeValues { get; set; }

		public string StatusFilter { get; set; }
		public Dictionary<string, string> StatusFilterCollection { get; set; }

		public IEnumerable<SelectListItem> GetStatusFilterListItems()
		{
			// The first option has an empty value, meaning all, and is selected when StatusFilter
			// is empty; the others come from the dictionary, with the key as value, selected by a
			// case-insensitive key match.
			return (new[]{ new SelectListItem() { Value = String.Empty, Text = Resources.AllListItems, Selected = String.IsNullOrEmpty(this.StatusFilter) } }).Union(this.StatusFilterCollection.Select(i => new SelectListItem() { Text = i.Value, Value = i.Key, Selected = String.Equals(i.Key.ToString(), this.StatusFilter, StringComparison.OrdinalIgnoreCase) })).ToArray();
		}

		/// <summary>
		/// Count() walks the whole Model sequence each time this is read.
		/// </summary>
		public bool IsEmpty { get { return Model.Count() == 0; } }
		
		public IEnumerable<string> NameIds
		{
			get
			{
				// Cashier numbers are sorted by cashier name, then reduced to one entry per
				// number.
				return Model.OrderBy(c => c.CashierName).Select(c => c.CashierNumber).Distinct().ToList();
			}
		}

		public IEnumerable<string> Names
		{
			get
			{
				// Each header is the name on the first record with that cashier number, so a
				// cashier stored under several names shows the first one.
				return NameIds.Select(_ => Model.First(__ => __.CashierNumber == _).CashierName);
			}
		}

		public IEnumerable<Row> Rows
		{
			get
			{
				// 1. В списке выделить только те функции, которые есть среди событий

				var existedScenarioNames = Model.OrderBy(@_ => _scenarioList.Single(__ => __.Id == @_.ScenarioId).Number).Select(c => c.ScenarioName).Distinct().ToList();

				// Scenario names are ordered by the Number of the matching scenario; Single throws
				// if a record's ScenarioId matches no scenario or several.
				var rows = new List<Row>();

				foreach (var scenarioName in existedScenarioNames)
				{
					// 2. Для каждого выбранного типа события получать список событий нужного типа, сводить их в одну упрощенную структуру, которая используется для представления в таблице и собирать эти структуры в коллекцию

					var row = new Row();
					// The Id comes from the first record with this scenario name and is matched to
					// the scenario list as a string.
					row.Id = Model.First(c => c.ScenarioName == scenarioName).ScenarioId.ToString();
					row.Name = scenarioName;
					var scenario = _scenarioList.Single(c => c.Id.ToString() == row.Id);
					// Number 2 with description "Open drawer. Close." gives "2. Open
					// drawer.\nClose."; in the comment, each "|" becomes a line break.
					row.NameDescription = scenario.Number + ". " + scenario.Description.Replace(". ", ".\n");
					row.NameComment = scenario.Comment.Replace("|", "\n");
					row.Total = Model.Where(c => c.ScenarioName == scenarioName).Select(c => c.Count).Sum().ToString();
					var elapsedSeconds = (int)Model.Where(c => c.ScenarioName == scenarioName).Select(c => c.ElapsedSeconds).Sum();
					// The summed seconds are shown as minutes:seconds, so 125 gives "(2:05)".
					row.ElapsedSeconds = ShowElapsedSeconds ? String.Format("({0}:{1:00})", elapsedSeconds / 60, elapsedSeconds % 60) : "";
					var rowItems = new List<Item>();
					foreach (var nameId in NameIds)
					{
						// SingleOrDefault yields 0 when a cashier has no record for this scenario,
						// so that cell shows count "0" and "(0:00)"; it throws if two records
						// share scenario name and cashier number.
						var elapsedSecondsPivot = (int)Model.Where(c => c.ScenarioName == scenarioName && c.CashierNumber == nameId).Select(c => c.ElapsedSeconds).SingleOrDefault();
						// 3. Делать структуры данных, которые используются для таблицы
						rowItems.Add(new Item()
						{
							xDimensionKeyId = nameId,
							FunctionNumber = row.Id,
							Count = Model.Where(c => c.ScenarioName == scenarioName && c.CashierNumber == nameId).Select(c => c.Count).SingleOrDefault().ToString(),
							ElapsedSeconds = ShowElapsedSeconds ? String.Format("({0}:{1:00})", elapsedSecondsPivot / 60, elapsedSecondsPivot % 60) : "",
							Url = _urlHelper == null ? string.Empty : _urlHelper(new { ReportName = ReportName, CashierNumber = nameId, OperatorNumber = 0, From = From.ToString("s"), To = To.ToString("s"), StatusFilter = StatusFilter, EventNameNumber = row.Id })
						});
					}
					row.Items = rowItems;
					// The row link covers every column at once by passing the comma-joined cashier
					// numbers, with OperatorNumber fixed at 0.
					row.Url = _urlHelper == null ? string.Empty : _urlHelper(new { ReportName = ReportName, CashierNumber = row.ItemsNumList, OperatorNumber = 0, From = From.ToString("s"), To = To.ToString("s"), StatusFilter = StatusFilter, EventNameNumber = row.Id });
					rows.Add(row);
				}

				return rows;
			}
		}

		public string DataJson { get; set; }
	}
}
