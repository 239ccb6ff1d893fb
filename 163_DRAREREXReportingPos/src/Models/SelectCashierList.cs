/*
 * Turns a set of cashiers into a flat list of tree nodes ordered by name, for a selection tree.
 * Each node is marked selected when its id appears among the chosen ids. The constructor builds
 * and stores the whole list once, and enumeration only replays it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Templating;


namespace DRAREREX.Reporting.Pos.Models
{
	public class SelectCashierList : IEnumerable<SelectTreeItem2>
		{
				private readonly IEnumerable<SelectTreeItem2> _treeItems;
				/// <summary>
				/// Конструктор списка используется для автоматической сериализации в json.
				/// </summary>
				/// <param name="itemName">Имя корневого узла дерева.</param>
				/// <param name="cashiers">Полный список кассиров для отображения в дереве.</param>
				/// <param name="selectedCashierIds">Ид выбранных кассиров.</param>
				public SelectCashierList(string itemName, IEnumerable<ICashier> cashiers, IEnumerable<string> selectedCashierIds)
				{
						// The cashiers must not be null. The selected ids may be null, in which
						// case no node is selected.
						Guard.ArgumentNotNull(cashiers, "cashiers");

						// ToList runs the sort and projection once here, so later enumeration does
						// not query the cashiers again.
						_treeItems = cashiers.OrderBy(a=>a.Name)
						                     .Select(cashier => new SelectTreeItem2
						                     {
						                     	text = cashier.Name,
						                     	id = cashier.Id,
						                     	type = "user",
						                     	state = new Dictionary<string, bool>
						                     	{
						                     		{"selected", isCashierSelected(cashier, selectedCashierIds)}
						                     	}
						                     })
						                     .ToList();
				}


				#region IEnumerable<TreeItem> members

				public IEnumerator<SelectTreeItem2> GetEnumerator()
				{
						return _treeItems.GetEnumerator();
				}

				IEnumerator IEnumerable.GetEnumerator()
				{
						return GetEnumerator();
				}

				#endregion

				private static bool isCashierSelected(ICashier cashier, IEnumerable<string> selectedCashierIds)
				{
						// Ids are compared as strings with ==, so matching is exact and
						// case-sensitive.
						return selectedCashierIds != null && selectedCashierIds.Any(id => id == cashier.Id);
				}
		}
}
