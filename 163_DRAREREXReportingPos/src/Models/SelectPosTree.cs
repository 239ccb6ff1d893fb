/*
 * Builds a two-level selection tree with one node per store, each holding its POS terminals as
 * children. Terminals are marked selected by id, and a store is marked selected only when all of
 * its terminals are. Sorting by store name and then by terminal name before grouping fixes the
 * order at both levels. The result is built once in the constructor and replayed on enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Templating;


namespace DRAREREX.Reporting.Pos.Models
{
	public class SelectPosTree : IEnumerable<SelectTreeItem2>
	{
		private readonly IEnumerable<SelectTreeItem2> _treeItems;
		/// <summary>
		/// Конструктор дерева используется для автоматической сериализации в json.
		/// </summary>
		/// <param name="posTreeItemName">Имя узла терминалов P2P в дереве.</param>
		/// <param name="storeTreeItemName">Имя узла магазинов в дереве.</param>
		/// <param name="items">Полный список терминалов P2P для отображения в дереве.</param>
		/// <param name="selectedPosIds">Ид выбранных терминалов P2P.</param>
		public SelectPosTree(string posTreeItemName, string storeTreeItemName, IEnumerable<IPosTerminal> items, IEnumerable<string> selectedPosIds)
		{
			// A null terminal list yields an empty tree instead of failing.
			if (items == null)
			{
				_treeItems = new List<SelectTreeItem2>();
				return;
			}

			// GroupBy keeps groups in order of first appearance and keeps element order within
			// each group, so stores come out by name and their terminals by name. Terminals share
			// a group only when their Store values compare equal. Store node ids get an "S"
			// prefix, so store 7 becomes "S7" and differs from a terminal whose id is "7".
			_treeItems = items.OrderBy(a => a.Store.Name).ThenBy(a => a.Name).GroupBy(pos => pos.Store,
			                                            pos => new SelectTreeItem2
			                                            {
			                                            	text = pos.Name,
			                                            	id = pos.Id,
			                                            	type = "cashbox",
			                                            	state = new Dictionary<string, bool>
			                                            	{
			                                            		{"selected", isPosSelected(pos, selectedPosIds)}}
			                                            	},
			                                            (store, children) => new SelectTreeItem2
			                                            {
			                                            	text = store.Name,
			                                            	id = "S" + store.Id,
			                                            	type = "shop",
			                                            	children = children.ToList(),
			                                            	state = new Dictionary<string, bool>
			                                            	{
			                                            		{"selected", isStoreSelected(children, selectedPosIds)}}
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

		private static bool isPosSelected(IPosTerminal pos, IEnumerable<string> selectedPosIds)
		{
			return selectedPosIds != null && selectedPosIds.Any(id => id == pos.Id);
		}

		private static bool isStoreSelected(IEnumerable<SelectTreeItem2> children, IEnumerable<string> selectedPosIds)
		{
			bool isSelected;
			// A child counts only if its state holds a true "selected" entry. A store with
			// terminal A selected and terminal B not selected stays unselected. Every group has at
			// least one terminal, so All never passes on an empty set.
			return selectedPosIds != null && children.All(item => item.state.TryGetValue("selected", out isSelected) && isSelected != false);
		}
	}
}
