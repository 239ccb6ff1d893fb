/*
 * Builds a flat list of tree nodes from POS operators, ordered by name. Each node is marked
 * selected when its operator id, written as text, is among the chosen ids. The list is built once
 * in the constructor and replayed on enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Templating;


namespace DRAREREX.Reporting.Pos.Models
{
	public class SelectPosOperatorList : IEnumerable<SelectTreeItem2>
	{
		private readonly IEnumerable<SelectTreeItem2> _treeItems;
		/// <summary>
		/// Конструктор списка используется для автоматической сериализации в json.
		/// </summary>
		/// <param name="itemName">Имя корневого узла дерева.</param>
		/// <param name="operators">Полный список операторов для отображения в дереве.</param>
		/// <param name="selectedOperatorIds">Ид выбранных операторов.</param>
		public SelectPosOperatorList(string itemName, IEnumerable<IPosOperator> operators, IEnumerable<string> selectedOperatorIds)
		{
			Guard.ArgumentNotNull(operators, "operators");

			// Node ids are the ToString form of the operator id, so selectedOperatorIds must be
			// given in that same form to match.
			_treeItems = operators.OrderBy(a => a.Name)
								 .Select(op => new SelectTreeItem2
								 {
									 text = op.Name,
									 id = op.PosOperatorID.ToString(),
									 type = "user",
									 state = new Dictionary<string, bool>
										{
											{"selected", isPosOperatorSelected(op, selectedOperatorIds)}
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

		private static bool isPosOperatorSelected(IPosOperator op, IEnumerable<string> selectedOperatorIds)
		{
			// A null id list selects nothing. Otherwise an operator with id 42 matches only the
			// string "42", not "042".
			return selectedOperatorIds != null && selectedOperatorIds.Any(id => id == op.PosOperatorID.ToString());
		}
	}
}
